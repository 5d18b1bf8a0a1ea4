/*
 * Drives a minimap that mirrors tracked world objects as UI icons around a central icon. Start
 * loads icon sprites by name, builds icons for the static entries of configRadar, measures the
 * level meshes to size the street image and radar bounds, and places every icon once. After OnInit
 * or a later enable, two self-restarting coroutines reposition icons and switch real objects on or
 * off by distance. Notification handlers stop or restart those coroutines and rebuild the dynamic
 * icons after a short delay. When a street map is configured, Update also rotates the background
 * and scrolls the street image every frame.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class radar : MonoBehaviour
{

    /// <summary>
    /// Prefab for the central icon, and also the template handed to each ObjetoBasicoEnRadar for
    /// its own icon.
    /// </summary>
    public GameObject modeloPrefabObjetoEnRadar;
    public bool mostrarObjetoCentral;
    
    private  GameObject parentObjetosEnRadar;
    private  RectTransform rectransformParentRadar;

    private Sprite texturaObjetoCentral;
    private Image spriteObjetoCentral;
    private Image spriteCallesGPS;
    private Transform transformObjetoCentral;
    


    /// <summary>
    /// Each non-dynamic entry yields one inner list in listadoDeObjetos and each dynamic entry one
    /// in listadoDeObjetosDinamicos, in array order; GetObjetosConTag depends on that order.
    /// </summary>
    public ConfigRadar[] configRadar;


    /// <summary>
    /// Empty until BuscarNuevosObjetosDinamicos runs; each call rebuilds it from scratch.
    /// </summary>
    private List<List<ObjetoBasicoEnRadar>> listadoDeObjetosDinamicos;

    private List<List<ObjetoBasicoEnRadar>> listadoDeObjetos;
    /// <summary>
    /// Assigned in InicializarDimensionesRadar and rotated by Update only while a street map is
    /// shown.
    /// </summary>
    private Image contenedorFondoParaRotar;

    // indicador de si el logo del enfermo esta dentro del alcance del radar
    private bool dentroDelAlcanceDelRadar;

    public bool debe_rotar_fondo_radar = true;

    /// <summary>
    /// Base period: icons are repositioned every twice this value (0.09 s by default) and real
    /// objects are toggled every four times it (0.18 s).
    /// </summary>
    public float segundos_entre_update_radar = 0.045f;
    public float max_dist_visible = 100f;
    /// <summary>
    /// Starts at -1, so the first comparison in ActualizarDistanciaVisible differs for any
    /// nonnegative max_dist_visible.
    /// </summary>
    private float max_dist_visible_anterior = -1;
    /// <summary>
    /// Becomes the central icon's sizeDelta, which also seeds maximoSizeObjetoEnRadar.
    /// </summary>
    public Vector2 sizeRelativoObjetoCentral = new Vector2(0.08f, 0.08f);
           
    
    // indica la maxima distancia visible del radar, este valor se calcula en el Start mirando lo que mide la camara
    private float maximaDistanciaVisibleCamara;

    // posiciones
    private Vector2 posCentroReferenciaCalles;
    private Vector3 posObjetoTemporal = Vector3.zero;
    private Vector3 posCalles;

    // tamaños del radar
    private Rect rectanguloRadar;
    private Vector2 sizeRadar;
    /// <summary>
    /// Largest icon size seen: seeded by the central icon and grown by each static icon. Dynamic
    /// icons are created after the radar margin is computed and do not enter it.
    /// </summary>
    private Vector2 maximoSizeObjetoEnRadar = Vector2.zero;

    private readonly string nombrePathImagenesCalles = CadenaMensajes.nombrePathImagenesCalles;
    private Dictionary<string, Sprite> listadoSpritesObjetosRadar = new Dictionary<string, Sprite>();

    /// <summary>
    /// Starts true and is cleared in Start when the settings name a street map; only then are the
    /// street sprite load, the Update rotation and the per-frame street positioning run.
    /// </summary>
    private bool sinCalles = true;
    




    void Start()
    {
        // The handler methods further down share these notification names.
        Singleton<ManagerNotificaciones>.Instance.AddListener(this, NombresNotificaciones.OnInit);
        Singleton<ManagerNotificaciones>.Instance.AddListener(this, NombresNotificaciones.OnAparecePaciente);
        Singleton<ManagerNotificaciones>.Instance.AddListener(this, NombresNotificaciones.OnSeTerminoVidaPaciente);
        Singleton<ManagerNotificaciones>.Instance.AddListener(this, NombresNotificaciones.OnPausaOn);
        Singleton<ManagerNotificaciones>.Instance.AddListener(this, NombresNotificaciones.OnPausaOff);
        Singleton<ManagerNotificaciones>.Instance.AddListener(this, NombresNotificaciones.OnRecogiendoEnfermo);
        Singleton<ManagerNotificaciones>.Instance.AddListener(this, NombresNotificaciones.OnEnfermoEnAmbulancia);
        Singleton<ManagerNotificaciones>.Instance.AddListener(this, NombresNotificaciones.OnReiniciandoAmbulancia);
        // Must run before the central icon and the static icons are built, since both look sprites
        // up by name in listadoSpritesObjetosRadar.
        CargarImagenesObjetosSpriteRadar();

        managerAmbulancia = Singleton<ManagerReferencias>.Instance.ObtenerReferencia(NombresReferencias.NOMBRES_REFERENCIAS.JUGADOR).GetComponent<ManagerAmbulancia>();
        
        posCalles = Vector3.zero;

        //referencias
        parentObjetosEnRadar = Singleton<ManagerReferencias>.Instance.ObtenerReferencia(NombresReferencias.NOMBRES_REFERENCIAS.RADAR);
        rectransformParentRadar = parentObjetosEnRadar.GetComponent<Image>().rectTransform;

        
        // Far clip plus a margin of 10, for example 1000 gives 1010; used as a lower bound for the
        // first radar rect and as the activation radius in ActivarVehiculosVisibles.
        maximaDistanciaVisibleCamara = Camera.main.farClipPlane + 10f;

        spriteCallesGPS = Singleton<ManagerReferencias>.Instance.ObtenerReferencia(NombresReferencias.NOMBRES_REFERENCIAS.CALLES_GPS).GetComponent<Image>();

        // seteamos las calles
        string nombreCalle = ConfigSingleton.Instance.option[ConfigSingleton.NOMBRE_CALLE_GPS];
        string nombre = string.Empty;
        // A name equal to the no-streets marker keeps sinCalles true and loads nothing; any other
        // name is appended to the street image resource prefix.
        if (nombreCalle.CompareTo(CadenaMensajes.nombreCallesNulas) == 0)
        {
            sinCalles = true;
        }
        else
        {
            sinCalles = false;
            nombre = nombrePathImagenesCalles + nombreCalle;
        }
        

        if (!sinCalles)
        {
            spriteCallesGPS.sprite = Resources.Load<Sprite>(nombre);    
        }
        

        // creacion del sprite de la ambulancia: it is made even when not shown, since the other
        // icons are placed from it and the central transform is read with it.
        GameObject temporal = (GameObject)Instantiate(modeloPrefabObjetoEnRadar);
        temporal.SetActive(mostrarObjetoCentral);
        spriteObjetoCentral = temporal.GetComponent<Image>();
        // The texture name read from the options must equal a loaded sprite name, or the
        // dictionary lookup throws KeyNotFoundException.
        texturaObjetoCentral = listadoSpritesObjetosRadar[ConfigSingleton.Instance.option["Textura_Objeto_Central"]];

        spriteObjetoCentral.sprite = texturaObjetoCentral;

        spriteObjetoCentral.transform.SetParent(parentObjetosEnRadar.transform);
        spriteObjetoCentral.rectTransform.position = Vector3.zero;
        spriteObjetoCentral.rectTransform.rotation = parentObjetosEnRadar.GetComponent<RectTransform>().rotation;
        spriteObjetoCentral.rectTransform.localScale = parentObjetosEnRadar.GetComponent<RectTransform>().localScale;
        // CalcularPosicionCallesGPS, reached through InicializarDimensionesRadar, then moves this
        // icon to the centre of the radar parent's rect; every other icon is placed relative to
        // that local position.
        spriteObjetoCentral.rectTransform.anchoredPosition = new Vector2(0.5f, 0.5f);
        spriteObjetoCentral.rectTransform.sizeDelta = sizeRelativoObjetoCentral;
        spriteObjetoCentral.preserveAspect = true;

        // The world object the radar follows: its x/z position and y rotation drive icon
        // placement, street scrolling and background rotation.
        transformObjetoCentral = Singleton<ManagerReferencias>.Instance.ObtenerReferencia(NombresReferencias.NOMBRES_REFERENCIAS.OBJETO_REAL_CENTRAL_RADAR).GetComponent<Transform>();

        maximoSizeObjetoEnRadar = spriteObjetoCentral.rectTransform.sizeDelta;


        // Must run before InicializarDimensionesRadar, which reads maximoSizeObjetoEnRadar from
        // the created icons.
        InstanciarObjetosEnElRadar();
        InicializarDimensionesRadar();

        // actualizamos la posición de todos los objetos en el radar
        ActualizarObjetosEnElRadar();


        // The fade list is refreshed here and again after each dynamic rebuild, once the new icons
        // exist.
        animFade = Singleton<ManagerReferencias>.Instance.ObtenerReferencia(NombresReferencias.NOMBRES_REFERENCIAS.PANEL_GUI_JUEGO).GetComponent<AnimacionFadeGUI>();
        animFade.ActualizarListaDeObjetosEnAnimacion();

        // Unity calls OnEnable before Start on first activation, so that call skips the
        // coroutines; this flag lets OnInit or a later enable start them.
        terminoMetodoStart = true;
    }

    private void CargarImagenesObjetosSpriteRadar()
    {
        // Sprites are keyed by name; Dictionary.Add throws if two loaded sprites share a name.
        Sprite[] texturasCargadas = Resources.LoadAll<Sprite>("TexturasObjetosRadar/IconosRadar");

        for (int i = 0; i < texturasCargadas.Length; i++)
        {
            listadoSpritesObjetosRadar.Add(texturasCargadas[i].name, texturasCargadas[i]);
        }
    }


    // Update is called once per frame
    void Update()
    {
        // Runs every frame, while the icons themselves only move on the coroutine ticks.
        if (!sinCalles)
        {
            if (debe_rotar_fondo_radar)
            {
                contenedorFondoParaRotar.transform.rotation = Quaternion.Euler(0, 0, transformObjetoCentral.rotation.eulerAngles.y);
            }
            CalcularPosicionCallesGPS();
        }
    }

    /// <summary>
    /// Each run repositions all icons, checks the rect size, waits, then starts a fresh copy of
    /// itself and ends, so the loop lasts until StopAllCoroutines.
    /// </summary>
    IEnumerator ActualizarMarcasEnRadar()
    {
        ActualizarObjetosEnElRadar();
        ActualizarDistanciaVisible();
        yield return new WaitForSeconds(segundos_entre_update_radar * 2f);
        StartCoroutine(ActualizarMarcasEnRadar());
    }

    IEnumerator BuscarObjetosVisibles()
    {
        ActivarVehiculosVisibles();
        yield return new WaitForSeconds(segundos_entre_update_radar * 4f); 
        StartCoroutine(BuscarObjetosVisibles());
    }


    // api de este objeto
    public float DistanciaVisibleRadar()
    {
        return max_dist_visible;
    }

    

    /// <summary>
    /// For each static entry, every reference registered under its name is wrapped with the entry's
    /// sprite, size, flags and the parent scale. An entry with no references still adds an empty
    /// list, which keeps indexes aligned for GetObjetosConTag.
    /// </summary>
    private void InstanciarObjetosEnElRadar()
    {
        // inicializamos las referencias a los objetos a seguir
        listadoDeObjetos = new List<List<ObjetoBasicoEnRadar>>();
        listadoDeObjetosDinamicos = new List<List<ObjetoBasicoEnRadar>>();
        for (int i = 0; i < configRadar.Length; i++)
        {
            if (!configRadar[i].esObjetoCreadoDinamicamente)
            {
                List<GameObject> referenciasCreadas = Singleton<ManagerReferencias>.Instance.ObtenerMultiplesReferencias(configRadar[i].nombreReferenciaObjeto);

                List<ObjetoBasicoEnRadar> auxiliar = new List<ObjetoBasicoEnRadar>();

                for (int j = 0; j < referenciasCreadas.Count; j++)
                {
                    ObjetoBasicoEnRadar obj = new ObjetoBasicoEnRadar();

                    obj.InicializarObjeto(referenciasCreadas[j], modeloPrefabObjetoEnRadar, parentObjetosEnRadar, 
                        listadoSpritesObjetosRadar[configRadar[i].nombreTexturaObjeto], configRadar[i].sizeRelativoObjeto,
                        configRadar[i].debeDibujarSiempreObjeto, configRadar[i].mostrarObjeto, parentObjetosEnRadar.GetComponent<RectTransform>().localScale);
                    // Component-wise maximum, for example (0.08, 0.08) and (0.05, 0.12) give
                    // (0.08, 0.12).
                    maximoSizeObjetoEnRadar = Vector2.Max(maximoSizeObjetoEnRadar, obj.GetSizeSprite());

                    auxiliar.Add(obj);


                }

                listadoDeObjetos.Add(auxiliar);
            }
        }
        
    }



    /// <summary>
    /// Places one icon: hides it if it is out of range and not always drawn, leaves it unmoved if
    /// it should not be drawn, and otherwise maps its world x/z offset one to one into UI units
    /// around the central icon, rotates it and clamps it inside the radar. dentroDelAlcanceDelRadar
    /// is overwritten on every object.
    /// </summary>
    private void CalcularDistanciaRadarRectangular(ObjetoBasicoEnRadar obj)
    {
        // dejamos el tamaño del rectangulo del radar actualizado   
        this.rectanguloRadar.center = new Vector2(transformObjetoCentral.position.x, transformObjetoCentral.transform.position.z);

        // miramos si esta dentro del alcance del radar
        dentroDelAlcanceDelRadar = rectanguloRadar.Contains(new Vector2(obj.GetPositionObjetoReal().x, obj.GetPositionObjetoReal().z));

        // miramos si debe dibujar o no
        if(!obj.DebeDibujarSiempre() && !dentroDelAlcanceDelRadar) 
        {
            // si no debe dibujar siempre, y esta fuera del rango, lo desctivamos
            obj.ActivarGUI(false);
            return;
        }

        // en caso contrario activamos los gui del sprite
        obj.ActivarGUI(true);

        // miramos si debe dibujar este objeto en el tracker
        if (!obj.DebeDibujarEnRadar()) { return; }

        // en caso de que lo deba dibujar, lo hacemos
        posObjetoTemporal = Vector3.zero;
        // Example: followed object at (10, 0, 20), tracked object at (40, 0, 5) and central icon
        // at local (0, 0) give an icon local position of (30, -15).
        posObjetoTemporal.x = obj.GetPositionObjetoReal().x - transformObjetoCentral.position.x;
        posObjetoTemporal.y = obj.GetPositionObjetoReal().z - transformObjetoCentral.position.z;
       
        
        posObjetoTemporal.x += spriteObjetoCentral.rectTransform.localPosition.x;
        posObjetoTemporal.y += spriteObjetoCentral.rectTransform.localPosition.y;  

        // seteamos la posicion del objeto en el radar
        obj.SetPositionGUI(posObjetoTemporal);
    
        // seteamos la rotacion
        obj.SetRotacionGUI(transformObjetoCentral.rotation.eulerAngles.y, spriteObjetoCentral.transform.position);

        // lo limitamos para que siempre este dentro del recto tracker rectangular
        obj.ClampPosicionGUI(spriteObjetoCentral.rectTransform.localPosition.x - sizeRadar.x, spriteObjetoCentral.rectTransform.localPosition.x + sizeRadar.x, spriteObjetoCentral.rectTransform.localPosition.y - sizeRadar.y, spriteObjetoCentral.rectTransform.localPosition.y + sizeRadar.y);
          
    }

  

    /// <summary>
    /// Static lists first, then dynamic ones, each object through the same placement routine.
    /// </summary>
    void ActualizarObjetosEnElRadar()
    {
        for (int i = 0; i < listadoDeObjetos.Count; i++)
        {
            for (int j = 0; j < listadoDeObjetos[i].Count; j++)
            {
                CalcularDistanciaRadarRectangular(listadoDeObjetos[i][j]);
            }
        }


        for (int i = 0; i < listadoDeObjetosDinamicos.Count; i++)
        {
            for (int j = 0; j < listadoDeObjetosDinamicos[i].Count; j++)
            {
                CalcularDistanciaRadarRectangular(listadoDeObjetosDinamicos[i][j]);
            }
        }

    }

    /// <summary>
    /// Used right after a rebuild so the new dynamic icons get positions before the next coroutine
    /// tick.
    /// </summary>
    void ActualizarSoloPosicionObjetosDinamicos()
    {
        for (int i = 0; i < listadoDeObjetosDinamicos.Count; i++)
        {
            for (int j = 0; j < listadoDeObjetosDinamicos[i].Count; j++)
            {
                CalcularDistanciaRadarRectangular(listadoDeObjetosDinamicos[i][j]);
            }
        }

    }

    /// <summary>
    /// Tears down every dynamic icon, then rebuilds one list per dynamic entry from the references
    /// registered now, fading each new icon in. The handlers reach it through Invoke with a 0.1 s
    /// delay.
    /// </summary>
    public void BuscarNuevosObjetosDinamicos()
    {
        for (int i = 0; i < listadoDeObjetosDinamicos.Count; i++)
        {
            for (int j = 0; j < listadoDeObjetosDinamicos[i].Count; j++)
            {
                // The real object is switched back on before its icon is destroyed, because
                // ActivarVehiculosVisibles may have turned it off and the radar stops tracking it
                // after this.
                listadoDeObjetosDinamicos[i][j].ActivarObjetoReal(true);
                listadoDeObjetosDinamicos[i][j].Destruir();
            }
            listadoDeObjetosDinamicos[i].Clear();
        }

        listadoDeObjetosDinamicos.Clear();

        for (int i = 0; i < configRadar.Length; i++)
        {
            if (configRadar[i].esObjetoCreadoDinamicamente)
            {
                List<GameObject> referenciasCreadas = Singleton<ManagerReferencias>.Instance.ObtenerMultiplesReferencias(configRadar[i].nombreReferenciaObjeto);

                List<ObjetoBasicoEnRadar> auxiliar = new List<ObjetoBasicoEnRadar>();

                for (int j = 0; j < referenciasCreadas.Count; j++)
                {
                    ObjetoBasicoEnRadar obj = new ObjetoBasicoEnRadar();

                    obj.InicializarObjeto(referenciasCreadas[j], modeloPrefabObjetoEnRadar, parentObjetosEnRadar,
                        listadoSpritesObjetosRadar[configRadar[i].nombreTexturaObjeto], configRadar[i].sizeRelativoObjeto,
                        configRadar[i].debeDibujarSiempreObjeto, configRadar[i].mostrarObjeto, parentObjetosEnRadar.GetComponent<RectTransform>().localScale);
                    

                    auxiliar.Add(obj);

                    obj.ActivarFade();

                }

                listadoDeObjetosDinamicos.Add(auxiliar);
            }
        }

        ActualizarSoloPosicionObjetosDinamicos();
        animFade.ActualizarListaDeObjetosEnAnimacion();
    }


    /// <summary>
    /// Sizes the street image and the radar bounds. Any level reference is needed, and its first
    /// one must have a MeshRenderer, or meshesLevel[0] throws; with no meshes at all the averages
    /// divide 0 by 0 and become NaN.
    /// </summary>
    private void InicializarDimensionesRadar()
    {
        //inicializamos imagen referencia calles
        spriteCallesGPS.preserveAspect = true;
        spriteCallesGPS.SetNativeSize();

        // esta el la imagen de mascara que gira
        GameObject aux = Singleton<ManagerReferencias>.Instance.ObtenerReferencia(NombresReferencias.NOMBRES_REFERENCIAS.CONTENEDOR_MASK_RADAR);
        contenedorFondoParaRotar = aux.GetComponent<Image>();

        // Called here mainly to put the central icon at the centre of the radar parent's rect
        // before Start's first placement. The street position it sets still uses a zero
        // posCentroReferenciaCalles, and Update recomputes it when streets are shown.
        CalcularPosicionCallesGPS();

        // calculamos el rectTransform a partir del tamaño del plano del mapa que se ha generado
        Vector2 minimoPuntoMapa = Vector2.zero;
        Vector2 maximoPuntoMapa = Vector2.zero;


        // obtenemos la referencia del mapa que esta en el level actual
        List<GameObject> multipleRefLevel = Singleton<ManagerReferencias>.Instance.ObtenerMultiplesReferencias(NombresReferencias.NOMBRES_REFERENCIAS.LEVEL);


        


        // obtenermos la escala media en la que esta el mapa 
        float escalaMediaMapaX = 0;
        float escalaMediaMapaY = 0;
        float numeroMeshes = 0;

        for (int i = 0; i < multipleRefLevel.Count; i++)
        {
            MeshRenderer[] meshesLevel = multipleRefLevel[i].GetComponentsInChildren<MeshRenderer>();
            numeroMeshes += meshesLevel.Length;
            // Seeding from the first mesh keeps the world origin out of the bounding box.
            if (i == 0)
            {
                minimoPuntoMapa.x = meshesLevel[0].bounds.min.x;
                minimoPuntoMapa.y = meshesLevel[0].bounds.min.z;
                maximoPuntoMapa.x = meshesLevel[0].bounds.max.x;
                maximoPuntoMapa.y = meshesLevel[0].bounds.max.z;
            }

            for (int j = 0; j < meshesLevel.Length; j++)
            {
                Bounds temporal = meshesLevel[j].bounds;

                minimoPuntoMapa.x = Mathf.Min(minimoPuntoMapa.x, temporal.min.x);
                maximoPuntoMapa.x = Mathf.Max(maximoPuntoMapa.x, temporal.max.x);

                minimoPuntoMapa.y = Mathf.Min(minimoPuntoMapa.y, temporal.min.z);
                maximoPuntoMapa.y = Mathf.Max(maximoPuntoMapa.y, temporal.max.z);



                // para calcular la escala media sumamos el tamaño de cada malla de la carretera
                float tamCarreteraX = temporal.size.x;
                float tamCarreteraY = temporal.size.z;

                escalaMediaMapaX += tamCarreteraX;
                escalaMediaMapaY += tamCarreteraY;
            }
        }

        // calculamos la escala media del mapa
        escalaMediaMapaX = escalaMediaMapaX / numeroMeshes;
        escalaMediaMapaY = escalaMediaMapaY / numeroMeshes;



        // One world unit per UI unit: min (-50, -20) and max (150, 80) give a street image of 200
        // by 100.
        spriteCallesGPS.rectTransform.sizeDelta = maximoPuntoMapa - minimoPuntoMapa;

        // With that box and a mean width of 20: ((150 - 50) / 2 - 20 / 2.7, (80 - 20) / 2), about
        // (42.59, 30).
        posCentroReferenciaCalles = new Vector2((maximoPuntoMapa.x + minimoPuntoMapa.x) / 2 - escalaMediaMapaX / 2.7f, (maximoPuntoMapa.y + minimoPuntoMapa.y) / 2);

        //inicializamos cotas radar
        GameObject parentRadar = Singleton<ManagerReferencias>.Instance.ObtenerReferencia(NombresReferencias.NOMBRES_REFERENCIAS.RADAR);
        Image spriteParentRadar = parentRadar.GetComponent<Image>();

        // Half the parent's size, taken absolute because sizeDelta is negative for stretched
        // anchors; (200, 160) gives (100, 80).
        sizeRadar = new Vector2(Mathf.Abs(spriteParentRadar.rectTransform.sizeDelta.x / 2f), Mathf.Abs(spriteParentRadar.rectTransform.sizeDelta.y / 2f));

        // obtenemos las dimensiones de el radar para que los objetos solo se puedan mover dentro del radar
        GameObject elementoEnCalcularDim = Singleton<ManagerReferencias>.Instance.ObtenerReferencia(NombresReferencias.NOMBRES_REFERENCIAS.ELEMENTO_PARA_CALCULAR_SIZE_RADAR);
        Image spriteElementoCalcular = elementoEnCalcularDim.GetComponent<Image>();

        // The margin is the larger of twice the reference element's offsetMax and 1.4 times the
        // largest icon: offsetMax.x of -10 gives 20, which beats 0.112, so 100 becomes 80.
        sizeRadar.x -= Mathf.Max(Mathf.Abs(spriteElementoCalcular.rectTransform.offsetMax.x * 2f), maximoSizeObjetoEnRadar.x * 1.4f);
        sizeRadar.y -= Mathf.Max(Mathf.Abs(spriteElementoCalcular.rectTransform.offsetMax.y * 2f), maximoSizeObjetoEnRadar.y * 1.4f);

        // calculamos el rect del radar en funcion de la maxima distancia visible, ésto se hará cada X tiempo
        rectanguloRadar = new Rect(0, 0, 2f * Mathf.Max(max_dist_visible, maximaDistanciaVisibleCamara),
            2f * Mathf.Max(max_dist_visible, maximaDistanciaVisibleCamara));

        // Destroyed only without streets, and only after its offsets have been read above.
        if (sinCalles)
        {
            Destroy(elementoEnCalcularDim);
        }
    }

    /// <summary>
    /// When it rebuilds, the size comes from max_dist_visible alone, with no camera-based lower
    /// bound; 100 gives a 200 by 200 rect at the origin.
    /// </summary>
    void ActualizarDistanciaVisible()
    {
        if (max_dist_visible != max_dist_visible_anterior)
        {
            rectanguloRadar = new Rect(0f, 0f, 2f * max_dist_visible, 2f * max_dist_visible);
        }
    }

    /// <summary>
    /// Scrolls the street image opposite the followed object: reference (42.6, 30) and object local
    /// (10, 5) give (32.6, 25). It also recentres the central icon.
    /// </summary>
    void CalcularPosicionCallesGPS()
    {
        posCalles.x = posCentroReferenciaCalles.x - transformObjetoCentral.localPosition.x;
        posCalles.y = posCentroReferenciaCalles.y - transformObjetoCentral.localPosition.z;
        
        spriteCallesGPS.rectTransform.localPosition = posCalles;
        spriteObjetoCentral.rectTransform.localPosition = rectransformParentRadar.rect.center;
       
    }

    AnimacionFadeGUI animFade;
    private bool terminoMetodoStart;
    private ManagerAmbulancia managerAmbulancia;

    /// <summary>
    /// Turns real objects on within the camera-based radius and off beyond it, using full 3D
    /// distance including height; with 1010, an object 1011 away is deactivated.
    /// </summary>
    void ActivarVehiculosVisibles()
    {
        int auxiliar = 0;
        int objeto = 0;

        float distanciaEntreObjetos;

        for (auxiliar = 0; auxiliar < listadoDeObjetos.Count; auxiliar++)
        {
            for (objeto = 0; objeto < listadoDeObjetos[auxiliar].Count; objeto++)
            {
                distanciaEntreObjetos = Vector3.Distance(listadoDeObjetos[auxiliar][objeto].GetPositionObjetoReal(), transformObjetoCentral.position);
                listadoDeObjetos[auxiliar][objeto].ActivarObjetoReal(distanciaEntreObjetos <= maximaDistanciaVisibleCamara); 
            }
        }

        for (auxiliar = 0; auxiliar < listadoDeObjetosDinamicos.Count; auxiliar++)
        {
            for (objeto = 0; objeto < listadoDeObjetosDinamicos[auxiliar].Count; objeto++)
            {
                distanciaEntreObjetos = Vector3.Distance(listadoDeObjetosDinamicos[auxiliar][objeto].GetPositionObjetoReal(), transformObjetoCentral.position);
                listadoDeObjetosDinamicos[auxiliar][objeto].ActivarObjetoReal(distanciaEntreObjetos <= maximaDistanciaVisibleCamara);
            }
        }
    }

    

    /// <summary>
    /// Counts static and dynamic entries separately while walking configRadar, so the count at the
    /// first match is that entry's list index. For example, with entries [static A, dynamic B,
    /// static C], C gives static index 1. Returns null when no entry matches; a dynamic match
    /// before the first rebuild indexes an empty list and throws.
    /// </summary>
    public List<ObjetoBasicoEnRadar> GetObjetosConTag(NombresReferencias.NOMBRES_REFERENCIAS nombreReferenciaObjetoBuscado)
    {
        int indiceEstaticos = 0;
        int indiceDinamicos = 0;

        for (int i = 0; i < configRadar.Length; i++)
        {
            if (configRadar[i].nombreReferenciaObjeto == nombreReferenciaObjetoBuscado)
            {
                if (!configRadar[i].esObjetoCreadoDinamicamente)
                {
                    return listadoDeObjetos[indiceEstaticos];
                }
                else
                {
                    return listadoDeObjetosDinamicos[indiceDinamicos]; 
                }
            }

            if (!configRadar[i].esObjetoCreadoDinamicamente)
            {
                indiceEstaticos++;
            }
            else
            {
                indiceDinamicos++;
            }
        }

        return null; 
    }

    /// <summary>
    /// Skipped on the first enable, which comes before Start finishes; OnInit calls it again once
    /// the flag is set.
    /// </summary>
    void OnEnable() 
    {
        if (terminoMetodoStart)
        {
            StartCoroutine(ActualizarMarcasEnRadar());
            StartCoroutine(BuscarObjetosVisibles());

            // actualizamos otra vez los objetos dinamicos, asi con otro tiempo de diferencia con el start y cierren el radar 100%
            
            Invoke("BuscarNuevosObjetosDinamicos", 0.1f);
        }
    }


    /// <summary>
    /// The delay gives the new patient's references time to register before the dynamic lists are
    /// rebuilt.
    /// </summary>
    void OnAparecePaciente(Component sender)
    {
        Invoke("BuscarNuevosObjetosDinamicos", 0.1f);
    }

    void OnSeTerminoVidaPaciente(Component sender)
    {
        Invoke("BuscarNuevosObjetosDinamicos", 0.1f);
    }

    void OnPausaOn(Component sender)
    {
        // Stops both update chains; a BuscarNuevosObjetosDinamicos already scheduled by Invoke is
        // not a coroutine and still runs.
        StopAllCoroutines();
    }
    void OnPausaOff(Component sender)
    {
        StartCoroutine(ActualizarMarcasEnRadar());
        StartCoroutine(BuscarObjetosVisibles());
    }



    void OnRecogiendoEnfermo(Component sender)
    {
        StopAllCoroutines();
    }
    /// <summary>
    /// Restarts the update chains after pickup and schedules a dynamic rebuild.
    /// </summary>
    void OnEnfermoEnAmbulancia(Component sender)
    {
        StartCoroutine(ActualizarMarcasEnRadar());
        StartCoroutine(BuscarObjetosVisibles());
        Invoke("BuscarNuevosObjetosDinamicos", 0.1f);
    }



    void OnReiniciandoAmbulancia(Component sender)
    {
        // A reset while carrying a patient is treated like the patient's end, which schedules a
        // dynamic rebuild.
        if (managerAmbulancia.LlevaPaciente)
        {
            this.OnSeTerminoVidaPaciente(this);
        }
    }


    void OnInit(Component sender)
    {
        // Starts the update chains once Start has set terminoMetodoStart.
        this.OnEnable();
    }
}
