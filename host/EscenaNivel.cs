/*
 * Builds a level scene in code. Construir first fills the manager object, registers the patient
 * prefabs, and then builds the city, hospital, ambulance and cameras through its helpers. It then
 * adds the water, spawn points, traffic and follow indicator, and ends with Gui, which wires the
 * canvas controls to the ManagerEscenaJuego it is given. Objects that scripts need to find get a
 * NOMBRES_REFERENCIAS value through Referencia. Piezas.Objeto sets every position as a local
 * offset, so a child's place follows its parent, and root objects sit at their given coordinates.
 */
using UnityEngine;
using UnityEngine.UI;
using static Piezas;
using REF = NombresReferencias.NOMBRES_REFERENCIAS;

/// <summary>
/// A level: the city, the ambulance, the hospital, the cameras, the water, the traffic and the GUI,
/// with every reference the level's scripts look up. Both levels share it; they differ only in
/// their settings file, which Config reads by the scene's name.
/// </summary>
public static class EscenaNivel
{
    /// <summary>The patient models that the settings may name, as Prefabs/Enfermos/&lt;model&gt;.</summary>
    private static readonly string[] ModelosEnfermos = { "EnfermoAnciano", "EnfermaJoven" };

    /// <summary>
    /// Juego registers this method as the builder for both level entries, so both levels get
    /// exactly this layout and differ only through Config's settings.
    /// </summary>
    public static void Construir()
    {
        // Config must be first: its Awake reads the settings that the other Awakes use.
        GameObject manager = Objeto("ManagerJuego", null, 0, 0, 0);
        manager.AddComponent<Config>();
        manager.AddComponent<ControladorAudio>();
        manager.AddComponent<AudioOneShot>();
        // The ManagerEscenaJuego instance is kept because Gui wires the level's buttons and the
        // game volume slider to its methods.
        ManagerEscenaJuego escena = manager.AddComponent<ManagerEscenaJuego>();
        manager.AddComponent<ManagerEnfermos>();
        manager.AddComponent<MusicManager>();
        manager.AddComponent<fade_volumen_global>();
        // The manager's own AudioSource has playOnAwake off, so it sounds only when a script plays
        // it.
        Con<AudioSource>(manager, a => a.playOnAwake = false);
        Referencia(manager, REF.MANAGER_JUEGO_Y_ESCENA);

        foreach (string modelo in ModelosEnfermos)
        {
            // Enfermo builds a separate prefab for each model, registered under
            // CadenaMensajes.nombrePathsPrefabs followed by the model name. For example, the
            // prefix plus "EnfermoAnciano". A model the settings name that is not in
            // ModelosEnfermos gets no prefab here.
            Resources.AddPrefab(CadenaMensajes.nombrePathsPrefabs + modelo, Enfermo(modelo));
        }

        Ciudad();
        GameObject hospital = Hospital();
        // The ambulance is kept so the indicator built below can follow its transform.
        GameObject ambulancia = Ambulancia();
        // Camaras runs after Ambulancia but does not parent the camera to it; the camera is placed
        // relative to the ambulance's start at z 30.
        Camaras();

        // The water root sits 5 below ground and carries ControlAlCaerFueraDelNivel.
        GameObject agua = Objeto("Agua", null, 0, -5, 0);
        Referencia(agua, REF.AGUA);
        agua.AddComponent<ControlAlCaerFueraDelNivel>();
        // The catch-all is a child 20 below the water, so its world centre is y -25. With height
        // 20, its trigger spans y -35 to -15 and 3000 units in x and z, far wider than the
        // 200-unit city.
        GameObject catchAll = Objeto("CatchAllAgua", agua, 0, -20, 0);
        Con<BoxCollider>(catchAll, b => { b.isTrigger = true; b.size = new Vector3(3000, 20, 3000); });
        catchAll.AddComponent<CatchAllAgua>();

        // The spawn root is at the origin, so the four local positions are also world positions;
        // for example, Spawn2 is at (-80, 0, 60).
        GameObject lugares = Objeto("LugaresDeSpawn", null, 0, 0, 0);
        Referencia(lugares, REF.LUGARES_DE_SPAWN);
        Objeto("Spawn1", lugares, 80, 0, 80);
        Objeto("Spawn2", lugares, -80, 0, 60);
        Objeto("Spawn3", lugares, 60, 0, -80);
        Objeto("Spawn4", lugares, 30, 0, -20);

        // The traffic cars, pedestrians and generators are each a root object at ground level with
        // the given x and z.
        CocheTrafico("CocheTrafico1", 60, -40);
        CocheTrafico("CocheTrafico2", 400, 0);
        Peaton("Peaton1", -60, 0);
        Peaton("Peaton2", -400, 0);
        GeneradorTrafico("GeneradorTrafico1", 50, 50);
        GeneradorTrafico("GeneradorTrafico2", 300, 0);

        // The indicator is a root object, not a child of the ambulance; scriptFollowOffset gets
        // the ambulance transform and an offset 10 units up to keep it above.
        GameObject indicador = Objeto("IndicadorAmbulancia", null, 0, 0, 0);
        Con<scriptFollowOffset>(indicador, s => { s.objetoASeguir = ambulancia.transform; s.offset = new Vector3(0, 10, 0); });

        // Gui runs last, once every object that its buttons and references point to exists.
        Gui(escena);
    }

