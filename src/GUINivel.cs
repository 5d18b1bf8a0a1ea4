/*
 * Drives one level button on the level select screen. It builds per-level PlayerPrefs keys, loads
 * the locked, passed and star values, and shows the matching sprites. On click, an unlocked level
 * is loaded through ManagerSeleccionNivel, while a locked one is unlocked only if ManagerNiveles
 * allows it. Cargar also writes the values back, so the keys exist after the first visit.
 */
using UnityEngine;
using UnityEngine.UI;

public class GUINivel : MonoBehaviour {


    #region Strings
     string claveNivelBloqueado = "ESTA_BLOQUEADO";
     string claveCantEstrellas = "_CANT_ESTRELLAS";
     string claveNivelSuperado = "_NIVEL_SUPERADO";
    #endregion

    public Sprite spriteTexturaBloqueado,
                  spriteTexturaDesbloqueado,
                  spriteEstrellaGanada,
                  spriteEstrellaVacia;

    ManagerSeleccionNivel managerMenu;

    public string nombreNivel = "Escena_Ciudad_01_build";
    public int nroNivel = 1;
    int bloqueado, cantEstrellas;


    Image sprite;

    static ManagerNiveles managerNiveles;

    int fueSuperado;
    Image[] estrellas;

    void Start()
    {
        // Each key gets the level number as a suffix, so level 3 reads "_CANT_ESTRELLAS3"; this
        // must happen before Cargar runs.
        claveCantEstrellas += nroNivel.ToString();
        claveNivelBloqueado += nroNivel.ToString();
        claveNivelSuperado += nroNivel.ToString();

        managerNiveles = GameObject.FindGameObjectWithTag("MANAGER_NIVEL").GetComponent<ManagerNiveles>();
        sprite = GetComponent<Image>();
        managerMenu = GameObject.FindGameObjectWithTag("MenuPrincipal").GetComponent<ManagerSeleccionNivel>();

        Image[] estr = GetComponentsInChildren<Image>();
        // The first Image found is dropped because the code treats it as this object's own button
        // image; four Images give three star slots, so at least one Image is needed.
        estrellas = new Image[estr.Length - 1];
        for (int i = 0; i < estrellas.Length; i++)
        {
            estrellas[i] = estr[i + 1];
        }
		Cargar ();

		// Level 1 is forced open and saved the first time it is seen, and Cargar runs again to
		// refresh the sprites.
		if (nroNivel == 1 && bloqueado == 1) {
			bloqueado = 0;
			CambiarImagen (spriteTexturaDesbloqueado);
			Guardar ();
			Cargar ();
		}
    }

    public void CargarNivel()
    {
        if (bloqueado == 0)
        {
            managerMenu.CargarNivel(nombreNivel);
        }
        else
        {
            if (managerNiveles.PuedeDesbloquearNivel(nroNivel))
            {
                Desbloquear();
            }
        }
    }
    /// <summary>
    /// Clears the manager's one-unlock flag, shows the unlocked sprite, enables the fade, and
    /// persists the new state.
    /// </summary>
    public bool Desbloquear()
    {
        managerNiveles.PuedeDesbloquearOtroNivel(false);
        bloqueado = 0;
        CambiarImagen(spriteTexturaDesbloqueado);
        GetComponent<FadeAlphaTweenUI>().enabled = true;
        Guardar();
        return true;
    }
    void CambiarImagen(Sprite nuevoSprite)
    {
        sprite.sprite = nuevoSprite;
    }

    /// <summary>
    /// Missing keys default to locked, not passed and zero stars, and Guardar then stores these
    /// defaults.
    /// </summary>
    void Cargar()
    {
        if (PlayerPrefs.HasKey(claveNivelBloqueado))
        {
            bloqueado = PlayerPrefs.GetInt(claveNivelBloqueado);
        }
        else
        {
            bloqueado = 1;
        }
        if (PlayerPrefs.HasKey(claveNivelSuperado))
        {
            fueSuperado = PlayerPrefs.GetInt(claveNivelSuperado);
        }
        else
        {
            fueSuperado = 0;
        }
        if (PlayerPrefs.HasKey(claveCantEstrellas))
        {
            cantEstrellas = PlayerPrefs.GetInt(claveCantEstrellas);
        }
        else
        {
            cantEstrellas = 0;
        }
        if (bloqueado == 1)
        {
            CambiarImagen(spriteTexturaBloqueado);
        }
        else
        {
            CambiarImagen(spriteTexturaDesbloqueado);
        }
        CargarEstrellas();
        Guardar();
    }

    /// <summary>
    /// The index i carries over between loops: a passed level with 2 stars and 3 slots marks slots
    /// 0 and 1 as won and slot 2 as empty, while a level that was not passed leaves every slot
    /// empty.
    /// </summary>
    void CargarEstrellas()
    {
        int i = 0;
        if (fueSuperado == 1)
        {
            for (i = 0; i < cantEstrellas; i++)
            {
                    estrellas[i].sprite = spriteEstrellaGanada;
            }
        }
        for (; i < estrellas.Length; i++)
        {
            estrellas[i].sprite = spriteEstrellaVacia;
        }
    }

    void Guardar()
    {
        PlayerPrefs.SetInt(claveNivelBloqueado, bloqueado);
        PlayerPrefs.SetInt(claveNivelSuperado, fueSuperado);
        PlayerPrefs.SetInt(claveCantEstrellas, cantEstrellas);
        PlayerPrefs.Save();
    }
}
