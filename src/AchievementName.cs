/// <summary>
/// The achievements the game can submit; each name is also the id reported to the service.
/// </summary>
public enum AchievementName
{
	FirstDayCompleted
}