    /// <summary>Four chunks with a building each; ControladorVisibilidadCiudad gives them their trigger boxes.</summary>
    private static void Ciudad()
    {
        // The city root is tagged LEVEL and carries ControladorVisibilidadCiudad, which works on
        // the chunks built below.
        GameObject ciudad = Objeto("Ciudad", null, 0, 0, 0);
        Referencia(ciudad, REF.LEVEL);
        ciudad.AddComponent<ControladorVisibilidadCiudad>();
        // One counter names chunks and buildings in step. The chunk uses i before the building's
        // i++ raises it, so the first pass builds chunk_0 holding Edificio_0 and the last builds
        // chunk_3 holding Edificio_3.
        int i = 0;
        // Centres at ±50 with 100-wide bounds tile the square from -100 to 100 in x and z, with no
        // gap or overlap.
        foreach (Vector2 centro in new[] { new Vector2(-50, -50), new Vector2(50, -50), new Vector2(-50, 50), new Vector2(50, 50) })
        {
            GameObject chunk = Objeto("chunk_" + i, ciudad, centro.x, 0, centro.y);
            Con<MeshRenderer>(chunk, m => m.localBounds = new Bounds(Vector3.zero, new Vector3(100, 1, 100)));
            // Each building sits 25 units off its chunk's centre in x and z, inside that chunk's
            // quarter; for example, chunk_0 at (-50, -50) puts Edificio_0 at world (-25, 0, -25).
            GameObject edificio = Objeto("Edificio_" + i++, chunk, 25, 0, 25);
            // The bounds are centred 10 up with height 20, so the renderer spans y 0 to 20 and
            // stands on the ground; the BoxCollider keeps its defaults.
            Con<MeshRenderer>(edificio, m => m.localBounds = new Bounds(new Vector3(0, 10, 0), new Vector3(10, 20, 10)));
            edificio.AddComponent<BoxCollider>();
        }
    }

