/*
 * Contract for submitting an achievement by AchievementName and running a separate check.
 */
using UnityEngine;

public interface IAchievements
{
    void SumbitAchievement (AchievementName name);
    void CheckAchievement();
}
