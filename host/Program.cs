using System;
using System.IO;

/// <summary>
/// The start: the game from its first scene, one command a line from standard input until the
/// input ends or the game quits.
/// </summary>
public static class Program
{
    public static void Main()
    {
        string preferencias = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Ambulancia", "PlayerPrefs.txt");
        Juego juego = new Juego(Console.Out, preferencias, Path.Combine(AppContext.BaseDirectory, "Resources"));
        string linea;
        while (!juego.Termino && (linea = Console.ReadLine()) != null)
        {
            juego.Ejecutar(linea);
        }
        UnityEngine.PlayerPrefs.Save();
    }
}
