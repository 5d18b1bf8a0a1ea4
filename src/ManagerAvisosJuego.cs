/*
 * Shows short on-screen notices. PlayAnimation sets the text, fades it in, and schedules a
 * fade-out after tiempoEnPantalla seconds; a new notice during display restarts that timer.
 */
using UnityEngine;
using UnityEngine.UI;

public class ManagerAvisosJuego : MonoBehaviour {

    enum ETAPA_AVISO {ANIM_IN = 0, ANIM_OUT = 1, NADA = 2}
    ETAPA_AVISO etapa;

    public float tiempoDuracion = 0.5f, tiempoEnPantalla = 5f;
    Image imagen;
    Text texto;
    FadeAlphaTweenUI fade;
	void Start () {
        etapa = ETAPA_AVISO.NADA;
        imagen = GetComponent<Image>();
        texto = GetComponentInChildren<Text>();
        // Image and text start almost instantly transparent until a notice arrives.
        imagen.CrossFadeAlpha(0f, 0.01f, false);
        texto.CrossFadeAlpha(0f, 0.01f, false);
        fade = GetComponent<FadeAlphaTweenUI>();
	}

    public void PlayAnimation(string textoAMostrar)
    {
        if (etapa != ETAPA_AVISO.ANIM_IN)
        {
            etapa = ETAPA_AVISO.ANIM_IN;
            texto.text = textoAMostrar;
            fade.Reset();
            Invoke("PlayAnimationOut", tiempoEnPantalla);
        }
        else
        {
            // Cancelling the pending fade-out gives the new message a full tiempoEnPantalla on
            // screen.
            CancelInvoke("PlayAnimationOut");
            etapa = ETAPA_AVISO.ANIM_IN;
            texto.text = textoAMostrar;
            fade.Reset();
            Invoke("PlayAnimationOut", tiempoEnPantalla);
        }
    }
    void PlayAnimationOut()
    {
        // The guard stops the reverse fade from being played twice in a row.
        if (etapa != ETAPA_AVISO.ANIM_OUT)
        {
            etapa = ETAPA_AVISO.ANIM_OUT;
            fade.ResetReversa();
        }
    }
}
