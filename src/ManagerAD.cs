/*
 * Plays music at the saved volume with a fade-in when the scene starts. Escape or Salir fades the
 * AD panel out in reverse and fades the music out, then loads the main menu after
 * duracionFadeMusica. CargarAD runs the same fade-out but then only logs a message.
 */
using UnityEngine;
using UnityEngine.UI;

public class ManagerAD : MonoBehaviour {

    public float duracionFadeMusica = 2f;
    MusicManager musicManager;
    AnimacionFadeGUI fade;
    bool enPausa;
    GameObject panelAD;

    private readonly string claveVolumen = CadenaMensajes.clave_volumen;
    

	// Use this for initialization
    void Awake()
    {
        // Sets the scene's ambient light to black before anything is drawn.
        RenderSettings.ambientLight = new Color(0, 0, 0, 0);
    }
	void Start () {
        panelAD = Singleton<ManagerReferencias>.Instance.ObtenerReferencia(NombresReferencias.NOMBRES_REFERENCIAS.PANEL_AD);
		musicManager = GetComponent<MusicManager>();
        float volumen;
        // Without a saved value, the current listener volume is kept instead.
        if (PlayerPrefs.HasKey(claveVolumen))
        {
            volumen = PlayerPrefs.GetFloat(claveVolumen);
        }
        else
        {
            volumen = AudioListener.volume;
        }
        musicManager.CambiarVolumenGlobal(volumen);
            musicManager.PlayMusicaConFadeInGlobal(duracionFadeMusica, true);
        fade = panelAD.GetComponent<AnimacionFadeGUI>();
	}
	
	// Update is called once per frame
	void Update () {
        if(Input.GetKeyDown(KeyCode.Escape) && !enPausa)
        {
            Salir();
        }
	}

    public void Salir()
    {
        PrepararGUIParaDesaparecer();
        Invoke("CargarLevel", duracionFadeMusica);
        // Once set, this stops further Escape presses from scheduling another menu load.
        enPausa = true;
    }
    public void CargarAD()
    {
        PrepararGUIParaDesaparecer();
        Invoke("CargarJuegoAD", duracionFadeMusica);
        
    }
    void PrepararGUIParaDesaparecer()
    {
        fade.ResetReversa();
        musicManager.PlayMusicaConFadeOutGlobal(duracionFadeMusica, false);
    }
    void CargarJuegoAD()
    {
        Debug.Log("AD");
    }
    void CargarLevel()
    {
        SMGameEnvironment.Instance.SceneManager.LoadScreen(CadenaMensajes.menu_principal, "SMFadeTransition");
    }
}
