using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// The pieces the scenes are built from, as the editor would place them: objects, UI elements,
/// buttons wired to a script's public method, and the music object that every scene carries.
/// </summary>
public static class Piezas
{
    public static GameObject Objeto(string nombre, GameObject padre, float x, float y, float z)
    {
        GameObject objeto = new GameObject(nombre);
        if (padre != null)
        {
            objeto.transform.SetParent(padre.transform);
        }
        objeto.transform.localPosition = new Vector3(x, y, z);
        return objeto;
    }

    public static GameObject Ui(string nombre, GameObject padre)
    {
        GameObject objeto = new GameObject(nombre, typeof(RectTransform));
        if (padre != null)
        {
            objeto.transform.SetParent(padre.transform);
        }
        return objeto;
    }

    public static T Con<T>(GameObject objeto, Action<T> ajustar) where T : Component
    {
        T componente = objeto.AddComponent<T>();
        ajustar(componente);
        return componente;
    }

    public static void Referencia(GameObject objeto, NombresReferencias.NOMBRES_REFERENCIAS nombre)
    {
        objeto.AddComponent<ReferenciaBasica>().nombreReferencia = nombre;
    }

    public static Text Texto(string nombre, GameObject padre, string contenido)
    {
        return Con<Text>(Ui(nombre, padre), t => t.text = contenido);
    }

    /// <summary>A button with its image and label, its onClick wired to the given method.</summary>
    public static Button Boton(string nombre, GameObject padre, string etiqueta, UnityAction accion, bool sonidoClic = false)
    {
        GameObject objeto = Ui(nombre, padre);
        objeto.AddComponent<Image>();
        Button boton = objeto.AddComponent<Button>();
        boton.onClick.AddListener(accion);
        if (sonidoClic)
        {
            objeto.AddComponent<SoundClickButton>();
        }
        Texto(nombre + "Texto", objeto, etiqueta);
        return boton;
    }

    public static Slider Deslizador(string nombre, GameObject padre, UnityAction accion)
    {
        GameObject objeto = Ui(nombre, padre);
        objeto.AddComponent<Image>();
        Slider slider = objeto.AddComponent<Slider>();
        if (accion != null)
        {
            slider.onValueChanged.AddListener(valor => accion());
        }
        return slider;
    }

    /// <summary>A panel that fades with AnimacionFadeGUI (its CanvasGroup comes with it).</summary>
    public static GameObject Panel(string nombre, GameObject padre, bool iniciarDesactivado)
    {
        GameObject panel = Ui(nombre, padre);
        panel.AddComponent<Image>();
        Con<AnimacionFadeGUI>(panel, a => a.iniciarDesactivado = iniciarDesactivado);
        return panel;
    }

    /// <summary>A notice that fades in from nothing, with its children.</summary>
    public static FadeAlphaTweenUI FadeAviso(GameObject objeto, float duracion)
    {
        return Con<FadeAlphaTweenUI>(objeto, f =>
        {
            f.fromAlfa = 0;
            f.toTargetAlfa = 1;
            f.tiempoDuracion = duracion;
            f.aplicarALosChildren = true;
            f.iniciarDesactivado = true;
        });
    }

    /// <summary>The scene's music: a looping source faded through fade_volumen_global.</summary>
    public static MusicManager Musica(GameObject objeto, string nombreClip)
    {
        Con<AudioSource>(objeto, a =>
        {
            a.clip = Clip(nombreClip);
            a.loop = true;
            a.playOnAwake = false;
        });
        objeto.AddComponent<fade_volumen_global>();
        return objeto.AddComponent<MusicManager>();
    }

    /// <summary>Art and sound that the scene holds directly, not loaded by name: blank, named only.</summary>
    public static AudioClip Clip(string nombre)
    {
        return new AudioClip { name = nombre };
    }

    public static Sprite Imagen(string nombre)
    {
        return new Sprite { name = nombre };
    }
}
