using System.Collections;
using UnityEngine;

/// <summary>
/// Plays the intro video full screen. The device player stops while the video plays, so the video
/// has ended when the next frame comes; the end is signalled through onVideoComplete.
/// </summary>
public class VideoManager : MonoBehaviour, IVideo
{
	#region events

	public event VideoComplete onVideoComplete;

	public void TriggerVideoCompleteEvent()
	{
		if (onVideoComplete != null)
		{
			onVideoComplete();
		}
	}

	#endregion

	/// <summary>
	/// Path of the intro video under StreamingAssets.
	/// </summary>
	public string videoPath = "IntroVideo.mp4";

	public void ShowVideo()
	{
		DebugMessages.Write("Video shown");
		StartCoroutine(PlayVideo());
	}

	IEnumerator PlayVideo()
	{
		// A touch skips the video.
		Handheld.PlayFullScreenMovie(videoPath, Color.black, FullScreenMovieControlMode.CancelOnInput);
		yield return null;

		TriggerVideoCompleteEvent();
	}

	public void DestroyVideo()
	{
		// Destroys only this component, not its GameObject.
		Destroy(this);
	}
}
