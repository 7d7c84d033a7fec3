/*
 * Each physics step applies a torque that turns the body's up axis back toward world up, using a
 * tilt predicted from the current angular velocity and scaled by stability over speed.
 */
using UnityEngine;

public class HoverStabilizer : MonoBehaviour
{
	public float stability = 0.3f;
	public float speed = 2.0f;
	
	void FixedUpdate ()
	{
		Vector3 lookDirection = Quaternion.AngleAxis (rigidbody.angularVelocity.magnitude * Mathf.Rad2Deg 
		                                              * stability / speed, rigidbody.angularVelocity) * transform.up;
		
		Vector3 torqueVector = Vector3.Cross (lookDirection, Vector3.up);
		
		rigidbody.AddTorque (torqueVector * speed * speed);
	}
}
