/*
 * Enables or disables one chosen audio source according to the saved sound setting.
 */
using UnityEngine;

public class PlaySoundIntro : MonoBehaviour
{
	public AudioSource[] audioSource;

	public void PlaySound(int audioSourceNumber)
	{
		audioSource[audioSourceNumber].enabled = GameManager.Instance.GetGameStatus().savedProperties.soundOn;
	}
}
