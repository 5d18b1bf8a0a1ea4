/*
 * Turns interaction on or off for a CanvasGroup and for the Selectables on this object, or also on
 * its children, swapping each Selectable's ColorBlock between a saved copy and a prepared
 * "disabled" copy. Awake collects the Selectables and snapshots them, can disable them at once,
 * and can schedule a timed re-enable.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(CanvasGroup))]
public class DesactivarInteractividadUI : MonoBehaviour {

	Selectable[] botonesADesactivar;

	Selectable.Transition[] transicionBotones;
	ColorBlock[] colorsBotones;
	ColorBlock[] colorsBotonesDesactivados;
	CanvasGroup canvas;
	public bool desactivarChildren = true;
	public bool iniciarDesactivado;
	/// <summary>
	/// A negative value means no timed activation; 0 or more schedules Activar(true) that many
	/// seconds after Awake.
	/// </summary>
	public float tiempoParaActivarDelayed = -1;
	
	void Awake(){
		canvas = GetComponent<CanvasGroup>();
		if(desactivarChildren){
			botonesADesactivar = GetComponentsInChildren<Selectable>();
		}else{
			botonesADesactivar = GetComponents<Selectable>();
		}
		CargarTransicionesYColoresBotones();
		if(iniciarDesactivado){
			DesactivarDelayed();
		}

		if(tiempoParaActivarDelayed>=0){
			Invoke("IniciarDelayed",tiempoParaActivarDelayed);
		}
	}

	public void Activar(bool activar){
		if(botonesADesactivar!=null){
			// Unlike the loop below, these flags change even when the array is empty.
			canvas.blocksRaycasts = activar;
			canvas.interactable = activar;
			for(int i=0;i<botonesADesactivar.Length;i++){
				if(activar){
					botonesADesactivar[i].colors = colorsBotones[i];
				}else{
					// These blocks were only given disabledColor, with alpha 0; every other
					// ColorBlock field keeps the struct's zero default.
					botonesADesactivar[i].colors = colorsBotonesDesactivados[i];
				}
			}
		}
	}
	private void IniciarDelayed(){
		Activar(true);
	}
	private void DesactivarDelayed(){
		Activar(false);
	}


	void CargarTransicionesYColoresBotones(){
		transicionBotones = new Selectable.Transition[botonesADesactivar.Length];
		colorsBotones = new ColorBlock[botonesADesactivar.Length];
		colorsBotonesDesactivados = new ColorBlock[botonesADesactivar.Length];
		for(int i=0;i<botonesADesactivar.Length;i++){
			transicionBotones[i] = botonesADesactivar[i].transition;
			colorsBotones[i] = botonesADesactivar[i].colors;
			colorsBotonesDesactivados[i].disabledColor = new Color(botonesADesactivar[i].colors.disabledColor.r,botonesADesactivar[i].colors.disabledColor.g,botonesADesactivar[i].colors.disabledColor.b,0);
		}
	}

}
