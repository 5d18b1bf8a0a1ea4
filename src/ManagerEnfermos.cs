/*
 * Runs one level of patients. It reads tuning values from ConfigSingleton and gathers scene
 * objects through ManagerReferencias. It then spawns patient prefabs at shuffled spawn points,
 * giving each a life time scaled by distance, and counts the patients saved. At the end it
 * animates a summary slider that lights stars, decides win or loss, and writes progress to
 * PlayerPrefs. Control moves through the handlers with a Component sender, which switch the
 * Estados_Juego object that Update drives each frame. OnInit must set a state before any other
 * handler calls CambiarEstado. The summary runs only after ComenzarProcesadoResumen sets
 * procesarResumen.
 */
using UnityEngine;
using UnityEngine.UI;

public class ManagerEnfermos : MonoBehaviour
{
    public System.Int32 dineroQueDaPacienteSalvado = 200;
    public int cantidadDeEnfermosEnNivel = 2;
    public int enfermosNecesariosSalvar = 1;
    public float tiempoMaxVidaEnfermo = 100.0f;
    public float tiempoMinVidaEnfermo = 50.0f;
    public float tiempoDeEsperaEntreSpawns = 8.0f;
    /// <summary>
    /// The summary slider rises by deltaTime / 8 each frame, which is one unit of value every 8
    /// seconds.
    /// </summary>
    private float velocidadSliderResumen = 8.0f;
    /// <summary>
    /// Cleared by OnPausaOn and set by OnPausaOff, so the current state is not executed while
    /// paused.
    /// </summary>
    private bool actualizarEstado = true;

    // Claves para guardar datos
    private string claveNivelSuperado = CadenaMensajes.clave_NivelSuperado;
    /// <summary>
    /// These keys get level numbers appended in ActualizarNombresClavesPlayerPrefs. In build index
    /// 3, claveCantEstrellas and claveNivelSuperado end in "3" and claveNivelBloqueadoSiguiente
    /// ends in "4".
    /// </summary>
    private string claveNivelBloqueadoSiguiente = CadenaMensajes.clave_NivelBloqueadoSiguiente;
    private string claveCantEstrellas = CadenaMensajes.clave_CantEstrellas;
    private string claveCantNiveles = CadenaMensajes.clave_CantNiveles;
    private static readonly string nombrePathModelos = CadenaMensajes.nombrePathsPrefabs;
    /// <summary>
    /// Read from PlayerPrefs, or 1 when that key is absent. It decides whether a won level leads to
    /// nivel_AD or nivel_Next.
    /// </summary>
    private int cantidadDeNiveles = 1;
    
    // Características pacientes en nivel
    private Estados_Juego estadoActual;
    private float tiempoEnfermoActual;
    private int enfermosSalvados;
    private ControladorReloj reloj;
    private GameObject[] enfermosPresentacion;
    private Text textoEnfermosSalvadosGUI;
    private Animator animatorTextoEnfermosSalvadosGUI;
	private GameObject enfermoActual;
    /// <summary>
    /// Counts patients spawned so far. EsElUltimoEnfermoEnJuego compares it with
    /// cantidadDeEnfermosEnNivel.
    /// </summary>
    public int NroDeEnfermoActual { get; set; }
    public GameObject EnfermoActual { get { return enfermoActual; } }

    // Referencias Resumen
    private bool procesarResumen;
    /// <summary>
    /// The slider value each star needs, filled in by CalcularValoresParaObtenerEstrellas with one
    /// entry per star.
    /// </summary>
    private float[] valoresParaObtenerEstrellas;
    /// <summary>
    /// Ratio of saved patients to patients in the level, the point where the summary slider stops.
    /// </summary>
    private float valorAlQueLlegaraElSlider;
    private float duracionAnimacionEstrella;
    public Slider SliderResumen { get; set; }
    public Text TextoResumen { get; set; }
    public GameObject[] Estrellas { get; set; }
    /// <summary>
    /// Starts as the current scene and is replaced by the win or loss handler before the summary
    /// button can load it.
    /// </summary>
    private string nombreNivelACargar = string.Empty;
    private GameObject botonResumen;
    private int estrellasConseguidas;
    private int nroNivelActual;

