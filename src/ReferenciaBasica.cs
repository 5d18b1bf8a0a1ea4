/*
 * Registers its GameObject with ManagerReferencias under the enum name chosen, during Awake.
 */
using UnityEngine;

public class ReferenciaBasica : MonoBehaviour {

    public NombresReferencias.NOMBRES_REFERENCIAS nombreReferencia;

	void Awake () {

        Singleton<ManagerReferencias>.Instance.AgregarReferencia(nombreReferencia, this.gameObject);
	}
}
