/*
 * Two-phase loading transition: start with a graphic name and direction, then continue; positive
 * and negative completions arrive as events.
 */
using UnityEngine;

public delegate void NegativeTransitionDone ();

public interface ILoadingAnimation
{
	event PositiveTransitionDone onPositiveTransitionDone;
	event NegativeTransitionDone onNegativeTransitionDone;

    void TriggerPositiveTransitionDoneEvent();
    void TriggerNegativeTransitionDoneEvent();

	void StartInterfaceTransition (string graphicForLoad, LoadingDirection direction);
	void ContinueInterfaceTransition ();
}
