using UnityEngine;

/// <summary>
/// The input a car reads in Move, one flag for each member of Keys. A class, so the flags a car
/// writes or clears reach the PlayerInputController's copy.
/// </summary>
public class UserInput
{
	public bool up, down, left, right, fire, secondFire;
}
