/*
 * A waiting state that posts OnAparecePaciente once its timer passes a wait time taken from
 * ManagerEnfermos.
 */
using UnityEngine;



public class Estado_En_Espera : Estado_Base
{
	private static Estado_En_Espera instancia;
	private float timer;
	private float tiempoMaxEspera;
	private bool posteoNotificacion;
	/// <summary>
	/// The single shared instance keeps this flag between entries, so only the first Start uses the
	/// shortened wait.
	/// </summary>
	private bool primeraLlamada = true;
	
	private Estado_En_Espera()
	{
	}

	public static Estado_En_Espera Instancia
	{
		get 
		{
			if(instancia == null)
			{
				instancia = new Estado_En_Espera();
			}
			return instancia;
		}	
	}

	public override void Start (GameObject manager)
	{
		base.Start (manager);
		posteoNotificacion = false;

		if(primeraLlamada == true)
		{
			// The first wait is 35% of the spawn interval, so 20 s gives 7 s. On this path timer
			// is not reset and keeps its current value.
			tiempoMaxEspera = managerEnfermos.tiempoDeEsperaEntreSpawns * 0.35f;
			primeraLlamada = false;
		}
		else
		{
			tiempoMaxEspera = managerEnfermos.tiempoDeEsperaEntreSpawns;
			timer = 0;
		}
	}
	public override void Ejecutar (GameObject manager)
	{
		timer += Time.deltaTime;
		if(timer >= tiempoMaxEspera && posteoNotificacion == false)
		{
			Singleton<ManagerNotificaciones>.Instance.PostNotification(managerEnfermos, NombresNotificaciones.OnAparecePaciente);
			posteoNotificacion = true;
		}
	}
}
