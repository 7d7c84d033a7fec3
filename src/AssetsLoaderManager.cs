/*
 * Drives screen and scene changes behind a loading animation. Each request starts the animation's
 * first half, records what to load, and subscribes a handler to onPositiveTransitionDone. Screen
 * requests destroy the old screen and instantiate a prefab from Resources/Screens. Scene requests
 * load a scene by name and resume in OnLevelWasLoaded. With autotransition the animation's second
 * half runs and completion raises onInterfaceWasLoaded; otherwise onMiddleTransitionReached fires
 * and a scene load waits for ContinueLevelTransition. Every animation handler unsubscribes itself
 * when it runs.
 */
using UnityEngine;
using UnityEngine.UI;

public class AssetsLoaderManager : MonoBehaviour, ILoader
{
    #region protected staff

    /// <summary>
    /// Set true by LoadNewScene and cleared when a level or interface finishes loading, or when the
    /// loaded or popup-closed event is raised with a subscriber.
    /// </summary>
    public static bool isLoading = false;
    /// <summary>
    /// Disabled at the start of LoadNewScene and used as the default popup owner in LoadPopup;
    /// nothing in this class assigns it.
    /// </summary>
    public static GenericInterfaceController currentInterface;
    private ILoadingAnimation loadingAnimation;
    
    // level that will be loaded
    private string levelToLoad;
    // interface that will be loaded
    private ScreenNames interfaceToLoad;
    // current final scene
    private SceneNames currentScene;
    // the interface that needs to be destroyed after the next interface is ready
    private GameObject interfaceToDestroy;
    private SavedProperties savedProperties;
    private GameStatus gameStatus;
    // when loading a new interface in new scene
    private bool loadInterface;
    /// <summary>
    /// Set true only when LoadNewScene targets the Game scene, and reset to false in Start.
    /// </summary>
    public static bool loadTheGame;
    private GameObject currentLoadingInterface;
    /// <summary>
    /// When false, loading stops at the midpoint and raises onMiddleTransitionReached instead of
    /// finishing the animation.
    /// </summary>
    private bool continueTransition;
    #endregion

    #region events and delegates
    // events declaration
    public event MiddleTransitionReached onMiddleTransitionReached;
    public event InterfaceWasLoaded onInterfaceWasLoaded;
    public event PopupWasClosed onPopupWasClosed;
    #endregion

    #region private functions
    private EnergyManager energyManager;
    void Start()
    {
        // The animation component is added at runtime, so every load method needs Start to have
        // run first.
        loadingAnimation = gameObject.AddComponent<LoadingAnimationManager>();
        savedProperties = GameManager.Instance.GetGameStatus().savedProperties;
        gameStatus = GameManager.Instance.GetGameStatus();
        energyManager = GameManager.Instance.GetEnergyManager();
        loadTheGame = false;
    }

    #region events activation functions
    public void TriggerMiddleTransitionReachedEvent()
    {
        if (onMiddleTransitionReached != null)
            onMiddleTransitionReached();
    }

    public void TriggerInterfaceWasLoadedEvent(ScreenNames currentLoadedScreen)
    {
        if (onInterfaceWasLoaded != null)
        {
            // isLoading is cleared only when there is a subscriber; with none, this method leaves
            // it unchanged.
            isLoading = false;
            onInterfaceWasLoaded(currentLoadedScreen);
        }
    }

    public void TriggerPopupWasClosedEvent(GameObject parent)
    {
        if (onPopupWasClosed != null)
        {
            isLoading = false;
            onPopupWasClosed(parent);
        }
    }
    #endregion

    #endregion

    #region public functions

