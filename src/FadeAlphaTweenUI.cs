using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Clase para realizar Cross Fade Alpha a todos los componentes de UI
/// que tengan un componente UI.Image.
/// 
/// También hay un extra, la posibilidad de inicializar a los componentes
/// como transparentes.
/// </summary>
public class FadeAlphaTweenUI : MonoBehaviour
{

    #region Variables Publicas

    /* El color original de la Imagen, que está asociado
     * con el componente UI.Image, el cual comenzará a 
     * aplicarse el fade, por defecto será la intesidad total
     * de la imagen.
     */
    [Range(0f, 1f)]
    public float fromAlfa = 1f;
    /* El color al cual llegará el Fade de la imagen en un tiempo determinado.
     */
    [Range(0f, 1f)]
    public float toTargetAlfa;
    /* Tiempo de duración del Cross Fade Alpha.
     */
    public float tiempoDuracion = 1f;
    /* Tiempo de delay en comenzar el CrossFade.
     */
    public float delay;
    /* Permite que la animación ignore o no el Time.deltaTime,
     * por defecto está seteado en TRUE, para que pueda desarrollar
     * el CrossFade e ignorar el Time.Scale que se haya programado.
     */
    public bool ignoreTimeScale = true;
    /* Aplicar el delay SOLO AL INICIO de la animación, no en el RESET
     * que se llame a la función.
     */
    public bool aplicarDelaySoloAlInicio = true;
    /* Si se quiere aplicar esta animación a todos los componentes dentro de la jerarquía
     * del gameobject que consta del componente UI.Image.
     */
    public bool aplicarALosChildren;
    /// <summary>
    /// When set, the whole GameObject is destroyed once the first fade plus its delay has elapsed.
    /// </summary>
    public bool eliminarControlDespDePrimerInicio;
    /// <summary>
    /// When set, every graphic starts fully transparent and no fade runs until Reset or
    /// ResetReversa is called.
    /// </summary>
    public bool iniciarDesactivado;
    public int grupo;
    #endregion

    #region Variables Privadas

    /// <summary>
    /// Stays null when aplicarALosChildren is false and there is no Graphic on this object; every
    /// fade method returns early in that case.
    /// </summary>
    private Graphic[] imagenes;

    #endregion

    #region Unity Funtions

    /// <summary>
    /// Obtiene el componente UI.Image, en caso de que haya
    /// </summary>
    void Awake()
    {
        // GetComponentsInChildren also returns this object's own Graphic, so the parent fades
        // together with its children.
        if (aplicarALosChildren)
        {
            imagenes = GetComponentsInChildren<Graphic>();
        }
        else
        {
            Graphic control = GetComponent<Graphic>();
            if (control != null)
            {
                imagenes = new Graphic[1];
                imagenes[0] = control;
            }
        }
        InitFade();
    }

    #endregion

    /// <summary>
    /// Inicializa los parámetros del Fade, y si es que tiene que
    /// ser INVISIBLE de una.
    /// </summary>
    void InitFade()
    {
        if (imagenes == null) return;
        if (iniciarDesactivado)
        {
        	for (int i = 0; i < imagenes.Length; i++)
            {
                // A zero-duration CrossFadeAlpha sets the alpha at once, so the graphics are
                // hidden from the first frame.
                imagenes[i].CrossFadeAlpha(0f, 0f, true);
            }
        }
        else
        {
            IniciarFadeInit();
        }
    }

    private void IniciarFadeInit()
    {
        if (imagenes == null) return;
        for (int i = 0; i < imagenes.Length; i++)
        {
            imagenes[i].CrossFadeAlpha(fromAlfa, 0f, true);
        }
        // Invoke takes the method by name, so renaming AplicarFadeInit breaks the call without any
        // compile error.
        Invoke("AplicarFadeInit", delay);
    }

    private void AplicarFadeInit()
    {
        if (imagenes == null) return;
        for (int i = 0; i < imagenes.Length; i++)
        {
            // This first fade always ignores time scale, unlike AplicarFade, which uses the
            // ignoreTimeScale field.
            imagenes[i].CrossFadeAlpha(toTargetAlfa, tiempoDuracion, true);
        }
        if (aplicarDelaySoloAlInicio)
        {
            // Clearing delay here means later Reset and ResetReversa calls start at once, and
            // GetTiempoDuracionMasDelay below returns only tiempoDuracion.
            delay = 0f;
        }
        if (eliminarControlDespDePrimerInicio)
        {
            Invoke("EliminarControl", GetTiempoDuracionMasDelay());
        }

        // When both alphas are 0 the graphics stay invisible, so only this component is removed
        // and the GameObject is kept.
        if (toTargetAlfa == 0 && fromAlfa == 0)
        {
            Invoke("EliminarComponente", GetTiempoDuracionMasDelay());
        }
        
    }

    private void IniciarFade()
    {
        if (imagenes == null) return;
        for (int i = 0; i < imagenes.Length; i++)
        {
            imagenes[i].CrossFadeAlpha(fromAlfa, 0f, true);
        }
        Invoke("AplicarFade", delay);
    }

    /// <summary>
    /// The reverse fade first snaps to toTargetAlfa and then fades back to fromAlfa, the mirror
    /// image of IniciarFade.
    /// </summary>
    private void IniciarFadeReversa()
    {
        if (imagenes == null) return;
        for (int i = 0; i < imagenes.Length; i++)
        {
            imagenes[i].CrossFadeAlpha(toTargetAlfa, 0f, true);
        }
        Invoke("AplicarFadeReversa", delay);
    }
    /// <summary>
    /// Aplica el Cross Alpha Fade desde la intesidad dada
    /// hasta la intensidad final de la imagen.
    /// </summary>
    private void AplicarFade()
    {
        if (imagenes == null) return;
        for (int i = 0; i < imagenes.Length; i++)
        {
            imagenes[i].CrossFadeAlpha(toTargetAlfa, tiempoDuracion, ignoreTimeScale);
        }
    }

    private void AplicarFadeReversa()
    {
        if (imagenes == null) return;
        for (int i = 0; i < imagenes.Length; i++)
        {
            imagenes[i].CrossFadeAlpha(fromAlfa, tiempoDuracion, ignoreTimeScale);
        }
    }

    private void EliminarControl()
    {
        Destroy(this.gameObject);
    }

    private void EliminarComponente()
    {
        Destroy(this);
    }

    #region Funtions Publicas
    /// <summary>
    /// Esta función se llama con el componente PulsadorUI,
    /// luego de aplicar el Cross Fade, puedo hacer este reset 
    /// para que pase de nuevo el estado inicial
    /// y poder iniciar nuevamente el Cross Alpha Fade.
    /// </summary>
    public void Reset()
    {
        IniciarFade();
    }

    public void ResetReversa()
    {
        IniciarFadeReversa();
    }

    /// <summary>
    /// Obtiene el tiempo de duración de la animación
    /// más el delay que se aplica.
    /// </summary>
    /// <returns></returns>
    public float GetTiempoDuracionMasDelay()
    {
        return tiempoDuracion + delay;
    }
    #endregion
}
