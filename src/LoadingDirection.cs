/*
 * Transition directions; Default is what ILoader.LoadNewScene uses when none is given.
 */
using UnityEngine;

public enum LoadingDirection
{
	Default, LeftToRight, RightToLeft, BottomToTop, TopToBottom
}
