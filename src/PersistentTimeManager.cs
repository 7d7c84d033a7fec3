using System;
using System.Timers;
using UnityEngine;

/// <summary>
/// Timestamps are stored in PlayerPrefs as the string form of DateTime.ToBinary of local time.
/// </summary>
public class PersistentTimeManager {

    /// <summary>
    /// Save the current time.
    /// </summary>
    /// <param name="saveName">Save name.</param>
	public static void SaveTime(string saveName)
	{
		PlayerPrefs.SetString(saveName, DateTime.Now.ToBinary().ToString());
		PlayerPrefs.Save();
	}

    /// <summary>
    /// Save the current time with a timeSpan
    /// </summary>
    /// <param name="saveName">Save name.</param>
    public static void SaveTimeWithDelay(TimeSpan difference, string saveName)
    {
        // Saves a time that lies "difference" in the past, so a later CheckTime already reports
        // that much elapsed.
        PlayerPrefs.SetString(saveName, DateTime.Now.Subtract(difference).ToBinary().ToString());
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Load the old time.
    /// </summary>
    /// <returns>The time.</returns>
    /// <param name="saveName">Save name.</param>
	public static DateTime LoadTime(string saveName)
	{
		if(!PlayerPrefs.HasKey(saveName))
		{
			SaveTime(saveName);
            Debug.Log("first time");
            // On first use the current time is saved, but January 1 of last year is returned, so
            // the elapsed time comes out large.
            return new DateTime(DateTime.Now.Year -1, 1, 1);
		}
		return DateTime.FromBinary(Convert.ToInt64(PlayerPrefs.GetString(saveName)));
	}

    /// <summary>
    /// Check the time difference between an old DateTime (saved using "Save Time") and the current time;
    /// </summary>
    /// <returns>The time.</returns>
    /// <param name="oldTime">Old time.</param>
    public static TimeSpan CheckTime(DateTime oldTime)
	{
		return DateTime.Now.Subtract(oldTime);
	}
}
