/// <summary>
/// Chooses tweening a color to or from a target, for ITweenAnimation.MakeTween.
/// </summary>
public enum ColorTween
	{
		ColorTo,ColorFrom
	}
