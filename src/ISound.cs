/*
 * Contract for a sound manager: initialize with effect and music volumes, adjust or read them,
 * toggle each channel, and add looping, effect or special sounds to a GameObject, with stop, fade
 * and destroy operations.
 */
using UnityEngine;

public interface ISound
{
	void InitializeSoundManager( float _fxVolume, float _musicVolume);
	void SetMusicVolume(float adjustPercent);
	void SetFxVolume(float adjustPercent);
	float GetMusicVolume();
	float GetFxVolume();
	void ChangeFxState();
	void ChangeMusicState();
	/// <summary>
	/// Loop sounds fade in and repeat unless the caller passes false.
	/// </summary>
	void AddLoopSound(GameObject _camera, string sound, bool _fadeIn = true, bool loop = true);
	void AddFxSound(GameObject _camera, string _sound, bool loop = false);
	void AddSpecialSound(GameObject _camera, SpecialSounds sound);
	void StopSoundsWithFade();
	void FadeInSoundEffect(AudioSource targetAudioSource, float fadeTime);
	void StopAllSounds();
	void FadeInLoop();
	void FadeOutLoop();
	void StopFxSounds();
	void StopMusic();
	void StopSpecialSounds();
	void DestroyAllSounds();
	void FadeInZobieZoneSound(AudioSource targetAudioSource, float fadeTime);
	void FadeOutZobieZoneSound(AudioSource targetAudioSource, float fadeTime);
}
