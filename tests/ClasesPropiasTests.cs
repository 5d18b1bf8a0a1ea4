/*
 * Exercises the notification hub, the generic Singleton and the reference registry inside a live
 * level session rather than in isolation. Each test starts a session with chosen saved preferences
 * and brings level 1 to the point it needs. It then posts notifications or edits the registry, and
 * checks the screen text, the sounds and the saved coins that result.
 */
using UnityEngine;
using Xunit;
using REF = NombresReferencias.NOMBRES_REFERENCIAS;

/// <summary>Singleton, ManagerNotificaciones and ManagerReferencias, as the level's scripts use them.</summary>
public class ClasesPropiasTests
{
    [Fact]
    public void UnaNotificacionLlegaConYSinParametroYATodoElObjetoDelOyente()
    {
        // Starting from 10 saved coins, a single OnDarPuntaje post must raise the total to 110, so
        // one delivery adds exactly 100 coins and is not received twice.
        using (Partida partida = new Partida("CartoonRaceGold = 10"))
        {
            partida.Comenzar(1);
            partida.EsperarLlamada();
            ManagerEscenaJuego escena = Partida.Componente<ManagerEscenaJuego>("ManagerJuego");
            Singleton<ManagerNotificaciones>.Instance.PostNotification(escena, NombresNotificaciones.OnDarPuntaje);
            string pantalla = partida.Comandos("wait 0.6");
            // ManagerAvisosEnPantalla.OnDarPuntaje takes no parameter, Puntaje's takes the sender.
            Assert.Contains("text TextoAviso: GREAT WORK! YOU SAVED A LIFE", pantalla);
            Assert.Contains("sound SonidoMonedas", pantalla);
            Assert.Equal(110, PlayerPrefs.GetInt("CartoonRaceGold"));
            // ManagerEnfermos registers nothing: it hears ManagerEscenaJuego's registration on its object.
            Assert.Null(Juego.Buscar("ENFERMO"));
        }
    }

    [Fact]
    public void UnOyenteQuitadoODestruidoYaNoRecibe()
    {
        using (Partida partida = new Partida("CartoonRaceGold = 10"))
        {
            partida.Comenzar(1);
            // The clock is unsubscribed from OnAparecePaciente and the Monedas object is destroyed
            // before any patient calls. The clock then stays full once a patient appears, and a
            // later scoring post leaves the coins at 10.
            Singleton<ManagerNotificaciones>.Instance.RemoveListener(Partida.Componente<ControladorReloj>("Reloj"), NombresNotificaciones.OnAparecePaciente);
            Object.Destroy(Juego.Buscar("Monedas"));
            partida.EsperarLlamada();
            partida.Comandos("wait 1");
            Assert.Equal(1, Partida.Componente<UnityEngine.UI.Image>("Reloj").fillAmount);

            // A null sender must not make any listener still registered throw.
            Singleton<ManagerNotificaciones>.Instance.PostNotification(null, NombresNotificaciones.OnDarPuntaje);
            Assert.DoesNotContain("exception", partida.Comandos("wait 0.5"));
            Assert.Equal(10, PlayerPrefs.GetInt("CartoonRaceGold"));
        }
    }

    [Fact]
    public void LasReferenciasSeGuardanPorNombreYSeOlvidanTodasJuntas()
    {
        using (Partida partida = new Partida())
        {
            // A second object stored under REF.LEVEL does not replace the first. ObtenerReferencia
            // returns the newest one, while ObtenerMultiplesReferencias returns both in the order
            // they were added.
            partida.EntrarAlNivel(1);
            ManagerReferencias referencias = ManagerReferencias.Instance;
            GameObject ciudad = Juego.Buscar("Ciudad");
            GameObject otra = new GameObject("OtraCiudad");
            referencias.AgregarReferencia(REF.LEVEL, otra);
            Assert.Same(otra, referencias.ObtenerReferencia(REF.LEVEL));
            Assert.Equal(new[] { ciudad, otra }, referencias.ObtenerMultiplesReferencias(REF.LEVEL));

            // Removing a key drops every object stored under it at once, while other keys such as
            // HOSPITAL keep their entries.
            referencias.EliminarReferencia(REF.LEVEL);
            Assert.Null(referencias.ObtenerReferencia(REF.LEVEL));
            Assert.Empty(referencias.ObtenerMultiplesReferencias(REF.LEVEL));
            Assert.Same(Juego.Buscar("Hospital"), referencias.ObtenerReferencia(REF.HOSPITAL));
        }
    }
}
