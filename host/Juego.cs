/*
 * Drives the game from text commands and prints each resulting screen to a writer. The constructor
 * registers the five scenes with Engine in build order, loads the first and prints it. Ejecutar
 * parses a line and dispatches it to a handler that acts on the scene and steps frames. It sends
 * any exception to Engine.Report, then prints again. Controls are found through
 * Engine.SceneObjects, and only those that pass Visible can be clicked or set. ImprimirPantalla
 * empties Engine.Sounds after printing them.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The engine's part of the game: registers the scenes in build order, loads the first, runs the
/// frames, passes on the typed commands and prints the screen after each.
/// </summary>
public class Juego
{
    /// <summary>Level N has build index N, because the progress keys use it.</summary>
    public static readonly string[] Niveles = { "Escena_Ciudad_01_build", "Escena_Ciudad_02_build" };

    private readonly TextWriter salida;

    public Juego(TextWriter salida, string rutaPreferencias, string rutaRecursos)
    {
        this.salida = salida;
        // Engine writes to the same writer as this class.
        Engine.Out = salida;
        // List order is build order: MenuPrincipal is 0, Niveles[0] is 1, Niveles[1] is 2,
        // LevelSelect is 3 and Escena_AD is 4.
        Engine.Begin(new (string, Action)[]
        {
            ("MenuPrincipal", EscenasMenus.MenuPrincipal),
            (Niveles[0], EscenaNivel.Construir),
            (Niveles[1], EscenaNivel.Construir),
            ("LevelSelect", EscenasMenus.LevelSelect),
            ("Escena_AD", EscenasMenus.EscenaAD),
        }, rutaRecursos, rutaPreferencias);
        // Loads index 0, the main menu, and runs one frame before the first print.
        Engine.Load(0);
        Engine.Frame();
        ImprimirPantalla();
    }

    /// <summary>
    /// Becomes true once Engine records a quit request; Esperar stops early on it.
    /// </summary>
    public bool Termino { get { return Engine.QuitRequested; } }

    public void Ejecutar(string linea)
    {
        // Splitting drops empty entries, so repeated spaces between words are ignored.
        string[] partes = linea.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // A blank line does nothing and prints nothing.
        if (partes.Length == 0)
        {
            return;
        }
        // resto is everything after the first word, inner spaces kept, so "click Nivel1" gives
        // "Nivel1", and click and show can take names with spaces.
        string resto = partes.Length > 1 ? linea.Trim().Substring(partes[0].Length).Trim() : "";
        // A missing argument, a bad number or an unknown key name throws inside the try. An
        // example is "slide Volumen" with no value, where partes[2] is out of range. The catch
        // passes the error to Engine.Report, and the screen is still printed.
        try
        {
            switch (partes[0])
            {
                case "click": Click(resto); break;
                case "slide": Deslizar(partes[1], Numero(partes[2])); break;
                // Needs the exact KeyCode name, for example "key Escape".
                case "key": Engine.PressKey(Enum.Parse<KeyCode>(partes[1])); break;
                case "move": Mover(partes); break;
                case "wait": Esperar(Numero(partes[1])); break;
                case "show": Mostrar(resto); break;
                default: salida.WriteLine("unknown command: " + linea); break;
            }
        }
        catch (Exception e)
        {
            Engine.Report(e);
        }
        ImprimirPantalla();
    }

    private static float Numero(string texto)
    {
        // The invariant culture reads "0.5" as one half on any machine locale.
        return float.Parse(texto, CultureInfo.InvariantCulture);
    }

    private void Click(string nombre)
    {
        // Takes the first button in scene order with that exact name that passes Visible, so a
        // hidden or non-interactable button counts as missing; its listeners run directly, then
        // one frame.
        Button boton = Componentes<Button>().FirstOrDefault(b => b.name == nombre && Visible(b));
        if (boton == null)
        {
            salida.WriteLine("no clickable button: " + nombre);
            return;
        }
        boton.onClick.Invoke();
        Engine.Frame();
    }

    private void Deslizar(string nombre, float valor)
    {
        // Finds the slider the same way Click finds a button, then sets its value and runs one
        // frame.
        Slider slider = Componentes<Slider>().FirstOrDefault(s => s.name == nombre && Visible(s));
        if (slider == null)
        {
            salida.WriteLine("no slider: " + nombre);
            return;
        }
        slider.value = valor;
        Engine.Frame();
    }

    /// <summary>Places an object at a point, or where another object is and turned as it is; it stands in for driving.</summary>
    private void Mover(string[] partes)
    {
        GameObject objeto = Buscar(partes[1]);
        // Accepts "move obj target" (three words) or "move obj x y z" (five). With four words,
        // partes[4] is out of range and the error reaches Engine.Report.
        GameObject destino = partes.Length == 3 ? Buscar(partes[2]) : null;
        // With a target, both names must resolve; otherwise it prints the names and moves nothing.
        if (objeto == null || (partes.Length == 3 && destino == null))
        {
            salida.WriteLine("no object: " + string.Join(" ", partes.Skip(1)));
            return;
        }
        if (destino != null)
        {
            objeto.transform.position = destino.transform.position;
            objeto.transform.rotation = destino.transform.rotation;
        }
        else
        {
            // For example, "move Ambulancia 0 0 5" sets world position (0, 0, 5) and keeps the
            // rotation.
            objeto.transform.position = new Vector3(Numero(partes[2]), Numero(partes[3]), Numero(partes[4]));
        }
        Engine.Frame();
    }

    public void Esperar(float segundos)
    {
        // Runs Math.Round(segundos / DeltaTime) frames, stopping early on quit. At a step of 0.02,
        // one second is 50 frames; any wait up to half a step rounds to zero frames.
        for (int i = 0; i < Math.Round(segundos / Engine.DeltaTime) && !Termino; i++)
        {
            Engine.Frame();
        }
    }

    public static GameObject Buscar(string nombre)
    {
        // Active objects sort first because false orders before true, and OrderBy keeps scene
        // order among equals; it returns null when nothing matches.
        return Engine.SceneObjects.Where(o => o.name == nombre).OrderBy(o => !o.activeInHierarchy).FirstOrDefault();
    }

    private static T[] Componentes<T>()
    {
        // Collects every component of type T across all scene objects, in object order.
        return Engine.SceneObjects.SelectMany(o => o.GetComponents<T>()).ToArray();
    }

    /// <summary>
    /// Whether a player could see and press it: active, enabled, interactable under every
    /// CanvasGroup above it, and its own graphic, if any, shown.
    /// </summary>
    public static bool Visible(Selectable selectable)
    {
        if (!selectable.gameObject.activeInHierarchy || !selectable.enabled || !selectable.interactable)
        {
            return false;
        }
        // The walk starts at the control's own transform, so a CanvasGroup on the control itself
        // counts too.
        for (Transform t = selectable.transform; t != null; t = t.parent)
        {
            CanvasGroup grupo = t.GetComponent<CanvasGroup>();
            if (grupo != null && (!grupo.interactable || !grupo.blocksRaycasts))
            {
                return false;
            }
        }
        Graphic propio = selectable.GetComponent<Graphic>();
        // A control without a Graphic of its own counts as visible; one with a Graphic needs it
        // enabled and its alpha above 0.
        return propio == null || (propio.enabled && propio.alpha > 0);
    }

    public void ImprimirPantalla()
    {
        // Prints the loaded scene's name, then texts, buttons, sliders and sounds, in that order.
        salida.WriteLine("== " + Application.loadedLevelName);
        foreach (Text texto in Componentes<Text>())
        {
            // Texts skip Visible: they need only to be active, enabled, non-transparent and
            // non-empty, and CanvasGroups above them are not checked.
            if (texto.gameObject.activeInHierarchy && texto.enabled && texto.alpha > 0 && texto.text != "")
            {
                salida.WriteLine("text " + texto.name + ": " + texto.text);
            }
        }
        foreach (Button boton in Componentes<Button>().Where(Visible))
        {
            salida.WriteLine("button " + boton.name);
        }
        foreach (Slider slider in Componentes<Slider>().Where(Visible))
        {
            // Values print with up to three decimals, so 0.5 shows as "0.5" and 1 as "1".
            salida.WriteLine("slider " + slider.name + ": " + slider.value.ToString("0.###", CultureInfo.InvariantCulture));
        }
        foreach (string sonido in Engine.Sounds)
        {
            salida.WriteLine("sound " + sonido);
        }
        // Clearing after printing means each recorded sound appears in one print only.
        Engine.Sounds.Clear();
    }

    /// <summary>Every object of that name: its state, placement and components.</summary>
    private void Mostrar(string nombre)
    {
        // Lists every object with that exact name, active or not, with each component other than
        // Transform on its own indented line.
        foreach (GameObject objeto in Engine.SceneObjects.Where(o => o.name == nombre))
        {
            Transform t = objeto.transform;
            salida.WriteLine(objeto.name + " active=" + objeto.activeInHierarchy + " pos=" + t.position + " local=" + t.localPosition + " rot=" + t.eulerAngles);
            foreach (Component c in objeto.GetComponents<Component>().Where(c => !(c is Transform)))
            {
                salida.WriteLine("  " + c.GetType().Name + Detalle(c));
            }
        }
    }

    private static string Detalle(Component c)
    {
        // Behaviours, Renderers and Colliders get an enabled or disabled state; others, such as
        // Rigidbody, get none.
        string estado = c is Behaviour b ? (b.enabled ? " enabled" : " disabled")
            : c is Renderer r ? (r.enabled ? " enabled" : " disabled")
            : c is Collider col ? (col.enabled ? " enabled" : " disabled") : "";
        string F(float f) => f.ToString("0.##", CultureInfo.InvariantCulture);
        // The first matching case wins, and a type not listed prints only its state.
        switch (c)
        {
            case Text texto: return estado + " alpha=" + F(texto.alpha) + " text=" + texto.text;
            case Image imagen: return estado + " alpha=" + F(imagen.alpha) + " sprite=" + (imagen.sprite ? imagen.sprite.name : "none") + " fill=" + F(imagen.fillAmount);
            case Slider slider: return estado + " value=" + F(slider.value);
            case AudioSource audio: return estado + " clip=" + (audio.clip ? audio.clip.name : "none") + " playing=" + audio.isPlaying;
            case LensFlare flare: return estado + " brightness=" + F(flare.brightness);
            case Rigidbody cuerpo: return " velocity=" + cuerpo.velocity + " sleeping=" + cuerpo.sleeping + " gravity=" + cuerpo.useGravity;
            case ParticleSystem particulas: return " playing=" + particulas.isPlaying;
            case Renderer render: return estado + " sortingLayer=" + render.sortingLayerName + (render.sharedMaterial ? " renderQueue=" + render.sharedMaterial.renderQueue : "");
            case BoxCollider caja: return estado + (caja.isTrigger ? " trigger" : "") + " size=" + caja.size;
            case Animator animador: return estado + " playing=" + animador.playing;
            default: return estado;
        }
    }
}
