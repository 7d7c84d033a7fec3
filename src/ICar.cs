/*
 * Contract for a car moved by UserInput that announces its death and reaching the finish through
 * events.
 */
using UnityEngine;

public interface ICar
{
	event CarIsDead onCarIsDead;
	event FinishReached onFinishReached;
	
	void Move (UserInput input);
	void TriggerCarIsDeadEvent();
	void TriggerFinishReachedEvent();
}
