using UnityEngine;

// Rotates an object in global space, expects x, y, z euler angles to rotate at (in degrees per second)
public class RotateBehaviour : MonoBehaviour {
	public Vector3 RotationAmount;
	
	void Start () 
	{
		
	}
	
	// Update is called once per frame
	void Update () {
		// Scaled by frame time, so the speed is independent of the frame rate.
		transform.Rotate( RotationAmount * Time.deltaTime );
	}
}
