using UnityEngine;

public class ResetScene : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	/// <summary>
	/// Draws an on-screen Reset button at 0,100 that reloads the first scene in the build list.
	/// </summary>
	void OnGUI () {
		if (GUI.Button (new Rect(0,100,100,100),"Reset")) {
			Application.LoadLevel(0);
		}
	}
}
