/*
 * Builds the three scenes around the levels in code, each from root objects and one canvas. Each
 * method creates its managers first and keeps the component instances, then wires buttons and
 * sliders straight to their public methods through Piezas. MenuPrincipal fills the manager fields
 * for the panels and music once those exist. LevelSelect builds one button per name in
 * Juego.Niveles, so adding a level name adds a button and raises cantNiveles.
 */
using UnityEngine;
using UnityEngine.UI;
using static Piezas;

/// <summary>
/// The scenes around the levels: the main menu, the level select and the ad screen, each with the
/// objects, inspector values and button wiring that the scripts expect.
/// </summary>
public static class EscenasMenus
{
    public static void MenuPrincipal()
    {
        // The music gets its own root object; the MusicManager returned is handed to logica once
        // the panels are built.
        MusicManager musica = Musica(Objeto("MusicaMenu", null, 0, 0, 0), "MusicaMenu");
        GameObject manager = Objeto("ManagerMenu", null, 0, 0, 0);
        ManagerLogicaMenuPrincipal logica = manager.AddComponent<ManagerLogicaMenuPrincipal>();
        ManagerAnimacionesMenuPrincipal animaciones = manager.AddComponent<ManagerAnimacionesMenuPrincipal>();
        manager.AddComponent<ManagerSoundClick>();

        GameObject canvas = Ui("Canvas", null);
        GameObject menu = Panel("PanelMenu", canvas, false);
        Texto("Titulo", menu, "AMBULANCE");
        // The menu buttons pass true, so each also gets SoundClickButton.
        Boton("Jugar", menu, "PLAY", logica.CargarNivel, true);
        Boton("Opciones", menu, "SETTINGS", logica.MostrarSettings, true);
        Boton("Salir", menu, "EXIT", logica.MostrarExit, true);

        GameObject opciones = Panel("PanelSettings", canvas, false);
        Texto("TituloOpciones", opciones, "SETTINGS");
        // The slider is stored in logica.sliderVolumen, and each change calls CambiarVolumen.
        logica.sliderVolumen = Deslizador("Volumen", opciones, logica.CambiarVolumen);
        Boton("Volver", opciones, "BACK", logica.SalirDePausa, true);

        GameObject salida = Panel("PanelExit", canvas, false);
        Texto("PreguntaSalir", salida, "EXIT THE GAME?");
        Boton("Si", salida, "YES", logica.Salir, true);
        Boton("No", salida, "NO", logica.OcultarExit, true);

        // These fields are set after all three panels and the music exist, since they point to
        // them.
        logica.musicManager = musica;
        animaciones.panelMenu = menu;
        animaciones.panelSettings = opciones;
        animaciones.panelExit = salida;
    }

    public static void LevelSelect()
    {
        GameObject manager = Objeto("ManagerSeleccionNivel", null, 0, 0, 0);
        // The manager, music, panel and level-manager objects carry tags, so lookups by tag find
        // them.
        manager.tag = "MenuPrincipal";
        ManagerSeleccionNivel seleccion = manager.AddComponent<ManagerSeleccionNivel>();
        GameObject musica = Objeto("MusicaSeleccion", null, 0, 0, 0);
        musica.tag = "MusicManager";
        Musica(musica, "MusicaSeleccion");

        GameObject canvas = Ui("Canvas", null);
        GameObject panel = Panel("PanelNiveles", canvas, false);
        panel.tag = "MenuSeleccionNivel";
        Texto("TituloNiveles", panel, "SELECT A LEVEL");

        GameObject aviso = Ui("Aviso", canvas);
        aviso.AddComponent<Image>();
        FadeAviso(aviso, 0.5f);
        ManagerAvisosJuego avisos = aviso.AddComponent<ManagerAvisosJuego>();
        Texto("TextoAviso", aviso, "");

        GameObject niveles = Objeto("ManagerNiveles", null, 0, 0, 0);
        niveles.tag = "MANAGER_NIVEL";
        Con<ManagerNiveles>(niveles, m =>
        {
            // cantNiveles equals the number of level names, 2 with the current list.
            m.cantNiveles = Juego.Niveles.Length;
            m.avisos = avisos;
        });

        // nro runs from 1 to match the shown numbers, while nombreNivel reads index nro - 1, so
        // button Nivel2 gets Escena_Ciudad_02_build.
        for (int nro = 1; nro <= Juego.Niveles.Length; nro++)
        {
            GameObject boton = Ui("Nivel" + nro, panel);
            boton.AddComponent<Image>();
            // Each button's fade runs from alpha 0 to 1 and starts disabled.
            Con<FadeAlphaTweenUI>(boton, f => { f.fromAlfa = 0; f.toTargetAlfa = 1; f.enabled = false; });
            GUINivel gui = boton.AddComponent<GUINivel>();
            gui.nroNivel = nro;
            gui.nombreNivel = Juego.Niveles[nro - 1];
            gui.spriteTexturaBloqueado = Imagen("NivelBloqueado");
            gui.spriteTexturaDesbloqueado = Imagen("NivelDesbloqueado");
            gui.spriteEstrellaGanada = Imagen("EstrellaGanada");
            gui.spriteEstrellaVacia = Imagen("EstrellaVacia");
            // Each click calls that button's own GUINivel.CargarNivel, so it acts on its own
            // number and scene name.
            boton.AddComponent<Button>().onClick.AddListener(gui.CargarNivel);
            for (int i = 1; i <= 3; i++)
            {
                Ui("Nivel" + nro + "Estrella" + i, boton).AddComponent<Image>();
            }
            Texto("Nivel" + nro + "Texto", boton, "LEVEL " + nro);
        }

        Boton("Atras", panel, "BACK", seleccion.MostrarMenuDeSalida);
        Boton("SalirJuego", panel, "QUIT", seleccion.SalirDelJuego);
    }

    public static void EscenaAD()
    {
        GameObject manager = Objeto("ManagerAD", null, 0, 0, 0);
        // In the ad scene the music sits on the manager object itself.
        Musica(manager, "MusicaAD");
        ManagerAD managerAD = manager.AddComponent<ManagerAD>();
        SetUpGame anuncios = Objeto("SetUpGame", null, 0, 0, 0).AddComponent<SetUpGame>();

        GameObject panel = Panel("PanelAD", Ui("Canvas", null), false);
        Referencia(panel, NombresReferencias.NOMBRES_REFERENCIAS.PANEL_AD);
        Texto("Gracias", panel, "THANKS FOR PLAYING");
        Boton("Anuncio", panel, "AD", managerAD.CargarAD);
        // MORE GAMES calls more_games on a separate SetUpGame object.
        Boton("MasJuegos", panel, "MORE GAMES", anuncios.more_games);
        Boton("SalirAD", panel, "EXIT", managerAD.Salir);
    }
}
