/*
 * Base for the game states: Start caches the scene and patient managers from the given object, and
 * Ejecutar and Salir do nothing by default.
 */
using UnityEngine;

public abstract class Estado_Base : Estados_Juego
{
	protected ManagerEscenaJuego managerEscena;
	protected ManagerEnfermos managerEnfermos;

	public virtual void Start(GameObject manager)
	{
		managerEscena = manager.GetComponent<ManagerEscenaJuego>();
		managerEnfermos = manager.GetComponent<ManagerEnfermos>();}public virtual void Ejecutar(GameObject manager){}public virtual void Salir(GameObject manager){}
}
