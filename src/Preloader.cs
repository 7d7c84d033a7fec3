using UnityEngine;

/// <summary>
/// Shows a full-screen ad and moves to the title screen when the ad closes.
/// </summary>
public class Preloader : GenericInterfaceController
{
    private AdvertisementManager ads;

    public override void Start()
    {
        base.Start();
        
        ads = GameObject.Find("AdvertisementManager").GetComponent<AdvertisementManager>();

        // The ad waits for the curtain to open on this scene: a title load started while it is
        // still sliding out would leave it on screen.
        loader.onInterfaceWasLoaded += ShowAd;
    }

    private void ShowAd(ScreenNames screen)
    {
        loader.onInterfaceWasLoaded -= ShowAd;
        ads.ShowFullScreenAd(AdsSettings.bannerPreloader, 10);
        ads.onFullScreenAdClosed += GoToNextScene;
    }

    private void GoToNextScene()
    {
        if (ads)
        {
            // Unsubscribes before loading, so a later close event cannot load the title screen
            // again.
            ads.onFullScreenAdClosed -= GoToNextScene;
        }

        GameManager.Instance.GetAssetLoader().LoadNewScene(SceneNames.TitleScreen, true);
    }
}
