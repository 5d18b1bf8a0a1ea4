/*
 * Shows or hides the game objects of every LightAmbulance under this object, collecting them once
 * in Start and hiding them immediately.
 */
using UnityEngine;

public class SirenaAmbulancia : MonoBehaviour {

	LightAmbulance[] luces;

	void Start () {
		luces = GetComponentsInChildren<LightAmbulance>();
		DesactivarSirena();
	}
	
	public void ActivarSirena(){
		for(int i=0;i<luces.Length;i++){
			luces[i].gameObject.SetActive(true);
		}
	}

	public void DesactivarSirena(){
		for(int i=0;i<luces.Length;i++){
			luces[i].gameObject.SetActive(false);
		}
	}
}
