/*
 * Keeps an intro zombie's animator off until the main camera comes near. A random distance of 1 to
 * 19 units is picked at start, and LateUpdate turns the animator on once when the zombie is no
 * more than that distance behind the camera along z.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ZombieStandUpForIntro : MonoBehaviour
{
	GameObject cameraMain;

	int randomDistance;

	/// <summary>
	/// Starts true so LateUpdate does nothing until the camera has been found.
	/// </summary>
	bool zombieActive = true;

	void Start()
	{
		StartCoroutine(InitializeZombie());
	}
	
	IEnumerator InitializeZombie()
	{
		gameObject.GetComponent<Animator>().enabled = false;

		randomDistance = Random.Range(1, 20);

		cameraMain = GameObject.Find("Main Camera");
		
		while(cameraMain == null)
		{
			cameraMain = GameObject.Find("Main Camera");
			yield return null;
		}

		zombieActive = false;
	}

	void LateUpdate()
	{
		if(cameraMain && !zombieActive)
		{
			// With the camera at z 50 and distance 5, the zombie wakes once its z is 45 or more.
			if(cameraMain.transform.position.z - randomDistance <= transform.position.z)
			{
				gameObject.GetComponent<Animator>().enabled = true;
				zombieActive = true;
			}
		}
	}
}
