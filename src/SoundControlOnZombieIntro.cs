/*
 * Waits until the game manager supplies a game status, then, if saved settings have sound on, has
 * the sound manager fade this object's AudioSource in and, nine seconds later, out.
 */
using UnityEngine;
using System.Collections;

public class SoundControlOnZombieIntro : MonoBehaviour
{
	private GameStatus gameStatus;

    public SoundControlOnZombieIntro()
    {
       
    }
    private void Start() {
		StartCoroutine (Init ());
	}

	IEnumerator Init(){
		gameStatus = GameManager.Instance.GetGameStatus();
		// Polls once per frame, so nothing plays until a status exists; if none ever appears, this
		// coroutine never ends.
		while(gameStatus==null){
		
			gameStatus = GameManager.Instance.GetGameStatus();
			yield return null;
		}
		if (gameStatus.savedProperties.soundOn) {
			GameManager.Instance.GetSoundManager ().FadeInZobieZoneSound(transform.GetComponent<AudioSource>(),2f);
			StartCoroutine (FadeOutSoundZombieZone());
		}
	}

	IEnumerator FadeOutSoundZombieZone(){
		yield return new WaitForSeconds (9f);
		GameManager.Instance.GetSoundManager ().FadeOutZobieZoneSound(transform.GetComponent<AudioSource>(), 2f);

	}
}
