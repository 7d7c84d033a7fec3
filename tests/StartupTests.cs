/*
 * Boots the game through Harness with different start flags and checks what GameManager sets up
 * besides the save and the energy. Covered are the second start's scene and save, the cloud-save
 * fallback, texts by language, the ad, logo and intro video order, repair notifications on focus
 * changes, on-screen debug, the FPS label, the reset button, cursors and the quality check.
 * Harness.NewWorld returns a save folder that Harness.Restart reuses, so values saved in one start
 * are read back in the next.
 */
using System.Collections.Generic;
using System.Linq;
using Area730.Notifications;
using UnityEngine;
using Xunit;

/// <summary>What GameManager starts besides the save and the energy, and the cloud fallback.</summary>
public class StartupTests
{
    [Fact]
    public void ASecondStartLoadsTheTitleScreenWithTheFirstStartsSave()
    {
        string dir = Harness.NewWorld();
        GameStatus first = Harness.Boot(3f).GetGameStatus();
        first.savedProperties.coins = 777;
        // The coins are saved before the restart so the second start has 777 to load.
        first.SaveGameStatus();

        // The handler is attached before running the engine, so every interface loaded on the way
        // to the title screen is counted: two of them.
        GameManager game = Harness.Restart(dir, 0f);
        var loaded = new List<ScreenNames>();
        game.GetAssetLoader().onInterfaceWasLoaded += s => loaded.Add(s);
        Engine.Run(3f);

        Assert.Equal("TitleScreen", Application.loadedLevelName);
        Assert.Equal(2, loaded.Count);
        Assert.Equal(777f, game.GetGameStatus().savedProperties.coins);
        Assert.False(game.GetGameStatus().savedProperties.runGameFirstTime);
    }

    [Fact]
    public void WithCloudSaveOnAndNoSignedInPlayerTheLocalSaveIsLoaded()
    {
        string dir = Harness.NewWorld();
        GameStatus first = Harness.Boot(3f).GetGameStatus();
        first.savedProperties.coins = 999;
        first.SaveGameStatus();

        // The "cloudSave" flag makes GameManager create a CloudSaveManager; with no signed-in
        // player, the local save's 999 coins are loaded.
        GameManager game = Harness.Restart(dir, 3f, "cloudSave");

        Assert.IsType<CloudSaveManager>(game.GetCloudSaveManager());
        Assert.Equal(999f, game.GetGameStatus().savedProperties.coins);
        Assert.Equal("TitleScreen", Application.loadedLevelName);
    }

