/*
 * Plays levels through the session driver and checks each mechanic in turn: settings read from
 * each level's XML, the intro panel, patient calls, pick-up and delivery, timing out, the summary
 * and its stars, pause, restarts, water, radar, distance culling, effects and panel fades.
 * Settings are changed by rewriting a level's XML text with Cambiar before that level loads.
 * Several tests save or lose a patient and then wait for the next call, which checks that the
 * level keeps running afterwards.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>A level, from its settings to its summary (G1 to G15), and the rules they rest on.</summary>
public class NivelTests
{
    /// <summary>
    /// Replaces the text between the first opening tag of clave and the first closing tag; both
    /// tags must be present, in that order. Example: for "&lt;A&gt;5&lt;/A&gt;" and clave "A",
    /// inicio is 0 + 1 + 2 = 3, and the result is "&lt;A&gt;" + valor + "&lt;/A&gt;".
    /// </summary>
    static string Cambiar(string xml, string clave, string valor)
    {
        int inicio = xml.IndexOf("<" + clave + ">") + clave.Length + 2;
        return xml.Substring(0, inicio) + valor + xml.Substring(xml.IndexOf("</" + clave + ">"));
    }

    /// <summary>
    /// Returns false both for a missing object and for one that exists but is inactive in the
    /// hierarchy.
    /// </summary>
    static bool Activo(string objeto)
    {
        GameObject encontrado = Juego.Buscar(objeto);
        return encontrado != null && encontrado.activeInHierarchy;
    }

    /// <summary>
    /// Finds a radar marker instance by the sprite on its Image. It returns null when no marker has
    /// that sprite, which is how the tests check that a marker is gone.
    /// </summary>
    static GameObject Marca(string sprite)
    {
        return Engine.SceneObjects.FirstOrDefault(o => o.name == "MarcaRadar(Clone)" && o.GetComponent<Image>().sprite.name == sprite);
    }

    [Fact]
    public void G1_LosAjustesDelNivelCambianElJuego()
    {
        // Four patients, three of them needed, and the clip under CLIP_11 swapped for Crash. Three
        // of the five icons show the needed count, the counter shows 4 patients in all, and Crash
        // plays with the first call.
        using (Partida partida = new Partida("", (nivel, xml) =>
            Cambiar(Cambiar(Cambiar(xml, "CANT_ENFERMOS_EN_NIVEL", "4"), "ENFERMOS_NECESARIOS_SALVAR", "3"), "CLIP_11", "Crash")))
        {
            partida.EntrarAlNivel(1);
            Assert.Equal(new[] { true, true, true, false, false }, Enumerable.Range(1, 5).Select(i => Activo("IconoEnfermo" + i)));
            partida.Comandos("wait 1.1", "click Comenzar", "wait 1");
            Assert.Contains("text EnfermosSalvados: SAVED    :    0   /   4", partida.Pantalla());
            Assert.Contains("sound Crash", partida.EsperarLlamada());
        }
    }

    [Fact]
    public void G2_ComenzarQuitaLaPresentacionMuestraLaGuiYLiberaLaAmbulancia()
    {
        using (Partida partida = new Partida())
        {
            partida.EntrarAlNivel(1);
            // The ambulance's CarControl is off during the intro and on only after Comenzar has
            // taken effect.
            Assert.False(Partida.Componente<CarControl>("Ambulancia").enabled);
            Assert.Contains("sound Arranque", partida.Comandos("wait 1.1", "click Comenzar"));
            string pantalla = partida.Pantalla("wait 1.1");
            Assert.Contains("text EnfermosSalvados: SAVED    :    0   /   2", pantalla);
            Assert.Contains("button Pausa", pantalla);
            Assert.Null(Juego.Buscar("PanelPresentacion"));
            Assert.True(Partida.Componente<CarControl>("Ambulancia").enabled);
            // Exactly one enabled hospital marker must exist on the radar, so starting the level
            // does not add a second one.
            Assert.Equal(1, Engine.SceneObjects.Count(o => o.name == "MarcaRadar(Clone)" && o.GetComponent<Image>().enabled && o.GetComponent<Image>().sprite.name == "Hospital"));
        }
    }

    [Fact]
    public void G3_TrasLaEsperaLlamaUnPacienteEnUnPuntoDeSpawn()
    {
        using (Partida partida = new Partida())
        {
            partida.Comenzar(1);
            // No patient at 2.3 s and the ring by 2.7 s, so level 1's first call falls between the
            // two.
            partida.Comandos("wait 2.3");
            Assert.Null(Juego.Buscar("ENFERMO"));
            Assert.Contains("sound RingPhone", partida.Comandos("wait 0.4"));
            Assert.Contains("text TextoAviso: A PATIENT IS CALLING", partida.Pantalla());
            Vector3 enfermo = Partida.Posicion("ENFERMO");
            // GetComponentsInChildren includes LugaresDeSpawn's own transform first; Skip(1) drops
            // it, so only the child spawn points count.
            Assert.Contains(enfermo, Juego.Buscar("LugaresDeSpawn").GetComponentsInChildren<Transform>().Skip(1).Select(t => t.position));
            float llenado = Partida.Componente<Image>("Reloj").fillAmount;
            partida.Comandos("wait 1");
            Assert.True(Partida.Componente<Image>("Reloj").fillAmount < llenado);
            Assert.NotNull(Marca("Enfermo"));
        }
    }

    [Fact]
    public void G4_AlRecogerAlPacienteLoSubeYCorreHaciaElHospital()
    {
        using (Partida partida = new Partida())
        {
            partida.Comenzar(1);
            partida.EsperarLlamada();
            Vector3 enfermo = Partida.Posicion("ENFERMO");
            // Moving the ambulance to one unit beside the patient is enough to pick it up: the
            // ambulance is snapped onto the patient's position, and the secondary camera takes
            // over.
            Vector3 antes = enfermo + new Vector3(1, 0, 0);
            partida.Comandos(FormattableString.Invariant($"move Ambulancia {antes.x} 0 {antes.z}"));
            Assert.Equal(enfermo, Partida.Posicion("Ambulancia"));
            Assert.True(Activo("CamaraSecundaria"));
            Assert.False(Activo("CamaraPrincipal"));
            float llenado = Partida.Componente<Image>("Reloj").fillAmount;
            string pantalla = partida.Comandos("wait 1");
            // The clock does not drain while the patient is boarding.
            Assert.Equal(llenado, Partida.Componente<Image>("Reloj").fillAmount);

            // By 5 s in all the ambulance is back at the point it was moved to and the main camera
            // has returned. The lights are on, the patient's marker is gone, and the clock drains
            // again on the way to the hospital.
            pantalla += partida.Comandos("wait 4");
            Assert.Contains("text TextoAviso: HURRY UP, GET TO THE HOSPITAL", pantalla);
            Assert.Contains("sound Sirena", pantalla);
            Assert.Contains("sound MusicaLlevandoPaciente", pantalla);
            Assert.True(Activo("CamaraPrincipal"));
            Assert.False(Activo("CamaraSecundaria"));
            Assert.Equal(antes, Partida.Posicion("Ambulancia"));
            Assert.True(Partida.Componente<ManagerAmbulancia>("Ambulancia").LlevaPaciente);
            Assert.True(Activo("LuzRoja") && Activo("LuzAzul") && Activo("MarcaLuminosa"));
            Assert.Null(Marca("Enfermo"));
            llenado = Partida.Componente<Image>("Reloj").fillAmount;
            partida.Comandos("wait 1");
            Assert.True(Partida.Componente<Image>("Reloj").fillAmount < llenado);
        }
    }

    [Fact]
    public void G5_LaEntregaEnElHospitalDaLasMonedasYCuentaElSalvado()
    {
        // Starting from 50 coins, one delivery brings 100 more, to the 150 checked below.
        using (Partida partida = new Partida("CartoonRaceGold = 50"))
        {
            partida.Comenzar(1);
            partida.EsperarLlamada();
            partida.Comandos("move Ambulancia ENFERMO", "wait 5");
            string pantalla = partida.Comandos("move Ambulancia PuntoLlegada", "wait 4");
            Assert.Contains("text TextoAviso: GREAT WORK! YOU SAVED A LIFE", pantalla);
            Assert.Contains("sound SonidoMonedas", pantalla);
            Assert.True(Partida.Componente<ParticleSystem>("ParticulasMonedas").isPlaying);
            Assert.Equal(150, PlayerPrefs.GetInt("CartoonRaceGold"));
            Assert.False(Activo("LuzRoja") || Activo("MarcaLuminosa"));

            // The coin image is animated during the delivery and stopped within 2 s. By then the
            // coin text shows the new total.
            Assert.True(Partida.Componente<Animator>("ImagenMonedas").enabled);
            pantalla = partida.Pantalla("wait 2");
            Assert.Contains("text TextoMonedas: 150", pantalla);
            Assert.False(Partida.Componente<Animator>("ImagenMonedas").enabled);
            Assert.Contains("text EnfermosSalvados: SAVED    :    1   /   2", pantalla);
            // A delivery does not stop the level: the next patient still calls within 10.5 s.
            partida.EsperarLlamada(10.5f);
        }
    }

    [Fact]
    public void G6_SiSeAcabaElTiempoElPacienteSePierde()
    {
        using (Partida partida = new Partida())
        {
            partida.Comenzar(1);
            partida.EsperarLlamada();
            float vida = Partida.Componente<ControladorReloj>("Reloj").TiempoVida;
            // TiempoVida is the patient's life in seconds. Half a second before it ends the
            // patient is still there, and one second after it ends the patient is lost.
            partida.Comandos("wait " + (vida - 0.5f).ToString(System.Globalization.CultureInfo.InvariantCulture));
            Assert.NotNull(Juego.Buscar("ENFERMO"));
            string pantalla = partida.Comandos("wait 1.5");
            Assert.Contains("text TextoAviso: YOU DIDN'T SAVED THE PATIENT", pantalla);
            Assert.Contains("sound MonedasPerdio", pantalla);
            Assert.Null(Juego.Buscar("ENFERMO"));
            Assert.Contains("text EnfermosSalvados: SAVED    :    0   /   2", pantalla);
            partida.EsperarLlamada(10.5f);
        }
    }

    [Fact]
    public void TiempoDeVidaSegunLaMayorDistanciaEntreElMinimoYElMaximo()
    {
        // With the ambulance at (0, 0, 40) and the farthest spawn point 113.1 from the hospital,
        // each spawn point gives its own case: the hospital's distance, the ambulance's, and each clamp.
        Dictionary<Vector3, float> esperado = new Dictionary<Vector3, float>
        {
            { new Vector3(80, 0, 80), 6 },
            { new Vector3(-80, 0, 60), 100 * 6 / 113.137f },
            { new Vector3(60, 0, -80), 6 },
            { new Vector3(30, 0, -20), 4 },
        };
        // Four patients, one second between calls, and lives clamped to between 4 and 6 s. With
        // the ambulance at (0, 0, 40), (-80, 0, 60) is 100 from the hospital and about 82.5 from
        // the ambulance; the larger gives 6 × 100 / 113.137 ≈ 5.30 s. (60, 0, -80) is about 134.2
        // from the ambulance, which gives about 7.1 s, cut to 6. The larger distance for (30, 0,
        // -20) gives under 4 s, raised to 4.
        using (Partida partida = new Partida("", (nivel, xml) => Cambiar(Cambiar(Cambiar(Cambiar(xml,
            "CANT_ENFERMOS_EN_NIVEL", "4"), "TIEMPO_ESPERA_SPAWN", "1"), "TIEMPO_MAX_VIDA_ENFERMO", "6"), "TIEMPO_MIN_VIDA_ENFERMO", "4")))
        {
            partida.Comenzar(1);
            partida.Comandos("move Ambulancia 0 0 40");
            // Each spot is removed once it has been checked, so the four calls must use four
            // different spots. Waiting just past each life lets that patient expire before the
            // next call.
            for (int i = 0; i < 4; i++)
            {
                partida.EsperarLlamada(3);
                Vector3 lugar = Partida.Posicion("ENFERMO");
                float vida = Partida.Componente<ControladorReloj>("Reloj").TiempoVida;
                Assert.Equal(esperado[lugar], vida, 3);
                esperado.Remove(lugar);
                partida.Comandos("wait " + (vida + 0.1f).ToString(System.Globalization.CultureInfo.InvariantCulture));
            }
        }
    }

    [Fact]
    public void LosLugaresDeSpawnSeMezclanSinRepetirse()
    {
        // Twelve patients over the four spots, each living 1 s, with calls one second apart.
        using (Partida partida = new Partida("", (nivel, xml) => Cambiar(Cambiar(Cambiar(Cambiar(xml,
            "CANT_ENFERMOS_EN_NIVEL", "12"), "TIEMPO_ESPERA_SPAWN", "1"), "TIEMPO_MAX_VIDA_ENFERMO", "1"), "TIEMPO_MIN_VIDA_ENFERMO", "1")))
        {
            partida.Comenzar(1);
            List<Vector3> lugares = new List<Vector3>();
            for (int i = 0; i < 12; i++)
            {
                partida.EsperarLlamada(3);
                lugares.Add(Partida.Posicion("ENFERMO"));
                partida.Comandos("wait 1.1");
            }
            for (int ronda = 0; ronda < 3; ronda++)
            {
                // Each run of four calls uses all four spots once, so the spots are shuffled round
                // by round.
                Assert.Equal(4, lugares.Skip(ronda * 4).Take(4).Distinct().Count());
            }
            for (int i = 1; i < lugares.Count; i++)
            {
                // No spot repeats back to back, including across the boundary between two rounds.
                Assert.NotEqual(lugares[i - 1], lugares[i]);
            }
        }
    }

    /// <summary>
    /// True only when the object exists, is active in the hierarchy and Juego.Visible accepts its
    /// Selectable. It is used to tell when a panel's buttons come up with its fade.
    /// </summary>
    static bool Visible(string boton)
    {
        return Juego.Buscar(boton) is GameObject objeto && objeto.activeInHierarchy && Juego.Visible(objeto.GetComponent<Selectable>());
    }

    /// <summary>
    /// Returns whether each summary star image, Estrella1 to Estrella3, is enabled, in that order.
    /// </summary>
    static bool[] Estrellas()
    {
        return Enumerable.Range(1, 3).Select(i => Partida.Componente<Image>("Estrella" + i).enabled).ToArray();
    }

    [Fact]
    public void G7_ResumenGanadoEnciendeLasEstrellasGuardaElNivelYPasaAlSiguiente()
    {
        using (Partida partida = new Partida())
        {
            partida.Comenzar(1);
            partida.SalvarPaciente();
            string pantalla = partida.EsperarResumen();
            // One patient saved out of level 1's two gives the slider value 0.5, saved over total.
            Assert.Contains("text TextoResumen: NEEDED   :   1    SAVED   :   1", pantalla);
            Assert.Contains("slider SliderResumen: 0.5", pantalla);
            Assert.Contains("text TextoAviso: YOU   WIN", pantalla);
            // Thresholds a third, a half and all: one saved of two reaches the second exactly.
            Assert.Equal(new[] { true, true, false }, Estrellas());
            Assert.Equal(1, PlayerPrefs.GetInt("_NIVEL_SUPERADO1"));
            Assert.Equal(2, PlayerPrefs.GetInt("_CANT_ESTRELLAS1"));
            Assert.Equal(0, PlayerPrefs.GetInt("ESTA_BLOQUEADO2"));
            // Escape neither closes a pause nor opens one over the summary.
            Assert.DoesNotContain("TextoPausa", partida.Pantalla("key Escape", "wait 1", "key Escape", "wait 1"));

            // After a win, BotonResumen loads level 2 within 1.6 s, along with that level's own
            // waiting music, and logs no exception.
            pantalla = partida.Comandos("click BotonResumen", "wait 1.6");
            Assert.Contains("== Escena_Ciudad_02_build", pantalla);
            Assert.Contains("sound MusicaEsperandoPaciente_Nivel02", pantalla);
            Assert.DoesNotContain("exception", pantalla);
        }
    }

    [Fact]
    public void G7_ResumenPerdidoNoEnciendeEstrellasYRepiteElNivel()
    {
        // Lives are fixed at 5 s, so the single patient needed runs out. Level 2 is saved as
        // locked to check that a loss leaves it locked.
        using (Partida partida = new Partida("ESTA_BLOQUEADO2 = 1", (nivel, xml) =>
            Cambiar(Cambiar(xml, "TIEMPO_MAX_VIDA_ENFERMO", "5"), "TIEMPO_MIN_VIDA_ENFERMO", "5")))
        {
            partida.Comenzar(1);
            string pantalla = partida.EsperarResumen();
            Assert.Contains("text TextoResumen: NEEDED   :   1    SAVED   :   0", pantalla);
            Assert.Contains("text TextoAviso: TRY   AGAIN", pantalla);
            Assert.Equal(new[] { false, false, false }, Estrellas());
            Assert.Equal(0, PlayerPrefs.GetInt("_NIVEL_SUPERADO1"));
            Assert.Equal(0, PlayerPrefs.GetInt("_CANT_ESTRELLAS1"));
            Assert.Equal(1, PlayerPrefs.GetInt("ESTA_BLOQUEADO2"));
            // After a loss, BotonResumen reloads level 1 and shows its intro again.
            Assert.Contains("text TextoPresentacion", partida.Pantalla("click BotonResumen", "wait 1.6"));
            Assert.Equal("Escena_Ciudad_01_build", Application.loadedLevelName);
        }
    }

    [Fact]
    public void G8_LaPausaCongelaElCocheElRelojLaEsperaYElRadar()
    {
        using (Partida partida = new Partida())
        {
            partida.Comenzar(1);
            // Escape toggles the pause panel. A call in level 1 normally comes by 2.7 s, yet 5 s
            // pass under pause with no patient; once unpaused, a call comes within 3 s.
            Assert.Contains("text TextoPausa: PAUSE", partida.Pantalla("key Escape", "wait 1"));
            // Reopened while it fades out, the pause panel stays.
            Assert.Contains("button Continuar", partida.Pantalla("key Escape", "wait 0.2", "key Escape", "wait 1"));
            partida.Comandos("wait 5");
            Assert.Null(Juego.Buscar("ENFERMO"));
            partida.Comandos("key Escape");
            partida.EsperarLlamada(3);

            // Pausing zeroes the body's velocity and switches CarControl off. Unpausing restores
            // the same (5, 0, 0) and switches CarControl back on.
            Rigidbody cuerpo = Partida.Componente<Rigidbody>("Ambulancia");
            cuerpo.velocity = new Vector3(5, 0, 0);
            partida.Comandos("key Escape", "slide VolumenJuego 0.3");
            Assert.Equal(Vector3.zero, cuerpo.velocity);
            Assert.False(Partida.Componente<CarControl>("Ambulancia").enabled);
            float llenado = Partida.Componente<Image>("Reloj").fillAmount;
            Vector3 marca = Marca("Hospital").transform.localPosition;
            // Moving the ambulance while paused changes neither the clock nor the hospital marker,
            // so neither the clock nor the radar advances under pause.
            partida.Comandos("move Ambulancia 30 0 30", "wait 2");
            Assert.Equal(llenado, Partida.Componente<Image>("Reloj").fillAmount);
            Assert.Equal(marca, Marca("Hospital").transform.localPosition);

            partida.Comandos("key Escape", "wait 0.5");
            Assert.Equal(new Vector3(5, 0, 0), cuerpo.velocity);
            Assert.True(Partida.Componente<CarControl>("Ambulancia").enabled);
            Assert.True(Partida.Componente<Image>("Reloj").fillAmount < llenado);
            Assert.NotEqual(marca, Marca("Hospital").transform.localPosition);
            // The volume chosen on the pause panel's slider ends up saved in VOLUMEN.
            Assert.Equal(0.3f, PlayerPrefs.GetFloat("VOLUMEN"), 3);
        }
    }

    [Fact]
    public void G9_DesdeLaPausaSeReiniciaOSeAbandonaElNivel()
    {
        using (Partida partida = new Partida())
        {
            partida.Comenzar(1);
            // The exit panel replaces the pause buttons, and VolverPausa brings them back.
            string pantalla = partida.Pantalla("key Escape", "wait 1", "click SalirNivel", "wait 1");
            Assert.Contains("text TextoExit: LEAVE THE LEVEL?", pantalla);
            Assert.Contains("button Abandonar", pantalla);
            Assert.DoesNotContain("button Continuar", pantalla);
            Assert.Contains("button Continuar", partida.Pantalla("click VolverPausa", "wait 1.1"));
            // Reopened while it fades out, the exit panel stays.
            Assert.Contains("button Abandonar", partida.Pantalla("click SalirNivel", "wait 1", "click VolverPausa", "wait 0.2", "click SalirNivel", "wait 1"));

            // The music fades out before the level loads again.
            pantalla = partida.Comandos("click Reiniciar", "wait 1");
            // One second after Reiniciar the intro is not back yet and the volume is between 0.1
            // and 0.6. By 1.6 s the reloaded intro shows, with no exception logged.
            Assert.DoesNotContain("text TextoPresentacion", pantalla);
            Assert.InRange(AudioListener.volume, 0.1f, 0.6f);
            pantalla = partida.Comandos("wait 0.6");
            Assert.Contains("text TextoPresentacion", pantalla);
            Assert.DoesNotContain("exception", pantalla);

            // After Abandonar, level 1 is still loaded 1 s later, and the main menu shows by 1.6
            // s.
            partida.Comandos("wait 1.1", "click Comenzar", "wait 1", "key Escape", "wait 1", "click SalirNivel", "wait 1", "click Abandonar", "wait 1");
            Assert.Equal("Escena_Ciudad_01_build", Application.loadedLevelName);
            Assert.StartsWith("== MenuPrincipal", partida.Pantalla("wait 0.6"));
        }
    }

    [Fact]
    public void G10_ReiniciarLaAmbulanciaLaPoneSobreElHospitalYPierdeAlPacienteQueLleva()
    {
        using (Partida partida = new Partida())
        {
            partida.Comenzar(1);
            // The reset places the ambulance at (0, 3, 5) with a yaw of 180, so it faces -z. The
            // camera goes behind it, at z greater than 5.
            Assert.Contains("sound Arranque", partida.Comandos("move Ambulancia 50 0 50", "click ReiniciarAmbulancia"));
            Assert.Equal(new Vector3(0, 3, 5), Partida.Posicion("Ambulancia"));
            Assert.Equal(180, Juego.Buscar("Ambulancia").transform.eulerAngles.y, 3);
            Assert.True(Partida.Posicion("CamaraPrincipal").z > 5);

            partida.EsperarLlamada();
            partida.Comandos("move Ambulancia ENFERMO", "wait 5");
            // Resetting while carrying a patient loses the patient just as a timeout does, with
            // the same notice and sound, and switches the lights off.
            string pantalla = partida.Comandos("click ReiniciarAmbulancia", "wait 1");
            Assert.Contains("text TextoAviso: YOU DIDN'T SAVED THE PATIENT", pantalla);
            Assert.Contains("sound MonedasPerdio", pantalla);
            Assert.Null(Juego.Buscar("ENFERMO"));
            Assert.False(Partida.Componente<ManagerAmbulancia>("Ambulancia").LlevaPaciente);
            Assert.False(Activo("LuzRoja"));
            partida.EsperarLlamada(10.5f);
        }
    }

    [Fact]
    public void G11_BajoElAguaHayNieblaLaCamaraMiraYElFondoReiniciaLaAmbulancia()
    {
        using (Partida partida = new Partida())
        {
            partida.Comenzar(1);
            // Below the water the fog comes on, the camera switches from following the car to
            // looking at it, and the splash sound plays only once during the 2 s.
            string pantalla = partida.Comandos("move Ambulancia 0 -10 30", "wait 2");
            Assert.True(RenderSettings.fog);
            Assert.False(Partida.Componente<CamSmoothFollow>("CamaraPrincipal").enabled);
            Assert.True(Partida.Componente<SmoothLookAt>("CamaraPrincipal").enabled);
            Assert.Single(pantalla.Split('\n'), l => l == "sound SplashAgua");

            // Deeper still, the ambulance is put back at its start at once; 0.5 s later the fog
            // and the follow camera are back.
            partida.Comandos("move Ambulancia 0 -20 30");
            Assert.Equal(new Vector3(0, 3, 5), Partida.Posicion("Ambulancia"));
            partida.Comandos("wait 0.5");
            Assert.False(RenderSettings.fog);
            Assert.True(Partida.Componente<CamSmoothFollow>("CamaraPrincipal").enabled);
            Assert.False(Partida.Componente<SmoothLookAt>("CamaraPrincipal").enabled);
        }
    }

    [Fact]
    public void G12_ElRadarSigueALaAmbulanciaYSuMapaDeCalles()
    {
        using (Partida partida = new Partida())
        {
            partida.Comenzar(1);
            // At (20, 0, 10) the hospital marker sits at minus the ambulance's x and z, and the
            // street map is shifted by (-20, 20, 0) from where it started.
            Vector3 calles = Juego.Buscar("CallesGPS").transform.localPosition;
            partida.Comandos("move Ambulancia 20 0 10", "wait 0.2");
            Assert.Equal(new Vector3(-20, -10, 0), Marca("Hospital").transform.localPosition);
            Assert.Equal(calles + new Vector3(-20, 20, 0), Juego.Buscar("CallesGPS").transform.localPosition);

            // Far away: the hospital's marker stays at the radar's edge, the hospital is switched off.
            partida.Comandos("move Ambulancia 0 0 -300", "wait 0.3");
            Assert.Equal(58, Marca("Hospital").transform.localPosition.y, 3);
            Assert.False(Activo("Hospital"));
            partida.Comandos("move Ambulancia 0 0 30", "wait 0.3");
            Assert.True(Activo("Hospital"));

            // Turned round, the map and the markers turn with the ambulance.
            partida.Comandos("move Ambulancia PuntoLlegada", "wait 0.2");
            Assert.Equal(180, Juego.Buscar("MascaraRadar").transform.eulerAngles.z, 3);
            Assert.Equal(5, Marca("Hospital").transform.localPosition.y, 3);

            // A patient's marker is not always drawn: out of range it hides.
            partida.EsperarLlamada();
            partida.Comandos("wait 0.3");
            Assert.True(Marca("Enfermo").GetComponent<Image>().enabled);
            partida.Comandos("move Ambulancia -300 0 0", "wait 0.3");
            Assert.False(Marca("Enfermo").GetComponent<Image>().enabled);
        }
        // Level 2 has no ElementoTamanoRadar, and its street map does not move with the ambulance.
        using (Partida partida = new Partida("ESTA_BLOQUEADO2 = 0"))
        {
            partida.Comenzar(2);
            Vector3 calles = Juego.Buscar("CallesGPS").transform.localPosition;
            partida.Comandos("move Ambulancia 20 0 10", "wait 0.2");
            Assert.Equal(calles, Juego.Buscar("CallesGPS").transform.localPosition);
            Assert.Null(Juego.Buscar("ElementoTamanoRadar"));
        }
    }

    [Fact]
    public void G13_LaCiudadYElTraficoSeApaganLejosDeLaAmbulancia()
    {
        using (Partida partida = new Partida())
        {
            partida.Comenzar(1);
            // Each chunk carries a single trigger box of 420 × 321 × 420. Only the objects in the
            // chunk near the start are enabled, which is why CocheTrafico1, Peaton1 and
            // GeneradorTrafico1 start on and their second counterparts start off.
            BoxCollider caja = Juego.Buscar("chunk_0").GetComponents<BoxCollider>().Single();
            Assert.True(caja.isTrigger);
            Assert.Equal(new Vector3(420, 321, 420), caja.size);
            Assert.True(Partida.Componente<MeshRenderer>("Edificio_0").enabled);
            Assert.True(Partida.Componente<TSSimpleCar>("CocheTrafico1").enabled);
            Assert.False(Partida.Componente<TSSimpleCar>("CocheTrafico2").enabled);
            Assert.True(Partida.Componente<PedestrianController>("Peaton1").enabled);
            Assert.False(Partida.Componente<PedestrianController>("Peaton2").enabled);
            Assert.True(Partida.Componente<TSTrafficSpawner>("GeneradorTrafico1").enabled);
            Assert.False(Partida.Componente<TSTrafficSpawner>("GeneradorTrafico2").enabled);
            Camera camara = Partida.Componente<Camera>("CamaraPrincipal");
            // The main camera culls layer 8 beyond 100 units, measured as a sphere around the
            // camera.
            Assert.Equal(100, camara.layerCullDistances[8]);
            Assert.True(camara.layerCullSpherical);

            // Far away, buildings lose both renderer and collider, and traffic cars lose gravity
            // as well as their script.
            partida.Comandos("move Ambulancia 1000 0 1000", "wait 1.1");
            Assert.False(Partida.Componente<MeshRenderer>("Edificio_0").enabled);
            Assert.False(Partida.Componente<BoxCollider>("Edificio_0").enabled);
            Assert.False(Partida.Componente<TSSimpleCar>("CocheTrafico1").enabled);
            Assert.False(Partida.Componente<Rigidbody>("CocheTrafico1").useGravity);
            Assert.False(Partida.Componente<PedestrianController>("Peaton1").enabled);
            Assert.False(Partida.Componente<TSTrafficSpawner>("GeneradorTrafico1").enabled);

            // At (400, 0, 10) CocheTrafico2 comes on; back at (0, 0, 30) the first chunk's
            // building and car come back.
            partida.Comandos("move Ambulancia 400 0 10", "wait 1.1");
            Assert.True(Partida.Componente<TSSimpleCar>("CocheTrafico2").enabled);
            partida.Comandos("move Ambulancia 0 0 30", "wait 1.1");
            Assert.True(Partida.Componente<MeshRenderer>("Edificio_0").enabled);
            Assert.True(Partida.Componente<TSSimpleCar>("CocheTrafico1").enabled);
        }
    }

    [Fact]
    public void G14_EfectosDeLaAmbulanciaYDeLasCamaras()
    {
        using (Partida partida = new Partida())
        {
            partida.Comenzar(1);
            Assert.False(Activo("LuzRoja"));
            // With the siren on, the red light's flare brightness takes more than 5 distinct
            // values over 20 steps of 0.02 s and peaks between 0.3 and 0.4.
            Partida.Componente<SirenaAmbulancia>("Sirena").ActivarSirena();
            HashSet<float> brillos = new HashSet<float>();
            for (int i = 0; i < 20; i++)
            {
                partida.Comandos("wait 0.02");
                brillos.Add(Partida.Componente<LensFlare>("LuzRoja").brightness);
            }
            Assert.True(brillos.Count > 5);
            Assert.InRange(brillos.Max(), 0.3f, 0.4f);
            Partida.Componente<SirenaAmbulancia>("Sirena").DesactivarSirena();
            Assert.False(Activo("LuzRoja"));

            // The camera follows CentroDeMasa. With the ambulance at (40, 0, 40) it sits at (40,
            // 3.5, 34), which is 6 behind and 3 above a target 0.5 above the ambulance. The
            // indicator sits 10 above the ambulance.
            Assert.Same(Juego.Buscar("CentroDeMasa").transform, Partida.Componente<CamSmoothFollow>("CamaraPrincipal").target);
            partida.Comandos("move Ambulancia 40 0 40");
            Assert.Equal(new Vector3(40, 3.5f, 34), Partida.Posicion("CamaraPrincipal"));
            Assert.Equal(new Vector3(40, 10, 40), Partida.Posicion("IndicadorAmbulancia"));

            Partida.Componente<CamSmoothFollow>("CamaraPrincipal").enabled = false;
            // With only the look-at camera on, the ambulance is moved to (60, 0, 34), due +x of
            // the camera, and within 2 s the camera turns to a yaw of 90.
            Partida.Componente<SmoothLookAt>("CamaraPrincipal").enabled = true;
            partida.Comandos("move Ambulancia 60 0 34", "wait 2");
            Assert.Equal(90, Juego.Buscar("CamaraPrincipal").transform.eulerAngles.y, 0);

            // Once active, the glow mark's material is in render queue 3100 and the coin particles
            // are on the Foreground sorting layer.
            Partida.Componente<Hospital>("Hospital").ActivarMarcaLuminosa(true);
            partida.Comandos("wait 0.1");
            Assert.Equal(3100, Partida.Componente<MeshRenderer>("MarcaLuminosa").sharedMaterial.renderQueue);
            Juego.Buscar("ParticulasMonedas").SetActive(true);
            partida.Comandos("wait 0.1");
            Assert.Equal("Foreground", Partida.Componente<Renderer>("ParticulasMonedas").sortingLayerName);

            SonidosAmbulancia sonidos = Partida.Componente<SonidosAmbulancia>("Sonidos");
            sonidos.ReproducirArranqueMotor();
            sonidos.ReproducirSonidoCerrarPuerta();
            sonidos.ReproducirSonidoChoqueLlevandoEnfermo();
            sonidos.ReproducirSonidoRing();
            // The four sounds must appear in call order, one line each.
            Assert.Contains("sound ArranqueAmbulancia\nsound PuertaAmbulancia\nsound ChoqueAmbulancia\nsound RingAmbulancia", partida.Pantalla().Replace("\r", ""));
        }
    }

    [Fact]
    public void G15_LosPanelesSeFundenYSusBotonesSeActivanConElFade()
    {
        using (Partida partida = new Partida())
        {
            // The Comenzar button becomes visible only after the intro's 1.1 s fade. The pause
            // text is partly faded at 0.2 s and fully shown by 1.2 s.
            partida.EntrarAlNivel(1);
            Assert.False(Visible("Comenzar"));
            partida.Comandos("wait 1.1");
            Assert.True(Visible("Comenzar"));
            partida.Comandos("click Comenzar", "wait 1");

            partida.Comandos("key Escape", "wait 0.2");
            float alfa = Partida.Componente<Text>("TextoPausa").alpha;
            Assert.InRange(alfa, 0.05f, 0.5f);
            partida.Comandos("wait 1");
            Assert.Equal(1, Partida.Componente<Text>("TextoPausa").alpha);
            Assert.True(Visible("Continuar"));
            // Closing the pause hides Continuar at once while the text is still fading out, and
            // the panel is inactive once the fade ends.
            partida.Comandos("key Escape", "wait 0.2");
            Assert.False(Visible("Continuar"));
            Assert.InRange(Partida.Componente<Text>("TextoPausa").alpha, 0.5f, 0.95f);
            partida.Comandos("wait 1");
            Assert.False(Activo("PanelPausa"));

            // A notice is fully shown 0.6 s after the call is awaited, is fading by 5.2 s and is
            // gone by 5.7 s.
            partida.EsperarLlamada();
            partida.Comandos("wait 0.6");
            Assert.Equal(1, Partida.Componente<Text>("TextoAviso").alpha);
            partida.Comandos("wait 4.6");
            Assert.InRange(Partida.Componente<Text>("TextoAviso").alpha, 0.01f, 0.9f);
            Assert.DoesNotContain("TextoAviso", partida.Pantalla("wait 0.5"));

            // A notice given while one fades out, then another: each stays its full time.
            ManagerAvisosEnPantalla avisos = Partida.Componente<ManagerAvisosEnPantalla>("AvisoEnPantalla");
            // UNO is fading at 5.2 s when DOS arrives, and TRES follows 0.6 s later. TRES is still
            // at full alpha 4.7 s after that, so each new notice restarts the full timing.
            avisos.PlayAnimation("UNO");
            partida.Comandos("wait 5.2");
            avisos.PlayAnimation("DOS");
            partida.Comandos("wait 0.6");
            avisos.PlayAnimation("TRES");
            partida.Comandos("wait 4.7");
            Assert.Equal(1, Partida.Componente<Text>("TextoAviso").alpha);
        }
    }
}
