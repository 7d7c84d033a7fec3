/*
 * Runs a two-stage loading screen. LoadPrefab spawns a graphic from Resources on the loading
 * canvas, places it off-screen on the side the direction names, and tweens it in, after which
 * onPositiveTransitionDone is raised. ContinueInterfaceTransition later tweens it out the far
 * side, raises onNegativeTransitionDone and destroys it. Both stages share the direction, tween
 * manager, prefab and half-canvas sizes stored by LoadPrefab, so LoadPrefab must run before
 * ContinueInterfaceTransition.
 */
using UnityEngine;


using UnityEngine.UI;

public class LoadingAnimationManager : MonoBehaviour, ILoadingAnimation {

	#region events;

	public event PositiveTransitionDone onPositiveTransitionDone;

	public event NegativeTransitionDone onNegativeTransitionDone;

	public void TriggerPositiveTransitionDoneEvent () {

		if (onPositiveTransitionDone != null) {
			onPositiveTransitionDone ();
		}
	}

	public void TriggerNegativeTransitionDoneEvent () {

		if (onNegativeTransitionDone != null) {
			onNegativeTransitionDone ();
		}
	}

	#endregion

	#region ILoadingAnimation Implementation

	private ITweenAnimation tween;

	private GameObject loadingPrefab;
	
	private LoadingDirection dir;
	
	private float timeForTween = .4f;
	
	private float textureDimensionX;

	private float textureDimensionY;
	
	private iTween.EaseType easeAppearing = iTween.EaseType.easeOutCubic;
	
	private iTween.EaseType easeDisappearing = iTween.EaseType.easeInCubic;
	
	public void LoadPrefab (string graphicForLoad, LoadingDirection direction)
	{  
		// Default falls back to the game-wide default direction.
		if (direction == LoadingDirection.Default)
			dir = GameManager.Instance.defaultDirection;
		else
			dir = direction; 

		tween = GameManager.Instance.GetTweenAnimationManager ();

		loadingPrefab = Instantiate (Resources.Load ("Loading/" + graphicForLoad)) as GameObject;

		RectTransform _transform = loadingPrefab.GetComponent<RectTransform> ();

		Sprite textureImg = Resources.Load<Sprite> ("LoadingImage/LoadingImage1");

		loadingPrefab.GetComponent<Image> ().sprite = textureImg;

		Rect canvasSize = GameManager.Instance.GetCanvas ().pixelRect;

		_transform.SetParent (CameraManager.loadingCanvas.transform, false);

		// This placement above the canvas is kept only if the direction matches none of the cases
		// below.
		_transform.localPosition = new Vector3 (0f, canvasSize.height * 1.5f, 0f);

		// These are half the canvas pixel size; for example, a 1920x1080 canvas gives 960 and 540,
		// so BottomToTop starts the graphic at (0, -1080).
		textureDimensionX = canvasSize.width / 2;

		textureDimensionY = canvasSize.height / 2;

		// The in-game intro sound plays while loadTheGame is set; GetFinalPositionTween clears the
		// flag, so later loads get the normal intro.
		if (AssetsLoaderManager.loadTheGame) {
			
			GameManager.Instance.GetSoundManager ().AddFxSound (GameManager.mainSoundHolder, "interfata/LoadingIntroInGame", false);

		} else {

			GameManager.Instance.GetSoundManager ().AddFxSound (GameManager.mainSoundHolder, "interfata/LoadingIntro", false);
		}

		switch (dir) {

		case LoadingDirection.BottomToTop: 

			_transform.localPosition = new Vector3 (0, -textureDimensionY * 2, 0);

			break;
			
		case LoadingDirection.TopToBottom:   
			
			_transform.localPosition = new Vector3 (0, textureDimensionY * 2, 0);
			
			break;
			
		case LoadingDirection.LeftToRight:   
			
			_transform.localPosition = new Vector3 (-textureDimensionX * 2, 0, 0);
			
			break; 
			
		case LoadingDirection.RightToLeft:   
			
			_transform.localPosition = new Vector3 (textureDimensionX * 2, 0, 0);
			
			break; 

		}
		
		// Moves the graphic to (textureDimensionX, textureDimensionY). MakePositiveTransition is
		// referenced only here, handed to the tween together with this gameObject.
		tween.MakeTween (MoveTween.MoveTo, loadingPrefab, textureDimensionX, textureDimensionY, 0, timeForTween, easeAppearing, 
		                 false, "MakePositiveTransition", gameObject, 0, string.Empty, true);

	}

	public void StartInterfaceTransition (string graphicForLoad,LoadingDirection direction) {

		LoadPrefab (graphicForLoad, direction);
	}

	void GetFinalPositionTween () {

		// Returns without sound or tween when the graphic is missing or already destroyed.
		if (!loadingPrefab)
			return;

		AssetsLoaderManager.loadTheGame = false;

		GameManager.Instance.GetSoundManager ().AddFxSound (GameManager.mainSoundHolder, "interfata/LoadingOutro", false);

		// Exits on the far side from the entry. With halves of 960 and 540, BottomToTop ends at y
		// 1620, while RightToLeft ends at x -960, one half-width out rather than three. A
		// direction that matches no case starts no tween, so the graphic stays where it is.
		switch (dir) 
		{
			
		case LoadingDirection.BottomToTop:   
			tween.MakeTween (MoveTween.MoveTo, loadingPrefab, textureDimensionX, textureDimensionY * 3, 0, timeForTween, easeDisappearing, 
			                 false, "MakeNegativeTransition", gameObject, 0, string.Empty, false);
			
			break;
			
		case LoadingDirection.TopToBottom:   
			tween.MakeTween (MoveTween.MoveTo, loadingPrefab, textureDimensionX, -textureDimensionY, 0, timeForTween, easeDisappearing, 
			                 false, "MakeNegativeTransition", gameObject, 0, string.Empty, false);
			
			break;
			
		case LoadingDirection.LeftToRight:   
			tween.MakeTween (MoveTween.MoveTo, loadingPrefab, textureDimensionX * 3, textureDimensionY, 0, timeForTween, easeDisappearing, 
			                 false, "MakeNegativeTransition", gameObject, 0, string.Empty, false);
			
			break; 
			
		case LoadingDirection.RightToLeft:   
			tween.MakeTween (MoveTween.MoveTo, loadingPrefab, -textureDimensionX * 1, textureDimensionY, 0, timeForTween, easeDisappearing, 
			                 false, "MakeNegativeTransition", gameObject, 0, string.Empty, false);
			
			break; 
		}
	}


	public void ContinueInterfaceTransition () {

		// GetFinalPositionTween is called by name after 0.1 seconds rather than at once.
		Invoke ("GetFinalPositionTween", 0.1f);
	}


	void MakePositiveTransition () {

		TriggerPositiveTransitionDoneEvent ();
	}

	void MakeNegativeTransition () {

		// Listeners are told before the graphic is destroyed.
		TriggerNegativeTransitionDoneEvent ();

		Destroy (loadingPrefab); 
	}

	#endregion
}