    /// <summary>
    /// Builds the hospital root with its trigger zone, overhead mark and arrival point, and returns
    /// it to Construir.
    /// </summary>
    private static GameObject Hospital()
    {
        GameObject hospital = Objeto("Hospital", null, 0, 0, 0);
        Referencia(hospital, REF.HOSPITAL);
        // The trigger is centred 5 up with height 10, so it covers y 0 to 10 and runs from -10 to
        // 10 in x and z around the hospital.
        Con<BoxCollider>(hospital, b => { b.isTrigger = true; b.center = new Vector3(0, 5, 0); b.size = new Vector3(20, 10, 20); });
        hospital.AddComponent<Hospital>();
        // The mark is a child 12 up, just above the top of the 10-high trigger, and gets its own
        // reference and a new blank material named Luz.
        GameObject marca = Objeto("MarcaLuminosa", hospital, 0, 12, 0);
        Referencia(marca, REF.MARCA_LUMINOSA_HOSPITAL);
        Con<MeshRenderer>(marca, m => m.sharedMaterial = new Material { name = "Luz" });
        Con<SetRenderQueue>(marca, s => { s.queue = 3000; s.queues = new[] { 3100 }; });
        // The arrival point is 5 units along z from the hospital centre, inside the trigger. It is
        // turned 180 degrees about y, so its forward faces -z.
        GameObject llegada = Objeto("PuntoLlegada", hospital, 0, 0, 5);
        llegada.transform.localRotation = Quaternion.Euler(0, 180, 0);
        Referencia(llegada, REF.PUNTO_LLEGADA_HOSPITAL);
        return hospital;
    }

    /// <summary>
    /// Builds the player's ambulance with physics, car scripts, siren, patient positions, secondary
    /// camera and sound sources. It returns the ambulance so Construir can hand it to the follow
    /// indicator.
    /// </summary>
    private static GameObject Ambulancia()
    {
        // It starts 30 units along z, 20 beyond the hospital trigger's edge at z 10.
        GameObject ambulancia = Objeto("Ambulancia", null, 0, 0, 30);
        ambulancia.tag = CadenaMensajes.tagJugador;
        // One object carries two reference names, JUGADOR and OBJETO_REAL_CENTRAL_RADAR, so a
        // lookup by either reaches the ambulance.
        Referencia(ambulancia, REF.JUGADOR);
        Referencia(ambulancia, REF.OBJETO_REAL_CENTRAL_RADAR);
        Con<AudioSource>(ambulancia, a => a.playOnAwake = false);
        ambulancia.AddComponent<Rigidbody>();
        // The 2 by 2 by 4 box is centred 1 up, so its bottom sits at the object's origin; the
        // Carroceria bounds below match it.
        Con<BoxCollider>(ambulancia, b => { b.center = new Vector3(0, 1, 0); b.size = new Vector3(2, 2, 4); });
        ambulancia.AddComponent<CarControl>();
        // The CarSound instance is kept so its audioSources can be filled once the engine sound
        // child exists.
        CarSound sonidoCar = ambulancia.AddComponent<CarSound>();
        ambulancia.AddComponent<CarVisuals>();
        ambulancia.AddComponent<CarSettings>();
        ambulancia.AddComponent<CarAntiRollBar>();
        ambulancia.AddComponent<CarAntiRollBar>();
        ambulancia.AddComponent<ManagerAmbulancia>();

        GameObject carroceria = Objeto("Carroceria", ambulancia, 0, 0, 0);
        Con<MeshRenderer>(carroceria, m => m.localBounds = new Bounds(new Vector3(0, 1, 0), new Vector3(2, 2, 4)));
        // The centre-of-mass marker is 0.5 up, lower than the box centre at 1.
        Referencia(Objeto("CentroDeMasa", ambulancia, 0, 0.5f, 0), REF.CENTRO_DE_MASA_JUGADOR);
        // CarSound gets a one-element array. Its only source is the AudioSource created on the
        // SonidoMotor child in the same expression, with playOnAwake off.
        sonidoCar.audioSources = new[] { Con<AudioSource>(Objeto("SonidoMotor", ambulancia, 0, 0, 0), a => a.playOnAwake = false) };

        // The siren sits 2 up, level with the top of the 2-high box.
        GameObject sirena = Objeto("Sirena", ambulancia, 0, 2, 0);
        Referencia(sirena, REF.SIRENA_AMBULANCIA);
        sirena.AddComponent<SirenaAmbulancia>();
        // One loop builds both lights, keyed on the name. LuzRoja sits at x -0.5 and starts lit;
        // LuzAzul sits at x 0.5 and starts off. Each also gets a LensFlare.
        foreach (string luz in new[] { "LuzRoja", "LuzAzul" })
        {
            GameObject objeto = Objeto(luz, sirena, luz == "LuzRoja" ? -0.5f : 0.5f, 0, 0);
            Con<LightAmbulance>(objeto, l => l.iniciaEncendido = luz == "LuzRoja");
            objeto.AddComponent<LensFlare>();
        }

        // The coin particles sit 3 up, one unit above the box's top, and get their own reference.
        GameObject particulas = Objeto("ParticulasMonedas", ambulancia, 0, 3, 0);
        Referencia(particulas, REF.SISTEMA_DE_PARTICULAS_MONEDAS_AMBULANCIA);
        particulas.AddComponent<ParticleSystem>();
        particulas.AddComponent<Renderer>();
        particulas.AddComponent<SortingLayerParticleSystem>();

        // The in-position at z -1.5 lies inside the box, which spans z -2 to 2; the out-position
        // at z -4 lies behind it.
        Referencia(Objeto("PosicionEnfermoIn", ambulancia, 0, 0, -1.5f), REF.POSICION_ENFERMO_IN);
        Referencia(Objeto("PosicionEnfermoOut", ambulancia, 0, 0, -4), REF.POSICION_ENFERMO_OUT);

        // The secondary camera is a child 4 to the side, 3 up and 8 behind, so it moves with the
        // ambulance.
        GameObject secundaria = Objeto("CamaraSecundaria", ambulancia, 4, 3, -8);
        Referencia(secundaria, REF.CAMARA_SECUNDARIA);
        secundaria.AddComponent<Camera>();
        secundaria.AddComponent<Skybox>();
        secundaria.AddComponent<SmoothLookAt>();

        // All four sounds live on one Sonidos child as separate AudioSources, each held in its own
        // SonidosAmbulancia field.
        GameObject sonidos = Objeto("Sonidos", ambulancia, 0, 0, 0);
        SonidosAmbulancia sonidosAmbulancia = sonidos.AddComponent<SonidosAmbulancia>();
        sonidosAmbulancia.puerta = Fuente(sonidos, "PuertaAmbulancia");
        sonidosAmbulancia.arranque = Fuente(sonidos, "ArranqueAmbulancia");
        sonidosAmbulancia.choqueLlevandoPeaton = Fuente(sonidos, "ChoqueAmbulancia");
        sonidosAmbulancia.ring = Fuente(sonidos, "RingAmbulancia");
        return ambulancia;
    }

