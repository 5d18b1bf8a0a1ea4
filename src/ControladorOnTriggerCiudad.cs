/*
 * Turns the renderers and colliders under one level piece on or off as the player enters or leaves
 * its trigger. Start first sets the state by comparing the first collider's centre with the player
 * position, against the camera far plane plus 10.
 */
using System;
using UnityEngine;

public class ControladorOnTriggerCiudad : MonoBehaviour
{
	MeshRenderer[] renderers;
	Collider[] colliders;
	/// <summary>
	/// Shared by every instance; only the first one to start looks up the player and camera.
	/// </summary>
	static Transform jugador = null;
	bool yaHizoInit;
	static float distMaximaVisibilidad;

	void Start()
	{
		if(jugador == null)
		{
			jugador = Singleton<ManagerReferencias>.Instance.ObtenerReferencia(NombresReferencias.NOMBRES_REFERENCIAS.JUGADOR).GetComponent<Transform>();
			Camera camara = Singleton<ManagerReferencias>.Instance.ObtenerReferencia(NombresReferencias.NOMBRES_REFERENCIAS.CAMARA_JUEGO).GetComponent<Camera>();
			distMaximaVisibilidad = camara.farClipPlane+10;
		}
			
		MeshRenderer[] mrs = GetComponentsInChildren<MeshRenderer>();
		if(mrs != null && mrs.Length > 0)
		{
			renderers = new MeshRenderer[mrs.Length];
			for(int i = 0; i < renderers.Length; i++)
			{
				renderers[i] = mrs[i];
			}
		}
		
		Collider[] cols = GetComponentsInChildren<Collider>();
		if(mrs != null && mrs.Length > 0)
		{
			// The first collider, taken here as this object's own trigger box, is left out so it
			// stays enabled and can still report the player coming back.
			colliders = new Collider[cols.Length-1];
			for(int i = 0; i < colliders.Length; i++)
			{
				colliders[i] = cols[i+1];
			}
		}

		yaHizoInit = true;
		float dist = Vector3.Distance(cols[0].bounds.center, jugador.position);
		
		if(dist <= distMaximaVisibilidad)
		{
			Activar(true);
		}
		else
		{
			Activar(false);
		}
	}

	/// <summary>
	/// Does nothing before Start has cached the arrays, so a trigger event arriving earlier is
	/// ignored.
	/// </summary>
	void Activar(bool activar)
	{
		if(!yaHizoInit)
		{
			return;
		}

		if(renderers != null)
		{
			for(int i = 0; i < renderers.Length; i++)
			{
				if(renderers[i] != null)
				{
					renderers[i].enabled = activar;
				}
			}
		}

		if(colliders != null)
		{
			for(int i = 0; i < colliders.Length; i++)
			{
				if(colliders[i] != null)
				{
					colliders[i].enabled = activar;
				}
			}
		}
	}

	void OnTriggerEnter(Collider other)
	{
		if(other.CompareTag(CadenaMensajes.tagJugador))
		{
			Activar(true);
		}
	}

	void OnTriggerExit(Collider other)
	{
		if(other.tag.CompareTo(CadenaMensajes.tagJugador) == 0)
		{
			Activar(false);
		}
	}
}
