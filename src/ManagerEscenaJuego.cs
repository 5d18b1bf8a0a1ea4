/*
 * Runs the in-game scene flow. It subscribes to game notifications through ManagerNotificaciones
 * and finds its panels and components through ManagerReferencias in Start. It reacts to those
 * notifications by fading panels in (Reset) or out (ResetReversa) and by switching music clips. A
 * panel that fades out is deactivated later with Invoke, after its fade component's
 * tiempoDuracion. Escape is gated by enPausa and enAnimacion. Scene changes go through
 * CargarNivel, which fades the music out before handing the scene name to SMGameEnvironment's
 * scene manager.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class ManagerEscenaJuego : MonoBehaviour
{

    /// <summary>
    /// Seconds for the music fade-in at start. CargarNivel uses half of it both for the fade-out
    /// and as the delay before loading, so 3 gives a 1.5 s fade-out.
    /// </summary>
    public float duracionFadeMusica = 3f;

    private string nombreNivelACargar = string.Empty;

    /// <summary>
    /// PlayerPrefs key that AjustarVolumen reads for the stored volume.
    /// </summary>
    private string claveVolumen = CadenaMensajes.clave_volumen;

    private GameObject panelExit;
    private GameObject panelPausa;
    private GameObject panelGUI;
    private GameObject panelPresentacion;
    private GameObject panelResumen;

    private AudioSource audioSource;
    private MusicManager musicManager;
    private AnimacionFadeGUI fadeGUI;
    private AnimacionFadeGUI fadePausa;
    private AnimacionFadeGUI fadeExit;
    private FadeAlphaTweenUI fadeResumen;
    private ManagerAvisosEnPantalla avisosEnPantalla;


    /// <summary>
    /// Chooses what Escape does in Update: true posts pause off and false posts pause on. The pause
    /// handlers and the summary keep it in step.
    /// </summary>
    private bool enPausa;
    /// <summary>
    /// While true, Escape is ignored. It is set while the GUI fades out for pickup or arrival, and
    /// cleared only in OnEnfermoEnAmbulancia; the end-of-level summary sets it for good.
    /// </summary>
    private bool enAnimacion;

    private Slider sliderVolumen;
    private Hospital hospital;

    private ManagerAmbulancia managerAmbulancia;

    private void Awake()
    {
        // Quitar luz ambiental
        RenderSettings.ambientLight = new Color(0, 0, 0, 0);
    }

    private void Start()
    {
        // Listeners are registered first and references are fetched after. The lookups succeed
        // because ReferenciaBasica components add their objects to ManagerReferencias in Awake,
        // which Unity runs before any Start of objects loaded with the scene.
        Singleton<ManagerNotificaciones>.Instance.AddListener(this, NombresNotificaciones.OnInit);
        Singleton<ManagerNotificaciones>.Instance.AddListener(this, NombresNotificaciones.OnAparecePaciente);
        Singleton<ManagerNotificaciones>.Instance.AddListener(this, NombresNotificaciones.OnSeTerminoVidaPaciente);
        Singleton<ManagerNotificaciones>.Instance.AddListener(this, NombresNotificaciones.OnPorMostrarResumenFinalNivel);

        Singleton<ManagerNotificaciones>.Instance.AddListener(this, NombresNotificaciones.OnPausaOn);
        Singleton<ManagerNotificaciones>.Instance.AddListener(this, NombresNotificaciones.OnPausaOff);
        Singleton<ManagerNotificaciones>.Instance.AddListener(this, NombresNotificaciones.OnExitOn);
        Singleton<ManagerNotificaciones>.Instance.AddListener(this, NombresNotificaciones.OnExitOff);
        Singleton<ManagerNotificaciones>.Instance.AddListener(this, NombresNotificaciones.OnSalirNivel);
        Singleton<ManagerNotificaciones>.Instance.AddListener(this, NombresNotificaciones.OnReiniciarJuego);

        Singleton<ManagerNotificaciones>.Instance.AddListener(this, NombresNotificaciones.OnRecogiendoEnfermo);
        Singleton<ManagerNotificaciones>.Instance.AddListener(this, NombresNotificaciones.OnEnfermoEnAmbulancia);
        Singleton<ManagerNotificaciones>.Instance.AddListener(this, NombresNotificaciones.OnLlegoAlHospital);
        Singleton<ManagerNotificaciones>.Instance.AddListener(this, NombresNotificaciones.OnDarPuntaje);

        Singleton<ManagerNotificaciones>.Instance.AddListener(this, NombresNotificaciones.OnPacienteSalvado);
        Singleton<ManagerNotificaciones>.Instance.AddListener(this, NombresNotificaciones.OnJuegoGanado);
        Singleton<ManagerNotificaciones>.Instance.AddListener(this, NombresNotificaciones.OnJuegoPerdido);
        Singleton<ManagerNotificaciones>.Instance.AddListener(this, NombresNotificaciones.OnCargandoNuevoNivelJuego);

        Singleton<ManagerNotificaciones>.Instance.AddListener(this, NombresNotificaciones.OnReiniciandoAmbulancia);
        // LlevaPaciente on this ManagerAmbulancia is read later, when a patient's time runs out or
        // the ambulance restarts.
        managerAmbulancia = Singleton<ManagerReferencias>.Instance.ObtenerReferencia(NombresReferencias.NOMBRES_REFERENCIAS.JUGADOR).GetComponent<ManagerAmbulancia>();

        sliderVolumen = Singleton<ManagerReferencias>.Instance.ObtenerReferencia(NombresReferencias.NOMBRES_REFERENCIAS.SLIDER_VOLUMEN_JUEGO).GetComponent<Slider>();
        hospital = Singleton<ManagerReferencias>.Instance.ObtenerReferencia(NombresReferencias.NOMBRES_REFERENCIAS.HOSPITAL).GetComponent<Hospital>();
        avisosEnPantalla = Singleton<ManagerReferencias>.Instance.ObtenerReferencia(NombresReferencias.NOMBRES_REFERENCIAS.AVISO_EN_PANTALLA).GetComponent<ManagerAvisosEnPantalla>();

        // Paneles
        panelExit = Singleton<ManagerReferencias>.Instance.ObtenerReferencia(NombresReferencias.NOMBRES_REFERENCIAS.PANEL_EXIT);
        panelPausa = Singleton<ManagerReferencias>.Instance.ObtenerReferencia(NombresReferencias.NOMBRES_REFERENCIAS.PANEL_PAUSA);
        panelGUI = Singleton<ManagerReferencias>.Instance.ObtenerReferencia(NombresReferencias.NOMBRES_REFERENCIAS.PANEL_GUI_JUEGO);
        panelPresentacion = Singleton<ManagerReferencias>.Instance.ObtenerReferencia(NombresReferencias.NOMBRES_REFERENCIAS.PANEL_PRESENTACION);
        panelResumen = Singleton<ManagerReferencias>.Instance.ObtenerReferencia(NombresReferencias.NOMBRES_REFERENCIAS.PANEL_RESUMEN);

        // The listener volume is first forced to 1, then AjustarVolumen replaces it with the
        // stored value when one exists.
        AudioListener.volume = 1f;
        AjustarVolumen();

        audioSource = GetComponent<AudioSource>();

        // Starts the looping waiting-for-patient music directly on this AudioSource, then
        // MusicManager fades it in over duracionFadeMusica.
        audioSource.clip = ControladorAudio.ObtenerAudioClip(ControladorAudio.NOMBRES_CLIPS_AUDIO.MUSICA_ESPERANDO_PACIENTE);
        audioSource.loop = true;

        audioSource.Play();

        musicManager = GetComponent<MusicManager>();
        musicManager.PlayMusicaConFadeInGlobal(duracionFadeMusica, true);

        // These fade components come from the panels found above, so the panel lookups must run
        // before these lines.
        fadeGUI = panelGUI.GetComponent<AnimacionFadeGUI>();
        fadePausa = panelPausa.GetComponent<AnimacionFadeGUI>();
        fadeExit = panelExit.GetComponent<AnimacionFadeGUI>();
        fadeResumen = panelResumen.GetComponent<FadeAlphaTweenUI>();

        enPausa = false;
        enAnimacion = false;
    }

    public void CambiarVolumen()
    {
        // musicManager is assigned only later in Start, after AjustarVolumen has already written
        // the slider, so a call before then changes nothing.
        if (musicManager != null)
        {
            musicManager.CambiarVolumenGlobal(sliderVolumen.value);
        }
    }

    private void AjustarVolumen()
    {

        // A stored volume drives both the slider and AudioListener.volume. Without one, both fall
        // to 1, full volume.
        if (PlayerPrefs.HasKey(claveVolumen))
        {
            sliderVolumen.value = PlayerPrefs.GetFloat(claveVolumen);
            AudioListener.volume = sliderVolumen.value;
        }
        else
        {
            AudioListener.volume = sliderVolumen.value = 1f;
        }
    }

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // Escape is ignored while enAnimacion is set. Otherwise it toggles pause according to
            // enPausa.
            if (!enAnimacion)
            {
                if (enPausa)
                {
                    PostPausaOff();
                }
                else
                {
                    PostPausaOn();
                }
            }
        }
    }

    public void PostInit()
    {
        Singleton<ManagerNotificaciones>.Instance.PostNotification(this, NombresNotificaciones.OnInit);
    }

    public void PostPausaOn()
    {
        Singleton<ManagerNotificaciones>.Instance.PostNotification(this, NombresNotificaciones.OnPausaOn);
    }

    public void PostPausaOff()
    {
        Singleton<ManagerNotificaciones>.Instance.PostNotification(this, NombresNotificaciones.OnPausaOff);
        // The volume is saved on leaving pause, after the pause-off notification has been posted.
        musicManager.GuardarVolumen();
    }

    public void PostExitOn()
    {
        Singleton<ManagerNotificaciones>.Instance.PostNotification(this, NombresNotificaciones.OnExitOn);
    }

    public void PostExitOff()
    {
        Singleton<ManagerNotificaciones>.Instance.PostNotification(this, NombresNotificaciones.OnExitOff);
    }

    public void PostSalirDelNivel()
    {
        Singleton<ManagerNotificaciones>.Instance.PostNotification(this, NombresNotificaciones.OnSalirNivel);
        // Posts the exit notification, then loads the main menu through CargarNivel, which fades
        // the music out first.
        nombreNivelACargar = CadenaMensajes.menu_principal;
        CargarNivel(nombreNivelACargar);
    }

    public void PostReiniciarNivel()
    {
        Singleton<ManagerNotificaciones>.Instance.PostNotification(this, NombresNotificaciones.OnReiniciarJuego);
    }

    public void PostReiniciarAmbulancia()
    {
        // The hospital handles the restart before listeners such as this class and Puntaje receive
        // OnReiniciandoAmbulancia.
        hospital.ReinicioAmbulancia();
        Singleton<ManagerNotificaciones>.Instance.PostNotification(this, NombresNotificaciones.OnReiniciandoAmbulancia);
    }

    private void OnInit(Component sender)
    {
        // At init the exit, pause and summary panels start hidden, and the presentation panel
        // fades out while the game GUI fades in.
        DesactivarPanelExit();
        DesactivarPanelPausa();
        DesactivarPanelResumen();

        AnimacionFadeGUI fadePanPresentac = panelPresentacion.GetComponent<AnimacionFadeGUI>();
        fadePanPresentac.ResetReversa();
        fadeGUI.Reset();

        // The presentation panel is destroyed only after its full fade duration, so the fade-out
        // is seen before the object goes.
        Invoke("LimpiezaInicial", fadePanPresentac.tiempoDuracion);
    }

    private void LimpiezaInicial()
    {
        Destroy(panelPresentacion);
    }

    private void OnPorMostrarResumenFinalNivel(Component sender)
    {
        panelResumen.SetActive(true);
        fadeResumen.Reset();
        fadeGUI.ResetReversa();
        // enAnimacion blocks Escape while the summary shows, and enPausa is set to match the
        // paused state.
        enPausa = true;
        enAnimacion = true;
        // The GUI panel is deactivated only after its fade-out duration, so the fade plays out
        // first.
        Invoke("SacarPanelGUIEnResumenInvoke", fadeGUI.tiempoDuracion);
    }

    private void SacarPanelGUIEnResumenInvoke()
    {
        panelGUI.SetActive(false);
    }

    private void OnPausaOn(Component sender)
    {
        // Cancelling a pending DesactivarPanelPausa keeps a quick resume-then-pause from hiding
        // the panel just reopened. An example is pressing Escape again before
        // fadePausa.tiempoDuracion has passed.
        CancelInvoke("DesactivarPanelPausa");
        panelPausa.SetActive(true);
        fadePausa.Reset();
        fadeGUI.ResetReversa();
        // On-screen notices are turned off while paused and back on in OnPausaOff.
        avisosEnPantalla.Activar(false);
        enPausa = true;
    }

    private void OnPausaOff(Component sender)
    {
        fadePausa.ResetReversa();
        fadeGUI.Reset();
        // The pause panel stays active until its fade-out finishes; DesactivarPanelPausa then
        // hides it.
        Invoke("DesactivarPanelPausa", fadePausa.tiempoDuracion);
        avisosEnPantalla.Activar(true);
        enPausa = false;
    }

    private void OnExitOn(Component sender)
    {
        CancelInvoke("DesactivarPanelExit");
        panelExit.SetActive(true);
        fadeExit.Reset();
        // The exit panel replaces the pause panel: exit fades in while pause fades out. The pause
        // panel object stays active underneath.
        fadePausa.ResetReversa();
    }

    private void OnExitOff(Component sender)
    {
        fadeExit.ResetReversa();
        fadePausa.Reset();
        // Reverse swap: pause fades back in, and the exit panel is deactivated after its fade
        // unless OnExitOn cancels that first.
        Invoke("DesactivarPanelExit", fadeExit.tiempoDuracion);
    }

    private void OnReiniciarJuego(Component sender)
    {
        // Reloads the current scene by its own name, after the music fade.
        CargarNivel(Application.loadedLevelName);
    }

    private void OnRecogiendoEnfermo(Component sender)
    {
        fadeGUI.ResetReversa();
        // Picking up a patient hides the GUI and blocks Escape until OnEnfermoEnAmbulancia
        // restores both. It also switches to the carrying-patient music.
        enAnimacion = true;
        musicManager.CambiarAudioClip(
            ControladorAudio.ObtenerAudioClip(
                ControladorAudio.NOMBRES_CLIPS_AUDIO.MUSICA_LLEVANDO_PACIENTE),
                true
        );
    }

    /// <summary>
    /// Ends the pickup or arrival phase: the GUI fades back in and Escape works again.
    /// </summary>
    private void OnEnfermoEnAmbulancia(Component sender)
    {
        fadeGUI.Reset();
        enAnimacion = false;
    }

    private void OnLlegoAlHospital(Component sender)
    {
        // Arrival at the hospital hides the GUI and blocks Escape as pickup does, and returns to
        // the waiting music.
        fadeGUI.ResetReversa();
        enAnimacion = true;
        musicManager.CambiarAudioClip(
            ControladorAudio.ObtenerAudioClip(
                ControladorAudio.NOMBRES_CLIPS_AUDIO.MUSICA_ESPERANDO_PACIENTE),
                true
                );
    }

    private void OnSeTerminoVidaPaciente(Component sender)
    {
        // Music goes back to waiting only if the ambulance was carrying a patient; otherwise it is
        // left as is.
        if (managerAmbulancia.LlevaPaciente)
        {
            musicManager.CambiarAudioClip(
                ControladorAudio.ObtenerAudioClip(
                    ControladorAudio.NOMBRES_CLIPS_AUDIO.MUSICA_ESPERANDO_PACIENTE),
                    true
                    );
        }
    }

    private void OnReiniciandoAmbulancia(Component sender)
    {
        // Same rule as OnSeTerminoVidaPaciente, applied to an ambulance restart.
        if (managerAmbulancia.LlevaPaciente)
        {
            musicManager.CambiarAudioClip(
                ControladorAudio.ObtenerAudioClip(
                    ControladorAudio.NOMBRES_CLIPS_AUDIO.MUSICA_ESPERANDO_PACIENTE),
                    true
                    );
        }
    }

    private void OnDarPuntaje()
    {
        // Paying the score reuses the end-of-pickup handler to fade the GUI back in and clear
        // enAnimacion.
        OnEnfermoEnAmbulancia(this);
    }

    private void OnCargandoNuevoNivelJuego(Component sender)
    {
        // Fades the summary panel out when a new level starts loading.
        fadeResumen.ResetReversa();
    }


    //Metodos para cargar los niveles

    public void CargarNivel(string nombreNivel)
    {
        // With duracionFadeMusica 3, the music fades out over 1.5 s and CargarNivelInvoke runs
        // after the same 1.5 s, so the load starts as the fade ends. The name is kept in a field
        // because Invoke passes no arguments.
        float divisor = 2.0f;
        nombreNivelACargar = nombreNivel;
        musicManager.PlayMusicaConFadeOutGlobal(duracionFadeMusica / divisor, false);
        Invoke("CargarNivelInvoke", duracionFadeMusica / divisor);
    }

    private void CargarNivelInvoke()
    {
        // The name picks the loader. nivel_Next loads the scene manager's next level, nivel_AD and
        // the main menu load as screens, and any other name loads as a level. All of them use the
        // SMFadeTransition transition.
        if (nombreNivelACargar.CompareTo(CadenaMensajes.nivel_Next) == 0)
        {
            SMGameEnvironment.Instance.SceneManager.LoadNextLevel("SMFadeTransition");
        }
        else if (nombreNivelACargar.CompareTo(CadenaMensajes.nivel_AD) == 0)
        {
            SMGameEnvironment.Instance.SceneManager.LoadScreen(nombreNivelACargar, "SMFadeTransition");
        }
        else if(nombreNivelACargar.CompareTo(CadenaMensajes.menu_principal) == 0)
        {
            SMGameEnvironment.Instance.SceneManager.LoadScreen(nombreNivelACargar, "SMFadeTransition");
        }
        else
        {
            SMGameEnvironment.Instance.SceneManager.LoadLevel(nombreNivelACargar, "SMFadeTransition");
        }
    }

    //Cambiar el estado de los paneles
    private void DesactivarPanelExit()
    {
        panelExit.SetActive(false);
    }

    private void DesactivarPanelPausa()
    {
        panelPausa.SetActive(false);
    }

    private void DesactivarPanelResumen()
    {
        panelResumen.SetActive(false);
    }
}
