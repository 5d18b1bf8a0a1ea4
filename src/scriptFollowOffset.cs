using UnityEngine;

public class scriptFollowOffset : MonoBehaviour {

	public Transform objetoASeguir;
	public Vector3 offset;
	
	// Update is called once per frame
	void Update () {

		// The offset is in world space, so the target's rotation is ignored.
		transform.position = objetoASeguir.position + offset;
	}
}
