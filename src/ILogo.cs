using UnityEngine;

/// <summary>
/// Shows the splash logo and removes it when no longer needed.
/// The completion of the logo animation is signalled through onLogoAnimationComplete.
/// </summary>
public interface ILogo {

	event LogoAnimationComplete onLogoAnimationComplete;
	void TriggerLogoAnimationCompleteEvent();

	void ShowLogo ();
	void DestroyLogo ();
}
