/*
 * Gates a Facebook share of the store link behind a 12 hour cooldown kept in PlayerPrefs. Start
 * initializes the SDK and finds the wait label. PostIt compares the stored share time, then either
 * shares or shows how many hours remain. A completed share stores the new time and pays the reward
 * through ShopController.
 */
using UnityEngine;
using UnityEngine.UI;
using Facebook.Unity;

public class FacebookPost : MonoBehaviour {
    private static bool fbInit = false;

    /// <summary>
    /// Public and static so ShopController can point it at its own label before calling PostIt.
    /// </summary>
    public static Text waitingTime;

    void Start()
    {
        waitingTime = transform.FindChild("Waiting Time").GetComponent<Text>();
        FB.Init(OnInitComplete, OnHideUnity);
    }

    public static void PostIt()
    {
        int timeDifference = GetTimeDifference("facebookShareGunRider");

        DebugMessages.Write(timeDifference);

		if (timeDifference > 12) {
            // If the SDK has not finished initializing, the call does nothing.
            if (fbInit)
            {
                Post();
            }
		} else {
            string time = GameManager.Instance.GetTextmanager().GetText("tryLaterFacebook");
            // Example: a share five hours ago gives 5, so the message shows 7.
            time = time.Replace("%X%", (12 - timeDifference).ToString());
            
            waitingTime.text = time;
            waitingTime.gameObject.SetActive(true);
		}
    }
    static void Post()
    {
        Handheld.StopActivityIndicator();
        FB.ShareLink(new System.Uri(GameManager.aplicationMarketURL), callback: OnShared);
    }

    /// <summary>
    /// A completed share starts the 12 hour wait and pays the reward.
    /// </summary>
    private static void OnShared(IShareResult result)
    {
        if (result.Cancelled || !string.IsNullOrEmpty(result.Error))
            return;
        PlayerPrefs.SetString("facebookShareGunRider", System.DateTime.Now.ToBinary().ToString());
        ShopController.UserHasShared();
    }

    private static void OnInitComplete()
    {
        fbInit = true;
    }

    private static void OnHideUnity(bool isGameShown)
    {
    }

	public static int GetTimeDifference(string currentAction)
	{
		string oldTimeString = PlayerPrefs.GetString(currentAction);

		Debug.Log(oldTimeString);

		Debug.Log(oldTimeString == string.Empty);
		Debug.Log(oldTimeString == null);
		
		// PlayerPrefs returns an empty string for a missing key, so a first share counts as past
		// the cooldown.
		if (oldTimeString == string.Empty){
			return 13;
		}
		
		System.DateTime currentTime;
		currentTime = System.DateTime.Now;

		System.DateTime oldTime = System.DateTime.FromBinary(System.Convert.ToInt64(oldTimeString));

		System.TimeSpan difference = currentTime.Subtract(oldTime);
		// 13 stands for any wait longer than 12 hours. Hours alone would wrap back to 0 after a
		// full day.
		if (difference.Days > 0) {
			return 13;
		}
		if (difference.Hours > 12) {
			return 13;
		}
		return difference.Hours;
	}
}