    [Fact]
    public void TextsAnswerInTheCurrentLanguageAndAMissingIdIsNeverNull()
    {
        Harness.NewWorld();
        // A fresh save has no language: the device's one is taken.
        Application.systemLanguage = SystemLanguage.French;
        IMultilanguage texts = Harness.Boot(0.1f).GetTextmanager();

        Assert.Equal("Jouer", texts.GetText(TextIds.play.ToString()));
        // Changing currentLanguage takes effect on the next GetText with no reload, and an unknown
        // id comes back as itself.
        TextManager.currentLanguage = SuportedLanguages.DE;
        Assert.Equal("Spielen", texts.GetText(TextIds.play.ToString()));
        Assert.Equal("no_such_text", texts.GetText("no_such_text"));

        // The end-level popup fits its labels to their colliders.
        TextMesh label = new GameObject("Distance", typeof(TextMesh), typeof(BoxCollider)).GetComponent<TextMesh>();
        // Stretched to 4 wide, the label is sized to its collider: the distance text shrinks to a
        // size between 0.01 and 0.99, while the one-character "7" keeps size 1.
        label.transform.localScale = new Vector3(4f, 1f, 1f);
        texts.GetTextToMatchCollider(TextIds.distance.ToString(), label);
        Assert.Equal(texts.GetText(TextIds.distance.ToString()), label.text);
        Assert.InRange(label.characterSize, 0.01f, 0.99f);
        TextMesh shortLabel = new GameObject("Day", typeof(TextMesh), typeof(BoxCollider)).GetComponent<TextMesh>();
        shortLabel.transform.localScale = new Vector3(4f, 1f, 1f);
        texts.GetTextToMatchColliderString("7", shortLabel);
        Assert.Equal("7", shortLabel.text);
        Assert.Equal(1f, shortLabel.characterSize);
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void TheAdThenTheLogoThenTheIntroVideoRunInTurnAtStart(bool adAvailable)
    {
        Harness.NewWorld();
        Handheld.moviesPlayed.Clear();
        if (adAvailable) Heyzap.HZInterstitialAd.MakeAvailableForTest();
        GameManager game = Harness.Boot(0f, "ads", "showLogo", "showVideo");
        var logo = (LogoManager)game.GetLogoManager();

        // Two steps in, an available ad is on screen and holds the logo back; by the third step
        // the logo shows in both cases and the ad is no longer available.
        Engine.Step();
        Engine.Step();
        // An ad on screen keeps the logo back until the player closes it.
        Assert.Equal(!adAvailable, Harness.Get<bool>(logo, "showLogo"));
        Engine.Step();
        Assert.True(Harness.Get<bool>(logo, "showLogo"));
        Assert.False(Heyzap.HZInterstitialAd.IsAvailable());
        Assert.Empty(Handheld.moviesPlayed);

        // Pressing "Close Logo" plays the intro video once and frees the logo and video managers;
        // after 3 more seconds Level_1 is loaded.
        GUI.pressed.Add("Close Logo");
        Engine.Run(3f / 30f);

        Assert.Equal(new[] { "IntroVideo.mp4" }, Handheld.moviesPlayed);
        Assert.Null(game.GetLogoManager());
        Assert.Null(game.GetVideoManager());
        Engine.Run(3f);
        Assert.Equal("Level_1", Application.loadedLevelName);
    }

    [Theory]
    [InlineData(4, 6 * 15 * 60 * 1000)]
    [InlineData(10, 0)]
    public void LosingFocusBelowTenRepairsSchedulesTheCarRepairedNotificationUntilFocusReturns(int owned, int delayMs)
    {
        Harness.NewWorld();
        Harness.Boot(3f).GetGameStatus().savedProperties.energyPointsOwned = owned;

        // Losing focus with 4 of 10 repairs schedules one notification after 6 × 15 minutes =
        // 5,400,000 ms; with all 10 nothing is scheduled.
        Engine.SendApplicationFocus(false);

        if (owned < 10)
        {
            Notification n = Assert.Single(AndroidNotifications.scheduled);
            Assert.Equal(delayMs, n.delayMs);
            Assert.Equal("Your car is repaired! Go! Go! Go!", n.body);
        }
        else Assert.Empty(AndroidNotifications.scheduled);

        // Regaining focus cancels whatever was scheduled.
        Engine.SendApplicationFocus(true);
        Assert.Empty(AndroidNotifications.scheduled);
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void DebugMessagesAreDrawnOnScreenOnlyWithTheFlag(bool onScreenDebug)
    {
        Harness.NewWorld();
        Harness.Boot(0.1f, onScreenDebug ? new[] { "onScreenDebug" } : new string[0]);

        DebugMessages.Write("debug line from the test");
        Engine.Step();

        Assert.Equal(onScreenDebug, GUI.labels.Contains("debug line from the test"));
    }

    [Fact]
    public void TheFpsLabelShowsTheAverageFrameRate()
    {
        Harness.NewWorld();
        // displayFPS is static and is cleared so a value from an earlier test does not carry into
        // this one.
        HUDFPS.displayFPS = null;
        new GameObject("FPS", typeof(HUDFPS));

        // 0.6 seconds of 0.05-second frames is 12 frames at 1 / 0.05 = 20 frames per second, shown
        // with two decimals.
        Engine.Run(0.6f, 0.05f);

        Assert.Contains("20.00 FPS", GUI.labels);
    }

    [Fact]
    public void TheDebugResetButtonReloadsSceneZeroKeepingOneGameManager()
    {
        Harness.NewWorld();
        // Scene0 is built with an empty flag list, so reloading it adds no start flags.
        Engine.AddScene("Scene0", () => Program.BuildScene0(new List<string>()));
        GameManager game = Harness.Boot(3f);
        new GameObject("Reset", typeof(ResetScene));

        GUI.pressed.Add("Reset");
        Engine.Step();

        Assert.Equal("Scene0", Application.loadedLevelName);
        Assert.Same(game, GameManager.Instance);
        // After the reload the first GameManager is still the Instance and no second one exists.
        Assert.Single(Object.FindObjectsOfType<GameManager>());
    }

    [Fact]
    public void TheCursorManagerSwitchesBetweenDefaultAndHover()
    {
        Harness.NewWorld();
        CursorManager cursor = new GameObject("Cursor").AddComponent<CursorManager>();
        cursor.defaultCursor = new Texture2D();
        cursor.hoverCursor = new Texture2D();

        // The first step puts the default cursor in place before any switch.
        Engine.Step();
        Assert.Same(cursor.defaultCursor, Cursor.current);
        cursor.SetHoverCursor();
        Assert.Same(cursor.hoverCursor, Cursor.current);
        cursor.SetDefaultCursor();
        Assert.Same(cursor.defaultCursor, Cursor.current);
    }

    [Theory]
    [InlineData(1f / 60f, false, true)]  // 60 frames well under 2 s: high
    [InlineData(0.036f, false, false)]   // between 2 and 2.3 s: the device grade and GPU decide (the stand-in's GPU vendor is no known high-end one)
    [InlineData(0.05f, false, false)]    // slower: low
    [InlineData(0.05f, true, true)]      // a quality the player chose stays
    public void DeviceCheckingSavesTheQualityFromTheMeasuredFrames(float frame, bool chosen, bool expected)
    {
        string dir = Harness.NewWorld();
        SavedProperties saved = Harness.Boot(3f).GetGameStatus().savedProperties;
        saved.qualityOverwritten = chosen;
        // Without a player's choice, qualityHigh is set to the opposite of the expected value, so
        // the check must change it; with a choice it is already the expected value and must stay.
        saved.qualityHigh = chosen ? expected : !expected;
        new GameObject("DeviceChecking", typeof(DeviceChecking));

        Engine.Run(4f, frame);

        Assert.Equal(expected, saved.qualityHigh);
        // A restart shows the measured quality was saved, not only set in memory.
        if (!chosen) Assert.Equal(expected, Harness.Restart(dir, 0f).GetGameStatus().savedProperties.qualityHigh);
    }
}
