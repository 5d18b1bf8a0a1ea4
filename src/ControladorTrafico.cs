/*
 * Each second, compares this car's distance to the player with the camera far plane plus 10 and
 * switches the car on or off. That covers driving, navigation, AI, animator, wheels, anti-roll
 * bars, child colliders and mesh renderers, plus rigidbody gravity and sleep. Components are
 * cached once in Start, and Activar only acts when the state changes, so cars out of range cost
 * little between ticks.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

/// <summary>
/// Este script se encarga de activar y desactivar el componente TSSimpleCar y TSTrafficAI y los demas componentes
/// cuando este en frente del jugador
/// </summary>
public class ControladorTrafico : MonoBehaviour
{
	static readonly float segundos_entre_updates = 1f;
	
	static Transform jugador;
	/// <summary>
	/// -1 marks the shared threshold as not computed; the first car to start sets it, so a far
	/// plane of 400 gives 410.
	/// </summary>
	static float distMaximaVisibilidad = -1;
	
	float distancia;
	Transform cachedTransform;
	TSSimpleCar car;
	TSNavigation nav;
	TSTrafficAI ia;
	Rigidbody body;
	Animator anim;
	Collider[] colliders;
	MeshRenderer[] renderers;
	TSAntiRollBar[] antiRoll;
	AudioSource audioSource;
	TSSimpleCar_Wheel[] carWheel;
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
			distMaximaVisibilidad = camara.farClipPlane+10;
		}
		
		InitVariablesTrafico ();
		StartCoroutine(CalcularVisibilidad());
	}

	void InitVariablesTrafico ()
	{
		car = GetComponent<TSSimpleCar>();
		nav = GetComponent<TSNavigation>();
		ia = GetComponent<TSTrafficAI>();
		body = GetComponent<Rigidbody>();
		colliders = GetComponentsInChildren<Collider>();
		renderers = GetComponentsInChildren<MeshRenderer>();
		anim = GetComponent<Animator>();
		antiRoll = GetComponentsInChildren<TSAntiRollBar>();
		carWheel = GetComponentsInChildren<TSSimpleCar_Wheel>();
		audioSource = GetComponent<AudioSource>();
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
		
		// The coroutine waits and then starts a new copy of itself, so the check keeps running
		// while this object is active.
		yield return new WaitForSeconds(segundos_entre_updates); 
		StartCoroutine(CalcularVisibilidad());
	}

	void Activar(bool activar)
	{
		if(activar == estadoActivacion)
		{
			return;
		}
		
		if(car != null)
		{
			car.enabled = activar;
		}

		if(nav != null)
		{
			nav.enabled = activar;
		}

		if(ia != null)
		{
			ia.enabled = activar;
		}

		// Colliders are turned off below, so gravity is removed and the body put to sleep to keep
		// a hidden car from dropping through the ground. The Rigidbody is required because it is
		// not null-checked.
		if(activar)
		{
			body.useGravity = true;
			body.WakeUp();
		}
		else
		{
			body.useGravity = false;
			body.Sleep();
		}
		
		for(int i = 0; i < colliders.Length; i++)
		{
			colliders[i].enabled = activar;
		}
		
		for(int i = 0; i < renderers.Length; i++)
		{
			renderers[i].enabled = activar;
		}
		
		if(anim != null)
		{
			anim.enabled = activar;
		}

		for(int i = 0; i < carWheel.Length; i++)
		{
			carWheel[i].enabled = activar;
		}

		for(int i = 0; i < antiRoll.Length; i++)
		{
			antiRoll[i].enabled = activar;
		}

		if(audioSource != null)
		{
			audioSource.enabled = false;//desactivado siempre, nunca genera audio
		}
		
		estadoActivacion = activar;
	}
}
