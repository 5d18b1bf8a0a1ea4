/*
 * Shows the player's gold total and animates it counting up when a patient is paid. Start sets up
 * ScoreManager's score, shows the stored total and adds two AudioSources: one for coins, one for
 * lost coins. OnDarPuntaje saves the new total at once and starts a count-up that Update runs
 * until the shown value reaches it. ActualizarPuntaje then writes the exact total and stops the
 * image animation. Pause notifications freeze and resume the count-up, its animator and the coin
 * sound.
 */
using UnityEngine;
using UnityEngine.UI;

public class Puntaje : MonoBehaviour {

    /// <summary>
    /// Seconds a full count-up takes; Update adds reward × deltaTime / 3 each frame.
    /// </summary>
    private readonly float tiempoDuracionEfecto = 3f;

    private Text textoPuntaje;

    private ManagerEnfermos managerEnfermos;

    private bool animando;
    private float tiempoAcumulado;
    private decimal dinero;
    private decimal dineroFinal;

    //El dinero que debe llegar en la animacion
    private decimal dineroAlQueDebeLlegarAnimacion;

    private Animator animacionImage;

    private AudioSource audioSource;

    //Guarda si en el momento de la pausa suena
    private bool estabaSonandoAntesPausa;

    private AudioSource audiosourcePerdio;
    private ManagerAmbulancia managerAmbulancia;

	void Start () {
        Singleton<ManagerNotificaciones>.Instance.AddListener(this, NombresNotificaciones.OnDarPuntaje);
        Singleton<ManagerNotificaciones>.Instance.AddListener(this, NombresNotificaciones.OnPausaOn);
        Singleton<ManagerNotificaciones>.Instance.AddListener(this, NombresNotificaciones.OnPausaOff);

        Singleton<ManagerNotificaciones>.Instance.AddListener(this, NombresNotificaciones.OnSeTerminoVidaPaciente);
        Singleton<ManagerNotificaciones>.Instance.AddListener(this, NombresNotificaciones.OnReiniciandoAmbulancia);

        managerEnfermos = Singleton<ManagerReferencias>
            .Instance
            .ObtenerReferencia(NombresReferencias.NOMBRES_REFERENCIAS.MANAGER_JUEGO_Y_ESCENA)
            .GetComponent<ManagerEnfermos>();

        // score.setUp runs before ActualizarPuntaje reads totalGold just below.
        Singleton<ScoreManager>.Instance.score.setUp();

        textoPuntaje = GetComponentInChildren<Text>();
        ActualizarPuntaje();

        animando = false;
        tiempoAcumulado = 0f;
        dinero = 0;
        dineroFinal = 0;
        dineroAlQueDebeLlegarAnimacion = 0;

        audioSource = gameObject.AddComponent<AudioSource>();
        audioSource.loop = false;
        audioSource.playOnAwake = false;
        audioSource.clip = ControladorAudio.ObtenerAudioClip(ControladorAudio.NOMBRES_CLIPS_AUDIO.SONIDO_MONEDAS);

        animacionImage = Singleton<ManagerReferencias>
            .Instance
            .ObtenerReferencia(NombresReferencias.NOMBRES_REFERENCIAS.IMAGEN_ANIMACION_PUNTAJE)
            .GetComponent<Animator>();

        ActivarAnimacion(false);

        audiosourcePerdio = gameObject.AddComponent<AudioSource>();
        audiosourcePerdio.playOnAwake = false;
        audiosourcePerdio.loop = false;
        audiosourcePerdio.clip = ControladorAudio.ObtenerAudioClip(ControladorAudio.NOMBRES_CLIPS_AUDIO.MONEDAS_PERDIO);

        managerAmbulancia = Singleton<ManagerReferencias>.Instance.ObtenerReferencia(NombresReferencias.NOMBRES_REFERENCIAS.JUGADOR).GetComponent<ManagerAmbulancia>();
	}