    // Puntos Spawn Enfermo
    private Transform[] lugares_de_spawn;
    /// <summary>
    /// Shuffled order of spawn indices, with lugarActualSpawn as the cursor into it. The cursor is
    /// -1 right after a reshuffle so the next increment lands on 0.
    /// </summary>
    private int[] lugaresAleatoriosSpawn;
    private int lugarActualSpawn;

    // Modelos Enfermos
    private GameObject[] modelos_enfermos;
    private int[] lugaresAleatoriosModelosEnfermos;
    private int lugarActualModelosEnfermos;

    // Referencias
    private float  maxDistanciaPuntoSpawn;
    private Transform hospital;
    private Transform ambulancia;
    

    /// <summary>
    /// Configuration is loaded first, because the presentation icons below depend on
    /// enfermosNecesariosSalvar.
    /// </summary>
    void Start()
    {
        CargarDatosXML();
        ActualizarNombresClavesPlayerPrefs();

        hospital = ManagerReferencias.Instance.ObtenerReferencia(NombresReferencias.NOMBRES_REFERENCIAS.HOSPITAL).GetComponent<Transform>();
        ambulancia = ManagerReferencias.Instance.ObtenerReferencia(NombresReferencias.NOMBRES_REFERENCIAS.JUGADOR).GetComponent<Transform>();
        TextoResumen = ManagerReferencias.Instance.ObtenerReferencia(NombresReferencias.NOMBRES_REFERENCIAS.TEXTO_RESUMEN).GetComponent<Text>();
        SliderResumen = ManagerReferencias.Instance.ObtenerReferencia(NombresReferencias.NOMBRES_REFERENCIAS.SLIDER_RESUMEN).GetComponent<Slider>();
        reloj = ManagerReferencias.Instance.ObtenerReferencia(NombresReferencias.NOMBRES_REFERENCIAS.RELOJ).GetComponent<ControladorReloj>();
        textoEnfermosSalvadosGUI = ManagerReferencias.Instance.ObtenerReferencia(NombresReferencias.NOMBRES_REFERENCIAS.TEXTO_ENFERMOS_SALVADOS_GUI).GetComponent<Text>();
        animatorTextoEnfermosSalvadosGUI = textoEnfermosSalvadosGUI.GetComponent<Animator>();

        // GetComponentsInChildren returns the panel's own Transform first, so index 0 is skipped
        // and the array is one shorter than the result.
        Transform[] aux = ManagerReferencias.Instance.ObtenerReferencia(NombresReferencias.NOMBRES_REFERENCIAS.PANEL_ESTRELLAS_RESUMEN).GetComponentsInChildren<Transform>();
        Estrellas = new GameObject[aux.Length - 1];
        for (int i = 0; i < Estrellas.Length; i++)
        {
            Estrellas[i] = aux[i+1].gameObject;
            // Stars start hidden and silent. ProcesarResumenNivel enables each one as the slider
            // passes its threshold.
            Estrellas[i].GetComponent<Image>().enabled = false;
            Estrellas[i].GetComponent<Animator>().enabled = false;
            Estrellas[i].GetComponent<AudioSource>().enabled = false;
        }

        aux = ManagerReferencias.Instance.ObtenerReferencia(NombresReferencias.NOMBRES_REFERENCIAS.PANEL_ENFERMOS_PRESENTACION).GetComponentsInChildren<Transform>();
        enfermosPresentacion = new GameObject[aux.Length - 1];
        // The first enfermosNecesariosSalvar icons are shown and the rest hidden. With 5 icons and
        // 2 needed, icons 0 and 1 are active and 2 to 4 inactive.
        for (int i = 0; i < enfermosNecesariosSalvar; i++)
        {
            enfermosPresentacion[i] = aux[i + 1].gameObject;
            enfermosPresentacion[i].SetActive(true);
        }
        for (int i = enfermosNecesariosSalvar; i < enfermosPresentacion.Length; i++)
        {
            enfermosPresentacion[i] = aux[i + 1].gameObject;
            enfermosPresentacion[i].SetActive(false);
        }
        
        // Placeholder clock time until SpawnEnfermo sets a distance-based one.
        reloj.TiempoVida = tiempoMinVidaEnfermo;
        tiempoEnfermoActual = 0.0f;
        NroDeEnfermoActual = 0;
        enfermosSalvados = 0;
        actualizarEstado = true;

        ActualizarTextoResumen();
        SliderResumen.GetComponent<Slider>().value = 0.0f;
        valorAlQueLlegaraElSlider = 0.0f;
        ActualizarPanelEnfermosSalvadosGUI();
        procesarResumen = false;
        // Must follow the SliderResumen and Estrellas assignments, since it reads the slider's
        // maxValue and the star count.
        CalcularValoresParaObtenerEstrellas();
        // Reads the animator of Estrellas[0], so at least one star must exist.
        CalcularValorDuracionAnimacionEstrella();
        botonResumen = ManagerReferencias.Instance.ObtenerReferencia(NombresReferencias.NOMBRES_REFERENCIAS.BOTON_RESUMEN);
        botonResumen.SetActive(false);
        estrellasConseguidas = 0;
        nombreNivelACargar = Application.loadedLevelName;        

        // Spawn points must be loaded before CalcularValoresDistanciaSpawn reads them.
        CargarPuntosDeSpawn_y_ModelosEnfermos();
        CalcularValoresDistanciaSpawn();
    }

