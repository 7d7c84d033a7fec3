/*
 * Base for popups that slide in from above the canvas. Start plays an opening sound chosen by the
 * garage flags and runs a coroutine. The coroutine gathers managers, sizes the popup to the canvas
 * and tweens it into view, or tweens only its inner panel behind a fading vignette. ClosePopup
 * plays the matching sound, clears a flag and tweens the popup back up. DestroyPopup then destroys
 * it and passes lastInterface to the loader's closed event. While enabled, button presses reach
 * PerformClickActions.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;
using UnityEngine.UI;

public abstract class GenericPopup : Interactable
{
	/// <summary>
	/// managers
	/// </summary>
	protected ILoader loader;
	protected GameStatus gameStatus;
  	protected SavedProperties savedProperties;
	protected IMultilanguage textManager;
	protected GameObject lastInterface;
	/// <summary>
	/// Duration in seconds of both the slide tweens and the vignette fades.
	/// </summary>
	protected float timeForTween = 0.4f;

	private IInput inputManager;
	private ITweenAnimation tween;
	
	protected RectTransform rectTransform;
	private RectTransform canvas;

	/// <summary>
	/// Canvas height, captured in Initialize. ClosePopup slides to this y, matching the off-screen
	/// position used on opening.
	/// </summary>
	protected float postionOfMove;
	/// <summary>
	/// When true, ClosePopup starts no tween, so DestroyPopup is not reached through it.
	/// </summary>
	protected bool isAnimationOnClose;

    public virtual void Start()
    {
        // The no-money flag takes precedence over the upgrade flag when both are set.
        if (GarageController.noMoneyShow)
        {
            GameManager.Instance.GetSoundManager().AddFxSound(GameManager.mainSoundHolder, "interfata/PopupNoMoneySound", false);
        }
        else if (GarageController.upgradePopupShow)
        {
            GameManager.Instance.GetSoundManager().AddFxSound(GameManager.mainSoundHolder, "interfata/PopupAppearUpgrades", false);
        }
        else
        {
            GameManager.Instance.GetSoundManager().AddFxSound(GameManager.mainSoundHolder, "interfata/PopupAppear", false);
        }
        StartCoroutine(Initialize());
    }
	
	IEnumerator Initialize()
	{
		tween = GameManager.Instance.GetTweenAnimationManager();
		gameStatus = GameManager.Instance.GetGameStatus();
    savedProperties = gameStatus != null ? gameStatus.savedProperties : null;
		textManager = GameManager.Instance.GetTextmanager();

		isAnimationOnClose = false;

		rectTransform = transform as RectTransform;
		// The canvas is read at once, outside the waiting loops, so it must already exist when the
		// popup starts.
		canvas = GameManager.Instance.GetCanvas().transform as RectTransform;
		rectTransform.localScale = new Vector3(1, 1, 1);

		// Each of these loops yields once even after its value is found, so a manager that was
		// missing at first costs one extra frame.
		while (gameStatus == null)
		{
			gameStatus = GameManager.Instance.GetGameStatus();
      yield return null;
		}
		while(savedProperties == null)
		{
			savedProperties = gameStatus.savedProperties;
			yield return null;
		}
		while (textManager == null)
		{
			textManager = GameManager.Instance.GetTextmanager();
      yield return null;
		}

		postionOfMove = canvas.rect.height;
		SetPositionOfPopup();
		// Makes the popup rect exactly the canvas size, keeping its pivot where it was.
		SetSize(new Vector2(canvas.rect.width, canvas.rect.height));
		//move popup
		if (transform.FindChild("Vignette"))
		{
			GameObject vignette = transform.FindChild("Vignette").gameObject;
			vignette.GetComponent<Image>().canvasRenderer.SetAlpha(0f);
			vignette.GetComponent<Image>().CrossFadeAlpha(1f, timeForTween, true);

			GetComponent<Image>().canvasRenderer.SetAlpha(0f);
			GetComponent<Image>().CrossFadeAlpha(1f, timeForTween, true);

			rectTransform.localPosition = new Vector3(0,0,0);
			GameObject innerPannel = transform.GetChild(1).gameObject;
			innerPannel.GetComponent<RectTransform>().localPosition = new Vector3(0,canvas.rect.height,0);
			tween.MakeTween(MoveTween.MoveTo, innerPannel, 0f, 0f, 0f, timeForTween, iTween.EaseType.easeOutCubic, true, "EnablePopup", gameObject, 0f, string.Empty, true);
		}
		else
		{
			tween.MakeTween(MoveTween.MoveTo, gameObject, 0f, 0f, 0f, timeForTween, iTween.EaseType.easeOutCubic, true, "EnablePopup", gameObject, 0f, string.Empty, true);
		}
        
		// These are assigned only after the tween has started, so EnablePopup, DisablePopup and
		// DestroyPopup depend on this coroutine having finished.
		inputManager = GameManager.Instance.GetInputManager();
		loader = GameManager.Instance.GetAssetLoader();
		inputManager.SetCamera(CameraManager.loadingCanvas);

	}

	/// <summary>
	/// Moves the offsets apart by the size difference, split at the pivot. For example, with pivot
	/// x 0.5 and width going from 800 to 1000, offsetMin.x drops by 100 and offsetMax.x rises by
	/// 100.
	/// </summary>
	private void SetSize(Vector2 newSize)
	{
		Vector2 oldSize = rectTransform.rect.size;
		Vector2 deltaSize = newSize - oldSize;
		rectTransform.offsetMin = rectTransform.offsetMin - new Vector2(deltaSize.x * rectTransform.pivot.x, deltaSize.y * rectTransform.pivot.y);
		rectTransform.offsetMax = rectTransform.offsetMax + new Vector2(deltaSize.x * (1f - rectTransform.pivot.x), deltaSize.y * (1f - rectTransform.pivot.y));
	}

	//Called from child popup if animations are'nt used
	//Sets position of the popup off the screen
	public virtual void SetPositionOfPopup()
	{
		rectTransform.localPosition = new Vector3(0, canvas.rect.height, 0);
	}

	private void UpdatePivot(Vector2 newPos)
	{
		rectTransform.pivot = newPos;
	}

	/// <summary>
	/// DestroyPopup passes the stored object to the loader's closed event, so it decides which
	/// interface regains input.
	/// </summary>
	public void SetLastInterf(GameObject _parent)
	{
		lastInterface = _parent;
	}

	public override void Enable()
	{
		EnablePopup();
	}

	/// <summary>
	/// Each call adds a subscription, so calls must stay paired with DisablePopup.
	/// </summary>
	public virtual void EnablePopup()
	{
	  	inputManager.onButtonDown += PerformClickActions;
	    transform.GetComponent<CanvasGroup>().interactable = true;
	}

	public override void Disable()
	{
        DisablePopup();
	}

	public virtual void DisablePopup()
	{
        inputManager.onButtonDown -= PerformClickActions;
		transform.GetComponent<CanvasGroup>().interactable = false;
	}

	public virtual void OnDestroy()
	{
		// A popup destroyed before Initialize reached the input manager has nothing to unsubscribe.
		if (inputManager != null)
			DisablePopup();
	}

	public virtual void PerformClickActions(UnityEngine.GameObject button)
	{
		Debug.Log(button.name);
	}

	public virtual void ClosePopup()
	{
        // The upgrade sound plays only when the upgrade flag is set and the no-money flag is not.
        // Otherwise the generic sound plays and only noMoneyShow is cleared, so with both flags
        // set upgradePopupShow stays true.
        if (GarageController.upgradePopupShow && !GarageController.noMoneyShow)
        {
            GameManager.Instance.GetSoundManager().AddFxSound(GameManager.mainSoundHolder, "interfata/PopupDisappearUpgrades", false);
            GarageController.upgradePopupShow = false;
        }
        else 
        {
            GameManager.Instance.GetSoundManager().AddFxSound(GameManager.mainSoundHolder, "interfata/PopupDisappear", false);
            GarageController.noMoneyShow = false;
        }

       // The closing fades pass false and therefore follow time scale, unlike the opening fades.
       if (!isAnimationOnClose)
		{
			if (transform.FindChild("Vignette"))
			{
				GameObject vignette = transform.FindChild("Vignette").gameObject;
				vignette.GetComponent<Image>().CrossFadeAlpha(0f, timeForTween, false);
				GetComponent<Image>().CrossFadeAlpha(0f, timeForTween, false);
				GameObject innerPannel = transform.GetChild(1).gameObject;
				tween.MakeTween(MoveTween.MoveTo, innerPannel, 0f, postionOfMove, 0f, timeForTween, iTween.EaseType.easeInCubic, true, "DestroyPopup", gameObject, 0f, string.Empty, true);
			}
			else
			{
				tween.MakeTween(MoveTween.MoveTo, rectTransform.gameObject, 0f, postionOfMove, 0f, timeForTween, iTween.EaseType.easeInCubic, true, "DestroyPopup", gameObject, 0f, string.Empty, true);
			}
		}
	}

	/// <summary>
	/// Destroy takes effect at the end of the frame, so the closed event raised next still comes
	/// from a live object.
	/// </summary>
	public virtual void DestroyPopup()
	{
		Destroy(gameObject);
		loader.TriggerPopupWasClosedEvent(lastInterface);
	}
}
