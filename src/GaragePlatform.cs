/*
 * Turns the object about its Y axis from touch drags; without a touch, the last turn shrinks by 1%
 * per frame while a slow idle spin builds up. The static freeze flag halts all rotation.
 */
using UnityEngine;

public class GaragePlatform : MonoBehaviour {

	public static bool freeze = false;
	Vector3 newRot;
	Vector3 posClicked;
	float timeClicked;
	
	void Update () {
        if (freeze)
            return;

		if(Input.GetMouseButton(0) && Input.touchCount > 0)
		{
			if(Input.GetTouch(0).phase == TouchPhase.Moved)
			{
				newRot = new Vector3 (0,-Input.GetTouch(0).deltaPosition.x*0.05f,0);	
			}
			if(Input.GetTouch(0).phase == TouchPhase.Began)
			{
				newRot = Vector3.zero;
			}
		}
		else
		{
			newRot *= 0.99f;
			newRot.y += Time.deltaTime/2;
		}
		transform.Rotate(newRot);
	}
}
