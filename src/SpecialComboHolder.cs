/// <summary>
/// Handler signature passing a single bool state to each subscriber.
/// </summary>
public delegate void SpecialComboHolder(bool state);
