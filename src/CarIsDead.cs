/// <summary>
/// Parameterless handler signature; ICar raises it through its onCarIsDead event.
/// </summary>
public delegate void CarIsDead();
