/*
 * Tracks the unlock rules for the level list. On first use it caches each level's locked, passed
 * and star values from PlayerPrefs keys suffixed with the 1-based level number.
 * PuedeDesbloquearNivel checks those rules, shows a notice explaining the result through
 * ManagerAvisosJuego, and reports whether the level may be unlocked.
 */
using UnityEngine;

public class ManagerNiveles : MonoBehaviour {

    private readonly string claveNivelSuperado = CadenaMensajes.clave_NivelSuperado,
                            claveNivelBloqueadoSiguiente = CadenaMensajes.clave_NivelBloqueadoSiguiente,
							claveCantEstrellas = CadenaMensajes.clave_CantEstrellas,
                            claveCantNiveles = CadenaMensajes.clave_CantNiveles;

    struct nivel
    {
        public bool bloqueado;
        public string nombreNivel;
        public int nroNivel;
        public int fueSuperado;
        public int cantEstrellas;
    }

    public int cantNiveles = 20;
    nivel[] niveles;

    bool cargoDatos, yaDesbloqueoUnNivel;
    public ManagerAvisosJuego avisos;
    void Start()
    {
        cargoDatos = yaDesbloqueoUnNivel = false;
        // Stores the level count so other scenes can read how many levels exist.
        PlayerPrefs.SetInt(claveCantNiveles, cantNiveles);
        PlayerPrefs.Save();
    }
    public void PuedeDesbloquearOtroNivel(bool puede)
    {
        yaDesbloqueoUnNivel = puede;
    }
    public void CargarDatos()
    {
        // Data loads only once, so PlayerPrefs changes made later are not seen by the cached
        // array.
        if (!cargoDatos)
        {
            niveles = new nivel[cantNiveles];
            for (int i = 0; i < cantNiveles; i++)
            {
                // A missing key reads as 0, which means the level is treated as unlocked; only a
                // stored 1 marks it as locked.
                int esta = PlayerPrefs.GetInt(claveNivelBloqueadoSiguiente + (i+1).ToString ());
                    if (esta == 1)
                    {
                        niveles[i].bloqueado = true;
                    }
                    else
                    {
                        niveles[i].bloqueado = false;
                    }
                niveles[i].nombreNivel = claveNivelBloqueadoSiguiente + (i + 1).ToString ();
                niveles[i].nroNivel = i + 1;
                niveles[i].fueSuperado = PlayerPrefs.GetInt(claveNivelSuperado + (i + 1).ToString ());
                niveles[i].cantEstrellas = PlayerPrefs.GetInt(claveCantEstrellas + (i + 1).ToString ());
            }
            cargoDatos = true;
            // The first level is always treated as unlocked, whatever is stored.
            niveles[0].bloqueado = false;
        }
    }
    /// <summary>
    /// porque counts how many checks passed and picks the refusal message: 0 means an unlock is
    /// already used, 1 means level 1, 2 means the previous level is locked, and 3 means it was not
    /// passed. For example, level 3 with level 2 open but not passed gives 3.
    /// </summary>
    public bool PuedeDesbloquearNivel(int nroNivel)
    {
        int porque = 0;
        CargarDatos();
        if (!yaDesbloqueoUnNivel)
        {
            porque++;
            if (nroNivel > 1)
            {
                porque++;
                //preguntar que el anterior NO ESTA BLOQUEADO
                if (!niveles[nroNivel - 2].bloqueado)
                {
                    porque++;
                    //preguntar que el anterior fue superado
                    if (niveles[nroNivel - 2].fueSuperado == 1)
                    {
                        porque++;
                        avisos.PlayAnimation(CadenaMensajes.desbloqueoInicio + nroNivel.ToString () + CadenaMensajes.desbloqueoFinal);
                        return true;
                    }
                }
            }
        }

        string texto = string.Empty;
        switch (porque)
        {
            case 0: texto = CadenaMensajes.managerNiveles_Ya_Desbloqueo;
                break;
            case 1: texto = CadenaMensajes.managerNiveles_Esta_Desbloqueado;
                break;
            case 2: texto = CadenaMensajes.managerNiveles_Esta_Bloqueado_Anterior;
                break;
            case 3: texto = CadenaMensajes.managerNiveles_Falta_Superar_Anterior;
                break;
            default:
                break;
        }

        avisos.PlayAnimation(texto);
        return false;
    }
}
