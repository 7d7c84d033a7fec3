using UnityEngine;

// Rotates to always face the camera
// We need to rotate on the y-axis, for "upright" sprites.
public class LookAtCameraBehaviour : MonoBehaviour {

	// Use this for initialization
	void Start () {

	}

	// Update is called once per frame
	void Update () {
		// Camera.current can be null outside rendering, so that frame is skipped.
		if( Camera.current == null )
			return;

		// Rotate to face the camera's position, ignoring the y
		// Our y-rotated sprites will always have their Y at fixed rotation 
		transform.LookAt( new Vector3(Camera.current.transform.position.x, transform.position.y, Camera.current.transform.position.z ) );	
	}
}
