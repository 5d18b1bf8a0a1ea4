/// <summary>
/// Keys under which ReferenciaBasica registers scene objects in ManagerReferencias, and which
/// ManagerEscenaJuego and Puntaje use to look those objects up.
/// </summary>
public class NombresReferencias : Singleton<NombresReferencias>
{
    /// <summary>
    /// These values are chosen per object in the Inspector, and Unity stores enum fields as
    /// integers. Inserting or reordering members shifts the meaning of values already saved in
    /// scenes.
    /// </summary>
    public enum NOMBRES_REFERENCIAS
    {
        FPS,
        CAMARA_JUEGO,
        CALLES_GPS,
        RADAR,
        CONTENEDOR_MASK_RADAR,
        OBJETO_REAL_CENTRAL_RADAR,
        JUGADOR,
        CENTRO_DE_MASA_JUGADOR,
        ENFERMO,
        HOSPITAL,
        LEVEL,
        ELEMENTO_PARA_CALCULAR_SIZE_RADAR,

        PANEL_GUI_JUEGO,
        PANEL_PAUSA,
        PANEL_EXIT,
        SONIDO_AMBULANCIA,
        SIRENA_AMBULANCIA,
        CAMARA_SECUNDARIA,

        PANEL_PRESENTACION,
        PANEL_NOTIFICACIONES,

        RELOJ,
        AVISO_EN_PANTALLA,

        MANAGER_JUEGO_Y_ESCENA,
        POSICION_ENFERMO_IN,
        POSICION_ENFERMO_OUT,
        ENFERMO_EN_CALLE,
        ENFERMO_EN_AMBULANCIA,
        PUNTO_LLEGADA_HOSPITAL,
        SISTEMA_DE_PARTICULAS_MONEDAS_AMBULANCIA,

        PANEL_RESUMEN,
        TEXTO_RESUMEN,
        SLIDER_RESUMEN,
        BOTON_RESUMEN,
        PANEL_ESTRELLAS_RESUMEN,
        PANEL_ENFERMOS_PRESENTACION,
        TEXTO_ENFERMOS_SALVADOS_GUI,
        LUGARES_DE_SPAWN,
        SLIDER_VOLUMEN_JUEGO,
        AGUA,
        IMAGEN_ANIMACION_PUNTAJE,

        PANEL_AD,

        CANVAS_GUI_JUEGO,
        MARCA_LUMINOSA_HOSPITAL
    }
}
