/*
 * Runs the shop screen: it fills the free-action buttons' texts, greys out like and follow once
 * done, and pays fixed coin rewards. A Facebook share goes through FacebookPost, whose success
 * callback reaches the static FreeActionReward. That method adds coins, saves, refreshes the
 * buttons and opens the confirmation popup. The static instance must be set, so the shop must have
 * started before any reward is paid.
 */
using UnityEngine.UI;
using UnityEngine;

public class ShopController : GenericInterfaceController {

    /// <summary>
    /// Order matters: the values index both freeRewards and the freeStuff buttons, so like is
    /// button 1 and follow is button 3.
    /// </summary>
    public enum FreeStuff {
        fbShare,
        like,
        tweet,
        follow,
        videoAd
    }
    /// <summary>
    /// Back returns to this screen, sliding bottom to top; it stays TitleScreen unless something
    /// assigns it.
    /// </summary>
    public static SceneNames lastScreen = SceneNames.TitleScreen;

    private InApps inApps;

    private OtherFreeStuff otherFreeStuff;

    public Free[] freeStuff;
    /// <summary>
    /// One reward per FreeStuff value, 300 coins each. Initialize reads it by button index, so
    /// there can be at most five buttons.
    /// </summary>
    private static int[] freeRewards = {300,300,300,300,300};

    public Text restore;

    public Text ads;

    public static ShopController instance;

    public override void Start()
    {
        base.Start();
        Initialize();

        inApps = gameObject.GetComponent<InApps>();
        if (!inApps) {
            Debug.LogError("inapps");
        }

        otherFreeStuff = gameObject.GetComponent<OtherFreeStuff>();

        RefreshFreeButtons();
        
        instance = this;

        restore.text = textManager.GetText("restore");
        ads.text = textManager.GetText("removeAds");
    }

    private void Initialize() {
        //Initialize free actions
        for (int i = 0; i < freeStuff.Length; i++)
        {
            string newText = textManager.GetText("reward");
            newText = newText.Replace("%X%", freeRewards[i].ToString());
            freeStuff[i].coins.text = newText;
            // Label keys run from freeAction1 upward, one past the button index.
            freeStuff[i].label.text = textManager.GetText("freeAction" + (i + 1));
        }

        if (savedProperties.liked) {
            freeStuff[1].GetComponent<Button>().interactable = false;
            freeStuff[1].GetComponent<Button>().image.color = Color.gray;
        }

        if(savedProperties.followed)
        {
            // Inside this branch followed is true, so the button is always disabled.
            freeStuff[3].GetComponent<Button>().interactable = !savedProperties.followed;
            freeStuff[3].GetComponent<Button>().image.color = Color.gray;
        }
    }

    private void EnableButtons(GameObject go) {
        base.EnableButtons();
    }

    public override void PerformClickActions(GameObject button) {
        if (button.name == AllButtons.Back_Banner.ToString()|| button.name == "ScriptsHolder")
        {
            LoadNewScene(lastScreen, true, LoadingDirection.BottomToTop);
        }
    }

    private void DoFreeAction(int currentFreeAction) {
		if (currentFreeAction == (int)FreeStuff.fbShare)
        {
            // Points FacebookPost at this screen's wait label before posting.
            FacebookPost.waitingTime = otherFreeStuff.waitingTime;
            FacebookPost.PostIt();
		}
        else if(currentFreeAction == (int)FreeStuff.follow) {
            otherFreeStuff.FollowUs();
        }
        else if (currentFreeAction == (int)FreeStuff.like) {
            otherFreeStuff.LikeUs();
        }
        else if (currentFreeAction == (int)FreeStuff.tweet) {
            otherFreeStuff.TweetIt();
        }
        else if (currentFreeAction == (int)FreeStuff.videoAd)
        {
            Debug.Log("video ad");
        }
		else {
			Debug.Log("something else!!!!!!!!!!!!!" + currentFreeAction);
		}
    }

    public static void UserHasShared()
    {
        Debug.Log("complete");

        FreeActionReward(FreeStuff.fbShare);
    }

    public static void FreeActionReward(FreeStuff action)
    {
        GameStatus gameStatus = GameManager.Instance.GetGameStatus();
        // The coins are saved right away, before the buttons refresh or the popup opens.
        gameStatus.savedProperties.coins += freeRewards[(int) action];
        gameStatus.SaveGameStatus();

        instance.RefreshFreeButtons();

        // The popup reads this static string when it starts, so it is set before LoadPopup.
        BuyConfirmationPopup.prize = freeRewards[(int)action].ToString();
        GameManager.Instance.GetAssetLoader().LoadPopup(PopupNames.BuyConfirmationPopup, instance.gameObject);
    }

    private void RefreshFreeButtons()
    {
        // Only disables the buttons; the grey colour is set in Initialize.
        if (savedProperties.followed)
        {
            freeStuff[3].GetComponent<Button>().interactable = false;
        }

        if (savedProperties.liked)
        {
            freeStuff[1].GetComponent<Button>().interactable = false;
        }
    }
}
