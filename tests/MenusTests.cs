/*
 * Walks the main menu and the level select through scripted waits, clicks, key presses and slider
 * moves, checking the rendered screen, the audio listener volume and saved preferences. The volume
 * starts near zero and rises to the saved VOLUMEN value, or to 1 when none is saved. For that
 * reason most tests wait about two seconds before clicking anything. The level select reads a lock
 * key, a passed key and a star count for each level number from preferences.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The main menu (M1 to M5) and the level select (L1 to L4).</summary>
public class MenusTests
{
    [Fact]
    public void M1_ElMenuSeMuestraYLaMusicaSubeAlVolumenGuardadoOAUno()
    {
        // Right after start the volume is still under 0.05, so it reaches 0.3 only by rising over
        // the 2.5 s wait.
        using (Partida partida = new Partida("VOLUMEN = 0.3"))
        {
            Assert.True(AudioListener.volume < 0.05f);
            string pantalla = partida.Pantalla("wait 2.5");
            Assert.Contains("text JugarTexto: PLAY", pantalla);
            Assert.Contains("button Jugar", pantalla);
            Assert.Equal(0.3f, AudioListener.volume, 3);
        }
        // A second session with nothing saved checks that the menu music starts on Arrancar and
        // that the default target volume is 1.
        using (Partida partida = new Partida())
        {
            Assert.Contains("sound MusicaMenu", partida.Arrancar());
            partida.Comandos("wait 2.5");
            Assert.Equal(1f, AudioListener.volume, 3);
        }
    }

    [Fact]
    public void M2_LasOpcionesCambianElVolumenYLoGuardanParaElSiguienteArranque()
    {
        using (Partida partida = new Partida())
        {
            // The slider applies the volume at once, but the test reads VOLUMEN only after Volver
            // has closed the options panel.
            string pantalla = partida.Pantalla("wait 2.1", "click Opciones", "wait 1", "slide Volumen 0.4");
            Assert.Contains("slider Volumen: 0.4", pantalla);
            Assert.Equal(0.4f, AudioListener.volume, 3);

            pantalla = partida.Pantalla("click Volver", "wait 1");
            Assert.Equal(0.4f, PlayerPrefs.GetFloat("VOLUMEN"), 3);
            Assert.Contains("button Jugar", pantalla);
            Assert.DoesNotContain("slider Volumen", pantalla);

            // Arrancar restarts the game inside the same session, so the slider must show the 0.4
            // kept in preferences.
            partida.Arrancar();
            Assert.Contains("slider Volumen: 0.4", partida.Pantalla("wait 2.1", "click Opciones", "wait 1"));
        }
    }

    [Fact]
    public void M3_EscapeOSalirMuestranLaSalidaYSiCierraElJuegoGuardandoElVolumen()
    {
        using (Partida partida = new Partida("VOLUMEN = 0.7"))
        {
            partida.Comandos("wait 2.1");
            Assert.Contains("button Si", partida.Pantalla("key Escape", "wait 1"));
            string pantalla = partida.Pantalla("key Escape", "wait 1.1");
            Assert.DoesNotContain("PreguntaSalir", pantalla);
            Assert.Contains("button Jugar", pantalla);

            Assert.Contains("text PreguntaSalir: EXIT THE GAME?", partida.Pantalla("click Salir", "wait 1"));
            Assert.DoesNotContain("PreguntaSalir", partida.Pantalla("click No", "wait 1.1"));

            // 0.3 s after Si the game is still running and the volume is already below 0.7. It
            // quits within the next second, and the value saved is the original 0.7, not the faded
            // one.
            partida.Comandos("click Salir", "wait 1", "click Si", "wait 0.3");
            Assert.False(partida.Juego.Termino);
            Assert.True(AudioListener.volume < 0.7f);
            partida.Comandos("wait 1");
            Assert.True(partida.Juego.Termino);
            Assert.Equal(0.7f, PlayerPrefs.GetFloat("VOLUMEN"), 3);
        }
    }

    [Fact]
    public void M4_JugarCargaLaSeleccionDeNivel()
    {
        using (Partida partida = new Partida())
        {
            Assert.StartsWith("== LevelSelect", partida.Pantalla("wait 2.1", "click Jugar"));
        }
    }

    [Fact]
    public void M5_LosBotonesConSoundClickButtonSuenan()
    {
        using (Partida partida = new Partida())
        {
            // Both the button that opens the options and the one that closes them play the same
            // click sound.
            Assert.Contains("sound BUTTON Clean Tap (mono)", partida.Pantalla("wait 2.1", "click Opciones"));
            Assert.Contains("sound BUTTON Clean Tap (mono)", partida.Pantalla("wait 1", "click Volver"));
        }
    }

    /// <summary>
    /// Returns the sprite name on the object's Image, which is how lock and star states are read.
    /// </summary>
    static string Sprite(string objeto)
    {
        return Partida.Componente<Image>(objeto).sprite.name;
    }

    [Fact]
    public void L1_LosBotonesMuestranElBloqueoYLasEstrellasGuardadas()
    {
        // Level 1 is saved as locked but passed with 2 stars, and level 2 as not passed with 3
        // stars. Level 1 must show unlocked with its saved lock reset to 0. Level 2 must stay
        // locked, and its 3 saved stars are not shown.
        using (Partida partida = new Partida("ESTA_BLOQUEADO1 = 1\n_NIVEL_SUPERADO1 = 1\n_CANT_ESTRELLAS1 = 2\n_NIVEL_SUPERADO2 = 0\n_CANT_ESTRELLAS2 = 3"))
        {
            partida.Comandos("wait 2.1", "click Jugar", "wait 1");
            Assert.Equal("NivelDesbloqueado", Sprite("Nivel1"));
            Assert.Equal(0, PlayerPrefs.GetInt("ESTA_BLOQUEADO1"));
            Assert.Equal(new[] { "EstrellaGanada", "EstrellaGanada", "EstrellaVacia" },
                new[] { Sprite("Nivel1Estrella1"), Sprite("Nivel1Estrella2"), Sprite("Nivel1Estrella3") });
            Assert.Equal("NivelBloqueado", Sprite("Nivel2"));
            Assert.Equal("EstrellaVacia", Sprite("Nivel2Estrella1"));
        }
    }

    [Fact]
    public void L2_UnNivelDesbloqueadoSeCargaTrasElFadeDeLaMusica()
    {
        using (Partida partida = new Partida())
        {
            // 0.3 s after a level is chosen the select screen is still up while the volume falls;
            // the level has loaded by 0.8 s.
            Assert.StartsWith("== LevelSelect", partida.Pantalla("wait 2.1", "click Jugar", "wait 1", "click Nivel1", "wait 0.3"));
            Assert.True(AudioListener.volume < 1f);
            Assert.StartsWith("== Escena_Ciudad_01_build", partida.Pantalla("wait 0.5"));
        }
    }

    [Fact]
    public void L3_UnNivelBloqueadoSeDesbloqueaSoloConElAnteriorSuperado()
    {
        using (Partida partida = new Partida())
        {
            // With nothing saved, clicking level 2 only shows a notice, and that notice is gone
            // after another 5.5 s.
            string pantalla = partida.Pantalla("wait 2.1", "click Jugar", "wait 1", "click Nivel2", "wait 1");
            Assert.Contains("text TextoAviso: YOU NEED THE LAST LEVEL", pantalla);
            Assert.Contains("== LevelSelect", pantalla);
            Assert.DoesNotContain("TextoAviso", partida.Pantalla("wait 5.5"));
        }
        // With level 1 passed, the first click on the locked level 2 unlocks it and saves the
        // unlock; only a second click loads it.
        using (Partida partida = new Partida("_NIVEL_SUPERADO1 = 1\nESTA_BLOQUEADO2 = 1"))
        {
            string pantalla = partida.Pantalla("wait 2.1", "click Jugar", "wait 1", "click Nivel2", "wait 1");
            Assert.Contains("text TextoAviso: LEVEL 2 UNLOCKED", pantalla);
            Assert.Equal("NivelDesbloqueado", Sprite("Nivel2"));
            Assert.Equal(0, PlayerPrefs.GetInt("ESTA_BLOQUEADO2"));
            Assert.StartsWith("== Escena_Ciudad_02_build", partida.Pantalla("click Nivel2", "wait 1"));
        }
    }

    [Fact]
    public void L4_EscapeYAtrasVuelvenAlMenuYSalirCierraElJuego()
    {
        using (Partida partida = new Partida())
        {
            // Escape and the Atras button both return to the main menu. SalirJuego ends the game
            // with no wait at all.
            partida.Comandos("wait 2.1", "click Jugar", "wait 1");
            Assert.StartsWith("== MenuPrincipal", partida.Pantalla("key Escape", "wait 1"));
            Assert.StartsWith("== MenuPrincipal", partida.Pantalla("wait 2.1", "click Jugar", "wait 1", "click Atras", "wait 1"));
            partida.Comandos("wait 2.1", "click Jugar", "wait 1", "click SalirJuego");
            Assert.True(partida.Juego.Termino);
        }
    }
}
