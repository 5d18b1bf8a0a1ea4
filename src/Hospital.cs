/*
 * A trigger zone that posts OnLlegoAlHospital when the player enters while carrying a patient; it
 * also switches the hospital's light marker.
 */
using UnityEngine;

public class Hospital : MonoBehaviour 
{
	private bool posteoNotificacion;
	private bool reinicioAmbulancia;
	private ManagerAmbulancia managerAmbulancia;
	private GameObject marcaLuminosa;

	void Start () 
	{
		managerAmbulancia = Singleton<ManagerReferencias>.Instance.
			ObtenerReferencia(NombresReferencias.NOMBRES_REFERENCIAS.JUGADOR).
				GetComponent<ManagerAmbulancia>();

		marcaLuminosa = Singleton<ManagerReferencias>.Instance.ObtenerReferencia(NombresReferencias.NOMBRES_REFERENCIAS.MARCA_LUMINOSA_HOSPITAL);
		posteoNotificacion = false;
		ActivarMarcaLuminosa(false);
	}
	void OnTriggerEnter(Collider other)
	{
		// posteoNotificacion limits the post to once per entry. reinicioAmbulancia blocks entries
		// after ReinicioAmbulancia until the next exit.
		if(other.CompareTag(CadenaMensajes.tagJugador) == true && 
		   reinicioAmbulancia == false &&
		   managerAmbulancia.LlevaPaciente == true &&
		   posteoNotificacion == false)
		{
			posteoNotificacion = true;
			Singleton<ManagerNotificaciones>.Instance.PostNotification(this, NombresNotificaciones.OnLlegoAlHospital);
		}
	}
	void OnTriggerExit(Collider other)
	{
		// Both flags are cleared when any collider exits, with no tag check, so the next entry
		// that meets the conditions posts again.
		posteoNotificacion = false;
		reinicioAmbulancia = false;
	}

	public void ReinicioAmbulancia()
	{
		reinicioAmbulancia = true;
	}
	public void ActivarMarcaLuminosa(bool activar)
	{
		marcaLuminosa.SetActive(activar);
	}
}