    /// <summary>
    /// Each call adds another AudioSource to the same object, so several clips can share it. Each
    /// one has playOnAwake off and a blank clip named through Clip.
    /// </summary>
    private static AudioSource Fuente(GameObject objeto, string clip)
    {
        return Con<AudioSource>(objeto, a => { a.clip = Clip(clip); a.playOnAwake = false; });
    }

    private static void Camaras()
    {
        // The main camera starts at (0, 4, 24), 6 units behind and 4 above the ambulance's start
        // at (0, 0, 30). It is tagged MainCamera, draws up to 150 units away and uses a blank
        // skybox material named Cielo.
        GameObject camara = Objeto("CamaraPrincipal", null, 0, 4, 24);
        camara.tag = "MainCamera";
        Referencia(camara, REF.CAMARA_JUEGO);
        Con<Camera>(camara, c => c.farClipPlane = 150);
        Con<Skybox>(camara, s => s.material = new Material { name = "Cielo" });
        camara.AddComponent<CamSmoothFollow>();
        camara.AddComponent<BuscarTargetJugadorCamara>();
        camara.AddComponent<SmoothLookAt>();
        camara.AddComponent<LayerCullDistance>();
    }

    private static GameObject Enfermo(string modelo)
    {
        // Builds one patient prefab root named after its model and tagged ENFERMO.
        GameObject enfermo = Objeto(modelo, null, 0, 0, 0);
        Referencia(enfermo, REF.ENFERMO);
        enfermo.AddComponent<Enfermo>();
        // The trigger is 3 by 3 across and 2 high, centred 1 up, so it spans y 0 to 2.
        Con<BoxCollider>(enfermo, b => { b.isTrigger = true; b.center = new Vector3(0, 1, 0); b.size = new Vector3(3, 2, 3); });
        // Two child views share the root's place, the street one and the one inside the ambulance,
        // each with its own MeshRenderer and reference name.
        GameObject enCalle = Objeto("EnfermoEnCalle", enfermo, 0, 0, 0);
        Referencia(enCalle, REF.ENFERMO_EN_CALLE);
        enCalle.AddComponent<MeshRenderer>();
        GameObject enAmbulancia = Objeto("EnfermoEnAmbulancia", enfermo, 0, 0, 0);
        Referencia(enAmbulancia, REF.ENFERMO_EN_AMBULANCIA);
        enAmbulancia.AddComponent<MeshRenderer>();
        return enfermo;
    }

