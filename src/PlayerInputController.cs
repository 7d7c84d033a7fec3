using UnityEngine;

/// <summary>
/// Fills the UserInput a car reads in Move from the in-game buttons (the input manager's down and
/// up events) and from tilting the device. GetInput always hands back the same object, so what the
/// car writes into it stays there.
/// </summary>
public class PlayerInputController : MonoBehaviour
{
	/// <summary>
	/// Input.acceleration.x has to pass this on either side before tilting steers.
	/// </summary>
	public float tiltDeadZone = 0.2f;

	private UserInput input = new UserInput();
	private IInput inputManager;
	private bool interfaceEnabled;
	// Steering buttons are kept apart from the flags, so letting the tilt go back to level does
	// not drop a held button.
	private bool leftHeld, rightHeld;

	/// <summary>
	/// Listens from the start, because the car reads input from its first physics step.
	/// </summary>
	void Awake()
	{
		EnableInterface();
	}

	void Update()
	{
		if (interfaceEnabled)
		{
			Steer();
		}
	}

	public UserInput GetInput()
	{
		return input;
	}

	public void EnableInterface()
	{
		if (!interfaceEnabled)
		{
			inputManager = GameManager.Instance.GetInputManager();
			inputManager.onButtonDown += ButtonDown;
			inputManager.onButtonUp += ButtonUp;
			interfaceEnabled = true;
		}
	}

	/// <summary>
	/// Used by the pause: stops listening and lets go of everything, so no button stays held
	/// through the pause.
	/// </summary>
	public void DisableInterface()
	{
		if (interfaceEnabled)
		{
			inputManager.onButtonDown -= ButtonDown;
			inputManager.onButtonUp -= ButtonUp;
			interfaceEnabled = false;
		}
		leftHeld = rightHeld = false;
		input.up = input.down = input.left = input.right = input.fire = input.secondFire = false;
	}

	void OnDestroy()
	{
		if (interfaceEnabled)
		{
			inputManager.onButtonDown -= ButtonDown;
			inputManager.onButtonUp -= ButtonUp;
			interfaceEnabled = false;
		}
	}

	void ButtonDown(GameObject button)
	{
		SetButton(button, true);
	}

	void ButtonUp(GameObject button)
	{
		SetButton(button, false);
	}

	/// <summary>
	/// Buttons are matched by GameObject name against AllButtons; Boost and SecondFire both drive
	/// secondFire.
	/// </summary>
	void SetButton(GameObject button, bool pressed)
	{
		if (button.name == AllButtons.UpButton_InGameInterface.ToString())
		{
			input.up = pressed;
		}
		if (button.name == AllButtons.DownButton_InGameInterface.ToString())
		{
			input.down = pressed;
		}
		if (button.name == AllButtons.LeftButton_InGameInterface.ToString())
		{
			leftHeld = pressed;
			Steer();
		}
		if (button.name == AllButtons.RightButton_InGameInterface.ToString())
		{
			rightHeld = pressed;
			Steer();
		}
		if (button.name == AllButtons.FireButton_InGameInterface.ToString())
		{
			input.fire = pressed;
		}
		if (button.name == AllButtons.BoostButton_InGameInterface.ToString() || button.name == AllButtons.SecondFireButton_InGameInterface.ToString())
		{
			input.secondFire = pressed;
		}
	}

	/// <summary>
	/// Left or right is on while its button is held or the device leans past the dead zone that
	/// way (negative x is a lean to the left).
	/// </summary>
	void Steer()
	{
		float tilt = Input.acceleration.x;
		input.left = leftHeld || tilt < -tiltDeadZone;
		input.right = rightHeld || tilt > tiltDeadZone;
	}
}