    #region CARGAR XML
    private void CargarDatosXML()
    {
        // TryParse writes 0 to its out argument when parsing fails, so a bad config value replaces
        // the inspector default with 0, not with the default.
        int.TryParse(ConfigSingleton.Instance.option[ConfigSingleton.CANT_ENFERMOS_EN_NIVEL], out cantidadDeEnfermosEnNivel);
        int.TryParse(ConfigSingleton.Instance.option[ConfigSingleton.ENFERMOS_NECESARIOS_SALVAR], out enfermosNecesariosSalvar);
        float.TryParse(ConfigSingleton.Instance.option[ConfigSingleton.TIEMPO_MAX_VIDA_ENFERMO], out tiempoMaxVidaEnfermo);
        float.TryParse(ConfigSingleton.Instance.option[ConfigSingleton.TIEMPO_MIN_VIDA_ENFERMO], out tiempoMinVidaEnfermo);
        float.TryParse(ConfigSingleton.Instance.option[ConfigSingleton.TIEMPO_ESPERA_SPAWN], out tiempoDeEsperaEntreSpawns);
        int.TryParse(ConfigSingleton.Instance.option[ConfigSingleton.DINERO_QUE_DA_ENFERMO_SALVADO], out dineroQueDaPacienteSalvado);
    }
    #endregion

    #region CALCULAR DISTANCIAS SPAWN
    // Calcula la distancia entre el hospital y cada punto de spawn, y se queda con la mayor como maxDistanciaPuntoSpawn.
    // Es el punto de spawn mas alejado del hospital. Despues me va a servir para determinar la duración que va a tener
    // cada paciente
    private void CalcularValoresDistanciaSpawn()
    {
        // Starts from point 0 and keeps the maximum, so at least one spawn point is required.
        maxDistanciaPuntoSpawn = Vector3.Distance(hospital.position, lugares_de_spawn[0].transform.position);
        for (int i = 1; i < lugares_de_spawn.Length; i++)
        {
            maxDistanciaPuntoSpawn = Mathf.Max(maxDistanciaPuntoSpawn, Vector3.Distance(hospital.position, lugares_de_spawn[i].transform.position));
        }
    }
    #endregion

    #region CARGAR SPAWNS/MODELOS
    private void CargarPuntosDeSpawn_y_ModelosEnfermos()
    {
        lugarActualSpawn = 0;
        lugarActualModelosEnfermos = 0;

        Transform[] aux = ManagerReferencias.Instance.ObtenerReferencia(NombresReferencias.NOMBRES_REFERENCIAS.LUGARES_DE_SPAWN).GetComponentsInChildren<Transform>();
        
        lugares_de_spawn = new Transform[aux.Length - 1];
        for (int i = 0; i < lugares_de_spawn.Length; i++)
        {
            lugares_de_spawn[i] = aux[i + 1];
        }
        
        // On this first call lugaresAleatoriosSpawn is still null, so the generator skips its
        // repeat check.
        lugaresAleatoriosSpawn = GenerarVectorAleatorioPuntosSpawn(lugares_de_spawn.Length);

        // Uses int.Parse, which throws on a bad value, unlike the TryParse reads in
        // CargarDatosXML.
        int cantidadModelos = int.Parse(ConfigSingleton.Instance.option[ConfigSingleton.CANT_MODELOS_ENFERMOS]);
        CargarModelos(cantidadModelos);
        lugaresAleatoriosModelosEnfermos = GenerarVectorAleatorioModelosEnfermos(modelos_enfermos.Length);
    }

