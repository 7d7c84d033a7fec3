/// <summary>
/// Parameterless handler signature; subscribers receive no data about the checkpoint.
/// </summary>
public delegate void Checkpoint();
