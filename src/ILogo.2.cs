using UnityEngine;

/// <summary>
/// The completion of the logo animation is signalled through onLogoAnimationComplete.
/// </summary>
public interface ILogo
{
    event LogoAnimationComplete onLogoAnimationComplete;
    void TriggerLogoAnimationCompleteEvent();

    void ShowLogo();
    void DestroyLogo ();
}