    private static void CocheTrafico(string nombre, float x, float z)
    {
        // A root car at (x, 0, z) with bounds matching the ambulance's 2 by 2 by 4 size.
        GameObject coche = Objeto(nombre, null, x, 0, z);
        coche.AddComponent<Rigidbody>();
        Con<MeshRenderer>(coche, m => m.localBounds = new Bounds(new Vector3(0, 1, 0), new Vector3(2, 2, 4)));
        coche.AddComponent<BoxCollider>();
        Con<AudioSource>(coche, a => a.playOnAwake = false);
        coche.AddComponent<TSSimpleCar>();
        coche.AddComponent<TSNavigation>();
        coche.AddComponent<TSTrafficAI>();
        coche.AddComponent<Animator>();
        // One wheel child at local (1, 0, 1), named after the car, carries the wheel and anti-roll
        // components; ControladorTrafico is added after it exists.
        GameObject rueda = Objeto(nombre + "Rueda", coche, 1, 0, 1);
        rueda.AddComponent<TSSimpleCar_Wheel>();
        rueda.AddComponent<TSAntiRollBar>();
        coche.AddComponent<ControladorTrafico>();
    }

    private static void Peaton(string nombre, float x, float z)
    {
        // A root pedestrian whose 1 by 1 box, 2 high and centred 1 up, stands on y 0.
        GameObject peaton = Objeto(nombre, null, x, 0, z);
        peaton.AddComponent<Rigidbody>();
        Con<BoxCollider>(peaton, b => { b.center = new Vector3(0, 1, 0); b.size = new Vector3(1, 2, 1); });
        // The body is a separate child holding the SkinnedMeshRenderer; ControladorPeatones is
        // added last.
        Objeto(nombre + "Cuerpo", peaton, 0, 0, 0).AddComponent<SkinnedMeshRenderer>();
        peaton.AddComponent<PedestrianController>();
        peaton.AddComponent<TSNavigation>();
        peaton.AddComponent<TSTrafficAI>();
        peaton.AddComponent<Animator>();
        peaton.AddComponent<ControladorPeatones>();
    }

    private static void GeneradorTrafico(string nombre, float x, float z)
    {
        // A generator is only a root point at (x, 0, z) with the spawner and
        // ControladorOnVisibleTrafico.
        GameObject generador = Objeto(nombre, null, x, 0, z);
        generador.AddComponent<TSTrafficSpawner>();
        generador.AddComponent<ControladorOnVisibleTrafico>();
    }