    private void ActivarAnimacion(bool activar)
    {
        // The null check matters at start, because ActualizarPuntaje runs in Start before
        // animacionImage is fetched.
        if (animacionImage != null)
        {
            // The animator plays only while enabled, so stopping it is disabling it.
            if (activar)
            {
                animacionImage.enabled = true;
                animacionImage.Play(0);
            }
            else
            {
                animacionImage.enabled = false;
            }
        }
    }

    private void Update()
    {
        if (animando)
        {
            tiempoAcumulado += Time.deltaTime;

            // Example: with a reward of 90 and deltaTime 0.02, each frame adds 0.6. Starting from
            // 100, the shown value reaches 190 after about 150 frames, or 3 s.
            dinero += (decimal)(Time.deltaTime / tiempoDuracionEfecto) * dineroAlQueDebeLlegarAnimacion;

            // Pongo el texto con la variable dinero redondeada
            textoPuntaje.text = Mathf.RoundToInt((float)dinero).ToString();

            // The clamp removes the last frame's overshoot, and ActualizarPuntaje then shows the
            // exact stored total instead of a rounded decimal.
            if (dinero >= dineroFinal)
            {
                dinero = dineroFinal;
                animando = false;
                ActualizarPuntaje();
            }
        }
    }

    private void OnDarPuntaje(Component sender)
    {
        animando = true;

        // The count-up starts from the old total. The new total is saved to prefs before the
        // animation begins, so the display only lags the stored value.
        dinero = (decimal)Singleton<ScoreManager>.Instance.score.totalGold;

        Singleton<ScoreManager>.Instance.score.totalGold += managerEnfermos.dineroQueDaPacienteSalvado;
        Singleton<ScoreManager>.Instance.score.saveStatus();
        PlayerPrefs.Save();

        dineroFinal = (decimal)Singleton<ScoreManager>.Instance.score.totalGold;
        dineroAlQueDebeLlegarAnimacion = (decimal)managerEnfermos.dineroQueDaPacienteSalvado;
        audioSource.Play();
        ActivarAnimacion(true);
    }

    private void ActualizarPuntaje()
    {
        textoPuntaje.text = Singleton<ScoreManager>.Instance.score.totalGold.ToString();
        ActivarAnimacion(false);
    }

    private void OnPausaOn(Component sender)
    {
        animando = false;
        animacionImage.enabled = false;

        //Guarda si estaba sonando
        estabaSonandoAntesPausa = audioSource.isPlaying;

        //Pausar el sonido
        PausarSonido(true);
    }

    private void OnPausaOff(Component sender)
    {
        // Resuming sets animando even if no count-up was running. In that case dinero already
        // equals dineroFinal, so the next Update hits the clamp and ActualizarPuntaje switches the
        // animator off again.
        animando = true;
        animacionImage.enabled = true;

        PausarSonido(false);
    }

    //Pausa o Despausa el audio del juego de la moneda al entrar o salir de la pausa
    private void PausarSonido(bool pausa)
    {
        // Only a sound that was playing when pause began is touched, so a finished coin sound is
        // not replayed on resume.
        if (estabaSonandoAntesPausa)
        {
            if (!pausa)
            {
                audioSource.Play();
            }
            else
            {
                audioSource.Pause();
            }
        }
    }

    private void OnSeTerminoVidaPaciente(Component sender)
    {
        // The lost-coins sound plays 0.6 s after a patient's time runs out.
        Invoke("PlayPerdioDelayed", 0.6F);
    }

    private void OnReiniciandoAmbulancia(Component sender)
    {
        // On an ambulance restart, the lost-coins sound plays only if a patient was on board.
        if (managerAmbulancia.LlevaPaciente)
        {
            Invoke("PlayPerdioDelayed", 0.6F);
        }
    }

    private void PlayPerdioDelayed()
    {
        audiosourcePerdio.Play();
    }
}
