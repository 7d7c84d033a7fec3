/*
 * Builds scenes and popup prefabs in code for the test engine, and tests the splash, preloader,
 * title, settings, map, story and tween behaviour. Build makes an inactive object carrying a
 * script whose Text fields are wired to child labels. SceneWith puts such a screen on a Canvas,
 * AddPopup registers one as a Resources asset, and BootToTitle runs a returning player's start
 * into the title scene. Press sends one pointer down and up followed by a frame, and PressAndWait
 * adds time for a popup to slide. Several tests reset static fields first because statics carry
 * over from earlier tests.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

/// <summary>The Cheats_Popup prefab's own script is not among the sources: any popup stands in.</summary>
class TestCheatsPopup : GenericPopup { }

/// <summary>An object that counts the tween ends sent to it.</summary>
class TweenEnds : MonoBehaviour { public int count; void OnCompleteTween() { count++; } }

/// <summary>Splash, preloader, title, settings, map and story screens. The
/// scene and prefab builders here are shared with NavigationTests and SoundTests.</summary>
public class ScreenTests
{
    #region scene and prefab builders

    /// <summary>A screen or popup as its prefab holds it: RectTransform, CanvasGroup, the script, its
    /// Text fields pointed at child labels and the named buttons (each with ButtonsEventTriggers).
    /// Built inactive, so nothing wakes before it is placed.</summary>
    internal static GameObject Build(Type script, GameObject parent, params string[] buttons)
    {
        // RectTransform is there from creation, so the object sits in the UI layout.
        var go = new GameObject(script.Name, typeof(RectTransform));
        // Deactivated before the script is added, so Unity holds back its Awake and OnEnable until
        // SetActive(true), when the wired fields are already in place.
        go.SetActive(false);
        // worldPositionStays false keeps the local transform values when the object is parented to
        // the canvas.
        if (parent != null) go.transform.SetParent(parent.transform, false);
        go.AddComponent<CanvasGroup>();
        Component c = go.AddComponent(script);
        // Each public Text field gets a child label named after it; a Text[] field gets six,
        // suffixed 0 to 5, so SettingsPopup.labels becomes labels0 to labels5.
        foreach (FieldInfo f in script.GetFields(BindingFlags.Public | BindingFlags.Instance))
        {
            if (f.FieldType == typeof(Text)) f.SetValue(c, Label(go, f.Name));
            if (f.FieldType == typeof(Text[])) f.SetValue(c, Enumerable.Range(0, 6).Select(i => Label(go, f.Name + i)).ToArray());
        }
        // Buttons get unique names because Press finds them by name.
        foreach (string b in buttons) Harness.Child(go, b, typeof(RectTransform), typeof(ButtonsEventTriggers));
        return go;
    }

    static Text Label(GameObject parent, string name) { return Harness.Child(parent, name, typeof(RectTransform), typeof(Text)).GetComponent<Text>(); }

    /// <summary>A scene as its file holds it: the "Canvas" (with CanvasManager) and one screen on it.</summary>
    internal static GameObject SceneWith(Type screen, params string[] buttons)
    {
        // Tests look the canvas up with GameObject.Find("Canvas"), so the name has to be exactly
        // that.
        var canvas = new GameObject("Canvas", typeof(RectTransform), typeof(Canvas), typeof(CanvasGroup), typeof(CanvasManager));
        GameObject go = Build(screen, canvas, buttons);
        // Activated here, so the screen wakes as soon as the scene builder runs.
        go.SetActive(true);
        return go;
    }

    /// <summary>Hands Resources the popup prefab LoadPopup asks for.</summary>
    internal static void AddPopup(PopupNames name, Type script, params string[] buttons)
    {
        Engine.AddAsset("Popups/" + name, Build(script, null, buttons));
    }

    /// <summary>
    /// Every AllButtons name ending in _TitleScreen becomes a title button, so the title scene
    /// carries each button the enum lists for it.
    /// </summary>
    static readonly string[] TitleButtons = Enum.GetNames(typeof(AllButtons)).Where(b => b.EndsWith("_TitleScreen")).ToArray();

    /// <summary>A second start (the first level already played) up to the title screen, with the
    /// menu music clip, the title scene and the settings and exit popups in place. The hook edits
    /// the loaded save before the title opens.</summary>
    internal static GameManager BootToTitle(Action<SavedProperties> save = null)
    {
        Harness.NewWorld();
        // Assets, scenes and popups are registered before Boot so the first loads find them.
        Engine.AddAsset("Sounds/Music_MainMenu", new AudioClip());
        Engine.AddScene("TitleScreen", () => SceneWith(typeof(TitleScreenController), TitleButtons));
        AddPopup(PopupNames.Settings_Popup, typeof(SettingsPopup), "SoundButton_SettingsPopup", "MusicButton_SettingsPopup",
            "LanguageButton_SettingsPopup", "ResetButton_SettingsPopup", "QualityButton_SettingsPopup", "VibrationButton_SettingsPopup", "CloseButton_SettingsPopup");
        AddPopup(PopupNames.ExitConfirmation_Popup, typeof(ExitConfirmationPopup), "Yes_ExitPopup", "No_ExitPopup");
        GameManager game = Harness.Boot(0f);
        // Clearing runGameFirstTime makes this a returning player, who goes to the title instead
        // of Level_1; the hook runs after it and can still change any field.
        game.GetGameStatus().savedProperties.runGameFirstTime = false;
        save?.Invoke(game.GetGameStatus().savedProperties);
        Engine.Run(1.5f);
        // This check guards every caller: they may all assume the title scene is loaded.
        Assert.Equal("TitleScreen", Application.loadedLevelName);
        return game;
    }

    /// <summary>The player touches an on-screen button, and a frame passes.</summary>
    internal static void Press(string button) { Press(GameObject.Find(button)); }

    internal static void Press(GameObject button)
    {
        // GameObject.Find returns null for a missing or inactive button, and this makes that fail
        // here instead of inside the pointer events.
        Assert.NotNull(button);
        EventSystem.PointerDown(button);
        EventSystem.PointerUp(button);
        Engine.Step();
    }

    /// <summary>Presses a button and lets a popup slide in or out (0.4 s).</summary>
    internal static void PressAndWait(string button)
    {
        Press(button);
        // 0.6 s covers the 0.4 s slide with margin.
        Engine.Run(0.6f);
    }

    #endregion

    #region 9 splash screen, 10 preloader

    [Theory]
    [InlineData(true, false, "TitleScreen")]
    [InlineData(false, false, "Preloader")]
    [InlineData(false, true, "TitleScreen")]
    public void SplashScreenWaitsForItsCounterThenOpensTheTitleOrThePreloaderAd(bool noPreloaderAds, bool boughtSomething, string next)
    {
        Harness.NewWorld();
        GameManager game = Harness.Boot(0f);
        game.showTitleScreen = false;
        GameManager.noPreloaderAds = noPreloaderAds;
        game.GetGameStatus().savedProperties.hasBoughtSomething = boughtSomething;
        GameObject splash = Build(typeof(SplashScreen), GameObject.Find("Canvas"));
        // The Animator acts as the counter; playing its Done state is what lets the splash move
        // on.
        Animator counter = splash.AddComponent<Animator>();
        splash.SetActive(true);

        Engine.Run(1f);
        // After a second no scene has loaded, so the splash waits on the counter rather than on a
        // timer.
        Assert.Equal("", Application.loadedLevelName);

        counter.Play("Done");
        Engine.Run(1.5f);
        Assert.Equal(next, Application.loadedLevelName);
    }

    [Fact]
    public void PreloaderShowsTheFullScreenAdThenOpensTheTitle()
    {
        Harness.NewWorld();
        Engine.AddScene("Preloader", () => SceneWith(typeof(Preloader)));
        GameManager game = Harness.Boot(0f, "ads");
        game.showTitleScreen = false;
        Engine.Run(0.5f);
        var loaded = new List<ScreenNames>();
        game.GetAssetLoader().onInterfaceWasLoaded += s => loaded.Add(s);
        // An ad is made available so the preloader has one to show; afterwards it is no longer
        // available, which shows it was used.
        Heyzap.HZInterstitialAd.MakeAvailableForTest();

        game.GetAssetLoader().LoadNewScene(SceneNames.Preloader);
        Engine.Run(3f);

        Assert.False(Heyzap.HZInterstitialAd.IsAvailable());
        Assert.Equal("TitleScreen", Application.loadedLevelName);
        // One curtain a scene, each opened to the end and gone.
        Assert.Equal(2, loaded.Count);
        Assert.Equal(0, CameraManager.loadingCanvas.transform.childCount);
    }

    #endregion

    #region 12 title screen

    // Play -> map: NavigationTests.TitlePlayLoadsTheMapBehindTheCurtainEndingInInterfaceWasLoaded.

    [Fact]
    public void TitleScreenOpensTheLinksAndTheCheatsOnTheSeventhTap()
    {
        BootToTitle();
        AddPopup(PopupNames.Cheats_Popup, typeof(TestCheatsPopup));

        Press("TwitterButton_TitleScreen");
        Press("FacebookButton_TitleScreen");
        // URLs are compared by host only, in the order the buttons were pressed.
        Assert.Equal(new[] { "mobile.twitter.com", "www.facebook.com" }, Application.openedURLs.Select(u => new Uri(u).Host));

        // The cheats need exactly seven taps: after six no popup exists.
        for (int i = 0; i < 6; i++) Press("ActivateCheats_TitleScreen");
        Assert.Null(GameObject.Find("Cheats_Popup"));
        Press("ActivateCheats_TitleScreen");
        Assert.NotNull(GameObject.Find("Cheats_Popup"));
    }

    [Fact]
    public void TheAchievementsButtonAsksTheServiceForTheAchievements()
    {
        BootToTitle();
        // Requests left from the boot are cleared so only the button's requests are checked.
        Social.requests.Clear();

        Press("AchievementsButton_TitleScreen");

        // No player is signed in here, so the manager asks for a sign-in first.
        Assert.Equal(new[] { "Authenticate" }, Social.requests);
    }

    [Fact]
    public void BackOnTheTitleAsksBeforeQuittingAndBackAgainCancels()
    {
        BootToTitle();

        // Escape acts as the back key: the first press opens the exit confirmation, and a second
        // closes it without quitting.
        Input.PressKey(KeyCode.Escape);
        Engine.Run(0.6f);
        Assert.NotNull(GameObject.Find("ExitConfirmation_Popup"));
        Input.PressKey(KeyCode.Escape);
        Engine.Run(0.6f);
        Assert.Null(GameObject.Find("ExitConfirmation_Popup"));
        Assert.False(Application.quitRequested);

        // The on-screen back button opens the same popup, and Yes asks to quit at once.
        PressAndWait("BackButton_TitleScreen");
        Press("Yes_ExitPopup");
        Assert.True(Application.quitRequested);
    }

    [Fact]
    public void TitleBackdropCarDrivesOnTwoGroundTilesThatLeapfrogIt()
    {
        BootToTitle();
        var car = new GameObject("Car");
        car.SetActive(false);
        // The car prefab is registered under Cars/Car; the backdrop places a copy named MainCar.
        Engine.AddAsset("Cars/Car", car);
        var backdrop = new GameObject("Backdrop");
        backdrop.SetActive(false);
        TitleScreenManager tiles = backdrop.AddComponent<TitleScreenManager>();
        tiles.Cars = new[] { car.transform };
        tiles.currentGround = new GameObject("Ground1").transform;
        tiles.movableGround = new GameObject("Ground2").transform;
        // The tiles are 100 apart: Ground1 at z 0 and Ground2 at z 100.
        tiles.movableGround.position = new Vector3(0f, 0f, 100f);
        backdrop.SetActive(true);

        // The car starts at z 40, past the first tile, so the other one becomes current at z 100.
        Engine.Step();
        Transform driving = GameObject.Find("MainCar").transform;
        Assert.Equal(40f, driving.position.z);
        Assert.True(GenericCar.autoAccelerate);
        Assert.Equal("Ground2", tiles.currentGround.name);
        // Just short of the switch point, so Ground1 has not moved yet.
        driving.position = new Vector3(0f, 0f, 109f);
        Engine.Step();
        Assert.Equal(0f, GameObject.Find("Ground1").transform.position.z);

        // At z 111 Ground1 jumps to z 200, 100 past Ground2, and becomes current, so the switch
        // lies between z 109 and 111.
        driving.position = new Vector3(0f, 0f, 111f);
        Engine.Step();

        Assert.Equal(200f, GameObject.Find("Ground1").transform.position.z);
        Assert.Equal("Ground1", tiles.currentGround.name);
    }

    #endregion

    #region 13 settings popup

    [Fact]
    public void SettingsTogglesAreShownAndSaved()
    {
        GameManager game = BootToTitle();
        PressAndWait("SettingsButton_TitleScreen");

        // One press each flips four toggles from their defaults.
        foreach (string b in new[] { "Sound", "Music", "Quality", "Vibration" }) Press(b + "Button_SettingsPopup");

        Text[] labels = GameObject.Find("Settings_Popup").GetComponent<SettingsPopup>().labels;
        // labels at indexes 0, 1, 2 and 5 hold quality, music, sound and vibration.
        Assert.Equal(new[] { "Quality: Low", "Music: Off", "Sound: Off", "Vibration: On" }, new[] { 0, 1, 2, 5 }.Select(i => labels[i].text));
        // The device check (a fast device here) keeps the quality the player chose.
        new GameObject("DeviceChecking", typeof(DeviceChecking));
        Engine.Run(1.5f, 1f / 60f);
        // A restart on the same data folder shows the toggles were written, not just held in
        // memory.
        SavedProperties saved = Harness.Restart(Application.persistentDataPath, 0f).GetGameStatus().savedProperties;
        Assert.Equal(new[] { false, false, false, true }, new[] { saved.soundOn, saved.musicOn, saved.qualityHigh, saved.vibrationOn });
    }

    [Fact]
    public void LanguageButtonCyclesThroughEveryLanguageBackToEnglishAndSavesIt()
    {
        GameManager game = BootToTitle();
        PressAndWait("SettingsButton_TitleScreen");
        var seen = new List<SuportedLanguages>();

        // Eight presses walk the enum from its third value on and then wrap to EN.
        for (int i = 0; i < 8; i++)
        {
            Press("LanguageButton_SettingsPopup");
            seen.Add(TextManager.currentLanguage);
        }

        Assert.Equal(Enum.GetValues(typeof(SuportedLanguages)).Cast<SuportedLanguages>().Skip(2).Append(SuportedLanguages.EN), seen);
        Assert.Equal("Language EN", GameObject.Find("Settings_Popup").GetComponent<SettingsPopup>().labels[3].text);
        // Load reads the stored save, so EN was written and not only set.
        Assert.Equal(SuportedLanguages.EN, game.GetSaveManager().Load().lang);
    }

    [Theory]
    [InlineData("Yes_ResetPopup", true)]
    [InlineData("No_ResetPopup", false)]
    public void ResetProgressAsksFirstAndKeepsSoundMusicAndPurchases(string answer, bool wiped)
    {
        GameManager game = BootToTitle(s =>
        {
            s.coins = 5000; s.levelsDone = 3; s.soundOn = false; s.musicOn = false; s.hasBoughtSomething = true;
        });
        AddPopup(PopupNames.ResetConfirmation_Popup, typeof(ResetConfirmationPopup), "Yes_ResetPopup", "No_ResetPopup");
        PressAndWait("SettingsButton_TitleScreen");

        PressAndWait("ResetButton_SettingsPopup");
        // Yes wipes coins and levels back to the defaults and No keeps them; both keep sound,
        // music and the purchase flag.
        PressAndWait(answer);

        Assert.Null(GameObject.Find("ResetConfirmation_Popup"));
        SavedProperties saved = game.GetSaveManager().Load();
        Assert.Equal(wiped ? new SavedProperties().coins : 5000, saved.coins);
        Assert.Equal(wiped ? 0 : 3, saved.levelsDone);
        Assert.Equal(new[] { false, false, true }, new[] { saved.soundOn, saved.musicOn, saved.hasBoughtSomething });
        // The settings popup takes the back key again once the confirmation has closed.
        PressAndWait("CloseButton_SettingsPopup");
        Assert.Null(GameObject.Find("Settings_Popup"));
    }

    #endregion

    #region 14 map, 15 story

    /// <summary>The Map scene: the map screen and its mission holder, one "MissionN" (Animator and
    /// a "StartMision" button) a mission.</summary>
    internal static void BuildMap()
    {
        GameObject map = SceneWith(typeof(MapController), "Back_ButtonMap", "Play_ButtonMap");
        GameObject holder = Harness.Child(map, "Missions");
        // Missions 1 to 4, each an Animator with a StartMision button child, found below by the
        // path Mission2/StartMision.
        for (int i = 1; i <= 4; i++)
            Harness.Child(Harness.Child(holder, "Mission" + i, typeof(Animator)), "StartMision", typeof(RectTransform), typeof(ButtonsEventTriggers));
        // missionHolder is wired by hand because Build wires only Text fields.
        map.GetComponent<MapController>().missionHolder = holder.transform;
    }

    static Animator Mission(int i) { return GameObject.Find("Mission" + i).GetComponent<Animator>(); }

    static GameManager BootToMap(Action<SavedProperties> save)
    {
        // MapController keeps these in statics, so they are reset before each boot to the map.
        MapController.levelComplete = 0;
        MapController.levelCurrent = 1;
        GameManager game = BootToTitle(save);
        Engine.AddScene("Map", BuildMap);
        Press("PlayButton_TitleScreen");
        Engine.Run(1.5f);
        return game;
    }

    [Fact]
    public void MapShowsMissionsDoneAndCurrentAndAChosenMissionOpensTheGarage()
    {
        // Two done with current level 3: missions 1 and 2 show done, and only mission 3 is flagged
        // to start.
        GameManager game = BootToMap(s => { s.levelsDone = 2; s.currentLevel = 3; });

        Assert.Equal(new[] { true, true, false, false }, Enumerable.Range(1, 4).Select(i => Mission(i).GetBool("missionDone")));
        Assert.Equal(new[] { false, false, true, false }, Enumerable.Range(1, 4).Select(i => Mission(i).GetBool("startNewMission")));

        // Choosing mission 2, already done, loads Junkyard and stores 2 as the current level.
        Press(GameObject.Find("Mission2").transform.Find("StartMision").gameObject);
        Engine.Run(1.5f);

        Assert.Equal("Junkyard", Application.loadedLevelName);
        Assert.Equal(2, game.GetSaveManager().Load().currentLevel);
    }

    [Fact]
    public void MapPlaysAJustFinishedMissionThenStartsTheNextAfterThreeSeconds()
    {
        // Static flags as a finished level leaves them; the map reads them when it opens.
        LevelController.levelComplete = LevelController.levelCompleteNew = true;
        BootToMap(s => { s.levelsDone = 2; s.currentLevel = 3; });
        Assert.True(Mission(2).GetBool("missionActive"));
        Assert.True(Mission(2).GetBool("missionDoneAnimation"));
        Assert.False(Mission(3).GetBool("startNewMission"));

        // Another 2 s takes the map past its three-second delay, so mission 3 starts and both
        // flags are cleared.
        Engine.Run(2f);

        Assert.True(Mission(3).GetBool("startNewMission"));
        Assert.False(LevelController.levelComplete || LevelController.levelCompleteNew);
    }

    [Fact]
    public void MapPlaysTheLastMissionDoneWithNoNextMissionToStart()
    {
        LevelController.levelComplete = LevelController.levelCompleteNew = true;
        // With four levels done the last mission plays and no fifth exists; the captured log must
        // hold no exception.
        Assert.DoesNotContain("Exception", Harness.Log(() => BootToMap(s => { s.levelsDone = 4; s.currentLevel = 4; })));
        Assert.True(Mission(4).GetBool("missionActive"));
        Assert.True(Mission(3).GetBool("missionDone"));
    }

    [Fact]
    public void ATweenGivenNoCompletionTargetCallsBackTheTweenedObject()
    {
        Harness.NewWorld();
        ITweenAnimation tween = Harness.Boot(0f).GetTweenAnimationManager();
        TweenEnds moved = new GameObject("Moved", typeof(TweenEnds)).GetComponent<TweenEnds>();

        // No completion target is given, so the end callback goes to the tweened object itself and
        // TweenEnds counts it.
        tween.MakeTween(MoveTween.MoveTo, moved.gameObject, 1f, 2f, 3f, 0.2f);
        Engine.Run(0.5f);
        Assert.Equal(1, moved.count);
        // At speed 100 the trip from (1, 2, 3) to the origin, about 3.74 units, takes roughly 0.04
        // s, well inside the 0.5 s run.
        tween.MakeTweenWithSpeed(MoveTween.MoveTo, moved.gameObject, 0f, 0f, 0f, 100f);
        Engine.Run(0.5f);
        Assert.Equal(2, moved.count);
    }

    [Fact]
    public void StoryShowsItsTextAndContinueOpensTheLevelSelect()
    {
        GameManager game = BootToTitle();
        Engine.AddScene("Story", () => SceneWith(typeof(StoryController), "ContinueButton_StoryScreen"));
        game.GetAssetLoader().LoadNewScene(SceneNames.Story);
        Engine.Run(1.5f);
        // continueLabel is one of the Text fields Build wired, filled in by the story screen.
        Assert.Equal("Continue", GameObject.Find("continueLabel").GetComponent<Text>().text);

        Press("ContinueButton_StoryScreen");
        Engine.Run(1.5f);

        Assert.Equal("LevelSelect", Application.loadedLevelName);
    }

    #endregion
}
