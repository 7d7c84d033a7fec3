/*
 * Counts a main timer and an optional bonus timer up or down by frame time, with one pause flag
 * and one direction shared by both. StartTimer and StartTimerBonus set the starting values, and
 * GetFormatedTime turns a time into minutes and seconds.
 */
using UnityEngine;

public class TimeManager : MonoBehaviour, ITimer 
{
    private float currentTime;
    private bool startCounting;

    private float currentTimeBonus;
    private bool startCountingBonus;
    private bool isPause;

    /// <summary>
    /// 1 counts up and -1 counts down; set by SetPositiveOrNegativeCounter and applied to both
    /// timers.
    /// </summary>
    private int timeDirection = 1;

    void Update()
    {
        //count in the current direction
        if(startCounting && !isPause) 
        {
            // The bonus timer moves only while the main timer is running and not paused. Neither
            // value is clamped here, so a countdown goes below zero.
            currentTime += timeDirection * Time.deltaTime;
            if (startCountingBonus == true)
            {
                currentTimeBonus += timeDirection * Time.deltaTime;
            }
        }
    }


	public void SetPositiveOrNegativeCounter(bool positive = true)
    {
        if (positive == true)
        {
            timeDirection = 1;
        }
        else
        {
            timeDirection = -1;
        }
    }

    /// <summary>
    /// Use this to decrement the time when the player loses a extendabled chance
    /// </summary>
    /// <param name="value">Time in seconds</param>
    public void UpdateTime(float value)
    {
        // This is the only place that keeps the main time from dropping below zero.
        currentTime += value;
        if (currentTime < 0)
        {
            currentTime = 0;
        }
    }

    /// <summary>
    /// The bonus time and its counting are left unchanged.
    /// </summary>
    public void ResetTimer()
    {
        currentTime = 0f;
        StopTimer();
    }

    public void StartTimer(float maxTime)
    {
        currentTime = maxTime;
        startCounting = true;
    }

    public void StartTimerBonus(float maxTime)
    {
        currentTimeBonus = maxTime;
        startCountingBonus = true;
    }

    public void PauseTimer()
    {
        isPause = true;
    }

    public void ResumeTimer()
    {
        isPause = false;
    }

    public void StopTimer()
    {
        startCounting = false;
    }

    public void StopTimerBonus()
    {
        startCountingBonus = false;
    }

    public float GetFloatTime()
    {
        return currentTime;
    }

    public float GetFloatTimeBonus()
    {
        return currentTimeBonus;
    }

    public string GetFormatedTime(float timeInSeconds = -1)
    {
        System.TimeSpan t;

        // -1 means format currentTime.
        if (timeInSeconds == -1)
        {
            t = System.TimeSpan.FromSeconds(currentTime);
        }
        else
        {
            t = System.TimeSpan.FromSeconds(timeInSeconds);
        }
        

        // TimeSpan.Minutes is only the minutes part, so hours are dropped: 3725 seconds gives
        // 02:05.
        return string.Format("{0:D2}:{1:D2}",t.Minutes,t.Seconds);
    }
}
