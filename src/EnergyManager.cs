/*
 * Regenerates energy points over time and times three reward-video cooldowns.
 * InitializeEnergyManager loads the saved reference time and settings, then schedules CheckEnergy
 * about once a second. Each check turns elapsed whole minutes into energy, stores the leftover
 * time as the new reference and broadcasts a countdown string. Energy changes are clamped to a
 * maximum, saved into the game status and announced through a static event.
 */
using UnityEngine;
using UnityEngine.UI; 
using System;

public class EnergyManager : MonoBehaviour 
{

	int energy;
	int minutesPerEnergy;
	int energyToAdd;

	float timerForEnergy;
	float timerForDoubleCoins;
	float timerForKeyBonus;

	DateTime savedTime;

	bool timersWasSet;

	//use singleton
	GameStatus gameStatus;

	/// <summary>
	/// Fetches the game status on first use and caches it in gameStatus.
	/// </summary>
	private GameStatus GameStatus{
		get{
			if(gameStatus == null)
			{
				gameStatus = GameManager.Instance.GetGameStatus();
			}
			return gameStatus;
		}
	}

	int maxEnergy = 10;
	public static string energyFileName = "energy";
	public static event EnergyUpdated onEnergyUpdated;
	public delegate void EnergyUpdated(int energy); 
	public static event ClockUpdated onClockUpdated;
	public delegate void ClockUpdated(string clock); 

	public static void TriggerEnergyUpdatedEvent(int energy)
	{
		if(onEnergyUpdated != null)
		{
			onEnergyUpdated(energy);
		}
	}

	public static void TriggerClockUpdatedEvent(string clock)
	{
		if(onClockUpdated != null)
		{
			onClockUpdated(clock);
		}
	}

	public void InitializeEnergyManager()
	{
		savedTime = PersistentTimeManager.LoadTime(energyFileName);
		// Reading through the property here fills gameStatus, which the next lines and the
		// availability checks read directly.
		energy = GameStatus.savedProperties.energyPointsOwned;
		minutesPerEnergy = gameStatus.savedPropertiesSecond.minutesForRechargeEnergy;
		// The timers start at their full length in seconds, so every reward video counts as
		// available right after initialization.
		timerForEnergy = gameStatus.savedPropertiesSecond.minutesForRechargeVideoRewardForFreeEnergy * 60;
		timerForDoubleCoins = gameStatus.savedPropertiesSecond.minutesForRechargeVideoRewardForDoubleCoinsAndKeyBonus * 60;
		timerForKeyBonus = gameStatus.savedPropertiesSecond.minutesForRechargeVideoRewardForDoubleCoinsAndKeyBonus * 60;
		timersWasSet = true;
		InvokeRepeating("CheckEnergy", 0.95f, 0.95f);
	}

	void CheckEnergy(){
		TimeSpan span = PersistentTimeManager.CheckTime(savedTime);
		// The cast happens before the division: 12.7 minutes with 5 minutes per point gives 12 / 5
		// = 2 points. minutesPerEnergy must not be zero.
		energyToAdd = (int)span.TotalMinutes / minutesPerEnergy;
		
		if(energyToAdd > 0){
			
			UpdateEnergy(energyToAdd);
			
			// Keeps the unspent remainder (12.7 - 10 = 2.7 minutes), and savedTime moves back by
			// it, so partial progress toward the next point carries over.
			TimeSpan pauseSpan = span.Subtract(new TimeSpan(0, energyToAdd  * minutesPerEnergy, 0));
			
			PersistentTimeManager.SaveTimeWithDelay(pauseSpan, energyFileName);
			
			savedTime = DateTime.Now.Subtract(pauseSpan);
		}
		
		TriggerClockUpdatedEvent(GetTimeToNextEnergy());
	}

	public void ResetCounterForEnergy()
	{
		timerForEnergy = 0;
	}

	public bool IsVideoForEnergyAvailable()
	{
		// The timers count seconds while the setting is in minutes, hence the division by 60.
		if((timerForEnergy/60) >= gameStatus.savedPropertiesSecond.minutesForRechargeVideoRewardForFreeEnergy)
		{
			return true;
		}
			return false;

	}

	public void ResetCounterForDoubleCoins()
	{
		timerForDoubleCoins = 0;
	}

	public bool IsVideoForDoubleCoinsAvailable()
	{
		if((timerForDoubleCoins/60) >= 
			gameStatus.savedPropertiesSecond.minutesForRechargeVideoRewardForDoubleCoinsAndKeyBonus)
		{
			return true;
		}
		return false;
	}

	public void ResetCounterForKeyBonus()
	{
		timerForKeyBonus = 0;
	}

	public bool IsVideoForKeyBonusAvailable()
	{
		if((timerForKeyBonus/60) >= gameStatus.savedPropertiesSecond.minutesForRechargeVideoRewardForDoubleCoinsAndKeyBonus)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// The timers only advance after initialization and keep growing until a reset sets them back
	/// to 0.
	/// </summary>
	void Update()
	{
		if(timersWasSet)
		{
			timerForEnergy += Time.deltaTime;
			timerForDoubleCoins += Time.deltaTime;
			timerForKeyBonus += Time.deltaTime;
		}

	}


	public string GetTimeToNextEnergy()
	{
		TimeSpan span = PersistentTimeManager.CheckTime(savedTime);
		// Subtracting one full period leaves a negative remainder: 2:30 elapsed out of 5 minutes
		// gives -2:30, shown as 2 and 30 through Mathf.Abs.
		span = span.Subtract(new TimeSpan(0,minutesPerEnergy,0));
		return string.Format(CommonStrings.KEY_TIME, Mathf.Abs(span.Minutes), 
		                     Mathf.Abs(span.Seconds));
	}

	public void UpdateEnergy(int energyToAdd){
		energy += energyToAdd;
		// Only the upper bound is enforced, and the value is saved before the event fires.
		if(energy > maxEnergy) 
			energy = maxEnergy;
		GameStatus.savedProperties.energyPointsOwned = energy;
		GameStatus.SaveGameStatus();
		
		TriggerEnergyUpdatedEvent(energy);
	}
}
