using UnityEngine;

[AddComponentMenu("Camera-Control/Smooth Look At CS")]
public class SmoothLookAt : MonoBehaviour {
	
	public Transform target;

	private Transform _myTransform;				// The variable we use to cache the transform of the gameObject

	public float damping = 6.0f;
	
	/*This script is attached to any object you want to rotate towards another object in the scene.
	  When attached to an object a public variable will appear in the inspector that will allow you to
	  assign any Transform to it. Then the object the script is attached to will smoothly rotate towards
	  the target object.*/

	
	void Awake () {
		// Cache the Transform
		_myTransform = transform;
	}
	
	
	// Update is called once per frame
	void LateUpdate () {
		// Slerp by deltaTime times damping moves a fixed fraction of the remaining angle each
		// frame, so the turn slows as it nears the target; damping 6 at 60 fps covers about a
		// tenth per frame.
		if (target) {
			
			//Look towards the other object over time
			_myTransform.rotation = Quaternion.Slerp(_myTransform.rotation, Quaternion.LookRotation( target.position - _myTransform.position ), Time.deltaTime * damping );
		}
	}
}
