/*
 * Plays four AudioSources assigned in the inspector on demand; the delayed engine start waits the
 * given number of seconds before it plays.
 */
using UnityEngine;

public class SonidosAmbulancia : MonoBehaviour {

	public AudioSource puerta;
	public AudioSource arranque;
	public AudioSource choqueLlevandoPeaton;
	public AudioSource ring;

	public void ReproducirArranqueMotor(){
		arranque.Play();
	}
	public void ReproducirArranqueMotorDelay(float delay){
		arranque.PlayDelayed(delay);
	}

	public void ReproducirSonidoCerrarPuerta(){
		puerta.Play();
	}

	public void ReproducirSonidoChoqueLlevandoEnfermo(){
		choqueLlevandoPeaton.Play();
	}
	public void ReproducirSonidoRing(){
		ring.Play();
	}
}
