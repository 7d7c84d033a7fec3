/*
 * Input contract that reports button down, up, hover and press by GameObject and raw touches by
 * screen position, each event paired with a Trigger method.
 */
using UnityEngine;

public interface IInput
{
    event ButtonDown onButtonDown;
    event ButtonUp onButtonUp;
    event ButtonHover onButtonHover;
    event ButtonPressed onButtonPressed;

    event ScreenTouch onScreenTouch;

    void TriggerButtonDownEvent(GameObject button);
    void TriggerButtonUpEvent(GameObject button);
    void TriggerButtonHoverEvent(GameObject button);
    void TriggerButtonPressedEvent(GameObject button);

    void TriggerScreenTouchEvent(Vector2 position);

    /// <summary>
    /// Two overloads let the reference be either a Camera or a Canvas.
    /// </summary>
    void SetCamera (Camera currentCamera);
    void SetCamera (Canvas currentCanvas);
}
