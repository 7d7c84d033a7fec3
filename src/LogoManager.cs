/*
 * While shown, draws a "Close Logo" button across the bottom-left quarter of the screen width;
 * clicking it hides the button and raises onLogoAnimationComplete.
 */
using UnityEngine;

public class LogoManager : MonoBehaviour, ILogo {

	#region events;

	public event LogoAnimationComplete onLogoAnimationComplete;

	public void TriggerLogoAnimationCompleteEvent ()
	{
		if (onLogoAnimationComplete != null) {
			onLogoAnimationComplete ();
		}
	}

	#endregion

	bool showLogo;
		
	public void ShowLogo ()
	{
		DebugMessages.Write ("Logo shown");
		showLogo = true;
	}

	void OnGUI ()
	{
		if (showLogo) {
			if (GUI.Button (new Rect (0, Screen.height - Screen.height / 10, Screen.width / 4, Screen.height / 10), "Close Logo")) {
				showLogo = false;
				TriggerLogoAnimationCompleteEvent ();
			}
		}
	}

	public void DestroyLogo (){

		// Removes only this component, not its GameObject.
		Destroy (this);
	}
}
