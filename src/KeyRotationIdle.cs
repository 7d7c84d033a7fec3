/*
 * Spins the object one degree per frame about its up axis; speedUpRotation plays a sound, raises
 * that to 13 degrees and adds a spin about the right axis.
 */
using UnityEngine;

public class KeyRotationIdle : MonoBehaviour {
	float speedRotation;
	bool rotateRandom;
	public GameObject keyEffect;
	// Use this for initialization
	void Start () {
		rotateRandom = false;
		speedRotation = 1;
	}
	
	// Update is called once per frame
	void Update () {
		transform.Rotate(Vector3.up,speedRotation);
		if(rotateRandom){
			transform.Rotate(Vector3.right,speedRotation);
		}
	}

	public void speedUpRotation(){
		GameManager.Instance.GetSoundManager().AddFxSound(GameManager.mainSoundHolder, "KeyCollectSound", false);

		rotateRandom = true;
		speedRotation = 13;
	}
}
