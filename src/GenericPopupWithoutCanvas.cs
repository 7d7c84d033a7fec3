using UnityEngine;
using System.Collections;

/// <summary>
/// Base for popups that wait for the game's managers, then route button clicks to
/// PerformClickActions.
/// </summary>
public abstract class GenericPopupWithoutCanvas : MonoBehaviour
{
    private IInput inputManager;
    protected ILoader loader;
    protected GameStatus gameStatus;
    protected SavedProperties savedProperties;
    protected IMultilanguage textManager;
    private GameObject lastInterface;
    protected float postionOfMove;
    protected float timeForTween = 0.4f;
    // Use this for initialization
    public virtual void Start()
    {
        StartCoroutine(Initialize());
    }

    /// <summary>
    ///Get main manager, which required in every popups
    /// </summary>
    IEnumerator Initialize()
    {

        gameStatus = GameManager.Instance.GetGameStatus();
        savedProperties = gameStatus != null ? gameStatus.savedProperties : null;
        textManager = GameManager.Instance.GetTextmanager();
        // Each loop waits one frame per try, so the popup starts only once status, saved settings
        // and text manager exist.
        while (gameStatus == null)
        {
            gameStatus = GameManager.Instance.GetGameStatus();
            yield return null;
        }
        while (savedProperties == null)
        {
            savedProperties = gameStatus.savedProperties;
            yield return null;
        }
        while (textManager == null)
        {
            textManager = GameManager.Instance.GetTextmanager();
            yield return null;
        }
        // Input and loader are not waited on; inputManager must be non-null before SetCamera and
        // EnablePopup.
        inputManager = GameManager.Instance.GetInputManager();
        loader = GameManager.Instance.GetAssetLoader();
        inputManager.SetCamera(transform.FindChild("PerspectiveCamera").camera);
        EnablePopup();
    }
    /// <summary>
    /// Getting from parent last opened popup
    /// </summary>
    public void SetLastInterf(GameObject _parent)
    {
        lastInterface = _parent;
    }

    /// <summary>
    /// When  object on scene and just enabled
    /// </summary>
    void Enable()
    {
        EnablePopup();         
    }

    /// <summary>
    /// Initialize popups on scene
    /// </summary>
    public virtual void EnablePopup()
    {        
        // Each call adds one more handler, so pair it with DisablePopup or clicks are handled
        // twice.
        inputManager.onButtonDown += PerformClickActions;       
    }

    /// <summary>
    /// Disabling object
    /// </summary>
    void Disable()
    {
        DisablePopup();
    }

    /// <summary>
    /// Disabling popup
    /// </summary>
    public virtual void DisablePopup()
    {
        inputManager.onButtonDown -= PerformClickActions;
    }

    /// <summary>
    /// Destroing
    /// </summary>
    void OnDestroy()
    {
        // inputManager stays null if Initialize never reached it, so skip unsubscribing then.
        if (inputManager != null) 
        {
            DisablePopup();
        }
    }

    /// <summary>
    /// Performing actions with all buttons
    /// </summary>
    public virtual void PerformClickActions(GameObject button)
    {
     print(button.name);
    }

    /// <summary>
    /// Go back to previous popup
    /// </summary>
    public virtual void ClosePopup()
    {
    }
}
