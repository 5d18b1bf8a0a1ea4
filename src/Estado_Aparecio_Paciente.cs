/*
 * A game state with no behaviour beyond Estado_Base, reached through one lazily created instance
 * that all callers share.
 */
using UnityEngine;

public class Estado_Aparecio_Paciente : Estado_Base
{
	private static Estado_Aparecio_Paciente instancia;

	private Estado_Aparecio_Paciente()
	{
	}

	public static Estado_Aparecio_Paciente Instancia
	{
		get 
		{
			if(instancia == null)
			{
				instancia = new Estado_Aparecio_Paciente();
			}
			return instancia;
		}	
	}

}
