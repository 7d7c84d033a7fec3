/*
 * Drives the UI flow end to end using the builders in ScreenTests. Each test boots to the title,
 * registers scene builders with Engine, presses buttons through EventSystem and advances time with
 * Engine.Run. It then checks the loaded level name, CanvasGroup interactability and the events
 * raised by the asset loader and input manager. Scene builders and event handlers are added before
 * the action that needs them, so no load or raise is missed.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

/// <summary>Scene loads behind the curtain, popups over their opener, the Shop scene's way back
/// and on-screen buttons reaching the input manager.</summary>
public class NavigationTests
{
    /// <summary>
    /// Finds the screen by name and reads its CanvasGroup; GameObject.Find sees only active
    /// objects, so this throws unless the screen is in the scene and active.
    /// </summary>
    static bool Interactable(string screen) { return GameObject.Find(screen).GetComponent<CanvasGroup>().interactable; }

    [Fact]
    public void TitlePlayLoadsTheMapBehindTheCurtainEndingInInterfaceWasLoaded()
    {
        GameManager game = ScreenTests.BootToTitle();
        // Map's builder must be registered before the press so the load can find it, and the
        // handler before it so the single raise is caught.
        Engine.AddScene("Map", ScreenTests.BuildMap);
        var loaded = new List<ScreenNames>();
        game.GetAssetLoader().onInterfaceWasLoaded += s => loaded.Add(s);

        ScreenTests.Press("PlayButton_TitleScreen");
        // Straight after the press the load is under way: the loader flag is up, the title and the
        // whole canvas refuse input, and one curtain sits on the loading canvas.
        Assert.True(AssetsLoaderManager.isLoading);
        Assert.False(Interactable("TitleScreenController"));
        Assert.False(game.GetCanvas().GetComponent<CanvasGroup>().interactable);
        Assert.Equal(1, CameraManager.loadingCanvas.transform.childCount);
        // At 0.3 s the curtain still covers and the old scene has not been swapped yet.
        Engine.Run(0.3f);
        Assert.Equal("TitleScreen", Application.loadedLevelName);

        Engine.Run(1f);

        Assert.Equal("Map", Application.loadedLevelName);
        // onInterfaceWasLoaded fires exactly once for the whole load.
        Assert.Single(loaded);
        Assert.False(AssetsLoaderManager.isLoading);
        Assert.Equal(0, CameraManager.loadingCanvas.transform.childCount);
        Assert.True(Interactable("MapController"));
        // The manager's canvas reference moves to the new scene's Canvas, whose world camera is
        // the GUI camera.
        Assert.Same(GameObject.Find("Canvas").GetComponent<Canvas>(), game.GetCanvas());
        Assert.Same(CameraManager.guiCamera.GetComponent<Camera>(), game.GetCanvas().worldCamera);
    }

    [Fact]
    public void ScreenOpenedInANewSceneIsReportedLoadedOnce()
    {
        GameManager game = ScreenTests.BootToTitle();
        Engine.AddScene("Map", ScreenTests.BuildMap);
        var loaded = new List<ScreenNames>();
        game.GetAssetLoader().onInterfaceWasLoaded += s => loaded.Add(s);

        // The handler list must end up holding only Banner, so the event fires once and carries
        // the screen asked for here.
        game.GetAssetLoader().LoadInterfaceInNewScene(SceneNames.Map, ScreenNames.Banner, true, LoadingDirection.Default, "LoadingPrefab");
        Engine.Run(1.5f);

        Assert.Equal("Map", Application.loadedLevelName);
        Assert.Equal(new[] { ScreenNames.Banner }, loaded);
    }

    [Fact]
    public void ShopSceneRemembersTheSceneItWasOpenedFrom()
    {
        // lastScreen is static, so it is set to another scene first; reading Map later then proves
        // this Shop load wrote it.
        ShopController.lastScreen = SceneNames.TitleScreen;
        // The 1234 coins set by this hook are what the shop banner's money label must show.
        GameManager game = ScreenTests.BootToTitle(s => s.coins = 1234);
        Engine.AddScene("Map", ScreenTests.BuildMap);
        Engine.AddScene("Shop", () =>
        {
            ShopTests.BuildShop();
            GameObject banner = ScreenTests.Build(typeof(BannerController), GameObject.Find("Canvas"));
            // The banner's shopButton points at its own child so the banner can hide it in the
            // Shop scene.
            banner.GetComponent<BannerController>().shopButton = Harness.Child(banner, "ShopBtn_Banner");
            banner.SetActive(true);
        });
        // Play goes to Map first, making Map the scene the shop is opened from.
        ScreenTests.Press("PlayButton_TitleScreen");
        Engine.Run(1.5f);

        game.GetAssetLoader().LoadNewScene(SceneNames.Shop);
        Engine.Run(1.5f);

        Assert.Equal("Shop", Application.loadedLevelName);
        Assert.Equal(SceneNames.Map, ShopController.lastScreen);
        // The banner there hides its own shop button and shows the coins and the scene's title.
        Assert.Null(GameObject.Find("ShopBtn_Banner"));
        Assert.Equal("1234", GameObject.Find("moneyLabel").GetComponent<Text>().text);
        Assert.Equal("Shop", GameObject.Find("screenTitle").GetComponent<Text>().text);

        // Back returns to the remembered scene, Map, not to the title.
        ScreenTests.Press("Back_Banner");
        Engine.Run(1.5f);
        Assert.Equal("Map", Application.loadedLevelName);
    }

    [Fact]
    public void PopupDisablesItsOpenerAndClosingItReenablesTheOpener()
    {
        ScreenTests.BootToTitle();

        ScreenTests.PressAndWait("SettingsButton_TitleScreen");
        GameObject popup = GameObject.Find("Settings_Popup");
        Assert.Same(GameObject.Find("Canvas").transform, popup.transform.parent);
        Assert.False(Interactable("TitleScreenController"));
        // While the popup covers the title, this press goes unheard and the title is still loaded
        // after 1.5 s.
        ScreenTests.Press("PlayButton_TitleScreen");
        Engine.Run(1.5f);
        Assert.Equal("TitleScreen", Application.loadedLevelName);

        // Closing destroys the popup and hands input back to its opener, so the same press now
        // reaches Map.
        ScreenTests.PressAndWait("CloseButton_SettingsPopup");

        Assert.Null(GameObject.Find("Settings_Popup"));
        Assert.True(Interactable("TitleScreenController"));
        ScreenTests.Press("PlayButton_TitleScreen");
        Engine.Run(1.5f);
        Assert.Equal("Map", Application.loadedLevelName);
    }

    [Fact]
    public void OnScreenButtonsReachTheInputManager()
    {
        GameManager game = ScreenTests.BootToTitle();
        var down = new List<GameObject>();
        var up = new List<GameObject>();
        game.GetInputManager().onButtonDown += b => down.Add(b);
        game.GetInputManager().onButtonUp += b => up.Add(b);
        GameObject twitter = GameObject.Find("TwitterButton_TitleScreen");

        // PointerDown alone raises onButtonDown and already opens one URL, so the link acts on
        // press, before any release.
        EventSystem.PointerDown(twitter);
        Assert.Equal(new[] { twitter }, down);
        Assert.Single(Application.openedURLs);
        EventSystem.PointerUp(twitter);
        Assert.Equal(new[] { twitter }, up);
    }
}
