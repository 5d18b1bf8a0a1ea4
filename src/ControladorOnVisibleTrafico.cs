/*
 * Every second, enables the TSTrafficSpawner on this object while the player is within 1.5 times
 * the camera far plane and disables it beyond that. The spawner is touched only when this state
 * changes.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

/// <summary>
/// Este script se encarga de calcular cuando activar y desactivar el trafico de la ciudad
/// </summary>
public class ControladorOnVisibleTrafico : MonoBehaviour
{
	static readonly float segundos_entre_updates = 1f;
	
	static Transform jugador;
	/// <summary>
	/// -1 marks the shared distance as not yet computed; the first instance to start sets it, so a
	/// far plane of 300 gives 450.
	/// </summary>
	static float distMaximaVisibilidad = -1;

	float distancia;
	Transform cachedTransform;
	TSTrafficSpawner spawner;
	bool estadoActivacion;

	void Start()
	{
		estadoActivacion = true;//debe arrancar activado para calcularlo la 1era vez
		cachedTransform = transform;
		if(jugador == null)
		{
			jugador = Singleton<ManagerReferencias>.
				Instance.ObtenerReferencia(NombresReferencias.NOMBRES_REFERENCIAS.JUGADOR).GetComponent<Transform>();
		}

		if(distMaximaVisibilidad == -1)
		{
			Camera camara = Singleton<ManagerReferencias>.Instance.ObtenerReferencia(NombresReferencias.NOMBRES_REFERENCIAS.CAMARA_JUEGO).GetComponent<Camera>();
			distMaximaVisibilidad = camara.farClipPlane*1.5f;
		}
		
		spawner = GetComponent<TSTrafficSpawner>();
		StartCoroutine(CalcularVisibilidad());
	}

	IEnumerator CalcularVisibilidad()
	{
		distancia = Vector3.Distance(cachedTransform.position, jugador.position);
		if(distancia <= distMaximaVisibilidad)
		{
			Activar(true);
		}
		else
		{
			Activar(false);
		}

		yield return new WaitForSeconds(segundos_entre_updates); 
		StartCoroutine(CalcularVisibilidad());
	}

	void Activar(bool activar)
	{
		// Because estadoActivacion starts true, a spawner in range is left as it is on the first
		// tick, and one out of range is disabled.
		if(estadoActivacion == activar)
		{
			return;
		}
		spawner.enabled = activar;
		estadoActivacion = activar;
	}
}
