/*
 * Drives a radial clock image that counts down a patient's life. OnAparecePaciente fills the image
 * and starts the timer. Update then adds frame time and drains the fill until TiempoVida is
 * reached, and at that point OnSeTerminoVidaPaciente is posted, which this component also handles
 * by stopping and emptying the clock. Pause and pickup events freeze the count and call
 * ResetReversa on the fade, while the matching resume events call Reset. Arriving at the hospital
 * stops the count.
 */
using UnityEngine;
using UnityEngine.UI;

public class ControladorReloj : MonoBehaviour
{
	/// <summary>
	/// Seconds the patient has. Other code must set it before a patient appears, since the timer
	/// compares against it and the fill rate divides by it.
	/// </summary>
	public float TiempoVida { get; set; }
	
	FadeAlphaTweenUI fade;
	Image spriteTickReloj;
	bool controlandoTiempo;
	float timer;
	bool juegoEnPausa;
	ManagerAmbulancia managerAmbulancia;
	/// <summary>
	/// Fade group to use: the last FadeAlphaTweenUI on this object with this grupo, or else the
	/// first one.
	/// </summary>
	int nroDeGrupoFade = 1;
	
	void Start () {
		Singleton<ManagerNotificaciones>.Instance.AddListener(this, NombresNotificaciones.OnAparecePaciente);
		Singleton<ManagerNotificaciones>.Instance.AddListener(this, NombresNotificaciones.OnSeTerminoVidaPaciente);
		Singleton<ManagerNotificaciones>.Instance.AddListener(this, NombresNotificaciones.OnPausaOn);
		Singleton<ManagerNotificaciones>.Instance.AddListener(this, NombresNotificaciones.OnPausaOff);
		Singleton<ManagerNotificaciones>.Instance.AddListener(this, NombresNotificaciones.OnRecogiendoEnfermo);
		Singleton<ManagerNotificaciones>.Instance.AddListener(this, NombresNotificaciones.OnEnfermoEnAmbulancia);
		Singleton<ManagerNotificaciones>.Instance.AddListener(this, NombresNotificaciones.OnLlegoAlHospital);
		Singleton<ManagerNotificaciones>.Instance.AddListener(this, NombresNotificaciones.OnReiniciandoAmbulancia);

		managerAmbulancia = Singleton<ManagerReferencias>.
			Instance.ObtenerReferencia(NombresReferencias.NOMBRES_REFERENCIAS.JUGADOR).GetComponent<ManagerAmbulancia>();

		FadeAlphaTweenUI[] fades = GetComponents<FadeAlphaTweenUI>();
		for(int i = 0; i < fades.Length; i++)
		{
			if(fades[i].grupo == nroDeGrupoFade)
			{
				fade = fades[i];
			}
		}

		if(fade == null)
		{
			fade = fades[0];
		}
		spriteTickReloj = GetComponent<Image>();
		
		controlandoTiempo = false;
		timer = 0;
		juegoEnPausa = false;
	}

	void Update()
	{
		if(controlandoTiempo && !juegoEnPausa)
		{
			ControlarTiempoReal();
			ControlarFillSprite();
		}
	}

	void ControlarTiempoReal()
	{
		timer += Time.deltaTime;
		if(timer >= TiempoVida)
		{
			Singleton<ManagerNotificaciones>.Instance.PostNotification(this, NombresNotificaciones.OnSeTerminoVidaPaciente);
		}
	}
	
	void ControlarFillSprite()
	{
		// The fill drops by deltaTime/TiempoVida per frame, so it reaches zero together with the
		// timer; with TiempoVida 20 it loses 0.05 each second.
		spriteTickReloj.fillAmount -= Time.deltaTime/TiempoVida;
		
		if(spriteTickReloj.fillAmount <= 0)
		{
			spriteTickReloj.fillAmount = 0;
		}
	}

	#region CALLBACKS
	void OnAparecePaciente (Component sender)
	{
		fade.enabled = true;
		fade.Reset();
		controlandoTiempo = true;
		spriteTickReloj.fillAmount = 1;
		timer = 0;
	}
	
	void OnSeTerminoVidaPaciente (Component sender)
	{
		fade.ResetReversa();
		controlandoTiempo = false;
		spriteTickReloj.fillAmount = 0;
		timer = 0;
	}
	
	void OnPausaOn (Component sender)
	{
		juegoEnPausa = true;
		if(controlandoTiempo)
		{
			fade.ResetReversa();
		}
	}
	
	void OnPausaOff (Component sender)
	{
		juegoEnPausa = false;
		if(controlandoTiempo)
		{
			fade.Reset();
		}
	}
	
	void OnRecogiendoEnfermo (Component sender)
	{
		juegoEnPausa = true;
		if(controlandoTiempo)
		{
			fade.ResetReversa();
		}
	}
	
	void OnEnfermoEnAmbulancia (Component sender)
	{
		juegoEnPausa = false;
		if(controlandoTiempo)
		{
			fade.Reset();	
		}
	}
	
	void OnLlegoAlHospital (Component sender)
	{
		juegoEnPausa = false;
		if(controlandoTiempo)
		{
			fade.ResetReversa();
		}
		// The fill is left where it was, so it still shows the time remaining on arrival.
		controlandoTiempo = false;
	}
	
	void OnReiniciandoAmbulancia (Component sender)
	{
		// A restart while carrying a patient ends that patient's life as if the timer had run out.
		if(managerAmbulancia.LlevaPaciente)
		{
			OnSeTerminoVidaPaciente(this);
		}
	}
	#endregion CALLBACKS
}