    /// <summary>
    /// Same steps as LoadNewInterface. BeginLoadingInterfaceProcess runs once the first half of the
    /// animation finishes.
    /// </summary>
    public void LoadInterface(ScreenNames screen, GameObject _interfaceToDestroy, bool autotransition, LoadingDirection direction, string graphicForLoad)
    {
        Debug.Log("1 LoadNewInterface" + screen);
        loadingAnimation.StartInterfaceTransition(graphicForLoad, direction);
        interfaceToLoad = screen;
        interfaceToDestroy = _interfaceToDestroy;
        continueTransition = autotransition;
        loadingAnimation.onPositiveTransitionDone += BeginLoadingInterfaceProcess;
    }

    public void LoadNewInterface(ScreenNames screen, GameObject _interfaceToDestroy, bool autotransition, LoadingDirection direction, string graphicForLoad)
    {
        Debug.Log("1 LoadNewInterface" + screen);
        loadingAnimation.StartInterfaceTransition(graphicForLoad, direction);
        interfaceToLoad = screen;
        interfaceToDestroy = _interfaceToDestroy;
        continueTransition = autotransition;
        loadingAnimation.onPositiveTransitionDone += BeginLoadingInterfaceProcess;
    }

    public void LoadNewScene(SceneNames scene, bool autoTransition = true,
        LoadingDirection direction = LoadingDirection.Default, string graphicForLoad = "LoadingPrefab")
    {
        isLoading = true;
        // Blocks input on the UI canvas while the scene changes.
        GameManager.Instance.GetCanvas().GetComponent<CanvasGroup>().interactable = false;
        // currentInterface may be null or destroyed; any exception from Disable is swallowed so
        // that loading continues.
        try
        {
            currentInterface.Disable();
        }
        catch { }
        savedProperties = GameManager.Instance.GetGameStatus().savedProperties;
        if (scene != SceneNames.Game)
        {
            if (scene == SceneNames.Shop)
            {
                print("AICI!!!!!!!!!!");
                // Records the scene being left, before currentScene is overwritten just below.
                ShopController.lastScreen = currentScene;
                print(ShopController.lastScreen);
            }
            this.currentScene = scene;
            levelToLoad = scene.ToString();
        }
        else
        {
            int level = savedProperties.currentLevel;
            // Example: if currentLevel is 12 and totalLevels is 10, currentLevel and levelsDone
            // both become 10 and Level_10 is loaded.
            if (level > gameStatus.totalLevels)
            {
                level = savedProperties.currentLevel =savedProperties.levelsDone= gameStatus.totalLevels;
            }
            loadTheGame = true;
            levelToLoad = "Level_" + level;
            // Each game start costs one energy unless infinite repairs were bought.
            if (!savedProperties.hasBoughtRepairsInfinite)
                energyManager.UpdateEnergy(-1);
        }
     
        loadingAnimation.StartInterfaceTransition(graphicForLoad, direction);
        continueTransition = autoTransition;
        loadingAnimation.onPositiveTransitionDone += BeginLoadingLevelProcess;
    }
   
    public void LoadInterfaceInNewScene(SceneNames scene, ScreenNames screen, bool autotransition,
        LoadingDirection direction, string graphicForLoad)
    {
        loadingAnimation.StartInterfaceTransition(graphicForLoad, direction);
        print("nvivneinie " + scene);
        this.currentScene = scene;
        Debug.Log(levelToLoad);
        levelToLoad = scene.ToString();
        interfaceToLoad = screen;
        continueTransition = autotransition;
        // Makes ContinueLevelTransition open interfaceToLoad in the new scene instead of only
        // finishing the animation.
        loadInterface = true;
        loadingAnimation.onPositiveTransitionDone += BeginLoadingLevelProcess;
    }
    
    public void LoadPopup(PopupNames popUp, GameObject lastInterface = null)
    {
        // Defaults to the tracked current interface, which must carry an Interactable component.
        if (lastInterface == null)
            lastInterface = currentInterface.gameObject;
        lastInterface.GetComponent<Interactable>().Disable();
        // The prefab path is Popups/ followed by the enum name, and the instance takes that name.
        GameObject p = Instantiate(Resources.Load("Popups/" + popUp)) as GameObject;
        p.name = popUp.ToString();
        Transform canvasTransform = GameManager.Instance.GetCanvas().transform;
        p.GetComponent<GenericPopup>().SetLastInterf(lastInterface);
        p.transform.SetParent(canvasTransform);
    }

