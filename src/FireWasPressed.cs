/// <summary>
/// Parameterless handler signature; subscribers learn only that fire was pressed.
/// </summary>
public delegate void FireWasPressed();
