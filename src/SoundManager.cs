/*
 * Plays looping music, one-shot or looping effects and extra looped sounds on AudioSources it adds
 * to a given object, and keeps their volumes in line with the music and FX settings. Most public
 * calls only set flags (fadeOutLoop, fadeOutFx, fadeIn, startNewLoop, stopAllSounds,
 * volumeChanged), and Update reads them each frame, so fades and volume changes take effect over
 * later frames rather than during the call. A new loop requested while another is playing waits
 * until the old one has faded out before Update starts it. Until InitializeSoundManager runs,
 * fxVolume and musicVolume are zero, so effects play silently and the volume sync has nothing to
 * apply.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class SoundManager : MonoBehaviour, ISound
{
    public AudioSource loopAudioSource;
    public AudioSource fxAudioSource;

    /// <summary>
    /// Seconds that FadeOutSound takes to drop a full volume to silence; Start sets it to 0.35.
    /// </summary>
    private float fadeInTime;
    private float fadeOutTime;

    private float fxVolume;
    private float musicVolume;

    /// <summary>
    /// Hold the volume from before FX or music was switched off; ChangeFxState and ChangeMusicState
    /// swap them with fxVolume and musicVolume.
    /// </summary>
    private float currentFxVolume;
    private float currentMusicVolume;

	private bool fxOn = false;
	private bool musicOn = false;

    private GameObject cameraRef;

    /// <summary>
    /// Read by Update every frame; FadeOutSound and FadeInSound clear them when their fade ends.
    /// </summary>
    private bool fadeOutLoop;
    private bool fadeIn;
    /// <summary>
    /// Holds the last clip loaded by AddLoopSound or AddSpecialSound. StartLoopSound plays whatever
    /// it holds at the moment it runs, and for a queued loop that moment comes after the fade-out.
    /// </summary>
    private UnityEngine.Object loadedSound;

    /// <summary>
    /// Set when either source finishes fading out, loop or FX. Together with startNewLoop it tells
    /// Update to start the queued loop.
    /// </summary>
    private bool fadeOutComplete;
    private bool startNewLoop = false;
    private bool stopAllSounds = false;
    private bool fadeOutFx = false;

    /// <summary>
    /// Cleared by StopSoundsWithFade and set again when a fade-out reaches silence; AddFxSound
    /// plays nothing while it is false.
    /// </summary>
    private bool canStartSound;

    /// <summary>
    /// Set by every volume or on/off change. Update copies the volumes to the sources only while
    /// this is set and no fade or mute is active, then clears it.
    /// </summary>
    private bool volumeChanged;

    private GameStatus gameStatus;

    /// <summary>
    /// Looped sounds added through AddSpecialSound; the idle volume sync gives each one's source
    /// fxVolume.
    /// </summary>
    internal List<SpecialSounds> specialSounds = new List<SpecialSounds>();

    private void Start()
    {
        canStartSound = true;
        fadeInTime = 1f;
        fadeOutTime = 0.35f;
        // Read once here; AddFxSound and ResumeAllSounds check the saved sound and music switches
        // through it.
        gameStatus = GameManager.Instance.GetGameStatus();
    }

    public void InitializeSoundManager(float _fxVolume, float _musicVolume)
    {
        // Both the live and the remembered volume start from the given values, so switching off
        // and on again returns to them; a zero value leaves that channel marked off.
        fxVolume = currentFxVolume = _fxVolume;
        musicVolume = currentMusicVolume = _musicVolume;
        
        if (fxVolume > 0)
        {
            fxOn = true;
        }
        if (musicVolume > 0)
        {
            musicOn = true;
        }
	}

    public float GetMusicVolume()
    {
        return musicVolume;
    }

    public float GetFxVolume()
    {
        return fxVolume;
    }

    public void SetMusicVolume(float adjustPercent)
    {
        // Adds the step and clamps the result to 0..1, e.g. 0.9 plus 0.2 gives 1.1, which is
        // stored as 1.
        float current = musicVolume;
        current += adjustPercent;
        Debug.Log(current);
        if (current > 1)
        {
            current = 1;
        }
        if (current < 0)
        {
            current = 0;
        }
        volumeChanged = true;
        musicVolume = current;
    }

    public void SetFxVolume(float adjustPercent)
    {
        // Same clamp as SetMusicVolume, applied to the FX volume.
        float current = fxVolume;
        current += adjustPercent;
        if (current > 1)
        {
            current = 1;
        }
        if (current <= 0)
        {
            current = 0;
        }
        volumeChanged = true;
        fxVolume = current;
    }

    public void ChangeFxState()
    {
        // Switching off saves fxVolume and zeroes it, and switching on restores it, e.g. 0.7
        // becomes 0 and then 0.7 again. A SetFxVolume call made while FX is off changes only the
        // zeroed value, and the next switch-on replaces it with the saved one.
        if (fxOn)
        {
            currentFxVolume = fxVolume;
            fxVolume = 0;
            fxOn = false;
        }
        else
        {
            fxVolume = currentFxVolume;
            fxOn = true;
        }
        volumeChanged = true;
    }

    /// <summary>
    /// Same save-and-restore as ChangeFxState, applied to the music volume.
    /// </summary>
    public void ChangeMusicState()
    {
        if (musicOn)
        {
            currentMusicVolume = musicVolume;
            musicOn = false;
            musicVolume = 0;
        }
        else
        {
            musicOn = true;
            musicVolume = currentMusicVolume;
        }
        volumeChanged = true;
    }


	/// <summary>
	/// Each frame runs the active fades, then starts a queued loop once a fade-out has finished,
	/// then pushes changed volumes to the sources if nothing is fading or muted.
	/// </summary>
	private void Update()
	{
		//Update volume
		if(fadeOutLoop)
		{
			FadeOutSound(loopAudioSource, fadeOutTime);
		}
        if (fadeOutFx)
        {
            FadeOutSound(fxAudioSource, fadeOutTime);
        }
        if (fadeIn)
        {
            FadeInSound(loopAudioSource, fadeInTime);
        }

        // The new loop keeps the volume the fade-out left behind, and FadeInSound raises it from
        // there.
        if (fadeOutComplete && startNewLoop)
        {
            fadeOutComplete = false;
            startNewLoop = false;
            fadeIn = true;
            StartLoopSound();
        }


        // Skipped while any fade or mute is active so the fading volume is not overwritten;
        // volumeChanged stays set and is applied on the first frame after all fades end.
        if (!fadeIn && !fadeOutLoop && !stopAllSounds && !fadeOutFx && volumeChanged)
        {
            if (fxAudioSource)
            {
                fxAudioSource.volume = fxVolume;
            }
            if (loopAudioSource)
            {
                print("CE FACI AICI????????????");
                loopAudioSource.volume = musicVolume;
            }
                
            for (int i = 0; i < specialSounds.Count; i++)
            {
                if (specialSounds[i].audioSource != null)
                {
                    specialSounds[i].audioSource.volume = fxVolume;
                }
            }

            volumeChanged = false;
        }
	}

    /// <summary>
    /// An empty folderName loads from the Resources root, otherwise from folderName/soundName; a
    /// missing clip gives null, because Resources.Load returns null for an unknown path.
    /// </summary>
    public UnityEngine.Object LoadSoundByName( string soundName, string folderName = "")
    {
        UnityEngine.Object soundResource = null;

        if (folderName == string.Empty)
        {
            try
            {
                soundResource = Resources.Load(soundName, typeof(AudioClip));
            }
            catch
            {
                Debug.Log("Error loading " + soundName);
            }
        }
        else
        {
            try
            {
                soundResource = Resources.Load(folderName + "/" + soundName, typeof(AudioClip));
            }
            catch
            {
                Debug.Log("Error loading texture " + soundName + " in folder " + folderName);
            }

        }
        return soundResource;
    }

    /// <summary>
    /// A new source is added and listed only when the sound has none, so passing the same sound
    /// twice keeps one source and one list entry.
    /// </summary>
    public void AddSpecialSound(GameObject _cameraRef, SpecialSounds sound)
    {
        loadedSound = LoadSoundByName(sound.name, "Sounds");
        if (sound.audioSource == null)
        {
            sound.audioSource = _cameraRef.AddComponent<AudioSource>();
            specialSounds.Add(sound);
        }

        // Starts silent, muted or not; the car scripts raise it when the sound is wanted, and an
        // idle Update that sees volumeChanged set gives it the FX volume.
        sound.audioSource.volume = 0;

        sound.audioSource.clip = (AudioClip)loadedSound;
        sound.audioSource.loop = true;
        sound.audioSource.playOnAwake = true;
        sound.audioSource.Play();
    }


    /// <summary>
    /// Three paths. With _fadeIn false the clip starts at once. With a fade and a clip already
    /// playing, the old loop fades out and Update starts the new one. Otherwise the source starts
    /// at volume 0 and FadeInSound raises it to musicVolume.
    /// </summary>
    public void AddLoopSound(GameObject _cameraRef, string sound, bool _fadeIn = true, bool loop = true)
    {
        try
        {
            loadedSound = LoadSoundByName(sound, "Sounds");
            if (loopAudioSource == null)
            {
                loopAudioSource = _cameraRef.AddComponent<AudioSource>();
            }
            // With no fade requested and no mute active, the loop starts silent; it becomes
            // audible only through a later idle sync with volumeChanged set, or through
            // FadeInLoop.
            if (!stopAllSounds && !_fadeIn)
            {
                loopAudioSource.volume = 0;
            }

            if (_fadeIn == false)
            {
                StartLoopSound(loop);
            }
            else if (loopAudioSource.isPlaying)
            {
                fadeOutLoop = true;
                fadeOutComplete = false;
                startNewLoop = true;
            }
            else
            {
                loopAudioSource.volume = 0;
                fadeIn = true;
                StartLoopSound(loop);
            }

        }
        catch
        {
            Debug.Log("something is wrong with " + sound);

        }
    }
    /// <summary>
    /// A missing clip is only logged and the method carries on. A looped effect replaces the clip
    /// on the shared fxAudioSource, so only one looped effect plays at a time.
    /// </summary>
    public void AddFxSound(GameObject _cameraRef, string _sound, bool loop = false)
    {

        UnityEngine.Object audioClip = LoadSoundByName(_sound, "Sounds");

        if (audioClip == null)
        {
            Debug.LogError("nu exista sunetu Sounds/" + _sound);
        }

        try
        {
            if (canStartSound)
            {
                if (fxAudioSource == null)
                {
                    fxAudioSource = _cameraRef.AddComponent<AudioSource>();
                }
                if (!stopAllSounds)
                {
                    fxAudioSource.volume = fxVolume;
                }
                if (!loop)
                {
                    // One-shots play only when the saved soundOn flag is set, and the source's
                    // current volume is passed as their scale.
                    if (gameStatus.savedProperties.soundOn)
                    fxAudioSource.PlayOneShot((AudioClip)audioClip, fxAudioSource.volume);
                }
                else
                {
                    fxAudioSource.clip = (AudioClip)audioClip;
                    fxAudioSource.loop = true;
                    fxAudioSource.playOnAwake = true;
                    fxAudioSource.Play();
                }
            }
        }
        catch
        {
            Debug.Log("something is wrong with " + _sound);
        }

    }

    private void StartLoopSound(bool loop = true)
    {
        loopAudioSource.clip = (AudioClip)loadedSound;
        loopAudioSource.loop = loop;
        loopAudioSource.playOnAwake = true;
        loopAudioSource.Play();
    }


    /// <summary>
    /// Blocks new effects until a fade-out finishes, and starts a fade on each source that exists.
    /// </summary>
    public void StopSoundsWithFade()
    {
        canStartSound = false;
        if(loopAudioSource != null)
        {
            fadeOutLoop = true;
        }

        if(fxAudioSource != null)
        {
            fadeOutFx = true;
        }
    }

    /// <summary>
    /// Pauses rather than stops, so ResumeAllSounds carries on from the same point; stopAllSounds
    /// also blocks the idle volume sync and ends any fade-in. Both sources must exist before this
    /// is called.
    /// </summary>
    public void MuteAllSounds()
    {
        stopAllSounds = true;
        loopAudioSource.volume = 0;
        if (loopAudioSource.isPlaying)
        {
            loopAudioSource.Pause();
        }
        fxAudioSource.volume = 0;
        if (fxAudioSource.isPlaying)
        {
            fxAudioSource.Pause();
        }
    }

    /// <summary>
    /// Any exception, for example from a missing fxAudioSource, is caught and dropped after the
    /// loop source has been handled; the loop clip is cleared only if it was playing.
    /// </summary>
    public void StopAllSounds()
    {
        try
        {
            if (loopAudioSource)
            {
                loopAudioSource.volume = 0;
                if (loopAudioSource.isPlaying)
                {
                    loopAudioSource.Stop();
                    loopAudioSource.clip = null;
                }
            }
            fxAudioSource.volume = 0;
            if (fxAudioSource.isPlaying)
            {
                fxAudioSource.Stop();
            }
           
        }
        catch
        {
        }
    }

    //just for lose or game over scenarios
    public void DestroyAllSounds()
    {

        if (loopAudioSource)
        {
            loopAudioSource.volume = 0;
            if (loopAudioSource.isPlaying)
            {
                loopAudioSource.clip = null;
            }
        }
        if (fxAudioSource)
        {
            fxAudioSource.volume = 0;
            if (fxAudioSource.isPlaying)
            {
                fxAudioSource.clip = null;
            }
        }
            // Stops every AudioSource in the scene, not only the two managed here, which includes
            // the special sounds.
            AudioSource[] allSoundSources = (AudioSource[])(GameObject.FindObjectsOfType(typeof(AudioSource)));
            foreach (AudioSource soundSource in allSoundSources)
            {
                soundSource.Stop();
            }
            // Only the FX fade flag is cleared; fadeOutLoop and fadeIn keep their values.
            fadeOutFx = false;
    }

    public void ResumeAllSounds()
    {
        // Does nothing unless MuteAllSounds ran first. The music volume comes back only if the
        // saved musicOn flag is set; otherwise the loop resumes at the 0 set while muted.
        if (stopAllSounds)
        {
            stopAllSounds = false;
            if (gameStatus.savedProperties.musicOn)
            {
                loopAudioSource.volume = musicVolume;
            }
            loopAudioSource.Play();
            fxAudioSource.volume = fxVolume;
            fxAudioSource.Play();
        }
    }


    /// <summary>
    /// Above 0.1 the volume drops by deltaTime/fadeTime each frame, so with fadeTime 0.35 a volume
    /// of 1.0 passes 0.1 after about 0.9 × 0.35 ≈ 0.32 seconds. At or below 0.1 it is set to 0 and
    /// the fade ends.
    /// </summary>
    private void FadeOutSound(AudioSource targetAudioSource, float fadeTime)
    {
        if (targetAudioSource != null)
        {
            if (targetAudioSource.volume > 0.1)
            {
                if (Time.deltaTime == 0) //gameplay is paused but waiting for game over popup
                {
                    // A fixed step of 0.02/0.35 ≈ 0.057 per Update brings a volume of 1.0 below
                    // 0.1 in about 16 frames.
                    targetAudioSource.volume -= 0.02f / fadeTime;
                }
                else
                {
                    targetAudioSource.volume -= Time.deltaTime / fadeTime;
                }
            }
            else
            {
                // Any finished fade-out allows new effects again and marks fadeOutComplete for a
                // queued loop.
                canStartSound = true;
                targetAudioSource.volume = 0;
                fadeOutComplete = true;
                if (targetAudioSource == loopAudioSource)
                {
                    fadeOutLoop = false;
                }
                else if (targetAudioSource == fxAudioSource)
                {
                    fadeOutFx = false;
                }
            }
        }
    }

    /// <summary>
    /// Each frame adds Time.deltaTime until the target is reached, so going from 0 to a musicVolume
    /// of 0.8 takes about 0.8 seconds; the last step can overshoot the target.
    /// </summary>
    private void FadeInSound(AudioSource targetAudioSource, float fadeTime)
    {
        float targetVolume;
        if (targetAudioSource == loopAudioSource)
        {
            targetVolume = musicVolume;
        }
        else
        {
            targetVolume = fxVolume;
        }

        // A mute ends the fade at once and leaves the volume where it is.
        if (!stopAllSounds)
        {
            if (targetAudioSource.volume < targetVolume)
            {
                targetAudioSource.volume += Time.deltaTime;
            }
            else
            {
                fadeIn = false;
            }
        }
        else
        {
            fadeIn = false;
        }
    }

    /// <summary>
    /// The loop runs inside one frame, so deltaTime stays fixed and the volume reaches 1 before the
    /// method returns; while paused (deltaTime 0) it steps by 0.02 as FadeOutSound does.
    /// </summary>
    public void FadeInSoundEffect(AudioSource targetAudioSource, float fadeTime)
    {
        targetAudioSource.volume = 0;
        targetAudioSource.Play();
        float targetVolume = 1f;

        while (targetAudioSource.volume < targetVolume)
        {
            targetAudioSource.volume += (Time.deltaTime == 0 ? 0.02f : Time.deltaTime) / fadeTime;
        }
    }

    public void StopFxSounds()
    {
        if (fxAudioSource != null)
        {
            fxAudioSource.Stop();
        }
    }
    public void StopMusic()
    {
        if (loopAudioSource != null)
        {
            loopAudioSource.Stop();
        }
    }

    /// <summary>
    /// These only set flags, and Update does the fading, so the fade advances only while this
    /// component is enabled.
    /// </summary>
    public void FadeOutLoop()
    {
        fadeOutLoop = true;
    }
    public void FadeInLoop()
    {
        fadeIn = true;
    }

    public void StopSpecialSounds()
    {
        Debug.Log("neimplementat");
    }

    /// <summary>
    /// Every call starts its own coroutine on this component; two fades that overlap on one source
    /// both write its volume each frame.
    /// </summary>
    public void FadeInZobieZoneSound(AudioSource targetAudioSource, float fadeTime)
    {
        StartCoroutine(FadeInZobieZoneSoundCorutine(targetAudioSource, fadeTime));
    }

    public void FadeOutZobieZoneSound(AudioSource targetAudioSource, float fadeTime)
    {
        StartCoroutine(FadeOutZobieZoneSoundCorutine(targetAudioSource, fadeTime));
    }

    /// <summary>
    /// The volume moves from 0 toward 0.4 at one unit per second for fadeTime seconds, so it
    /// reaches 0.4 only when fadeTime is at least 0.4; with 0.25 it stops near 0.25. The loop also
    /// ends if the source is destroyed.
    /// </summary>
    private IEnumerator FadeInZobieZoneSoundCorutine(AudioSource targetAudioSource, float fadeTime)
    {
        float t = fadeTime;
        float targetVolume = 0;

        while (t > 0 && targetAudioSource != null)
        {
            t -= Time.deltaTime;
            targetVolume = Mathf.MoveTowards(targetVolume, 0.4f, Time.deltaTime);
            targetAudioSource.volume = targetVolume;
            yield return null;
        }
    }

    /// <summary>
    /// Starts from 0.4 whatever the source's current volume is, then falls by one unit per second,
    /// so with fadeTime 0.25 it ends near 0.15 rather than 0.
    /// </summary>
    private IEnumerator FadeOutZobieZoneSoundCorutine(AudioSource targetAudioSource, float fadeTime)
    {
        float t = fadeTime;
        float targetVolume = 0.4f;

        while (t > 0 && targetAudioSource != null)
        {
            t -= Time.deltaTime;
            targetVolume = Mathf.MoveTowards(targetVolume, 0f, Time.deltaTime);
            targetAudioSource.volume = targetVolume;
            yield return null;
        }
    }

    /// <summary>
    /// Ends the session through GameOps whenever this object is destroyed.
    /// </summary>
    private void OnDestroy()
    {
        GameOps.SessionEnd();
    }
}
