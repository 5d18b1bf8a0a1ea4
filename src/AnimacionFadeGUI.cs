/*
 * Fades every child Graphic between two alpha values with CrossFadeAlpha and switches the
 * interactivity of the child Selectables and the CanvasGroup. Awake caches the children, saves
 * each Selectable's transition, and then either hides everything at once or schedules the first
 * fade-in. Reset and ResetReversa are the public entry points: each one sets interactivity and
 * then schedules a forward or reverse fade. Each fade works in two steps: a start method snaps
 * alphas and disables the Graphics, and a method called through Invoke by its string name
 * re-enables them and animates. Renaming those methods breaks the string lookup.
 */
using UnityEngine;
using UnityEngine.UI;


[RequireComponent(typeof(CanvasGroup))]
public class AnimacionFadeGUI : MonoBehaviour {

	private float fromAlfa = 0;
	private float toTargetAlfa = 1;

	public float delay = 0;
	public float tiempoDuracion = 1f;
	/// <summary>
	/// Passed to CrossFadeAlpha by AplicarFade and AplicarFadeReversa, so those fades run on
	/// unscaled time and still play while the game is paused.
	/// </summary>
	private bool ignoreTimeScale = true;
	/// <summary>
	/// When true, the first AplicarFadeInit sets delay to 0, so later Reset calls start fading at
	/// once.
	/// </summary>
	public bool aplicarDelaySoloAlInicio=true;
	public bool iniciarDesactivado;

	Graphic[] imagenes;
	Selectable[] selectablesADesactivar;
	Selectable.Transition[] transicionBotones;
	ColorBlock[] colorsBotones;
	ColorBlock[] colorsBotonesDesactivados;

	CanvasGroup canvas;

	void Awake(){
		canvas = GetComponent<CanvasGroup>();
		imagenes = GetComponentsInChildren<Graphic>();
		selectablesADesactivar = GetComponentsInChildren<Selectable>();

		CargarTransicionesYColoresBotones();
	
		InitFade();
	}


	void InitFade(){
		if(imagenes==null){ return; }

		if(iniciarDesactivado){
			for(int i=0;i<imagenes.Length;i++ ){ 
				// A zero duration sets the alpha immediately; disabling the Graphic also stops it
				// from drawing at all.
				imagenes[i].CrossFadeAlpha(0,0,true);
				imagenes[i].enabled = false;
			}
			Activar(false);
		}else{
			IniciarFadeInit();
		}
	}

	void IniciarFadeInit(){
		if(imagenes==null){ return; }
		for(int i=0;i<imagenes.Length;i++ ){ 
			imagenes[i].CrossFadeAlpha(fromAlfa,0,true);
			imagenes[i].enabled = false;
		}
		// Invoke waits in scaled time, so a delay can stall while timeScale is 0 even though the
		// fade itself ignores time scale.
		Invoke("AplicarFadeInit",delay);
	}
	
	void AplicarFadeInit(){
		if(imagenes==null){ return; }
		for(int i=0;i<imagenes.Length;i++ ){ 
			imagenes[i].enabled = true;
			imagenes[i].CrossFadeAlpha(toTargetAlfa,tiempoDuracion,true);
		}
		if(aplicarDelaySoloAlInicio){ delay =0; }

		if(toTargetAlfa==0 && fromAlfa==0){
			Invoke("EliminarComponente",GetTiempoDuracionMasDelay());
		}
	}

	void IniciarFade(){
		if(imagenes==null){ return; }
		for(int i=0;i<imagenes.Length;i++ ){ 
			// These checks skip children destroyed since the array was last filled.
			if(imagenes[i]!=null){
				imagenes[i].CrossFadeAlpha(fromAlfa,0,true);
				imagenes[i].enabled = false;
			}
		}
		Invoke("AplicarFade",delay);
	}

	void IniciarFadeReversa(){
		if(imagenes==null){ return; }
		
		for(int i=0;i<imagenes.Length;i++ ){ 
			if(imagenes[i]!=null){
				imagenes[i].CrossFadeAlpha(toTargetAlfa,0,true);
				imagenes[i].enabled = false;
			}
		}
		Invoke("AplicarFadeReversa",delay);
	}
	void AplicarFade(){
		if(imagenes==null){ return; }
		for(int i=0;i<imagenes.Length;i++ ){ 
			if(imagenes[i]!=null){
				imagenes[i].enabled = true;
				imagenes[i].CrossFadeAlpha(toTargetAlfa,tiempoDuracion,ignoreTimeScale);
			}
		}
	}

	void AplicarFadeReversa(){
		if(imagenes==null){ return; }
		for(int i=0;i<imagenes.Length;i++ ){ 
			if(imagenes[i]!=null){
				imagenes[i].enabled = true;
				imagenes[i].CrossFadeAlpha(fromAlfa,tiempoDuracion,ignoreTimeScale);
			}
		}
	}

	void EliminarComponente(){
		Destroy(this);
	}

	public void Reset(){
		Activar(true);
		IniciarFade();

	}
	public void ResetReversa(){
		Activar(false);
		IniciarFadeReversa();
	}

	

	/// <summary>
	/// Seconds until a fade finishes, for example delay 0.5 plus duration 1 gives 1.5; after delay
	/// has been zeroed, it gives only the duration.
	/// </summary>
	public float GetTiempoDuracionMasDelay(){
		return tiempoDuracion + delay;
	}

	/// <summary>
	/// Must run before any Activar(true), which restores transitions from these arrays by matching
	/// index.
	/// </summary>
	void CargarTransicionesYColoresBotones(){
		transicionBotones = new Selectable.Transition[selectablesADesactivar.Length];
		colorsBotones = new ColorBlock[selectablesADesactivar.Length];
		colorsBotonesDesactivados = new ColorBlock[selectablesADesactivar.Length];
		for(int i=0;i<selectablesADesactivar.Length;i++){
				transicionBotones[i] = selectablesADesactivar[i].transition;
				colorsBotones[i] = selectablesADesactivar[i].colors;
				colorsBotonesDesactivados[i].disabledColor = new Color(colorsBotones[i].disabledColor.r,colorsBotones[i].disabledColor.g,colorsBotones[i].disabledColor.b,0);
		}
	}

	/// <summary>
	/// The CanvasGroup flags are set only inside the loop, so with no child Selectable the group
	/// keeps its current raycast and interactable state. Disabling sets Transition.None, so buttons
	/// show no disabled tint while they are faded.
	/// </summary>
	void Activar(bool activar){
		if(selectablesADesactivar!=null){
			for(int i=0;i<selectablesADesactivar.Length;i++){
				if(activar){
					canvas.blocksRaycasts = activar;
					canvas.interactable = activar ;
					selectablesADesactivar[i].transition = transicionBotones[i];
					selectablesADesactivar[i].interactable = true ;
				}else{
					selectablesADesactivar[i].transition = Selectable.Transition.None;
					canvas.blocksRaycasts = activar;
					canvas.interactable = activar;
					selectablesADesactivar[i].interactable = false;
				}
			}
		}
	}

	/// <summary>
	/// Rescans only the Graphics; the Selectables and their saved transitions stay as Awake
	/// captured them, so their arrays remain aligned.
	/// </summary>
	public void ActualizarListaDeObjetosEnAnimacion(){
		imagenes = GetComponentsInChildren<Graphic>();
	}
}
