/// <summary>
/// Receives the number of the special combo zombie that was hit.
/// </summary>
public delegate void SpecialZombieComboHit(int zombieNumber);