    private void CargarModelos(int cantidadDeModelos)
    {
        modelos_enfermos = new GameObject[cantidadDeModelos];
        string nombrePath = string.Empty;
        for (int i = 0; i < cantidadDeModelos; i++)
        {
            // The option key is built from NOMBRE_BASE_OPCION_MODELO and the index i, and the
            // prefab name found there is appended to the resources path prefix.
            nombrePath = nombrePathModelos + ConfigSingleton.Instance.option[ConfigSingleton.NOMBRE_BASE_OPCION_MODELO + i];
            modelos_enfermos[i] = Resources.Load<GameObject>(nombrePath);
        }
    }
    // Genera un vector con los indices mezclados al azar, sin repetir
    private int[] GenerarVectorAleatorioPuntosSpawn(int cantidadPuntosSpawn)
    {
        // Random.Range with int arguments excludes the upper bound, so index stays within 0 to n-1
        // and each slot swaps with any slot. After a reshuffle, if the new first point equals the
        // previous order's last point, the first and last are swapped so one point is not used
        // twice in a row. If the previous order ended with 3 and the new one starts with 3, the 3
        // moves to the end. With a single spawn point the swap changes nothing.
        int[] numStart = new int[cantidadPuntosSpawn];
        int aux, index;
        for (int i = 0; i < cantidadPuntosSpawn; i++)
        {
            numStart[i] = i;
        }

        for (int i = 0; i < cantidadPuntosSpawn; i++)
        {
            index = Random.Range(0, cantidadPuntosSpawn);
            aux = numStart[i];
            numStart[i] = numStart[index];
            numStart[index] = aux;
        }

        if (lugaresAleatoriosSpawn != null)
        {
            if (lugaresAleatoriosSpawn[cantidadPuntosSpawn - 1] == numStart[0])
            {
                aux = numStart[0];
                numStart[0] = numStart[cantidadPuntosSpawn - 1];
                numStart[cantidadPuntosSpawn - 1] = aux;
            }
        }

        // -1 makes the next increment in SpawnEnfermo land on index 0. SpawnEnfermo also sets the
        // cursor to 0 itself after a reshuffle.
        lugarActualSpawn = -1;
        return numStart;
    }

    /// <summary>
    /// Same swap shuffle as the spawn points but without the repeat check, so a model can appear
    /// twice in a row across reshuffles.
    /// </summary>
    private int[] GenerarVectorAleatorioModelosEnfermos(int cantidadDeModelos)
    {
        int[] numStart = new int[cantidadDeModelos];
        int aux, index;

        for (int i = 0; i < cantidadDeModelos; i++)
        {
            numStart[i] = i;
        }

        for (int i = 0; i < cantidadDeModelos; i++)
        {
            index = Random.Range(0, cantidadDeModelos);
            aux = numStart[i];
            numStart[i] = numStart[index];
            numStart[index] = aux;
        }

        lugarActualModelosEnfermos = -1;
        return numStart;
    }

    #endregion

    #region ACTUALIZAR CLAVES PLAYERPREFS
    private void ActualizarNombresClavesPlayerPrefs()
    {
        if (PlayerPrefs.HasKey(claveCantNiveles))
        {
            cantidadDeNiveles = PlayerPrefs.GetInt(claveCantNiveles);
        }
        else
        {
            cantidadDeNiveles = 1;
        }

        // loadedLevel is the scene's build index, which is used both for the key suffixes and for
        // the last level comparison in OnJuegoGanado.
        nroNivelActual = Application.loadedLevel;
        claveNivelBloqueadoSiguiente += (nroNivelActual + 1).ToString();

        claveCantEstrellas += Application.loadedLevel.ToString();
        claveNivelSuperado += Application.loadedLevel.ToString();
    }
    #endregion

    #region Metodos Resumen
    private void CalcularValorDuracionAnimacionEstrella()
    {
        Animator animator = Estrellas[0].GetComponent<Animator>();
        // If this call returns null, duracionAnimacionEstrella keeps its default 0, and the
        // victory check is then invoked with no delay.
        AnimationInfo[] animationInfo = animator.GetCurrentAnimationClipState(0);
        if (animationInfo != null)
        {
            if (animationInfo.Length > 0)
            {
                duracionAnimacionEstrella = animationInfo[0].clip.length;
            }
            else
            {
                duracionAnimacionEstrella = 1.0f;
            }
        }
    }

