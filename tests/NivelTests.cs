using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>A level, from its settings to its summary (G1 to G15), and the rules they rest on.</summary>
public class NivelTests
{
    static string Cambiar(string xml, string clave, string valor)
    {
        int inicio = xml.IndexOf("<" + clave + ">") + clave.Length + 2;
        return xml.Substring(0, inicio) + valor + xml.Substring(xml.IndexOf("</" + clave + ">"));
    }

    static bool Activo(string objeto)
    {
        GameObject encontrado = Juego.Buscar(objeto);
        return encontrado != null && encontrado.activeInHierarchy;
    }

    static GameObject Marca(string sprite)
    {
        return Engine.SceneObjects.FirstOrDefault(o => o.name == "MarcaRadar(Clone)" && o.GetComponent<Image>().sprite.name == sprite);
    }

    [Fact]
    public void G1_LosAjustesDelNivelCambianElJuego()
    {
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
            Assert.False(Partida.Componente<CarControl>("Ambulancia").enabled);
            Assert.Contains("sound Arranque", partida.Comandos("wait 1.1", "click Comenzar"));
            string pantalla = partida.Pantalla("wait 1.1");
            Assert.Contains("text EnfermosSalvados: SAVED    :    0   /   2", pantalla);
            Assert.Contains("button Pausa", pantalla);
            Assert.Null(Juego.Buscar("PanelPresentacion"));
            Assert.True(Partida.Componente<CarControl>("Ambulancia").enabled);
            Assert.Equal(1, Engine.SceneObjects.Count(o => o.name == "MarcaRadar(Clone)" && o.GetComponent<Image>().enabled && o.GetComponent<Image>().sprite.name == "Hospital"));
        }
    }

    [Fact]
    public void G3_TrasLaEsperaLlamaUnPacienteEnUnPuntoDeSpawn()
    {
        using (Partida partida = new Partida())
        {
            partida.Comenzar(1);
            partida.Comandos("wait 2.3");
            Assert.Null(Juego.Buscar("ENFERMO"));
            Assert.Contains("sound RingPhone", partida.Comandos("wait 0.4"));
            Assert.Contains("text TextoAviso: A PATIENT IS CALLING", partida.Pantalla());
            Vector3 enfermo = Partida.Posicion("ENFERMO");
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
            Vector3 antes = enfermo + new Vector3(1, 0, 0);
            partida.Comandos(FormattableString.Invariant($"move Ambulancia {antes.x} 0 {antes.z}"));
            Assert.Equal(enfermo, Partida.Posicion("Ambulancia"));
            Assert.True(Activo("CamaraSecundaria"));
            Assert.False(Activo("CamaraPrincipal"));
            float llenado = Partida.Componente<Image>("Reloj").fillAmount;
            string pantalla = partida.Comandos("wait 1");
            Assert.Equal(llenado, Partida.Componente<Image>("Reloj").fillAmount);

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

            pantalla = partida.Pantalla("wait 2");
            Assert.Contains("text TextoMonedas: 150", pantalla);
            Assert.Contains("text EnfermosSalvados: SAVED    :    1   /   2", pantalla);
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
        using (Partida partida = new Partida("", (nivel, xml) => Cambiar(Cambiar(Cambiar(Cambiar(xml,
            "CANT_ENFERMOS_EN_NIVEL", "4"), "TIEMPO_ESPERA_SPAWN", "1"), "TIEMPO_MAX_VIDA_ENFERMO", "6"), "TIEMPO_MIN_VIDA_ENFERMO", "4")))
        {
            partida.Comenzar(1);
            partida.Comandos("move Ambulancia 0 0 40");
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
                Assert.Equal(4, lugares.Skip(ronda * 4).Take(4).Distinct().Count());
            }
            for (int i = 1; i < lugares.Count; i++)
            {
                Assert.NotEqual(lugares[i - 1], lugares[i]);
            }
        }
    }
}
