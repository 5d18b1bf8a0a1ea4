/*
 * Runs the main menu logic. It restores the saved volume into the slider and music, fades music
 * in, and toggles the exit panel with Escape. Menu actions pair music fades with panel animations
 * from ManagerAnimacionesMenuPrincipal and save the volume before leaving the scene or quitting.
 */
using UnityEngine;
using UnityEngine.UI;

public class ManagerLogicaMenuPrincipal : MonoBehaviour {

    public float duracionFadeMusica = 2f;

    private readonly string claveVolumen = CadenaMensajes.clave_volumen;
    string nombreNivel;
    public MusicManager musicManager;

    public Slider sliderVolumen;

    ManagerAnimacionesMenuPrincipal anim;

    bool enPausa;

    void Awake()
    {
        RenderSettings.ambientLight = new Color(0, 0, 0, 0);
    }
	// Use this for initialization
	void Start () {
		if (PlayerPrefs.HasKey (claveVolumen))
        {
			sliderVolumen.value = PlayerPrefs.GetFloat (claveVolumen);
		} 
		else 
		{
            // On first run, both the listener volume and the slider are set to full volume.
            sliderVolumen.value = AudioListener.volume = 1f;
		}
        musicManager.CambiarVolumenGlobal(sliderVolumen.value);
        musicManager.PlayMusicaConFadeInGlobal(duracionFadeMusica, true);
        anim = GetComponent<ManagerAnimacionesMenuPrincipal>();
	}
	
	// Update is called once per frame
	void Update () {
        // Escape toggles the exit panel, and enPausa records whether it is currently shown.
        if(Input.GetKeyDown(KeyCode.Escape))
        {
            if (enPausa)
            {
                OcultarExit();
            }
            else
            {
                MostrarExit();
            }
        }
	}
    public void SalirDePausa()
    {
        musicManager.GuardarVolumen();
        anim.FadeMenuIn();
        anim.FadeSettingsOut();
    }
    /// <summary>
    /// Music fades over a third of duracionFadeMusica (about 0.67 s for 2), and the "LevelSelect"
    /// screen load starts right away.
    /// </summary>
    public void CargarNivel()
    {
        musicManager.PlayMusicaConFadeOutGlobal(duracionFadeMusica / 3f, false);
        nombreNivel = "LevelSelect";
        CargarScreen();
        anim.FadeMenuOut();
    }
    public void CambiarVolumen()
    {
        musicManager.CambiarVolumenGlobal(sliderVolumen.value);
    }
    public void GuardarVolumen()
    {
        musicManager.GuardarVolumen();
    }

    public void Salir()
    {
        PlayMusicFadeOut();
        anim.FadeExitOut();
        anim.FadeMenuSALIRJUEGO();
		// Quit waits the same third as the music fade, so the music can finish fading before the
		// application closes.
		Invoke ("Quit", duracionFadeMusica / 3f);
    }

	void Quit()
	{
        // The volume is saved first, because Application.Quit ends the program.
        musicManager.GuardarVolumen();
        Application.Quit ();
	}
    public void MostrarExit()
    {
        anim.FadeMenuOut();
        anim.FadeExitIn();
        enPausa = true;
    }
    public void OcultarExit()
    {
        anim.FadeMenuIn();
        anim.FadeExitOut();
        enPausa = false;
    }
    public void MostrarSettings()
    {
        anim.FadeMenuOut();
        anim.FadeSettingsIn();
    }
    public void PlayMusicFadeOut()
    {
     musicManager.PlayMusicaConFadeOutGlobal(duracionFadeMusica / 3f, false);   
    }
    void CargarScreen()
    {
        musicManager.GuardarVolumen();
        SMGameEnvironment.Instance.SceneManager.LoadScreen(nombreNivel, "SMFadeTransition");
    }
    void CargarLevel()
    {
        musicManager.GuardarVolumen();
        SMGameEnvironment.Instance.SceneManager.LoadLevel(nombreNivel, "SMFadeTransition");
    }
    /// <summary>
    /// Loads the scene directly, with no transition or fade.
    /// </summary>
    void CargarNivelSinAnimacion()
    {
        musicManager.GuardarVolumen();
        Application.LoadLevel(nombreNivel);
    }
}
