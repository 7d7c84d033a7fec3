/*
 * Base for full-screen UI controllers. Start runs a coroutine that waits, frame by frame, until
 * the input manager, asset loader, game status, saved properties and text manager all exist. It
 * then hooks the loader's events and registers itself as the loader's current interface. Buttons
 * become active when the loader reports the interface loaded, or when a closed popup hands control
 * back to this object. While active, every input button press reaches PerformClickActions.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

#pragma warning disable 162

public abstract class GenericInterfaceController : Interactable
{
	/// <summary>
	/// managers
	/// </summary>
	protected ILoader loader;
	protected SavedProperties savedProperties;
	protected GameStatus gameStatus;
	protected IMultilanguage textManager;
  private IInput inputManager;

  /// <summary>
  /// Guards EnableButtons and DisableButtons, so repeated calls neither subscribe twice nor remove
  /// a handler that was never added.
  /// </summary>
  protected bool viewIsEnabled;//to know if this interfae has touch activity after initialize
  private bool allWasLoaded;


#region genericfunctions

  public virtual void Start()
  {
    StartCoroutine(InitializeGenericInterfaceController());
  }

	public virtual IEnumerator InitializeGenericInterfaceController()
	{
		//(Re)connect ourselves to the manager to get messages
    inputManager = GameManager.Instance.GetInputManager();
    loader = GameManager.Instance.GetAssetLoader();
		gameStatus = GameManager.Instance.GetGameStatus();
    savedProperties = gameStatus != null ? gameStatus.savedProperties : null;
		textManager = GameManager.Instance.GetTextmanager();

    // Each loop yields only while its value is still null, so a manager that already exists costs
    // no extra frame. savedProperties is read from gameStatus, which is why gameStatus is awaited
    // first.
    while(inputManager == null)
    {
      inputManager = GameManager.Instance.GetInputManager();

      if(inputManager == null)
        yield return null;
    }
    while(loader == null)
		{
			loader = GameManager.Instance.GetAssetLoader();

			if(loader == null)
				yield return null;
		}
    while(gameStatus == null)
    {
      gameStatus = GameManager.Instance.GetGameStatus();

      if(gameStatus == null)
        yield return null;
    }
    while(savedProperties == null)
    {
      savedProperties = gameStatus.savedProperties;

      if(savedProperties == null)
        yield return null;
    }
    while(textManager == null)
    {
      textManager = GameManager.Instance.GetTextmanager();

      if(textManager == null)
        yield return null;
    }

    loader.onInterfaceWasLoaded += AllWasLoaded;
    loader.onPopupWasClosed += EnableInterface;

		// Assigned last, so the loader sees this controller only once its managers and event
		// handlers are in place.
		AssetsLoaderManager.currentInterface = this;
	}

	public override void Enable()
	{
	  EnableInterface(this.gameObject);
	}

	/// <summary>
	/// Every subscribed controller receives the same closed-popup object. The controller it belongs
	/// to re-enables its own buttons, while the others forward to that object's
	/// Interactable.Enable, so that component must exist. The viewIsEnabled guard absorbs the
	/// repeated calls.
	/// </summary>
	void EnableInterface(GameObject lastInterface)
	{
		if(lastInterface == this.gameObject)
		{
			EnableButtons();
		}
		else
		{
			lastInterface.GetComponent<Interactable>().Enable();
		}
	}

	public void DisableInterface()
	{
		DisableButtons();
	}

	void AllWasLoaded(ScreenNames currentScreen)
	{
		// Removes itself first, so only the first load notification enables the buttons.
		loader.onInterfaceWasLoaded -= AllWasLoaded;
		EnableButtons();
	}

	public virtual void EnableButtons()
	{
    if(!viewIsEnabled)
    {
		  transform.GetComponent<CanvasGroup>().interactable = true;
		  inputManager.onButtonDown += PerformClickActions;
      viewIsEnabled = true;
    }
	}

	public override void Disable()
	{
		DisableButtons();
	}

	public virtual void DisableButtons()
	{
    if(viewIsEnabled)
    {
		  inputManager.onButtonDown -= PerformClickActions;
		  transform.GetComponent<CanvasGroup>().interactable = false;
      viewIsEnabled = false;
    }
	}

	public virtual void OnDestroy()
	{
		// A null loader means the coroutine stopped before its first lookups finished, so there is
		// nothing to undo. Removing C# event handlers that were never added has no effect.
		if(loader == null) return;

		loader.onInterfaceWasLoaded -= AllWasLoaded;
		loader.onPopupWasClosed -= EnableInterface;
		DisableInterface();
	}

	public virtual void PerformClickActions(UnityEngine.GameObject button)
	{
		Debug.Log(button.name);
	}

	public virtual void LoadNewInterface(ScreenNames screen, GameObject interfaceToDestroy, bool autotransition, LoadingDirection direction, string graphicForLoad)
	{
		loader.LoadNewInterface(screen, interfaceToDestroy, autotransition, direction, graphicForLoad);
	}
	
	public virtual void LoadNewScene(SceneNames scene, bool autotransition = true, LoadingDirection direction = LoadingDirection.Default, string graphicForLoad = "LoadingPrefab")
	{
		loader.LoadNewScene(scene, autotransition, direction, graphicForLoad);
	}

	public virtual void LoadInterfaceInNewScene(SceneNames scene, ScreenNames screen, bool autotransition, LoadingDirection direction, string graphicForLoad)
	{
		loader.LoadInterfaceInNewScene(scene, screen, autotransition, direction, graphicForLoad);
	}

  public virtual void LoadPopup(PopupNames popUp)
  {
	// Buttons stay off while the popup is open. They come back through EnableInterface when the
	// popup's closed event names this object.
	DisableButtons();
    loader.LoadPopup(popUp, this.gameObject);
  }

  #endregion

  /// <summary>
  /// Empty hook that subclasses may override.
  /// </summary>
  public virtual void Initialize(GameObject parent)
  {

  }
}
