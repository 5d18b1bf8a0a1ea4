/*
 * Drives a patient that the player picks up and delivers, by posting and answering notifications.
 * A player trigger swaps the street model for the ambulance model and starts moving the patient
 * toward Target each LateUpdate. On reaching Target it posts OnEnfermoEnAmbulancia, which it also
 * listens for, to stop moving and remove the ENFERMO reference. OnLlegoAlHospital restarts the
 * movement, and reaching Target then posts OnDarPuntaje. OnDestroy removes the listeners added in
 * Start and the two model references it fetched.
 */
using UnityEngine;

public class Enfermo : MonoBehaviour 
{
	private bool posteoLaNotificacion;
	private float vel = 6.5f;
	/// <summary>
	/// The Lerp below only approaches Target and never lands on it exactly, so being within this
	/// many units counts as arrival.
	/// </summary>
	private float distMinParaAlcanzarTarget = 0.4f;
	private float distSeparacionAlTarget;

	public GameObject enfermoEnAmbulanciaGO;
	public GameObject enfermoEnCalleGO;

	private bool tieneTarget;
	public Vector3 Target
	{
		get { return target;}
		set {target = value;cachedTransform.LookAt(value);}
	}
	private Vector3 target;

	private Transform cachedTransform;
	private bool subioALaAmbulancia;
	private bool bajoDeLaAmbulancia;

	void Start () 
	{	
		Singleton<ManagerNotificaciones>.Instance.AddListener(this, NombresNotificaciones.OnEnfermoEnAmbulancia);
		Singleton<ManagerNotificaciones>.Instance.AddListener(this, NombresNotificaciones.OnLlegoAlHospital);
		posteoLaNotificacion = false;
		tieneTarget = false;
		cachedTransform = transform;

		enfermoEnAmbulanciaGO = Singleton<ManagerReferencias>.Instance.ObtenerReferencia(NombresReferencias.NOMBRES_REFERENCIAS.ENFERMO_EN_AMBULANCIA);
		enfermoEnCalleGO = Singleton<ManagerReferencias>.Instance.ObtenerReferencia(NombresReferencias.NOMBRES_REFERENCIAS.ENFERMO_EN_CALLE);

		enfermoEnAmbulanciaGO.SetActive(false);
		enfermoEnCalleGO.SetActive(true);
		subioALaAmbulancia = false;
		bajoDeLaAmbulancia = false;
	}
	void LateUpdate()
	{
		if(tieneTarget == true)
		{
			// Each frame moves a fraction of the remaining gap. At 60 fps that is 6.5 × 0.0167 /
			// 10 ≈ 0.011, about 1.1% of the distance left, so the motion slows as it nears Target.
			cachedTransform.position = Vector3.Lerp(cachedTransform.position, Target, vel * 
			                                        Time.deltaTime / 10f);
			distSeparacionAlTarget = Vector3.Distance(cachedTransform.position, Target);
			// This check runs every frame while tieneTarget holds, so the post below repeats until
			// a handler clears tieneTarget. For OnEnfermoEnAmbulancia, this object's own listener
			// does that.
			if(distSeparacionAlTarget <= distMinParaAlcanzarTarget)
			{
				if(subioALaAmbulancia == true)
				{
					Singleton<ManagerNotificaciones>.Instance.PostNotification(this, NombresNotificaciones.OnEnfermoEnAmbulancia);
				}
				else if(bajoDeLaAmbulancia == true)
				{
					Singleton<ManagerNotificaciones>.Instance.PostNotification(this, NombresNotificaciones.OnDarPuntaje);
				}
			}
		}
	}
	void OnTriggerEnter(Collider other)
	{
		// posteoLaNotificacion is only cleared in Start, so a patient can be picked up at most
		// once.
		if(other.CompareTag(CadenaMensajes.tagJugador) == true && posteoLaNotificacion == false)
		{
			Singleton<ManagerNotificaciones>.Instance.PostNotification(this, NombresNotificaciones.OnRecogiendoEnfermo);
			posteoLaNotificacion = true;
			tieneTarget = true;
			subioALaAmbulancia = true;
			bajoDeLaAmbulancia = false;
			enfermoEnCalleGO.SetActive(false);
			enfermoEnAmbulanciaGO.SetActive(true);
		}
	}
	void OnEnfermoEnAmbulancia(Component sender)
	{
		tieneTarget = false;
		enfermoEnAmbulanciaGO.SetActive(false);
		Singleton<ManagerReferencias>.Instance.EliminarReferencia(NombresReferencias.NOMBRES_REFERENCIAS.ENFERMO);
	}
	void OnLlegoAlHospital(Component sender)
	{
		tieneTarget = true;
		enfermoEnAmbulanciaGO.SetActive(true);
		subioALaAmbulancia = false;
		bajoDeLaAmbulancia = true;
	}
	void OnDestroy()
	{
		if(Singleton<ManagerNotificaciones>.Instance != null)
		{
			Singleton<ManagerNotificaciones>.Instance.RemoveListener(this, NombresNotificaciones.OnEnfermoEnAmbulancia);
			Singleton<ManagerNotificaciones>.Instance.RemoveListener(this, NombresNotificaciones.OnLlegoAlHospital);
		}

		if(Singleton<ManagerReferencias>.Instance != null)
		{
			Singleton<ManagerReferencias>.Instance.EliminarReferencia(NombresReferencias.NOMBRES_REFERENCIAS.ENFERMO_EN_CALLE);
			Singleton<ManagerReferencias>.Instance.EliminarReferencia(NombresReferencias.NOMBRES_REFERENCIAS.ENFERMO_EN_AMBULANCIA);
		}
	}
}
