/// <summary>
/// Chooses fading to or from a target alpha, for ITweenAnimation's fade overload.
/// </summary>
public enum FadeTween
	{
		FadeTo,FadeFrom
	}
