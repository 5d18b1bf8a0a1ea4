/*
 * Watches the player's centre of mass against the water level every half second. It plays a splash
 * once per entry into the water, and posts OnAmbulanciaBajoAgua when both the body and the camera
 * are deep enough. That notification, which this component also listens for, pauses the check,
 * turns on fog and hands the camera from CamSmoothFollow to SmoothLookAt. OnReiniciandoAmbulancia
 * reverses all three.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Collections;

/// <summary>
/// El jugador salió del nivel (cayó en el agua)
/// </summary>
public class ControlAlCaerFueraDelNivel : MonoBehaviour
{
	/// <summary>
	/// Seconds between water checks, so a fall is noticed up to half a second late.
	/// </summary>
	static readonly float tiempoEntreUpdates = 0.5f;

	/// <summary>
	/// Set while the sunk state lasts, so Controlar neither reposts the notification nor touches
	/// the splash until the restart clears it.
	/// </summary>
	bool enPausa;
	Transform posicionCentroMasa;
	Transform posicionCamara;
	Transform posicionAgua;
	float offsetY;
	SmoothLookAt smoothLookAt;
	CamSmoothFollow smoothFollow;
	static readonly Color32 color = new Color32(90, 146, 155, 255);
	bool reprodujoSplash;

	void Start ()
	{
		Singleton<ManagerNotificaciones>.Instance.AddListener(this, NombresNotificaciones.OnAmbulanciaBajoAgua);
		Singleton<ManagerNotificaciones>.Instance.AddListener(this, NombresNotificaciones.OnReiniciandoAmbulancia);

		GameObject refCamara = Singleton<ManagerReferencias>.
			Instance.ObtenerReferencia(NombresReferencias.NOMBRES_REFERENCIAS.CAMARA_JUEGO);
		posicionCentroMasa =
			Singleton<ManagerReferencias>.
				Instance.ObtenerReferencia(NombresReferencias.NOMBRES_REFERENCIAS.CENTRO_DE_MASA_JUGADOR).GetComponent<Transform>();
		posicionCamara = refCamara.GetComponent<Transform>();
		posicionAgua = Singleton<ManagerReferencias>.
			Instance.ObtenerReferencia(NombresReferencias.NOMBRES_REFERENCIAS.AGUA).GetComponent<Transform>();

		//niebla
		RenderSettings.fog = false;
		RenderSettings.fogColor = color;
		RenderSettings.fogDensity = 0.07f;
		RenderSettings.fogMode = FogMode.Linear;

		GameObject jugador = 
			Singleton<ManagerReferencias>.Instance.ObtenerReferencia(NombresReferencias.NOMBRES_REFERENCIAS.JUGADOR);
		// Margin around the water surface: 1.5 times the height of the first MeshRenderer found
		// under the player, so a 2-unit mesh gives 3.
		offsetY = jugador.GetComponentInChildren<MeshRenderer>().bounds.size.y * 1.5f;

		smoothLookAt = refCamara.GetComponent<SmoothLookAt>();
		smoothFollow = refCamara.GetComponent<CamSmoothFollow>();
		smoothLookAt.target = posicionCentroMasa;
		smoothLookAt.enabled = false;

		reprodujoSplash = false;
		StartCoroutine(ControlarPosicionAmbulancia());
	}

	/// <summary>
	/// Runs Controlar, waits, then starts a fresh copy of itself, so the check repeats while the
	/// component runs.
	/// </summary>
	IEnumerator ControlarPosicionAmbulancia()
	{
		Controlar();
		yield return new WaitForSeconds(tiempoEntreUpdates); 
		StartCoroutine(ControlarPosicionAmbulancia());
	}

	void Controlar ()
	{
		if(!enPausa)
		{
			// With the water at y 0 and offsetY 3, the notice needs the centre of mass below -3
			// and the camera below 3.
			if(posicionCentroMasa.position.y < posicionAgua.position.y-offsetY)
			{
				if(posicionCamara.position.y < posicionAgua.position.y+offsetY)
				{
					Singleton<ManagerNotificaciones>.Instance.PostNotification(this, NombresNotificaciones.OnAmbulanciaBajoAgua);
				}
			}
			
			// The splash flag clears once the centre of mass is back above the surface, so each
			// new entry plays the sound again.
			if(posicionCentroMasa.position.y < posicionAgua.position.y)
			{
				if(!reprodujoSplash)
				{
					AudioOneShot.PlayOneShot(ControladorAudio.NOMBRES_CLIPS_AUDIO.SPLASH_AGUA);
					reprodujoSplash = true;
				}
			}
			else if(reprodujoSplash)
			{
				reprodujoSplash = false;
			}
		}
	}
	
	void OnAmbulanciaBajoAgua (Component sender)
	{
		RenderSettings.fog = true;
		enPausa = true;
		// Cancelling first keeps a single pending switch. DejarDeSeguir in turn cancels a pending
		// ComenzarASeguir, so a restart just before sinking cannot hand the camera back
		// afterwards.
		CancelInvoke("DejarDeSeguir");
		Invoke("DejarDeSeguir", 0.5f);
	}

	void DejarDeSeguir()
	{
		CancelInvoke("ComenzarASeguir");
		smoothFollow.enabled = false;
		smoothLookAt.enabled = true;
	}

	void ComenzarASeguir()
	{
		CancelInvoke("DejarDeSeguir");
		smoothFollow.enabled = true;
		smoothLookAt.enabled = false;
	}
	
	void OnReiniciandoAmbulancia (Component sender)
	{
		RenderSettings.fog = false;
		enPausa = false;
		CancelInvoke("ComenzarASeguir");
		Invoke("ComenzarASeguir", 0.2f);
	}
}
