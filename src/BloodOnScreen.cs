/// <summary>
/// Signature for a parameterless handler; subscribers learn only that it fired.
/// </summary>
public delegate void BloodOnScreen();