    /// <summary>
    /// Hides lastInterface in every case. The popup is instantiated only when load is true, and it
    /// is not parented to the canvas.
    /// </summary>
    public void LoadPopupWithoutCanvas(PopupNames popUp, GameObject lastInterface, bool load)
    {
        lastInterface.GetComponent<Interactable>().Disable();
        lastInterface.SetActive(false);
        if (load)
        {
            GameObject p = Instantiate(Resources.Load("Popups/" + popUp)) as GameObject;
            p.GetComponent<GenericPopupWithoutCanvas>().SetLastInterf(lastInterface);
        }
    }
    #endregion

    #region private functions
      
    #region interface loading staff

    void BeginLoadingInterfaceProcess()
    {
        loadingAnimation.onPositiveTransitionDone -= BeginLoadingInterfaceProcess;
        // The old screen is destroyed before the new one is created, while the animation covers
        // the view.
        Destroy(interfaceToDestroy);
        currentLoadingInterface = Instantiate(Resources.Load("Screens/" + interfaceToLoad)) as GameObject;
        currentLoadingInterface.name = interfaceToLoad.ToString();
        if (continueTransition)
        {
            ContinueInterfaceTransition();
        }
        else
        {
            this.TriggerMiddleTransitionReachedEvent();
        }
    }

    void ContinueInterfaceTransition()
    {
        loadingAnimation.ContinueInterfaceTransition();
        loadingAnimation.onNegativeTransitionDone += LoadingInterfaceComplete;
    }

    private void LoadingInterfaceComplete()
    {
        isLoading = false;
        loadingAnimation.onNegativeTransitionDone -= LoadingInterfaceComplete;
        Resources.UnloadUnusedAssets();
        Debug.Log("-----------------------------------------------------------------");
        this.TriggerInterfaceWasLoadedEvent(interfaceToLoad);
    }
    #endregion

    #region level loading staff

    void BeginLoadingLevelProcess()
    {
        // Restores normal time speed before the new scene loads.
        Time.timeScale = 1f;
        GeneralFunctions.StartLoadingIndicator();

        // Loads by scene name; control resumes in OnLevelWasLoaded once Unity finishes the load.
        Application.LoadLevel(levelToLoad);
        loadingAnimation.onPositiveTransitionDone -= BeginLoadingLevelProcess;
    }
    private void OnLevelWasLoaded(int iLevel)
    {
        isLoading = false;
        GeneralFunctions.StopLoadingIndicator();
        // GameManager reinitializes for the new scene before the transition goes on.
        GameManager.Instance.ReinitializeEveryScene();
        if (continueTransition)
        {
            ContinueLevelTransition();
        }
        else
        {
            TriggerMiddleTransitionReachedEvent();
        }
    }
    /// <summary>
    /// Public so that a caller can finish a scene load that stopped at the midpoint.
    /// </summary>
    public void ContinueLevelTransition()
    {
        if (loadInterface)
        {
            // Cleared first so that later scene loads don't open a screen.
            loadInterface = false;
            // Opens the pending screen in the new scene, which finishes through
            // LoadingInterfaceComplete.
            BeginLoadingInterfaceProcess();
        }
        else
        {
            loadingAnimation.ContinueInterfaceTransition();
            loadingAnimation.onNegativeTransitionDone += LoadingLevelComplete;
        }
    }

    void LoadingLevelComplete()
    {
        isLoading = false;
        loadingAnimation.onNegativeTransitionDone -= LoadingLevelComplete;
        Resources.UnloadUnusedAssets();
        // Passes interfaceToLoad from the last screen request, because scene loads don't set it.
        TriggerInterfaceWasLoadedEvent(interfaceToLoad);
    }
    #endregion

    #endregion
}
