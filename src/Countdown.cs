/*
 * Sets animComplete true once AnimationCompleteComplete runs; nothing here clears it.
 */
using UnityEngine;

public class Countdown : MonoBehaviour {
	public bool animComplete;

	void AnimationCompleteComplete()
	{
		Debug.Log("casASA");
		animComplete = true;
	}
}
