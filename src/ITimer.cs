/*
 * Timer contract counting up or down, with start, pause, resume, stop and formatted readout.
 */
using UnityEngine;

public interface ITimer
{
	void SetPositiveOrNegativeCounter(bool positive=true);
	void UpdateTime(float value);
	void ResetTimer();
	void StartTimer(float time);
	void PauseTimer();
	void ResumeTimer();
	void StopTimer();
	float GetFloatTime();
	string GetFormatedTime(float timeInSeconds = -1);
}