    /// <summary>
    /// Threshold i is maxValue / (stars - i). With 3 stars and maxValue 1 the thresholds are 0.333,
    /// 0.5 and 1, so the last star needs every patient saved.
    /// </summary>
    private void CalcularValoresParaObtenerEstrellas()
    {
        valoresParaObtenerEstrellas = new float[Estrellas.Length];
        float aux1 = valoresParaObtenerEstrellas.Length;        // Cantidad de valores que tendrá el vector
        float aux2 = SliderResumen.maxValue;                    // Valor máximo que tiene el Slider

        for (int i = 0; i < aux1; i++)
        {
            valoresParaObtenerEstrellas[i] = (aux2 / (aux1 - i));
        }
    }

    private void CalcularValorAlQueLlegaraElSlider()
    {
        // Example: 3 of 4 saved gives 0.75. With the thresholds above, stars one and two light and
        // the third does not.
        float aux1 = (float)enfermosSalvados;
        float aux2 = (float)cantidadDeEnfermosEnNivel;
        valorAlQueLlegaraElSlider = (aux1 / aux2);
    }

    private void ActualizarPanelEnfermosSalvadosGUI()
    {
        if (animatorTextoEnfermosSalvadosGUI != null)
        {
            animatorTextoEnfermosSalvadosGUI.Play(0);
        }
        // Shows saved patients against the level total, between the two message parts.
        textoEnfermosSalvadosGUI.text = CadenaMensajes.juego_Pacientes_Salvados_GUI + enfermosSalvados + CadenaMensajes.juego_Pacientes_Salvados_GUI_Separacion + cantidadDeEnfermosEnNivel;
    }

    private void ActualizarTextoResumen()
    {
        // Shows the number of patients needed against the number saved.
        TextoResumen.text = CadenaMensajes.juego_Pacientes_Resumen_NEEDED + enfermosNecesariosSalvar + CadenaMensajes.juego_Pacientes_Resumen_SAVED + enfermosSalvados;
    }
    #endregion

    #region  Métodos Manejo Maquinas de Estado
    /// <summary>
    /// Sets the first state. Update and CambiarEstado do nothing useful until this has run.
    /// </summary>
    private void OnInit(Component sender)
    {
        estadoActual = Estado_En_Espera.Instancia;
        estadoActual.Start(gameObject);
    }

	void Update ()
    {
        // Skips the frame while paused or before OnInit has set a state.
        if (actualizarEstado && estadoActual != null)
        {
            estadoActual.Ejecutar(gameObject);
        }
	}

    // Llamo a este método desde la máquina de estado para saber cual es el estado actual
    public Estados_Juego EnQueEstadoSeEncuentra()
    {
        return estadoActual;
    }

    /// <summary>
    /// Calls Salir on the old state before Start on the new one, and it needs estadoActual to be
    /// non-null.
    /// </summary>
    private void CambiarEstado(Estados_Juego estadoNuevo)
    {
        estadoActual.Salir(gameObject);
        estadoActual = estadoNuevo;
        estadoActual.Start(gameObject);
    }
    #endregion

    private void SpawnEnfermo()
    {
        // Both cursors advance together. Whichever passes its end is reshuffled and restarted at
        // 0, so with 4 points the fifth spawn starts a new order.
        lugarActualSpawn++;
        lugarActualModelosEnfermos++;
        if (lugarActualSpawn >= lugares_de_spawn.Length)
        {
            lugaresAleatoriosSpawn = GenerarVectorAleatorioPuntosSpawn(lugares_de_spawn.Length);
            lugarActualSpawn = 0;
        }

        if (lugarActualModelosEnfermos >= modelos_enfermos.Length)
        {
            lugaresAleatoriosModelosEnfermos = GenerarVectorAleatorioModelosEnfermos(modelos_enfermos.Length);
            lugarActualModelosEnfermos = 0;
        }

        enfermoActual = Instantiate(modelos_enfermos[lugaresAleatoriosModelosEnfermos[lugarActualModelosEnfermos]], lugares_de_spawn[lugaresAleatoriosSpawn[lugarActualSpawn]].position, lugares_de_spawn[lugaresAleatoriosSpawn[lugarActualSpawn]].rotation) as GameObject;
        enfermoActual.name = CadenaMensajes.juego_NombreEnfermoEnJuego;

        // The clock gets the new patient's life time only after it is instantiated, because the
        // time depends on its position.
        tiempoEnfermoActual = CalcularTiempoRespectoADistancia();
        reloj.TiempoVida = tiempoEnfermoActual;
        NroDeEnfermoActual++;
    }

