/*
 * Each frame this turns raw input into button events. It casts a ray from activeCamera through the
 * first touch on mobile, or through the mouse elsewhere, against the Buttons layer. It then
 * reports the hit collider's GameObject to subscribers through the Trigger methods. Only the
 * Escape check runs until SetCamera has supplied a camera.
 */
#region using;

using UnityEngine;

#endregion

public class InputManager : MonoBehaviour, IInput {
    
	#region events;

	public event ButtonDown onButtonDown;
	public event ButtonUp onButtonUp;
	public event ButtonHover onButtonHover;
	public event ScreenTouch onScreenTouch;
	public event ButtonPressed onButtonPressed;

	public void TriggerButtonPressedEvent (GameObject button) {
		if (onButtonPressed != null) {
			onButtonPressed (button);
		}
	}

	public void TriggerButtonDownEvent (GameObject button) {
		if (onButtonDown != null) {
			onButtonDown (button);
		}
	}

	public void TriggerButtonUpEvent (GameObject button) {
		if (onButtonUp != null) {
			onButtonUp (button);
		}
	}

	public void TriggerButtonHoverEvent (GameObject button) {
		if (onButtonHover != null) {
			onButtonHover (button);
		}
	}

	public void TriggerScreenTouchEvent(Vector2 position){
		if (onScreenTouch != null) {
			onScreenTouch (position);
		}
	}
	#endregion

	#region IInput implementation

	private RaycastHit hit;

	private Ray ray;

	private Touch touch;

	public Camera activeCamera;

	public void SetCamera (Camera currentCamera) {

		activeCamera = currentCamera;
	}

	public void SetCamera (Canvas currentCanvas) {
	
	}

	private void Update () {

		// Escape is reported as a button down whose sender is this manager's own GameObject, and
		// it fires even when no camera is set.
		if (Input.GetKeyDown (KeyCode.Escape)) {
			TriggerButtonDownEvent (this.gameObject);
		}

		if (activeCamera) {

			if (GeneralFunctions.IsMobile ()) {

				if (Input.touchCount > 0) {

					touch = Input.GetTouch (0);

					// The screen touch fires on the first frame of a touch whether or not the ray
					// hits a button.
					if (touch.phase == TouchPhase.Began) {
						TriggerScreenTouchEvent (touch.position);
					}

					ray = activeCamera.ScreenPointToRay (Input.GetTouch (0).position);

					if (Physics.Raycast (ray, out hit, float.PositiveInfinity, 1 << LayerMask.NameToLayer ("Buttons"))) {

						if (touch.phase == TouchPhase.Began) {
							TriggerButtonDownEvent (hit.collider.gameObject);
						}

						if (touch.phase == TouchPhase.Ended) {
							TriggerButtonUpEvent (hit.collider.gameObject);
						}

						// Every phase other than Began and Ended, including Moved, Stationary and
						// Canceled, counts as held.
						if (touch.phase != TouchPhase.Began && touch.phase != TouchPhase.Ended) {
							TriggerButtonPressedEvent (hit.collider.gameObject);
						}

						TriggerButtonHoverEvent (hit.collider.gameObject);
					}
				} 

			} else {

				ray = activeCamera.ScreenPointToRay (Input.mousePosition);

				if (Physics.Raycast (ray, out hit, float.PositiveInfinity, 1 << LayerMask.NameToLayer ("Buttons"))) {

					// GetButton is true on the frame Fire1 goes down as well, so on that frame
					// Pressed fires before Down.
					if (Input.GetButton ("Fire1"))
						TriggerButtonPressedEvent (hit.collider.gameObject);

					if (Input.GetButtonDown ("Fire1")) {
						TriggerButtonDownEvent (hit.collider.gameObject);
					}

					if (Input.GetButtonUp ("Fire1")) {
						TriggerButtonUpEvent (hit.collider.gameObject);
					} 

					TriggerButtonHoverEvent (hit.collider.gameObject);
				}
			}
		}
	}

    #endregion
}
