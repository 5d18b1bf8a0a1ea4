/*
 * At start, points the sibling CamSmoothFollow's target at the transform ManagerReferencias
 * returns for the reference chosen in objetoASeguir.
 */
using UnityEngine;

public class BuscarTargetJugadorCamara : MonoBehaviour {

    CamSmoothFollow camFollowEdy;

    public NombresReferencias.NOMBRES_REFERENCIAS objetoASeguir = NombresReferencias.NOMBRES_REFERENCIAS.CENTRO_DE_MASA_JUGADOR;

	// Use this for initialization
	void Start () {
        camFollowEdy = GetComponent<CamSmoothFollow>();
        camFollowEdy.target = Singleton<ManagerReferencias>.Instance.ObtenerReferencia(objetoASeguir).transform;
	}
}