    private static void Gui(ManagerEscenaJuego escena)
    {
        // Builds the level canvas with the presentation, in-game GUI, notice, pause, exit and
        // summary panels. The buttons and the game volume slider go to the ManagerEscenaJuego
        // methods.
        GameObject canvas = Ui("Canvas", null);

        // The presentation panel alone passes false for iniciarDesactivado; the GUI, pause and
        // exit panels pass true.
        GameObject presentacion = Panel("PanelPresentacion", canvas, false);
        Referencia(presentacion, REF.PANEL_PRESENTACION);
        // The start button can be pressed one second after the presentation shows.
        Con<DesactivarInteractividadUI>(presentacion, d => { d.iniciarDesactivado = true; d.tiempoParaActivarDelayed = 1; });
        Texto("TextoPresentacion", presentacion, "TAKE THE PATIENTS TO THE HOSPITAL BEFORE THEIR TIME RUNS OUT");
        GameObject iconos = Ui("EnfermosPresentacion", presentacion);
        Referencia(iconos, REF.PANEL_ENFERMOS_PRESENTACION);
        // Five bare icon images, IconoEnfermo1 to IconoEnfermo5, under the referenced container.
        for (int i = 1; i <= 5; i++)
        {
            Ui("IconoEnfermo" + i, iconos).AddComponent<Image>();
        }
        // START calls PostInit on the scene manager.
        Boton("Comenzar", presentacion, "START", escena.PostInit);

        GameObject gui = Panel("PanelGUI", canvas, true);
        Referencia(gui, REF.PANEL_GUI_JUEGO);
        Boton("Pausa", gui, "PAUSE", escena.PostPausaOn);
        Boton("ReiniciarAmbulancia", gui, "RESET", escena.PostReiniciarAmbulancia);
        GameObject reloj = Ui("Reloj", gui);
        reloj.AddComponent<Image>();
        // The clock fades in over half a second, and its fade alone gets grupo 1.
        FadeAviso(reloj, 0.5f).grupo = 1;
        reloj.AddComponent<ControladorReloj>();
        Referencia(reloj, REF.RELOJ);
        // The saved-patients text starts empty, so ImprimirPantalla skips it until a script fills
        // it.
        Text salvados = Texto("EnfermosSalvados", gui, "");
        salvados.gameObject.AddComponent<Animator>();
        Referencia(salvados.gameObject, REF.TEXTO_ENFERMOS_SALVADOS_GUI);
        // Monedas carries Puntaje and a child text that starts at "0". ImagenMonedas is a sibling
        // under the GUI, not a child of Monedas.
        GameObject monedas = Ui("Monedas", gui);
        monedas.AddComponent<Puntaje>();
        Texto("TextoMonedas", monedas, "0");
        GameObject imagenMonedas = Ui("ImagenMonedas", gui);
        imagenMonedas.AddComponent<Image>();
        imagenMonedas.AddComponent<Animator>();
        Referencia(imagenMonedas, REF.IMAGEN_ANIMACION_PUNTAJE);
        Radar(gui);

        GameObject aviso = Ui("AvisoEnPantalla", canvas);
        aviso.AddComponent<Image>();
        FadeAviso(aviso, 0.5f);
        aviso.AddComponent<ManagerAvisosEnPantalla>();
        Referencia(aviso, REF.AVISO_EN_PANTALLA);
        Texto("TextoAviso", aviso, "");

        GameObject pausa = Panel("PanelPausa", canvas, true);
        Referencia(pausa, REF.PANEL_PAUSA);
        Texto("TextoPausa", pausa, "PAUSE");
        Boton("Continuar", pausa, "RESUME", escena.PostPausaOff);
        Boton("SalirNivel", pausa, "EXIT", escena.PostExitOn);
        // Every change of the game volume slider calls CambiarVolumen with no argument, because
        // Deslizador drops the value.
        Referencia(Deslizador("VolumenJuego", pausa, escena.CambiarVolumen).gameObject, REF.SLIDER_VOLUMEN_JUEGO);

        // The exit panel offers LEAVE, RESTART and BACK, each wired to its own method.
        GameObject salida = Panel("PanelExit", canvas, true);
        Referencia(salida, REF.PANEL_EXIT);
        Texto("TextoExit", salida, "LEAVE THE LEVEL?");
        Boton("Abandonar", salida, "LEAVE", escena.PostSalirDelNivel);
        Boton("Reiniciar", salida, "RESTART", escena.PostReiniciarNivel);
        Boton("VolverPausa", salida, "BACK", escena.PostExitOff);

        // The summary is a plain UI object rather than a Panel, so it fades through FadeAviso over
        // one second instead of through AnimacionFadeGUI.
        GameObject resumen = Ui("PanelResumen", canvas);
        FadeAviso(resumen, 1);
        Referencia(resumen, REF.PANEL_RESUMEN);
        Referencia(Texto("TextoResumen", resumen, "").gameObject, REF.TEXTO_RESUMEN);
        // Passing null leaves the summary slider with no listener, since Deslizador adds one only
        // for a non-null action.
        Referencia(Deslizador("SliderResumen", resumen, null).gameObject, REF.SLIDER_RESUMEN);
        GameObject estrellas = Ui("PanelEstrellas", resumen);
        Referencia(estrellas, REF.PANEL_ESTRELLAS_RESUMEN);
        for (int i = 1; i <= 3; i++)
        {
            GameObject estrella = Ui("Estrella" + i, estrellas);
            estrella.AddComponent<Image>();
            estrella.AddComponent<Animator>();
            // Each star gets a disabled AudioSource holding a blank clip named EstrellaGanada.
            Con<AudioSource>(estrella, a => { a.clip = Clip("EstrellaGanada"); a.enabled = false; });
        }
        GameObject botonResumen = Ui("BotonResumen", resumen);
        botonResumen.AddComponent<Image>();
        botonResumen.AddComponent<Button>();
        Referencia(botonResumen, REF.BOTON_RESUMEN);
    }

