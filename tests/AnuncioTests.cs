/*
 * Drives a game session to the ad scene that follows the last won level, then checks the screen,
 * the listener volume and the log lines it prints. Chartboost's test hook is given answers for the
 * Default location before or during a session, and those answers decide whether the ad service
 * path or the fallback ad manager runs. Veces lets each test assert that one of those log lines
 * appeared exactly once, or not at all.
 */
using System.Linq;
using ChartboostSDK;
using UnityEngine;
using Xunit;

/// <summary>The ad screen (A1, A2), reached as the game reaches it: after the last level is won.</summary>
public class AnuncioTests
{
    /// <summary>
    /// Counts whole lines equal to linea, so a line that merely contains it does not count;
    /// carriage returns are stripped first so that Windows line ends still match.
    /// </summary>
    static int Veces(string salida, string linea)
    {
        return salida.Replace("\r", "").Split('\n').Count(l => l == linea);
    }

    [Fact]
    public void A1_TrasElUltimoNivelLaMusicaSubeYEscapeVuelveAlMenu()
    {
        // With VOLUMEN saved as 0.6, the music must rise to that level within the 2.1 s wait
        // rather than to 1.
        using (Partida partida = Partida.HastaElAnuncio("VOLUMEN = 0.6", out string llegada))
        {
            Assert.Contains("== Escena_AD", llegada);
            Assert.Contains("text Gracias: THANKS FOR PLAYING", partida.Pantalla("wait 2.1"));
            Assert.Equal(0.6f, AudioListener.volume, 3);

            Assert.Contains("log: AD", partida.Comandos("click Anuncio", "wait 2.1"));
            // After Escape plus 1.9 s the ad scene is still loaded, and the main menu shows 0.2 s
            // later, so the return lands between 1.9 and 2.1 s after the key.
            partida.Comandos("key Escape", "wait 1.9");
            Assert.Equal("Escena_AD", Application.loadedLevelName);
            Assert.StartsWith("== MenuPrincipal", partida.Pantalla("wait 0.2"));
        }
    }

    [Fact]
    public void A2_SinRedElInterstitialFallaYElRespaldoArrancaUnaSolaVez()
    {
        // With no answer given to the test hook, the first interstitial request fails with
        // InternetUnavailable, and the fallback manager's Init and StartInterstitialAd must each
        // be logged exactly once.
        using (Partida partida = Partida.HastaElAnuncio("", out string llegada))
        {
            Assert.Contains("log: didFailToLoadInterstitial: InternetUnavailable at location Default", llegada);
            Assert.Equal(1, Veces(llegada, "log: UM_AdManager: Init"));
            Assert.Equal(1, Veces(llegada, "log: UM_AdManager: StartInterstitialAd"));

            // Caching a new interstitial after the failure must not start the fallback again, and
            // a later click on MasJuegos logs nothing from Chartboost.
            Chartboost.cacheInterstitial(CBLocation.Default);
            string despues = partida.Comandos("wait 1", "click MasJuegos");
            Assert.Equal(0, Veces(despues, "log: UM_AdManager: Init"));
            Assert.DoesNotContain("Chartboost:", despues);
        }
    }

    [Fact]
    public void A2_UnInterstitialDisponibleSeMuestraUnaVezYMasJuegosCuandoHay()
    {
        // Two answers, true then false, are given before the session starts; with them the
        // fallback manager never appears and the interstitial is shown exactly once.
        Chartboost.GiveForTest(CBLocation.Default, true);
        Chartboost.GiveForTest(CBLocation.Default, false);
        using (Partida partida = Partida.HastaElAnuncio("", out string llegada))
        {
            string salida = llegada + partida.Comandos("wait 1");
            Assert.DoesNotContain("UM_AdManager", salida);
            Assert.Equal(1, Veces(salida, "log: Chartboost: interstitial shown at Default"));

            // A further true answer is consumed by MasJuegos, which shows more apps and no second
            // interstitial.
            Chartboost.GiveForTest(CBLocation.Default, true);
            salida = partida.Comandos("wait 1", "click MasJuegos");
            Assert.DoesNotContain("interstitial shown", salida);
            Assert.Contains("log: Chartboost: more apps shown at Default", salida);
        }
    }
}
