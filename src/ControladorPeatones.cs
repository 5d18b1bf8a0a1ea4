/*
 * Each second, compares this pedestrian's distance to the player with the camera far plane plus 10
 * and switches the whole character on or off. That covers navigation, traffic AI, controller,
 * animator, every child collider and mesh or skinned renderer, and the rigidbody's gravity and
 * sleep state. Components are cached once in Start, and Activar acts only when the state flips.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

/// <summary>
/// Este script se encarga de activar y desactivar el componente TSTrafficAI / TSNavigation y PedestrianController
/// cuando este en frente del jugador
/// </summary>
public class ControladorPeatones : MonoBehaviour
{
	static readonly float segundos_entre_updates = 1f;
	
	static Transform jugador;
	/// <summary>
	/// Shared threshold, -1 until the first instance computes it; a far plane of 300 gives 310.
	/// </summary>
	static float distMaximaVisibilidad = -1;
	
	float distancia;
	Transform cachedTransform;
	TSNavigation nav;
	TSTrafficAI ia;
	PedestrianController controller;
	Rigidbody body;
	Animator anim;
	Collider[] colliders;
	MeshRenderer[] renderers;
	SkinnedMeshRenderer[] skinnedRenderers;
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

	/// <summary>
	/// Collected once, so renderers or colliders added to the pedestrian later are not switched.
	/// </summary>
	void InitVariablesTrafico ()
	{
		nav = GetComponent<TSNavigation>();
		ia = GetComponent<TSTrafficAI>();
		body = GetComponent<Rigidbody>();
		colliders = GetComponentsInChildren<Collider>();
		renderers = GetComponentsInChildren<MeshRenderer>();
		skinnedRenderers = GetComponentsInChildren<SkinnedMeshRenderer>();
		controller = GetComponent<PedestrianController>();
		anim = GetComponent<Animator>();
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
		if(activar == estadoActivacion)
		{
			return;
		}
		
		if(nav != null)
		{
			nav.enabled = activar;
		}
		
		if(ia != null)
		{
			ia.enabled = activar;
		}
		
		// The Rigidbody is used without a null check, so the object needs one. Gravity goes off
		// while it sleeps because, with its colliders disabled, a body under gravity would drop
		// through the ground once woken.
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
		
		for(int i = 0; i < skinnedRenderers.Length; i++)
		{
			skinnedRenderers[i].enabled = activar;
		}
		
		if(controller != null)
		{
			controller.enabled = activar;
		}

		if(anim != null)
		{
			anim.enabled = activar;
		}
		
		// Recorded last, so the early return above only skips work once every component matches
		// this state.
		estadoActivacion = activar;
	}
}
