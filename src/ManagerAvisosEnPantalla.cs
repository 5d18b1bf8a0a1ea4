/*
 * Shows short on-screen messages in response to game notifications. Each handler passes its text
 * to PlayAnimation, which enters ANIM_IN and uses Invoke to schedule PlayAnimationOut after
 * tiempoEnPantalla. PlayAnimationOut enters ANIM_OUT and schedules TerminarMensaje, which returns
 * the stage to NADA once the fade ends. The etapa field is the state these timers and Activar
 * share, and Activar can hide or reshow the current message without losing which stage it is in.
 */
using UnityEngine;
using UnityEngine.UI;

public class ManagerAvisosEnPantalla : MonoBehaviour 
{
	private enum ETAPA_AVISO
	{
		ANIM_IN,
		ANIM_OUT,
		NADA
	};
	private ETAPA_AVISO etapa;

	private Image imagen;
	private Text texto;
	public float tiempoDuracion = 0.5f;
	public float tiempoEnPantalla = 5f;
	private FadeAlphaTweenUI fade; 

	private ManagerAmbulancia managerAmbulancia;
	
	void Start () 
	{
		Singleton<ManagerNotificaciones>.Instance.AddListener(this, NombresNotificaciones.OnAparecePaciente);
		Singleton<ManagerNotificaciones>.Instance.AddListener(this, NombresNotificaciones.OnSeTerminoVidaPaciente);
		Singleton<ManagerNotificaciones>.Instance.AddListener(this, NombresNotificaciones.OnDarPuntaje);
		Singleton<ManagerNotificaciones>.Instance.AddListener(this, NombresNotificaciones.OnEnfermoEnAmbulancia);
		Singleton<ManagerNotificaciones>.Instance.AddListener(this, NombresNotificaciones.OnJuegoGanado);
		Singleton<ManagerNotificaciones>.Instance.AddListener(this, NombresNotificaciones.OnJuegoPerdido);
		Singleton<ManagerNotificaciones>.Instance.AddListener(this, NombresNotificaciones.OnReiniciandoAmbulancia);
		
		managerAmbulancia = 
			Singleton<ManagerReferencias>.Instance.ObtenerReferencia(NombresReferencias.
			                                                         	NOMBRES_REFERENCIAS.JUGADOR).GetComponent<ManagerAmbulancia>();

		// The message starts hidden: image and text fade to zero alpha almost at once, and no
		// stage is active.
		etapa = ETAPA_AVISO.NADA;
		imagen = GetComponent<Image>();
		texto = GetComponentInChildren<Text>();
		imagen.CrossFadeAlpha(0,0.01f, false);
		texto.CrossFadeAlpha(0,0.01f, false);
		fade = GetComponent<FadeAlphaTweenUI>();
	}
	public void PlayAnimation(string textoAMostrar)
	{
		// Both branches restart the message with the new text; the first cancels a pending end of a
		// fading-out message, the else the pending fade-out, so no earlier timer cuts it short.
		if(etapa != ETAPA_AVISO.ANIM_IN)
		{
			CancelInvoke("TerminarMensaje");
			etapa = ETAPA_AVISO.ANIM_IN;
			texto.text = textoAMostrar;
			fade.Reset();
			Invoke("PlayAnimationOut", tiempoEnPantalla);
		}
		else
		{
			CancelInvoke("PlayAnimationOut"); //en caso de que aun no haya terminado de arrancar la anim, no quiero interrumpirla;
			etapa = ETAPA_AVISO.ANIM_IN;
			texto.text = textoAMostrar;
			fade.Reset();
			Invoke("PlayAnimationOut", tiempoEnPantalla);
		}
	}
	void PlayAnimationOut()
	{
		// This guard stops a second call during ANIM_OUT from scheduling another TerminarMensaje.
		if(etapa != ETAPA_AVISO.ANIM_OUT)
		{
			etapa = ETAPA_AVISO.ANIM_OUT;
			fade.ResetReversa();
			// The stage goes back to NADA only after the fade's duration plus its delay.
			Invoke("TerminarMensaje", fade.GetTiempoDuracionMasDelay());
		}
	}
	void TerminarMensaje()
	{
		etapa = ETAPA_AVISO.NADA;
	}

	public void Activar(bool activar)
	{
		if(activar == true)
		{
			if(etapa == ETAPA_AVISO.ANIM_IN)
			{
				PlayAnimation(texto.text);
			}
			else if (etapa == ETAPA_AVISO.ANIM_OUT)
			{
				fade.Reset();
			}
		}
		else //desactivar
		{
			if(etapa == ETAPA_AVISO.ANIM_IN)
			{
				// Hiding during ANIM_IN cancels both timers, so etapa stays ANIM_IN until
				// Activar(true) replays the same text with a full tiempoEnPantalla.
				fade.ResetReversa();
				CancelInvoke("TerminarMensaje");
				CancelInvoke("PlayAnimationOut");
			}
			else if (etapa == ETAPA_AVISO.ANIM_OUT)
			{
				// During ANIM_OUT the pending TerminarMensaje is left in place, so the stage still
				// reaches NADA on schedule.
				fade.ResetReversa();
			}
		}
	}
	void OnAparecePaciente(Component sender)
	{
		PlayAnimation(CadenaMensajes.juego_PacienteLlamando);
	}
	void OnSeTerminoVidaPaciente(Component sender)
	{
		PlayAnimation(CadenaMensajes.juego_PacienteMurio);
	}
	void OnEnfermoEnAmbulancia()
	{
		PlayAnimation(CadenaMensajes.juego_Paciente_En_Ambulancia);
	}
	void OnDarPuntaje()
	{
		PlayAnimation(CadenaMensajes.juego_Salvado_El_Paciente);
	}
	void OnJuegoGanado (Component sender)
	{
		PlayAnimation(CadenaMensajes.juego_Ganado);
	}
	void OnJuegoPerdido(Component sender)
	{
		PlayAnimation(CadenaMensajes.juego_Perdido);
	}
	void OnReiniciandoAmbulancia(Component sender)
	{
		// On an ambulance reset, the patient-died message shows only if a patient was on board.
		if(managerAmbulancia.LlevaPaciente == true)
		{
			OnSeTerminoVidaPaciente(this);
		}
	}
}
