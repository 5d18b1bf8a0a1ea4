using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// One run of the game from its start, as the host runs it, with its own saved progress and,
/// when asked, its own copy of the Resources folder. Each command returns what it printed.
/// </summary>
public sealed class Partida : IDisposable
{
    private readonly StringWriter salida = new StringWriter();
    private readonly string carpeta = Path.Combine(Path.GetTempPath(), "partida-" + Guid.NewGuid());
    private readonly string recursos = Path.Combine(AppContext.BaseDirectory, "Resources");
    public Juego Juego { get; private set; }

    /// <summary>
    /// ajustarNivel changes the text of a level's settings file, by the scene's name, before the
    /// start; preferencias is saved progress as the file holds it, one key and value a line.
    /// </summary>
    public Partida(string preferencias = "", Func<string, string, string> ajustarNivel = null)
    {
        Directory.CreateDirectory(carpeta);
        File.WriteAllText(Path.Combine(carpeta, "prefs.txt"), preferencias.Replace(" = ", "\t"));
        if (ajustarNivel != null)
        {
            string copia = Path.Combine(carpeta, "Resources");
            foreach (string archivo in Directory.GetFiles(recursos, "*", SearchOption.AllDirectories))
            {
                string destino = Path.Combine(copia, Path.GetRelativePath(recursos, archivo));
                Directory.CreateDirectory(Path.GetDirectoryName(destino));
                string texto = File.ReadAllText(archivo);
                File.WriteAllText(destino, archivo.EndsWith(".xml") ? ajustarNivel(Path.GetFileNameWithoutExtension(archivo), texto) : texto);
            }
            recursos = copia;
        }
        Arrancar();
    }

    /// <summary>A new start of the program on the same saved progress.</summary>
    public string Arrancar()
    {
        // The game's states are static, as a new process would make them afresh.
        foreach (Type estado in new[] { typeof(Estado_En_Espera), typeof(Estado_Aparecio_Paciente), typeof(Estado_Por_Mostrar_Resumen_Nivel) })
        {
            estado.GetField("instancia", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        }
        salida.GetStringBuilder().Clear();
        Juego = new Juego(salida, Path.Combine(carpeta, "prefs.txt"), recursos);
        return salida.ToString();
    }

    public string Comandos(params string[] comandos)
    {
        salida.GetStringBuilder().Clear();
        foreach (string comando in comandos)
        {
            Juego.Ejecutar(comando);
        }
        return salida.ToString();
    }

    /// <summary>The screen printed after the last command, or printed now when there is none.</summary>
    public string Pantalla(params string[] comandos)
    {
        string todo = Comandos(comandos);
        if (comandos.Length == 0)
        {
            Juego.ImprimirPantalla();
            todo = salida.ToString();
        }
        return todo.Substring(todo.LastIndexOf("== ", StringComparison.Ordinal));
    }

    public static T Componente<T>(string objeto)
    {
        return Juego.Buscar(objeto).GetComponent<T>();
    }

    public static Vector3 Posicion(string objeto)
    {
        return Juego.Buscar(objeto).transform.position;
    }

    /// <summary>From the menu into a level, its presentation shown.</summary>
    public string EntrarAlNivel(int nivel)
    {
        return Comandos("wait 2.1", "click Jugar", "wait 1", "click Nivel" + nivel, "wait 1");
    }

    /// <summary>Into a level and past its presentation.</summary>
    public string Comenzar(int nivel)
    {
        EntrarAlNivel(nivel);
        return Comandos("wait 1.1", "click Comenzar", "wait 1");
    }

    /// <summary>Runs until the condition holds, at most the given seconds; what was printed meanwhile.</summary>
    public string EsperarHasta(Func<bool> condicion, float segundos)
    {
        salida.GetStringBuilder().Clear();
        for (float t = 0; t < segundos && !condicion(); t += 0.1f)
        {
            Juego.Esperar(0.1f);
        }
        Assert.True(condicion());
        Juego.ImprimirPantalla();
        return salida.ToString();
    }

    /// <summary>Runs until a patient has called, at most the given seconds.</summary>
    public string EsperarLlamada(float segundos = 15)
    {
        return EsperarHasta(() => Juego.Buscar("ENFERMO") != null, segundos);
    }

    /// <summary>Runs until the summary's button can be pressed.</summary>
    public string EsperarResumen()
    {
        return EsperarHasta(() => Juego.Buscar("BotonResumen") is GameObject boton && Juego.Visible(boton.GetComponent<Button>()), 150);
    }

    /// <summary>Through the menus to a won last level and its summary's button, into the ad screen.</summary>
    public static Partida HastaElAnuncio(string preferencias, out string llegada)
    {
        Partida partida = new Partida("ESTA_BLOQUEADO2 = 0\n" + preferencias, (nivel, xml) =>
            xml.Replace("<CANT_ENFERMOS_EN_NIVEL>3<", "<CANT_ENFERMOS_EN_NIVEL>1<").Replace("<ENFERMOS_NECESARIOS_SALVAR>2<", "<ENFERMOS_NECESARIOS_SALVAR>1<"));
        partida.Comenzar(2);
        partida.SalvarPaciente();
        partida.EsperarResumen();
        llegada = partida.Comandos("click BotonResumen", "wait 1.6");
        return partida;
    }

    /// <summary>Picks up the calling patient and takes it to the hospital, until the coins are given.</summary>
    public string SalvarPaciente()
    {
        EsperarLlamada();
        return Comandos("move Ambulancia ENFERMO", "wait 5", "move Ambulancia PuntoLlegada", "wait 6");
    }

    public void Dispose()
    {
        Directory.Delete(carpeta, true);
    }
}
