/*
 * Controls the level select scene. It restores the saved volume, fades music in, and then waits
 * for a level choice or Escape. Loading a level or returning to the menu fades music and the panel
 * out, then starts a scene transition after a short delay; quitting closes the application.
 */
using UnityEngine;

public class ManagerSeleccionNivel : MonoBehaviour {

    private readonly string claveVolumen = CadenaMensajes.clave_volumen;	
	public float duracionFadeMusica = 2f;
	string nombreNivel;
	enum ETAPA_MENU_SELECCION{SELECCION_DE_NIVEL = 0,  CARGANDO_NUEVO_NIVEL = 1, CARGANDO_MENU_PRINCIPAL = 2, SALIENDO = 3, FINAL = 4}
	ETAPA_MENU_SELECCION etapa;
	MusicManager musicManager;
    AnimacionFadeGUI fadeSeleccionNivel;

	void Awake()
	{
		RenderSettings.ambientLight = new Color (0, 0, 0, 0);
	}
	void Start () {
		
		// MusicManager is found by tag, so an object tagged "MusicManager" must exist in the
		// scene.
		musicManager = GameObject.FindGameObjectWithTag ("MusicManager").GetComponent<MusicManager> ();
        if (PlayerPrefs.HasKey(claveVolumen))
        {
			AudioListener.volume = PlayerPrefs.GetFloat(claveVolumen);
        }
		else
		{
			AudioListener.volume = 1;
		}

		musicManager.CambiarVolumenGlobal (AudioListener.volume);

		etapa = ETAPA_MENU_SELECCION.SELECCION_DE_NIVEL; 
		GameObject aux = GameObject.FindGameObjectWithTag ("MenuSeleccionNivel"); 
        fadeSeleccionNivel = aux.GetComponent<AnimacionFadeGUI>();
        musicManager.PlayMusicaConFadeInGlobal(duracionFadeMusica, true);
	}
	
	// Update is called once per frame
	void Update () {
        // Escape is only handled while the player is selecting, so later presses are ignored once
        // a load has started.
        if (etapa == ETAPA_MENU_SELECCION.SELECCION_DE_NIVEL && Input.GetKeyUp(KeyCode.Escape))
        {
            MostrarMenuDeSalida();
        }
	}
    public void MostrarMenuDeSalida()
    {
		nombreNivel = "MenuPrincipal";
		CambiarEstado (ETAPA_MENU_SELECCION.CARGANDO_MENU_PRINCIPAL);
    }
    #region FUNCIONES PUBLICAS
    public void SalirDelJuego()
    {
        CambiarEstado(ETAPA_MENU_SELECCION.SALIENDO);
    }
    #endregion
    /// <summary>
    /// Both loading states wait duracionFadeMusica / 3.5 (about 0.57 s for 2) before the
    /// transition. etapa is set last, which replaces the FINAL value that PrepararCargaDeNuevoNivel
    /// wrote.
    /// </summary>
    void CambiarEstado(ETAPA_MENU_SELECCION nuevaEtapa)
    {
        switch (nuevaEtapa)
        {
            case ETAPA_MENU_SELECCION.SALIENDO: Application.Quit();
                break;
            case ETAPA_MENU_SELECCION.CARGANDO_NUEVO_NIVEL: PrepararCargaDeNuevoNivel();
                Invoke("CargarLevel", duracionFadeMusica / 3.5f);                
				break;
			case ETAPA_MENU_SELECCION.CARGANDO_MENU_PRINCIPAL: PrepararCargaDeNuevoNivel();
                Invoke("CargarScreen", duracionFadeMusica / 3.5f); 
                break;
        }
        etapa = nuevaEtapa;
    }
    /// <summary>
    /// Music fades over a third of duracionFadeMusica, and the selection panel plays its reverse
    /// fade.
    /// </summary>
    void PrepararCargaDeNuevoNivel()
    {
        musicManager.PlayMusicaConFadeOutGlobal(duracionFadeMusica / 3, false);
        fadeSeleccionNivel.ResetReversa();
        etapa = ETAPA_MENU_SELECCION.FINAL;
    }
	public void CargarNivel(string nombreNivelACargar)
	{
		nombreNivel = nombreNivelACargar;
		CambiarEstado (ETAPA_MENU_SELECCION.CARGANDO_NUEVO_NIVEL);
	}
    void CargarLevel()
    {
        SMGameEnvironment.Instance.SceneManager.LoadLevel(nombreNivel, "SMFadeTransition");
    }
    void CargarScreen()
    {
        SMGameEnvironment.Instance.SceneManager.LoadScreen(nombreNivel, "SMFadeTransition");
    }
    void CargarNivelSinAnimacion()
    {
        Application.LoadLevel(nombreNivel);
    }
}
