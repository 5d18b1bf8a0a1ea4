/*
 * A state that announces the end-of-level summary when entered and then has ManagerEnfermos
 * process it.
 */
using UnityEngine;

public class Estado_Por_Mostrar_Resumen_Nivel : Estado_Base
{
	private static Estado_Por_Mostrar_Resumen_Nivel instancia;

	private Estado_Por_Mostrar_Resumen_Nivel()
	{
	}
	
	public static Estado_Por_Mostrar_Resumen_Nivel Instancia
	{
		get 
		{
			if(instancia == null)
			{
				instancia = new Estado_Por_Mostrar_Resumen_Nivel();
			}
			return instancia;
		}	
	}
	
	public override void Start (GameObject manager)
	{
		base.Start (manager);
		//aviso que estoy por mostrar el resumen del nivel
		Singleton<ManagerNotificaciones>.Instance.PostNotification(managerEnfermos, 
		                                                                  NombresNotificaciones.OnPorMostrarResumenFinalNivel);
	}
	public override void Ejecutar (GameObject manager)
	{
		base.Ejecutar (manager);
		// This runs on every Ejecutar call, so ProcesarResumenNivel is called again each time for
		// as long as this state is active.
		managerEnfermos.ProcesarResumenNivel();
	}
}
