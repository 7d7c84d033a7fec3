using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The shop scene's free rewards for following, liking and tweeting. ShopController finds it on its
/// own GameObject. Follow and like are paid once (SavedProperties keeps the flags); tweeting has no
/// flag, so it is paid every time.
/// </summary>
public class OtherFreeStuff : MonoBehaviour {
    /// <summary>
    /// The label ShopController hands to FacebookPost for the hours left before the next share.
    /// </summary>
    public Text waitingTime;

    public void FollowUs()
    {
        Application.OpenURL(GameManager.aplicationTwitterPage);

        SavedProperties savedProperties = GameManager.Instance.GetGameStatus().savedProperties;
        if (!savedProperties.followed)
        {
            // The flag is set first: FreeActionReward saves it and greys the button out.
            savedProperties.followed = true;
            ShopController.FreeActionReward(ShopController.FreeStuff.follow);
        }
    }

    public void LikeUs()
    {
        Application.OpenURL(GameManager.aplicationFacebookPage);

        SavedProperties savedProperties = GameManager.Instance.GetGameStatus().savedProperties;
        if (!savedProperties.liked)
        {
            savedProperties.liked = true;
            ShopController.FreeActionReward(ShopController.FreeStuff.like);
        }
    }

    public void TweetIt()
    {
        Application.OpenURL(GameManager.aplicationTweetURL);

        ShopController.FreeActionReward(ShopController.FreeStuff.tweet);
    }
}
