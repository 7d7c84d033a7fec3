/*
 * Creeps forward at half a unit per second each physics step unless marked local.
 */
using UnityEngine;

public class ZombieCrawlForIntro : MonoBehaviour
{
	public bool isLocal;

	void FixedUpdate()
	{
		if(!isLocal)
		{
			transform.Translate(Vector3.forward*0.5f*Time.deltaTime);
		}
	}
}
