/// <summary>
/// Strings shared by several scripts.
/// </summary>
public static class CommonStrings
{
	/// <summary>
	/// Time to the next repair point: minutes {0} and seconds {1}, two digits each.
	/// </summary>
	public const string KEY_TIME = "{0:00}:{1:00}";
}
