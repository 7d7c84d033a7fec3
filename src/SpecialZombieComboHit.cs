/// <summary>
/// Receives an int named zombieActive.
/// </summary>
public delegate void SpecialZombieComboHit(int zombieActive);
