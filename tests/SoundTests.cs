/*
 * Boots to the title screen through ScreenTests.BootToTitle, sometimes with the music or sound
 * setting changed first. It then inspects the SoundManager's loop and effects AudioSources after
 * presses and engine runs. A volume above 0.1 counts as audible, and the faded-in music level is
 * checked within 0.2 to 0.24.
 */
using System.Linq;
using System.Threading.Tasks;
using UnityEngine;
using Xunit;

/// <summary>Menu music and effects through the SoundManager GameManager creates.</summary>
public class SoundTests
{
    /// <summary>
    /// The manager is cast to SoundManager to reach its AudioSources; the cast throws if
    /// GameManager returns another implementation.
    /// </summary>
    static SoundManager Sound(GameManager game) { return (SoundManager)game.GetSoundManager(); }

    [Fact]
    public void MenuMusicStartsLoopingOnTheMainSoundHolderAndFadesIn()
    {
        GameManager game = ScreenTests.BootToTitle();

        AudioSource music = Sound(game).loopAudioSource;
        Assert.Same(GameManager.mainSoundHolder, music.gameObject);
        Assert.Equal("Music_MainMenu", music.clip.name);
        Assert.True(music.loop && music.isPlaying);
        Assert.InRange(music.volume, 0.2f, 0.24f);
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void MusicButtonFadesTheMenuLoopOutAndBackIn(bool musicOn)
    {
        GameManager game = ScreenTests.BootToTitle(s => s.musicOn = musicOn);
        AudioSource music = Sound(game).loopAudioSource;
        // With music off the loop still starts, silent, so that turning music on has it to fade in.
        Assert.True(music.loop && music.isPlaying);
        // The saved music setting alone decides whether the loop is audible at start.
        Assert.Equal(musicOn, music.volume > 0.1f);
        ScreenTests.PressAndWait("SettingsButton_TitleScreen");

        // The first press flips both the loop's volume and the saved musicOn flag; the second
        // press restores them, and the loop keeps playing throughout.
        ScreenTests.PressAndWait("MusicButton_SettingsPopup");
        Assert.Equal(!musicOn, music.volume > 0.1f);
        Assert.Equal(!musicOn, game.GetGameStatus().savedProperties.musicOn);

        ScreenTests.PressAndWait("MusicButton_SettingsPopup");
        Assert.Equal(musicOn, music.volume > 0.1f);
        Assert.True(music.isPlaying);
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void EffectsPlayOnlyWithSoundOn(bool soundOn)
    {
        GameManager game = ScreenTests.BootToTitle(s => s.soundOn = soundOn);
        AudioSource fx = Sound(game).fxAudioSource;
        // One-shots from the boot are cleared, so only the two presses below are counted.
        fx.oneShots.Clear();

        ScreenTests.PressAndWait("SettingsButton_TitleScreen");
        ScreenTests.PressAndWait("CloseButton_SettingsPopup");

        // With sound on, opening and closing the settings play PopupAppear then PopupDisappear in
        // that order; with sound off, nothing plays.
        Assert.Equal(soundOn ? new[] { "PopupAppear", "PopupDisappear" } : new string[0], fx.oneShots.Select(c => c.name));
        // The intro's animation turns its sources on only with sound on.
        var intro = new GameObject("Intro", typeof(AudioSource), typeof(PlaySoundIntro));
        intro.GetComponent<PlaySoundIntro>().audioSource = new[] { intro.GetComponent<AudioSource>() };
        intro.GetComponent<PlaySoundIntro>().PlaySound(0);
        Assert.Equal(soundOn, intro.GetComponent<AudioSource>().enabled);
    }

    [Fact]
    public void ANewLoopTakesOverFromThePlayingOneAndFadesIn()
    {
        GameManager game = ScreenTests.BootToTitle();
        AudioSource music = Sound(game).loopAudioSource;

        // After 0.1 seconds the shared loop source already holds the new clip at low volume; 0.5
        // seconds more bring it back into range on the same AudioSource.
        game.GetSoundManager().AddLoopSound(GameManager.mainSoundHolder, "Music_InGame");
        Engine.Run(0.1f);
        Assert.Equal("Music_InGame", music.clip.name);
        Assert.True(music.volume < 0.1f);
        Engine.Run(0.5f);

        Assert.True(music.loop && music.isPlaying);
        Assert.InRange(music.volume, 0.2f, 0.24f);
        Assert.Same(music, Sound(game).loopAudioSource);
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void MutedSoundsStaySilentAndResumeAtTheMusicSetting(bool musicOn)
    {
        GameManager game = ScreenTests.BootToTitle(s => s.musicOn = musicOn);
        SoundManager sound = Sound(game);
        // Muting before the engine sound is added keeps that sound at 0 volume when it starts.
        sound.MuteAllSounds();
        var engine = new SpecialSounds("EngineSound");
        sound.AddSpecialSound(GameManager.mainSoundHolder, engine);
        Engine.Run(0.5f);
        Assert.Equal(0f, engine.audioSource.volume);

        sound.ResumeAllSounds();
        Engine.Run(0.5f);
        Assert.True(sound.loopAudioSource.isPlaying);
        Assert.Equal(musicOn, sound.loopAudioSource.volume > 0.1f);
    }

    [Fact]
    public void AnEffectFadedInWhileTheGameIsPausedReachesFullVolume()
    {
        GameManager game = ScreenTests.BootToTitle();
        AudioSource effect = new GameObject("Effect", typeof(AudioSource)).GetComponent<AudioSource>();
        // With timeScale at 0 the fade runs on a separate task with a 5-second limit, so the test
        // fails if the fade waits on game time instead of finishing at volume 1.
        Time.timeScale = 0;
        Engine.Step();

        Assert.True(Task.Run(() => game.GetSoundManager().FadeInSoundEffect(effect, 0.5f)).Wait(5000));
        Assert.True(effect.volume >= 1f);
    }
}
