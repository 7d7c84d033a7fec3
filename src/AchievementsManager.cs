using UnityEngine;

/// <summary>
/// Reports achievements through Unity's Social API (the platform's sign-in service). The player is
/// signed in when the component starts; a report made without a signed-in player fails and is only
/// logged.
/// </summary>
public class AchievementsManager : MonoBehaviour, IAchievements
{
	void Start()
	{
		Social.localUser.Authenticate(OnAuthenticated);
	}

	void OnAuthenticated(bool success)
	{
		DebugMessages.Write("Achievements sign in " + (success ? "succeeded" : "failed"));
	}

	/// <summary>
	/// Reports the achievement as fully done (100%).
	/// </summary>
	public void SumbitAchievement(AchievementName name)
	{
		Social.ReportProgress(name.ToString(), 100.0, (bool success) =>
		{
			DebugMessages.Write("Achievement " + name + " reported: " + success);
		});
	}

	/// <summary>
	/// Shows the achievements list, signing the player in first when needed.
	/// </summary>
	public void CheckAchievement()
	{
		if (Social.localUser.authenticated)
		{
			Social.ShowAchievementsUI();
		}
		else
		{
			Social.localUser.Authenticate((bool success) =>
			{
				OnAuthenticated(success);
				if (success)
				{
					Social.ShowAchievementsUI();
				}
			});
		}
	}
}
