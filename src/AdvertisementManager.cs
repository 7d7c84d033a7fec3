using System.Collections;
using UnityEngine;
using Heyzap;

/// <summary>
/// Lives on the "AdvertisementManager" prefab, which GameManager instantiates under itself and
/// Preloader finds by that name. Shows Heyzap interstitials as full-screen ads; onFullScreenAdClosed
/// is raised once for each ShowFullScreenAd.
/// </summary>
public class AdvertisementManager : MonoBehaviour, IAds
{
	#region events

	public event FullScreenAdClosed onFullScreenAdClosed;

	public void TriggerFullScreenAdClosedEvent()
	{
		if (onFullScreenAdClosed != null)
		{
			onFullScreenAdClosed();
		}
	}

	#endregion

	private bool fullScreenAdOpen;

	/// <summary>
	/// Shows an interstitial when Heyzap has one. The closed event comes when the player closes it
	/// ("hide") or after time seconds, whichever is first, and on the next frame when no ad is
	/// available.
	/// </summary>
	public void ShowFullScreenAd(string id, float time)
	{
		fullScreenAdOpen = true;
		StartCoroutine(ShowAndWait(id, time));
	}

	IEnumerator ShowAndWait(string id, float time)
	{
		// Preloader subscribes to onFullScreenAdClosed only after this call returns, so nothing
		// is shown or raised before the next frame.
		yield return null;

		if (!HZInterstitialAd.IsAvailable())
		{
			DebugMessages.Write("No full screen ad available for " + id);
			CloseFullScreenAd();
			yield break;
		}

		HZInterstitialAd.SetDisplayListener(OnInterstitialDisplay);
		HZInterstitialAd.Show();

		yield return new WaitForSeconds(time);

		// Does nothing when the player has already closed the ad.
		CloseFullScreenAd();
	}

	void OnInterstitialDisplay(string adState, string adTag)
	{
		if (adState.Equals("hide"))
		{
			CloseFullScreenAd();
		}
	}

	/// <summary>
	/// Ends the wait for the full-screen ad and raises the closed event, once an ad.
	/// </summary>
	public void CloseFullScreenAd()
	{
		if (!fullScreenAdOpen)
			return;

		fullScreenAdOpen = false;
		TriggerFullScreenAdClosedEvent();
	}

	/// <summary>
	/// This manager shows no banner, so there is none to close.
	/// </summary>
	public void CloseBannerAd()
	{
		DebugMessages.Write("No banner ad to close");
	}
}
