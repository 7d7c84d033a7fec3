using UnityEngine;

// Automatically rotates to face the target's transform each frame
public class LookAtBehaviour : MonoBehaviour {
	public Transform Target;

	// Use this for initialization
	void Start () {

	}

	// Update is called once per frame
	void Update () {
		// A missing target leaves the rotation unchanged.
		if( Target != null )
			transform.LookAt( Target );	
	}
}