    /// <summary>The radar, its street map inside the turning mask, and the marker prefab.</summary>
    private static void Radar(GameObject gui)
    {
        GameObject objetoRadar = Ui("Radar", gui);
        Referencia(objetoRadar, REF.RADAR);
        // The radar image is 200 by 200, with the mask and the street map nested inside it.
        Con<Image>(objetoRadar, i => i.rectTransform.sizeDelta = new Vector2(200, 200));
        GameObject mascara = Ui("MascaraRadar", objetoRadar);
        Referencia(mascara, REF.CONTENEDOR_MASK_RADAR);
        mascara.AddComponent<Image>();
        GameObject calles = Ui("CallesGPS", mascara);
        Referencia(calles, REF.CALLES_GPS);
        calles.AddComponent<Image>();
        // The sizing element is a child of the radar beside the mask, with offsetMax (10, 10).
        GameObject elemento = Ui("ElementoTamanoRadar", objetoRadar);
        Referencia(elemento, REF.ELEMENTO_PARA_CALCULAR_SIZE_RADAR);
        Con<Image>(elemento, i => i.rectTransform.offsetMax = new Vector2(10, 10));

        // The marker is built without a parent and becomes the radar's prefab through
        // Engine.MakePrefab.
        GameObject marca = Ui("MarcaRadar", null);
        marca.AddComponent<Image>();
        FadeAviso(marca, 0.5f);
        Con<radar>(objetoRadar, r =>
        {
            r.mostrarObjetoCentral = true;
            r.sizeRelativoObjetoCentral = new Vector2(20, 20);
            r.modeloPrefabObjetoEnRadar = Engine.MakePrefab(marca);
            // Two entries. The hospital is found by its reference and drawn at 30 by 30. Patients
            // are marked as created at run time and not always drawn.
            r.configRadar = new[]
            {
                new ConfigRadar { nombreTexturaObjeto = "Hospital", nombreReferenciaObjeto = REF.HOSPITAL, sizeRelativoObjeto = new Vector2(30, 30) },
                new ConfigRadar { nombreTexturaObjeto = "Enfermo", nombreReferenciaObjeto = REF.ENFERMO, esObjetoCreadoDinamicamente = true, debeDibujarSiempreObjeto = false },
            };
        });
    }
}