    private float CalcularTiempoRespectoADistancia()
    {
        float tiempoFinal = tiempoMinVidaEnfermo;
        // The farther of the hospital and the ambulance sets the time, scaled linearly against the
        // farthest spawn point and clamped to the min and max. With max 100, min 50 and
        // maxDistancia 40, a distance of 30 gives 75, while a distance of 10 gives 25, which
        // clamps to 50.
        float distanciaAHospital = Vector3.Distance(enfermoActual.transform.position, hospital.position);
        float distanciaAAmbulancia = Vector3.Distance(enfermoActual.transform.position, ambulancia.position);
        float distanciaFinal = Mathf.Max(distanciaAHospital, distanciaAAmbulancia);
        tiempoFinal = distanciaFinal * tiempoMaxVidaEnfermo / maxDistanciaPuntoSpawn;
        tiempoFinal = Mathf.Clamp(tiempoFinal, tiempoMinVidaEnfermo, tiempoMaxVidaEnfermo);
        return tiempoFinal;
    }

    public bool EsElUltimoEnfermoEnJuego()
    {
        bool aux = false;
        // True once the number of patients spawned reaches the level total.
        if (NroDeEnfermoActual >= cantidadDeEnfermosEnNivel)
        {
            aux = true;
        }
        return aux;
    }

	/// <summary>
	/// Patient died: its reference is removed, and either the level returns to waiting or the
	/// summary is scheduled after 0.4 of the spawn wait.
	/// </summary>
	private void OnSeTerminoVidaPaciente(Component sender)
    {
        Singleton<ManagerReferencias>.Instance.EliminarReferencia(NombresReferencias.NOMBRES_REFERENCIAS.ENFERMO);
		if (!EsElUltimoEnfermoEnJuego())
        {
            CambiarEstado(Estado_En_Espera.Instancia);
        }
        else
        {
            // Invoke finds the method by its name as a string, so renaming MostrarResumenFinal
            // would make it fail without a compile error.
            Invoke("MostrarResumenFinal", tiempoDeEsperaEntreSpawns * 0.4f);
        }

		// The field is cleared after Destroy so EnfermoActual no longer returns the removed
		// object.
		Destroy(enfermoActual);
		enfermoActual = null;
    }

    private void MostrarResumenFinal()
    {
        ActualizarTextoResumen();
        CalcularValorAlQueLlegaraElSlider();
        CambiarEstado(Estado_Por_Mostrar_Resumen_Nivel.Instancia);
        // A half-second pause after the state change before the slider starts moving.
        Invoke("ComenzarProcesadoResumen", 0.5f);
    }

    private void ComenzarProcesadoResumen()
    {
        procesarResumen = true;
    }

    private void OnAparecePaciente(Component sender)
    {
        // The state changes before the spawn, so the new state starts while enfermoActual is still
        // the previous value.
        CambiarEstado(Estado_Aparecio_Paciente.Instancia);
        AudioOneShot.PlayOneShot(ControladorAudio.NOMBRES_CLIPS_AUDIO.RING_PHONE);
        SpawnEnfermo();
    }

    private void OnPausaOn(Component sender)
    {
        actualizarEstado = false;
    }

    private void OnPausaOff(Component sender)
    {
        actualizarEstado = true;
    }

    /// <summary>
    /// Only removes the patient object and changes no counter or state. Counting happens in
    /// OnPacienteSalvado.
    /// </summary>
    private void OnDarPuntaje()
    {
        Destroy(enfermoActual);
        enfermoActual = null;
    }

    private void OnPacienteSalvado(Component sender)
    {
        // The count and label are updated before the last-patient check, so the final save is
        // included in the summary ratio.
        enfermosSalvados++;
        ActualizarPanelEnfermosSalvadosGUI();
        if (!EsElUltimoEnfermoEnJuego())
        {
            CambiarEstado(Estado_En_Espera.Instancia);
        }
        else
        {
            Invoke("MostrarResumenFinal", tiempoDeEsperaEntreSpawns * 0.25f);
        }
    }

