/// <summary>
/// Parameterless handler signature; ICar raises it through its onFinishReached event.
/// </summary>
public delegate void FinishReached();
