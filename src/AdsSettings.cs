/// <summary>
/// Ad tags (placement ids) handed to the advertisement manager.
/// </summary>
public static class AdsSettings
{
	/// <summary>
	/// The full-screen ad shown before the title screen.
	/// </summary>
	public const string bannerPreloader = "preloader";
}