    /// <summary>
    /// Does work only while procesarResumen is set. It raises the slider, lights every star whose
    /// threshold is reached, and keeps estrellasConseguidas at the highest star index plus one.
    /// </summary>
    public void ProcesarResumenNivel()
    {
        if (procesarResumen)
        {
            SliderResumen.value += (Time.deltaTime / velocidadSliderResumen);
            for (int i = 0; i < valoresParaObtenerEstrellas.Length; i++)
            {
                if (SliderResumen.value >= valoresParaObtenerEstrellas[i])
                {
                    Estrellas[i].GetComponent<Image>().enabled = true;
                    Estrellas[i].GetComponent<Animator>().enabled = true;
                    Estrellas[i].GetComponent<AudioSource>().enabled = true;
                    estrellasConseguidas = Mathf.Max(estrellasConseguidas, i + 1);
                }
            }

            // A frame can overshoot the target, so the value is snapped back to it before the
            // summary stops.
            if (SliderResumen.value >= valorAlQueLlegaraElSlider)
            {
                SliderResumen.value = valorAlQueLlegaraElSlider;
                procesarResumen = false;
                // Waits for the star animation length before deciding the outcome.
                Invoke("CalcularCondicionDeVictoria", duracionAnimacionEstrella);
            }
        }
    }

    private void CalcularCondicionDeVictoria()
    {
        // Win or loss depends only on the saved count against the required count, not on the
        // stars.
        if (enfermosSalvados >= enfermosNecesariosSalvar)
        {
            Singleton<ManagerNotificaciones>.Instance.PostNotification(this, NombresNotificaciones.OnJuegoGanado);
        }
        else
        {
            Singleton<ManagerNotificaciones>.Instance.PostNotification(this, NombresNotificaciones.OnJuegoPerdido);
        }

        botonResumen.SetActive(true);
        // The listener is added here rather than in Start, so the button only works after the
        // outcome is posted.
        botonResumen.GetComponent<Button>().onClick.AddListener(() => { PresionadoBotonResumen(); });
    }

    private void OnJuegoGanado(Component sender)
    {
        botonResumen.GetComponent<Image>().sprite = Resources.Load<Sprite>("TexturasBotonResumen/BotonAvanzar");
        // A win marks this level passed, unlocks the next one (0 under its key) and stores the
        // stars earned.
        PlayerPrefs.SetInt(claveNivelSuperado, 1);
        PlayerPrefs.SetInt(claveNivelBloqueadoSiguiente, 0);
        PlayerPrefs.SetInt(claveCantEstrellas, estrellasConseguidas);
        PlayerPrefs.Save();

        /// El ultimo nivel del juego. Si cargo ese, luego debo cargar el nivel AD
        if (nroNivelActual >= cantidadDeNiveles)
        {
            nombreNivelACargar = CadenaMensajes.nivel_AD;
        }
        else
        {
            nombreNivelACargar = CadenaMensajes.nivel_Next;
        }
    }

    private void OnJuegoPerdido(Component sender)
    {
        botonResumen.GetComponent<Image>().sprite = Resources.Load<Sprite>("TexturasBotonResumen/BotonResetAmbulancia");
        // A loss clears the passed flag and the stars, leaves the next level's lock alone, and
        // reloads the current scene.
        PlayerPrefs.SetInt(claveNivelSuperado, 0);
        PlayerPrefs.SetInt(claveCantEstrellas, 0);
        nombreNivelACargar = Application.loadedLevelName;
        PlayerPrefs.Save();
    }

    private void PresionadoBotonResumen()
    {
        // The notification is posted before CargarNivel, so listeners react before the new scene
        // is requested.
        Singleton<ManagerNotificaciones>.Instance.PostNotification(this, NombresNotificaciones.OnCargandoNuevoNivelJuego);
        GetComponent<ManagerEscenaJuego>().CargarNivel(nombreNivelACargar);
        botonResumen.SetActive(false);
    }

    private void OnReiniciandoAmbulancia(Component sender)
    {
        // A reset while the ambulance is carrying a patient counts as that patient dying.
        if (ambulancia.GetComponent<ManagerAmbulancia>().LlevaPaciente)
        {
            OnSeTerminoVidaPaciente(this);
        }
    }

}
