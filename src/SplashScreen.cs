/*
 * Waits for the splash animator to reach its Done state, then requests one scene load: the title
 * screen if the player has bought something or preloader ads are off, and the preloader otherwise.
 */
using UnityEngine;


public class SplashScreen : GenericInterfaceController
{
	Animator counterAnimator;

	bool isCounting;

	void Awake()
	{

	}

	public override void Start()
	{
		base.Start();

		isCounting = true;

		counterAnimator = transform.GetComponent<Animator>();
	}

	void Update()
	{
		if(isCounting)
		{
			if(counterAnimator.GetCurrentAnimatorStateInfo(0).IsName("Base Layer.Done"))
			{
				// Cleared first so the scene load is requested only once.
				isCounting = false;

				if(GameManager.Instance.GetGameStatus().savedProperties.hasBoughtSomething || GameManager.noPreloaderAds)
				{
					GameManager.Instance.GetAssetLoader().LoadNewScene(SceneNames.TitleScreen, true, LoadingDirection.TopToBottom, LoadingGraphics.LoadingPrefab.ToString());
				}
				else
				{
					loader.LoadNewScene(SceneNames.Preloader, true, LoadingDirection.Default, LoadingGraphics.LoadingPrefab.ToString());
				}
			}
		}
	}
}
