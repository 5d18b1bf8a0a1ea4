/*
 * Fades the global AudioListener volume in or out. PlayFadeGlobalVolume records the current volume
 * and enables the component. Update then steps the volume until a threshold is reached, then
 * disables itself.
 */
using UnityEngine;

public class fade_volumen_global : MonoBehaviour {

	//Audio fader
	float volOriginal;
	float duracionFade;
	
	public enum TIPO_FADE { NADA, FADE_IN, FADE_OUT }
	TIPO_FADE tipoFade;

	void Start() {
		enabled = false;
	}
	// Update is called once per frame
	void Update () {		

		switch( tipoFade ) {
		
		case TIPO_FADE.FADE_IN :			
			// A 0.4 s fade rises by 1/0.4 = 2.5 per second.
			AudioListener.volume += Time.deltaTime / duracionFade;
			if (AudioListener.volume >= volOriginal-0.1f) {			
				AudioListener.volume = volOriginal;					
				tipoFade = TIPO_FADE.NADA;
				enabled = false;
			}			
			break;
			
		case TIPO_FADE.FADE_OUT :			
			AudioListener.volume -= Time.deltaTime / duracionFade;
			// Within 0.1 of silence, the old volume is restored, but all audio is paused.
			if (AudioListener.volume <= 0.1f ) {		
				AudioListener.volume = volOriginal;
				AudioListener.pause = true;				
				tipoFade = TIPO_FADE.NADA;
				enabled = false;
			}			
			break;
		
		
		}
	}

	public void PlayFadeGlobalVolume( float duracion, TIPO_FADE tipo ) {
		enabled = true;
		tipoFade = tipo;
		volOriginal = AudioListener.volume ;
		duracionFade = duracion;
		if(tipo == TIPO_FADE.FADE_IN) {AudioListener.volume = 0.0f; AudioListener.pause = false;	}
	}
}
