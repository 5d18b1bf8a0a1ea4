/// <summary>
/// Holds the notification names passed to ManagerNotificaciones by AddListener and
/// PostNotification. Each value equals its field name. ManagerEscenaJuego and Puntaje handle the
/// ones they use in private methods of the same name.
/// </summary>
public class NombresNotificaciones
{
    public static readonly string OnInit = "OnInit";
    public static readonly string OnAparecePaciente = "OnAparecePaciente";
    public static readonly string OnSeTerminoVidaPaciente = "OnSeTerminoVidaPaciente";

    //Para mostrar el panel de performance y la GUI cuando aparece el panel de Win o Lose
    public static readonly string OnPorMostrarResumenFinalNivel = "OnPorMostrarResumenFinalNivel";

    //Que van relacionados con el Panel de Pausa
    public static readonly string OnPausaOn = "OnPausaOn";
    public static readonly string OnPausaOff = "OnPausaOff";

    public static readonly string OnExitOn = "OnExitOn";
    public static readonly string OnExitOff = "OnExitOff";
    public static readonly string OnSalirNivel = "OnSalirNivel";
    public static readonly string OnReiniciarJuego = "OnReiniciarJuego";

    //Del hospital al enfermo
    public static readonly string OnRecogiendoEnfermo = "OnRecogiendoEnfermo";
    /// <summary>
    /// In ManagerEscenaJuego this ends the GUI fade-out and Escape lock begun by
    /// OnRecogiendoEnfermo.
    /// </summary>
    public static readonly string OnEnfermoEnAmbulancia = "OnEnfermoEnAmbulancia";
    public static readonly string OnLlegoAlHospital = "OnLlegoAlHospital";
    /// <summary>
    /// Starts Puntaje's count-up and also restores the GUI in ManagerEscenaJuego.
    /// </summary>
    public static readonly string OnDarPuntaje = "OnDarPuntaje";

    public static readonly string OnPacienteSalvado = "OnPacienteSalvado";
    public static readonly string OnJuegoGanado = "OnJuegoGanado";
    public static readonly string OnJuegoPerdido = "OnJuegoPerdido";
    public static readonly string OnCargandoNuevoNivelJuego = "OnCargandoNuevoNivelJuego";

    /// <summary>
    /// Posted by ManagerEscenaJuego.PostReiniciarAmbulancia after the hospital has handled the
    /// restart.
    /// </summary>
    public static readonly string OnReiniciandoAmbulancia = "OnReiniciandoAmbulancia";
    public static readonly string OnAmbulanciaBajoAgua = "OnAmbulanciaBajoAgua";
}
