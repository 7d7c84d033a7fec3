/*
 * Acts as a persistent singleton that, on its first Awake, builds and wires the game's services
 * (save files, optional cloud save, text, ads, logo, video, loader, tween, input, sound,
 * achievements, energy and game status), then runs a startup sequence. StartGameManager loads
 * saved data into GameStatus, either local or cloud with a local fallback, and starts the in-app
 * purchase plugin. The plugin's callbacks apply restored purchases to the saved properties and
 * rebuild productInfoList for menus. Completion handlers raise one-shot flags that Update
 * consumes, chaining the preloader ad, the developer logo and the intro video. Other code reaches
 * the services through the getters on Instance, most of which log a message and return null when
 * the service was never set.
 */
using System.Collections.Generic;
using UnityEngine;
using Boomlagoon.JSON;

public class GameManager : MonoBehaviour
{

    public const string aplicationMarketURL = "https://play.google.com/store/apps/details?id=com.qualelix.gunrider";
    public const string aplicationMarketIntent = "market://details?id=com.telnotix.ddr";

    public const string aplicationFacebookPage = "https://www.facebook.com/QUALELIX";
    public const string aplicationFacebookImagePost = "http://www.qualelix.example/public/mobile-games/gun-rider/images/icon.png";
    public const string aplicationTwitterPage = "https://mobile.twitter.com/qualelix";
    /// <summary>
    /// All parts are constants, so the percent-encoded tweet text and the market URL, appended as
    /// the url query value, are joined at compile time.
    /// </summary>
    public const string aplicationTweetURL = "https://twitter.com/intent/tweet?text=I%20just%20played%20%23GunRider%20and%20it%27s%20awesome.%20Check%20it%20out%3A%20" + "&url=" + aplicationMarketURL;


	/// <summary>
	/// Copied to DebugMessages.printToScreen in Instantiate; when true, a DebugMessages component
	/// is also added to this GameObject.
	/// </summary>
	public bool onScreenDebug;

    /// <summary>
    /// These inspector flags are passed to SetGameManagerProperties and decide which optional
    /// managers Instantiate creates; after that, StartGameManager and Update read the private use*
    /// copies instead.
    /// </summary>
    public bool cloudSave;
    public bool multilanguage;
    public bool ads;
    public bool showLogo;
    public bool showVideo;

    /// <summary>
    /// Polled in Update; when true it schedules WaitAndChangeToTitlesScreen 0.2 s later and clears
    /// itself, so each time it is set it fires once.
    /// </summary>
    public bool showTitleScreen;
    /// <summary>
    /// When true, LoadLocalData deletes all PlayerPrefs and loads default SavedProperties and
    /// SavedPropertiesSecond instead of the stored files.
    /// </summary>
    public bool cleanStart;

    //--Managers that will be used for game
    private ISave<SavedProperties>			saveManger = null;                      // the save manager
	/// <summary>
	/// Loaded together with the first save file in LoadLocalData, and both results are handed to
	/// GameStatus.LoadGameStatus.
	/// </summary>
	private ISave<SavedPropertiesSecond>	saveMangerSecond = null;		        // the save manager for the second file

	private ICloudSave<SavedProperties>		cloudSaveManager = null;				// the save manager for the google play service

	private IMultilanguage					textManager = null;                     // the text manager
	private IAds							advertisementManager = null;            // the advertisement manager
	private ILogo							logoManager = null;                     // the logo manager
	private IVideo 							videoManager = null;                    // the video manager
  	private ILoader                     	assetsLoader = null;                    // the loader manager
  	private ITweenAnimation             	tweenAnimationManager = null;           // the tween manager
 	private IInput                      	inputManager = null;                    // the input manager
    private ISound                      	soundManager = null;                    // the sound manager
    private IAchievements                   achievementManager = null;				// the achievements manager
    private GameStatus                      gameStatus = null;						// the game status

 	private Canvas                      	canvas;

	/// <summary>
	/// Set only through SetGameManagerProperties; StartGameManager uses them to check required
	/// managers and to choose startup steps.
	/// </summary>
	private bool                            useCloudSave = false;
	private bool                            useMultilanguage = false;
	private bool                            useAds = false;
	private bool                            useLogo = false;
	private bool                            useVideo = false;

	/// <summary>
	/// One-shot flags: completion handlers set them, or StartGameManager and Update set them
	/// directly when a step is switched off; Update resets each one and starts the next step.
	/// </summary>
	private bool                            adClosed = false;
	private bool                            logoClosed = false;
	private bool                            videoClosed = false;  



    /// <summary>
    /// Located in Instantiate as the child named MainSoundHolder; it is static so that other
    /// scripts can reach it without the instance.
    /// </summary>
    public static GameObject mainSoundHolder; //the container for the main sound

    private AudioClip                       menuSound; //the sound for menus
    private AudioClip                       inGameSound; //the sound while ingame
    public static bool						mainSoundOnScene; //if the main sound is already instantiated


    /// <summary>
    /// Assigned by the first Awake; any later GameManager destroys its own GameObject, so this
    /// reference stays on the one kept by DontDestroyOnLoad.
    /// </summary>
    public static GameManager Instance; //singleton 
    public static bool loginForAchievements; //said if we should login for achievements playmaker
    public static bool noPreloaderAds; //said if we should display preload ads


    private EnergyManager energyManager; //said the player energy recharge system manager
    /// <summary>
    /// Passed to GameOps.Init as the game version.
    /// </summary>
    string gameVersion = "1.0.8";

    /// <summary>
    /// Both are reset to false at the start of Instantiate, because static fields keep their values
    /// independently of any instance.
    /// </summary>
    public static bool videoRewardFetch;
    public static bool interstitialFetch;

    internal LoadingDirection defaultDirection = LoadingDirection.TopToBottom;

    /// <summary>
    /// The first instance claims the singleton and runs the whole setup; a duplicate is removed
    /// with DestroyImmediate, so its own Instantiate never runs.
    /// </summary>
    void Awake()//-------------------------------------------------------    
    {
        if (!Instance)
        {
            Instance = this;
            Instantiate();
        }
        else DestroyImmediate(this.gameObject);

    }


    /// <summary>
    /// This was used in a specific case when we could't fit the game at in a required resolution
    /// </summary>
    void ChangeResolution()//-------------------------------------------------------    
    {
        // Shrinks the screen by a factor of 1.5 in each dimension and applies it full screen only
        // if the new width is at least 800. For example, 1920x1080 becomes 1280x720 and is
        // applied; 1080x1920 becomes 720x1280 and is left unchanged, since 720 < 800. The int cast
        // truncates, so 1366/1.5 = 910.67 gives 910.
        float initialWidth = Screen.width;
        float initialHeight = Screen.height;
        float divider = 1.5f;

        int newWidth = (int)(initialWidth / divider);
        int newHeight = (int)(initialHeight / divider);

        if (newWidth >= 800)
        {
            Screen.SetResolution(newWidth, newHeight, true);
            DebugMessages.Write("new " + newWidth + "x" + newHeight + " " + divider);
        }

        DebugMessages.Write("ORIGINAL " + initialWidth + "x" + initialHeight);
    }

    private string configFile;
    private ReadFromServerConfigManager gameConfig;

    /// <summary>
    /// Handler for GameOps.onConfigLoad; it goes through GetGameConfig, which creates the config
    /// component if it is missing, so the JSON always has a reader.
    /// </summary>
    private void configLoaded(Boomlagoon.JSON.JSONObject config)
    {
        GetGameConfig().ReadConfigFileJSON(config);
    }		

    /// <summary>
    /// Set to false in Instantiate and to true in OnInitSucceed.
    /// </summary>
    public static bool inAppsInitialized;

    /// <summary>
    /// Runs when the purchase plugin started by InstantiateGamePlugins reports success; it requests
    /// details for every id in infoFromProducts, and the answer arrives at OnProductInfoSucceed or
    /// OnProductInfoFail.
    /// </summary>
    private void OnInitSucceed(string obj)
    {
        DebugMessages.Write("INIT SUCCESS");
        GameOpsExtras.InAppPurchase.GetProductsInfo(infoFromProducts, true); //INFO


        inAppsInitialized = true;
        print("INIT SUCCESS");
    }

    private void OnInitFail(string obj)
    {
        DebugMessages.Write("INIT FAIL");
    }


    /// <summary>
    /// Product ids that are sent with the info request; their order also sets the order of
    /// productInfoList. Money packs are recognised by "money" in the id and by the digit inside it.
    /// </summary>
    string[] infoFromProducts =
    { 
	        "drivedierepeat.moneypack1",
	        "drivedierepeat.moneypack2",
	        "drivedierepeat.moneypack3",
	        "drivedierepeat.moneypack4",

            "drivedierepeat.infinitedoublecoins",
            "drivedierepeat.infinitefourcoins",
            "drivedierepeat.infinitesixcoins",
            "drivedierepeat.infiniterepairs",
    };

    /// <summary>
    /// Static, and replaced with a new list on each product info success, so code holding an older
    /// reference keeps the old contents; read the field again after a refresh.
    /// </summary>
    public static List<ProductInfo> productInfoList = new List<ProductInfo>(); //list para menu

    /// <summary>
    /// One priced product for menus; price holds the store's numeric price as a string and curency
    /// holds the separate currency code.
    /// </summary>
    public class ProductInfo
    {
        public string id;
        public string price;
        public string curency;
    }

    /// <summary>
    /// Queue of money-pack ids waiting to be consumed: the head is consumed first, and
    /// OnConsumeSucceed removes it and consumes the next.
    /// </summary>
    List<string> prodId = new List<string>();

    //notif
    private int id = 1;
    private string title = "Drive Die Repeat";
    private string body = "Your car is repaired! Go! Go! Go!";

    /// <summary>
    /// Parses the plugin reply, which holds two sections. For each entry under "purchases" it
    /// grants that product's effect and saves, then starts consuming the queued money packs.
    /// Afterwards it rebuilds productInfoList from "details". A null parse skips both sections, but
    /// the game is still saved and the list is still cleared.
    /// </summary>
    private void OnProductInfoSucceed(string obj)
    {
        JSONObject productObject = JSONObject.Parse(obj);

        if (productObject != null)
        {
            if (productObject["purchases"] != null)
            {
                JSONArray jsonArray = productObject["purchases"].Array;
                JSONObject tempProdObj;

                string tempProdId;

                string receipt = string.Empty;

                //String Receipt
                for (int i = 0; i < jsonArray.Length; i++)
                {
                    tempProdObj = jsonArray[i].Obj;
                    tempProdId = tempProdObj["productId"].Str;

                    // For GooglePlay entries the signed data is read from the nested receipt
                    // object; it is overwritten by each later entry.
                    if (tempProdObj["receiptType"].Str == "GooglePlay")
                    {
                        JSONObject receiptObj = tempProdObj["receipt"].Obj;
                        receipt = receiptObj["signedData"].Str;
                    }

                    // The three coin-multiplier products all set the same saved flag and differ
                    // only in which permanentCoins slot (0, 1 or 2) they mark with 1.
                    if (tempProdId == "drivedierepeat.infinitedoublecoins")
                    {
                        gameStatus.savedProperties.hasBoughtDoubleCoinsInfinite = true;
                        gameStatus.permanentCoins[0] = 1;
                    }

                    if (tempProdId == "drivedierepeat.infinitefourcoins")
                    {
                        gameStatus.savedProperties.hasBoughtDoubleCoinsInfinite = true;
                        gameStatus.permanentCoins[1] = 1;
                    }

                    if (tempProdId == "drivedierepeat.infinitesixcoins")
                    {
                        gameStatus.savedProperties.hasBoughtDoubleCoinsInfinite = true;
                        gameStatus.permanentCoins[2] = 1;
                    }

                    if (tempProdId == "drivedierepeat.infiniterepairs") 
                    {
                        gameStatus.savedProperties.hasBoughtRepairsInfinite = true;
                        // The value 10 matches the full-energy threshold used in
                        // OnApplicationFocus.
                        energyManager.UpdateEnergy(10);
                    }

                    // Money packs add coins to the balance each time this callback reports them,
                    // and their ids are queued for consumption.
                    if (tempProdId.Contains("money"))
                    {
                        prodId.Add(tempProdId);

                        // Digits are tested in order 1, 2, 3, and anything else uses the fourth
                        // value. For example, "drivedierepeat.moneypack2" has no "1", so it adds
                        // moneyPacksValues[1]; moneypack4 falls through to moneyPacksValues[3].
                        if (tempProdId.Contains("1"))
                        {
                            gameStatus.savedProperties.coins += gameStatus.savedProperties.moneyPacksValues[0];
                        }
                        else if (tempProdId.Contains("2"))
                        {
                            gameStatus.savedProperties.coins += gameStatus.savedProperties.moneyPacksValues[1];
                        }
                        else if (tempProdId.Contains("3"))
                        {
                            gameStatus.savedProperties.coins += gameStatus.savedProperties.moneyPacksValues[2];
                        }
                        else 
						{
                            gameStatus.savedProperties.coins += gameStatus.savedProperties.moneyPacksValues[3];
                        }
                        DebugMessages.Write("Set IAP Receipt to " + tempProdId);
                    }

                    // The game is saved after each purchase entry, so effects already granted
                    // persist even if a later entry fails to parse.
                    gameStatus.SaveGameStatus();
                }
                // Only the head of the queue is consumed here; the rest follow one by one from
                // OnConsumeSucceed.
                if (prodId.Count > 0)
                {
                    GameOpsExtras.InAppPurchase.ConsumePurchase(prodId[0]);
                }
            }
        }

        gameStatus.SaveGameStatus();

        // A fresh list is made before filling, so an empty or failed details section leaves menus
        // with no products rather than the old ones.
        productInfoList = new List<ProductInfo>();

        //String Product Info
        if (productObject != null)
        {
            if (productObject["details"] != null)
            {
                JSONObject jsonObject = productObject["details"].Obj;

                // The loop walks infoFromProducts, not the reply, so ids the store does not return
                // are skipped and extra ids in the reply are ignored.
                for (int i = 0; i < infoFromProducts.Length; i++)
                {
                    if (jsonObject.ContainsKey(infoFromProducts[i]))
                    {
                        JSONObject temp = jsonObject[infoFromProducts[i]].Obj;

                        string id = temp["productId"].Str;
                        // Number.ToString follows the current culture, so the decimal separator in
                        // the stored price depends on the device settings.
                        string price = temp["priceNumber"].Number.ToString();
                        string currency = temp["currencyCode"].Str;

                        ProductInfo product = new ProductInfo();

                        product.id = id;
                        product.price = price;
                        product.curency = currency;

                        productInfoList.Add(product);
                    }
                }
            }
        }

        DebugMessages.Write("PRODUCT INFO SUCCESS");
    }

    private void OnProductInfoFail(string obj)
    {
        DebugMessages.Write("PRODUCT INFO FAIL");
        DebugMessages.Write("INIT FAIL!!!!!!!!!!!!!!!!!!!!!!!!!!!!!  " + obj);
    }

    /// <summary>
    /// Removes the consumed head and starts consuming the next id, so packs are consumed strictly
    /// one at a time. A failure goes to OnConsumeFail instead, and the remaining ids stay in
    /// prodId.
    /// </summary>
    private void OnConsumeSucceed(string obj)
    {
        if (prodId.Count > 0)
        {
            prodId.RemoveAt(0);
            if (prodId.Count > 0)
            {
                GameOpsExtras.InAppPurchase.ConsumePurchase(prodId[0]);
            }
        }

        DebugMessages.Write("CONSUME SUCCESS");
    }

    private void OnConsumeFail(string obj)
    {
        DebugMessages.Write("CONSUME FAIL");
    }
    void RetryToConsume()
    {
    }


    /// <summary>
    /// The game manager instantiate method
    /// </summary>
    void Instantiate()//-------------------------------------------------------    
    {
        videoRewardFetch = false;
        interstitialFetch = false;

        // Runs before any UI is built, so later canvases use the adjusted resolution.
        ChangeResolution();
        // Creates the config reader before the GameOps config event is hooked up, so configLoaded
        // has a component to pass the JSON to.
        SetGameConfig();

        // Keeps the screen awake while the game runs; OnApplicationPause switches back to the
        // system setting while paused.
        Screen.sleepTimeout = SleepTimeout.NeverSleep;

        inAppsInitialized = false;

        // Keeps this object, and every child parented to it below, across scene loads.
        DontDestroyOnLoad(this.gameObject);

        mainSoundOnScene = false;
        loginForAchievements = false;
        noPreloaderAds = true;

		AppsFlyer.setAppsFlyerKey ("YOUR_APPSFLYER_DEV_KEY");
		AppsFlyer.trackAppLaunch ();

        GameOps.Init("YOUR_GAMEOPS_GAME_ID", gameVersion, "{}", "{}");
        GameOps.SetLastLevelNumber(6);
        // Config JSON from GameOps is forwarded through configLoaded to
        // ReadFromServerConfigManager.
        GameOps.onConfigLoad += new GameOps.onConfigLoadEvent(configLoaded);

        // In-app purchase callbacks are subscribed here and removed in OnDestroy.
        GameOpsExtras.EventManager.IAPInitSucceededEvent += OnInitSucceed;
        GameOpsExtras.EventManager.IAPInitFailureEvent += OnInitFail;

        GameOpsExtras.EventManager.IAPProductsInfoReceivedEvent += OnProductInfoSucceed;
        GameOpsExtras.EventManager.IAPProductsInfoErrorEvent += OnProductInfoFail;

        GameOpsExtras.EventManager.IAPConsumePurchaseSucceededEvent += OnConsumeSucceed;
        GameOpsExtras.EventManager.IAPConsumePurchaseFailureEvent += OnConsumeFail;

		DebugMessages.printToScreen = onScreenDebug;

		if (onScreenDebug) 
		{
			gameObject.AddComponent<DebugMessages>();
		}

        // The flags are copied before StartGameManager runs, because its required-manager checks
        // and startup branches read the copies.
        SetGameManagerProperties(cloudSave, multilanguage, ads, showLogo, showVideo);

        if (cloudSave)
        {
            GameManager.Instance.SetCloudSaveManager(new CloudSaveManager());
        }

        if (multilanguage)
        {
            GameManager.Instance.SetTextManager(new TextManager());
        }

        if (ads)
        {
            // The ad prefab from Resources is parented under this persistent object, so it
            // survives scene loads along with the GameManager.
            GameObject ad = Instantiate(Resources.Load<GameObject>("AdvertisementManager")) as GameObject;
            ad.name = "AdvertisementManager";
            ad.transform.SetParent(transform);
            GameManager.Instance.SetAdsManager(ad.GetComponent<AdvertisementManager>());
        }

        if (showLogo)
        {
            GameManager.Instance.SetLogoManger(gameObject.AddComponent<LogoManager>());
        }
        if (showVideo)
        {
            GameManager.Instance.SetVideoManager(gameObject.AddComponent<VideoManager>());
        }

        //====instantiate inmersive mode
        gameObject.AddComponent<ImmersiveModeEnabler>();

        // The EventSystem prefab is parented with worldPositionStays false, so it keeps its local
        // prefab transform under this object.
        GameObject eventsystem = Instantiate(Resources.Load<GameObject>("Screens/EventSystem")) as GameObject;
        eventsystem.name = "EventSystem";
        eventsystem.transform.SetParent(transform, false);

        //instantiate game managers
        GameManager.Instance.SetSaveManager(new SaveManager());
        GameManager.Instance.SetSaveManagerSecond(new SaveManager());
        GameManager.Instance.SetAssetLoader(gameObject.AddComponent<AssetsLoaderManager>());
        GameManager.Instance.SetTweenAnimation(new TweenManager());

        GameManager.Instance.SetInputManager(gameObject.AddComponent<InputManager>());
        // The text manager is set here whatever the multilanguage flag is, replacing the one
        // created above when that flag is on.
        GameManager.Instance.SetTextManager(new TextManager());
        // SetSoundManager also initializes the manager at once with the values 0.5 and 0.2.
        GameManager.Instance.SetSoundManager(gameObject.AddComponent<SoundManager>());
        GameManager.Instance.SetAchievementManager(gameObject.AddComponent<AchievementsManager>());
        // SetGameStatus keeps the first instance it receives, so this has an effect only if none
        // was set earlier.
        GameManager.Instance.SetGameStatus(new GameStatus());



        // Binds the Canvas component of the scene object named Canvas.
        GameManager.Instance.SetCanvas(GameObject.Find("Canvas").transform);

        // FindChild looks only at direct children, so MainSoundHolder must sit directly under this
        // object.
        mainSoundHolder = transform.FindChild("MainSoundHolder").gameObject;
        SetMainSound();
        SetInGameSound();

        // Runs after all core managers are set. The text XML is read and the energy manager
        // attached only after startup has begun.
        StartGameManager();
        GameManager.Instance.GetTextmanager().WaitAndInitialize();
        GameManager.Instance.GetTextmanager().ReadXML("GameTextXML");
        GameManager.Instance.SetEnergyManager(gameObject.AddComponent<EnergyManager>());
    }

    /// <summary>
    /// Restores the system sleep setting while paused and keeps the screen on again when resumed,
    /// matching Instantiate.
    /// </summary>
    private void OnApplicationPause(bool pauseStatus) 
	{
		if (pauseStatus)
		{
			Screen.sleepTimeout = SleepTimeout.SystemSetting;
		}
		else 
		{
			Screen.sleepTimeout = SleepTimeout.NeverSleep;
		}
		
	}

    /// <summary>
    /// Only the singleton unsubscribes; the catch absorbs exceptions from managers that were never
    /// created or were set to null after their step finished.
    /// </summary>
    void OnDisable()//-------------------------------------------------------    
    {
        if (Instance != this) return;

        try
        {
            saveManger.onLoadingDone -= LocalLoadingIsDone;
            cloudSaveManager.onCloudLoadingDone -= CloudLoadingIsDone;

            advertisementManager.onFullScreenAdClosed -= FullScreenAdIsClosed;

            logoManager.onLogoAnimationComplete -= LogoAnimationIsComplete;

            videoManager.onVideoComplete -= VideoIsComplete;

        }
        catch { }
    }

    /// <summary>
    /// Rebinds the canvas to the object named Canvas in the current scene; if none is found, it
    /// logs and keeps the previous canvas.
    /// </summary>
    public void ReinitializeEveryScene()
    {
        SetCanvas(GameObject.Find("Canvas"));
    }

    public void SetGameManagerProperties(bool _useCloudSave, bool _useMultilanguage, bool _useAds,
                                                    bool _useLogo, bool _useVideo)//-------------------------------------------------------    
    {
        useCloudSave = _useCloudSave;
        useMultilanguage = _useMultilanguage;
        useAds = _useAds;
        useLogo = _useLogo;
        useVideo = _useVideo;
    }
		
    public void SetMainSound()
    {
        menuSound = Resources.Load("Sounds/Music_MainMenu") as AudioClip;
    }

    public void SetInGameSound()
    {
        inGameSound = Resources.Load("Sounds/Music_InGame") as AudioClip;
    }

    /// <summary>
    /// Like most getters below, this logs when the value is null but still returns it, so callers
    /// must handle a missing object.
    /// </summary>
    public AudioClip GetMainSound()
    {
        if (menuSound == null)
        {
            Debug.Log(this + "menuSound is null");
        }
        else
        {

        }
        return menuSound;
    }

    public AudioClip GetInGameSound()
    {
        if (inGameSound == null)
        {
            Debug.Log(this + "inGameSound is null");
        }
        else
        {

        }
        return inGameSound;
    }

    //-------------------------------------------------------    
    public void SetSaveManager(ISave<SavedProperties> _saveManager)
    {
        saveManger = _saveManager;
    }

    /// <summary>
    /// Unlike most getters, this one returns the field without logging when it is null.
    /// </summary>
    public ISave<SavedProperties> GetSaveManager()
    {
        return saveManger;
    }

    //-------------------------------------------------------    
    public void SetSaveManagerSecond(ISave<SavedPropertiesSecond> _saveManagerSecond)
    {
        saveMangerSecond = _saveManagerSecond;
    }

    public ISave<SavedPropertiesSecond> GetSaveManagerSecond()
    {
        return saveMangerSecond;
    }

    /// <summary>
    /// Adds the config component at most once; repeat calls leave the existing one.
    /// </summary>
    public void SetGameConfig()
    {
        if (gameConfig == null)
            gameConfig = gameObject.AddComponent<ReadFromServerConfigManager>();
    }

    /// <summary>
    /// Creates the component lazily instead of returning null; the log line is written after
    /// creation.
    /// </summary>
    public ReadFromServerConfigManager GetGameConfig()
    {
        if (gameConfig == null)
        {
            SetGameConfig();
            Debug.Log(this + "gameConfig is null");
        }
        else
        {

        }
        return gameConfig;
    }

    //-------------------------------------------------------    
    public void SetAssetLoader(ILoader _assetLoader)
    {
        assetsLoader = _assetLoader;
    }

    public ILoader GetAssetLoader()
    {
        if (assetsLoader == null)
        {
            Debug.Log(this + "assetsLoader is null");
        }
        else
        {

        }
        return assetsLoader;
    }

    //-------------------------------------------------------    
    public void SetTweenAnimation(ITweenAnimation _tweenAnimation)
    {
        tweenAnimationManager = _tweenAnimation;
    }

    public ITweenAnimation GetTweenAnimationManager()
    {
        if (tweenAnimationManager == null)
        {
            Debug.Log(this + "tweenAnimationManager is null");
        }
        else
        {

        }
        return tweenAnimationManager;
    }

    //-------------------------------------------------------    
    public void SetCloudSaveManager(ICloudSave<SavedProperties> _saveManager)
    {
        cloudSaveManager = _saveManager;
    }

    public ICloudSave<SavedProperties> GetCloudSaveManager()
    {
        if (cloudSaveManager == null)
        {
            Debug.Log(this + "cloudSaveManager is null");
        }
        else
        {

        }
        return cloudSaveManager;
    }

    //-------------------------------------------------------    
    public void SetTextManager(IMultilanguage _textManager)
    {
        textManager = _textManager;
    }

    public IMultilanguage GetTextmanager()
    {
        if (textManager == null)
        {
            Debug.Log(this + "textManager is null");
        }
        else
        {

        }
        return textManager;
    }

    //-------------------------------------------------------    
    public void SetEnergyManager(EnergyManager _energyManager)
    {
        energyManager = _energyManager;
    }

    public EnergyManager GetEnergyManager()
    {
        if (energyManager == null)
        {
            Debug.Log(this + "energyManager is null");
        }
        else
        {

        }
        return energyManager;
    }

    //-------------------------------------------------------    
    public void SetAdsManager(IAds _adsManager)
    {
        advertisementManager = _adsManager;
    }

    public IAds GetAdsManager()
    {
        if (advertisementManager == null)
        {
            Debug.Log(this + "advertisementManager is null");
        }
        else
        {

        }
        return advertisementManager;
    }

    //-------------------------------------------------------    
    public void SetLogoManger(ILogo _logoManager)
    {
        logoManager = _logoManager;
    }

    public ILogo GetLogoManager()
    {
        if (logoManager == null)
        {
            Debug.Log(this + "logoManager is null");
        }
        else
        {

        }
        return logoManager;
    }

    //-------------------------------------------------------    
    public void SetVideoManager(IVideo _videoManager)
    {
        videoManager = _videoManager;
    }

    public IVideo GetVideoManager()
    {
        if (videoManager == null)
        {
            Debug.Log(this + "videoManager is null");
        }
        else
        {

        }
        return videoManager;
    }

    //-------------------------------------------------------    
    public void SetInputManager(IInput _inputManager)
    {
        inputManager = _inputManager;
    }

    public IInput GetInputManager()
    {
        if (inputManager == null)
        {
            Debug.Log(this + "inputManager is null");
        }
        else
        {

        }
        return inputManager;
    }

    //-------------------------------------------------------    
    public void SetSoundManager(ISound _soundManager)
    {
        soundManager = _soundManager;
        // The manager is initialized as soon as it is assigned, so whatever is passed must be
        // ready to initialize.
        soundManager.InitializeSoundManager(0.5f, 0.2f);
    }

    public ISound GetSoundManager()
    {
        if (soundManager == null)
        {
            Debug.Log(this + "soundManager is null");
        }
        else
        {

        }
        return soundManager;
    }

    //-------------------------------------------------------    
    public void SetAchievementManager(IAchievements _achievementManager)
    {
        achievementManager = _achievementManager;
    }

    public IAchievements GetAchievementManager()
    {
        if (achievementManager == null)
        {
            Debug.Log(this + "achievementManager is null");
        }
        else
        {

        }
        return achievementManager;
    }

    //-------------------------------------------------------    
    public void SetGameStatus(GameStatus _gameStatus)
    {
        if (gameStatus == null)
        {
            gameStatus = _gameStatus;
        }
    }

    /// <summary>
    /// Returns a default GameStatus if none was set, so this getter never returns null.
    /// </summary>
    public GameStatus GetGameStatus()
    {
        if (gameStatus == null)
        {
            SetGameStatus(new GameStatus());
            Debug.Log(this + "gameStatus is null");
        }
        else
        {

        }
        return gameStatus;
    }

    //-------------------------------------------------------    
    public void SetCanvas(Transform _canvas)
    {
        if (_canvas == null)
        {
            Debug.Log(this + "canvas is null");
        }
        else
        {
            canvas = _canvas.GetComponent<Canvas>();
        }
    }

    public void SetCanvas(GameObject _canvas)
    {
        if (_canvas == null)
        {
            Debug.Log(this + "canvas is null");

        }
        else
        {
            canvas = _canvas.GetComponent<Canvas>();
        }
    }

    public Canvas GetCanvas()
    {
        return canvas;
    }

    //-------------------------------------------------------    
    public void StartGameManager()//-------------------------------------------------------    
    {
        if (saveManger == null)
        {
            Debug.LogError(this + " A valid implementation of ISave has not been set. \nPlease use SetGameManagerProperties to set one");
        }
        if (assetsLoader == null)
        {
            Debug.LogError(this + " A valid implementation of ILoader has not been set. \nPlease use SetGameManagerProperties to set one");
        }
        if (useCloudSave)
        {
            if (cloudSaveManager == null)
            {
                Debug.LogError(this + " A valid implementation of IcloudSave has not been set. \nPlease use SetCloudSaveManager(ICloudSave<int> _saveManager) to set one");
            }
        }
        if (useMultilanguage)
        {
            if (textManager == null)
            {
                Debug.LogError(this + " A valid implementation of IMultilanguage has not been set. \nPlease use SetTextManager(IMultilanguage _textManager) to set one");
            }
        }
        if (useAds)
        {
            if (advertisementManager == null)
            {
                Debug.LogError(this + " A valid implementation of IAds has not been set. \nPlease use SetAdsManager(IAds _adsManager) to set one");
            }
        }
        if (useLogo)
        {
            if (logoManager == null)
            {
                Debug.LogError(this + " A valid implementation of ILogo has not been set. \nPlease use SetLogoManger(ILogo _logoManager) to set one");
            }
        }
        if (useVideo)
        {
            if (videoManager == null)
            {
                Debug.LogError(this + " A valid implementation of IVideo has not been set. \nPlease use SetVideoManager(IVideo _videoManager) to set one");
            }
        }

        try
        {
            //----------------------------------------------we initialize the loading screen
            transform.GetChild(0).gameObject.SetActive(true);
            CameraManager.InitiateAllCameras(transform.GetChild(0).GetComponent<Canvas>(), transform.FindChild("GUICamera").gameObject);
        }
        catch
        {
            UnityEngine.Debug.LogError("There is no 'LoadingCanvas' in the scene");
        }

        //---------------------------start managers
        if (useCloudSave)
        {
            // Cloud loading runs first when enabled; CloudLoadingIsDone falls back to
            // LoadLocalData on any result other than SUCCESS.
            LoadCloudData();
        } 
        else
        {
            LoadLocalData();
        }

        if (useMultilanguage)
        {
            // The language comes from gameStatus.savedProperties.lang, so it reflects whatever
            // data the load step above has placed there.
            SetCurrentLanguage();
        } 
        else
        {
          
        }

        InstantiateGamePlugins();

        //----------------------after we start the managers we go to another initial level preloader screen
        Invoke("StartFromAnotherScene", 0.1f);


        // With ads disabled, adClosed is set directly, so the next Update moves straight on to the
        // logo step.
        if (useAds)
        {
            ShowFullScreenAd(AdsSettings.bannerPreloader, 10);
        }
        else
        {
            adClosed = true;
        }
    }

  
    
    void OnReceiveAd()
    {
        Debug.Log("ad");
    }

    /// <summary>
    /// A small state machine. Each flag is cleared before its step begins, and the checks run in
    /// order within one frame. With ads, logo and video all off, a single Update runs adClosed to
    /// logoClosed to videoClosed and ends with all three false. With the logo on, the chain waits
    /// until LogoAnimationIsComplete sets logoClosed.
    /// </summary>
    void Update()//-------------------------------------------------------    
    {
        if (adClosed == true)
        {
            adClosed = false;
            if (useLogo)
            {
                ShowDeveloperLogo();
            } else
            {
                logoClosed = true;
            }
        }
        if (logoClosed == true)
        {
            logoClosed = false;
            if (useVideo)
            {
                ShowIntroVideo();
            } else
            {
                videoClosed = true;
            }
        }
        // The video step is the end of the chain; clearing the flag is all that is left to do.
        if (videoClosed == true)
        {
            videoClosed = false;
        }

		if (showTitleScreen) 
		{
			DebugMessages.Write("Show Title Screen");

            Debug.Log("ce dzo ii aci??!?!");
            Invoke("WaitAndChangeToTitlesScreen", 0.2f);
			showTitleScreen = false;
		}
    }

    /// <summary>
    /// On the first run it goes straight to the Game scene and saves runGameFirstTime as false;
    /// every later run opens the TitleScreen scene instead.
    /// </summary>
    void WaitAndChangeToTitlesScreen()
    {
        if(gameStatus.savedProperties.runGameFirstTime)
        {
            assetsLoader.LoadNewScene(SceneNames.Game, true, LoadingDirection.TopToBottom, LoadingGraphics.LoadingPrefab.ToString());
            gameStatus.savedProperties.runGameFirstTime = false;
            gameStatus.SaveGameStatus();
        }
        else
        {
            assetsLoader.LoadNewScene(SceneNames.TitleScreen, true, LoadingDirection.TopToBottom, LoadingGraphics.LoadingPrefab.ToString());
        }
    }

    /// <summary>
    /// Tells the loader that the title screen interface is loaded, using the ScreenNames value
    /// rather than a scene load.
    /// </summary>
    private void StartFromAnotherScene()//-------------------------------------------------------    
    {
		assetsLoader.TriggerInterfaceWasLoadedEvent(ScreenNames.TitleScreen);
    }

    /// <summary>
    /// The handler is subscribed before ShowVideo, so a completion raised during that call is still
    /// received.
    /// </summary>
    void ShowIntroVideo()//-------------------------------------------------------    
    {
        videoManager.onVideoComplete += VideoIsComplete;
        videoManager.ShowVideo();
    }

    /// <summary>
    /// The handler is subscribed before ShowLogo, for the same reason as the video step.
    /// </summary>
    void ShowDeveloperLogo()//-------------------------------------------------------    
    {
        logoManager.onLogoAnimationComplete += LogoAnimationIsComplete;
        logoManager.ShowLogo();
    }

    void InstantiateGamePlugins()    {
        GameOpsExtras.EventManager.getInstance();
        // Starts the purchase plugin; its result arrives at OnInitSucceed or OnInitFail,
        // subscribed in Instantiate.
        GameOpsExtras.InAppPurchase.Init("YOUR_GOOGLE_PLAY_LICENSE_KEY");
    }
    
    /// <summary>
    /// Subscribes the close handler first, then shows the ad with the given id and time value;
    /// FullScreenAdIsClosed raises adClosed for Update.
    /// </summary>
    void ShowFullScreenAd(string id, float time)//-------------------------------------------------------    
    {
        advertisementManager.onFullScreenAdClosed += FullScreenAdIsClosed;
        advertisementManager.ShowFullScreenAd(id, time);
    }

    void SetCurrentLanguage()//-------------------------------------------------------    
    {
        textManager.SetCurrentLanguage(gameStatus.savedProperties.lang);
    }

    void LoadCloudData()//-------------------------------------------------------    
    {
		// The handler unsubscribes itself in CloudLoadingIsDone, so each cloud load needs a fresh
		// subscription here.
		cloudSaveManager.onCloudLoadingDone += CloudLoadingIsDone;
        cloudSaveManager.CloudLoad();
    }

    /// <summary>
    /// Hands both save files to GameStatus, or, on a clean start, removes every PlayerPrefs key for
    /// the app and starts from new default properties. The onLoadingDone handler is subscribed
    /// before loading in either case.
    /// </summary>
    void LoadLocalData()//-------------------------------------------------------    
    {
		saveManger.onLoadingDone += LocalLoadingIsDone;
        if (!cleanStart)
        {
            gameStatus.LoadGameStatus(saveManger.Load(), saveMangerSecond.Load());
        }
        else
        {
            PlayerPrefs.DeleteAll();
            gameStatus.LoadGameStatus(new SavedProperties(), new SavedPropertiesSecond());
        }
    }

    //events methods-------------------------------------------------------    
    void VideoIsComplete()//-------------------------------------------------------    
    {
        DebugMessages.Write("Video closed event received ");

        videoClosed = true;

        videoManager.onVideoComplete -= VideoIsComplete;

        videoManager.DestroyVideo();
        videoManager = null;
    }

    /// <summary>
    /// The logo step mirrors the video step: raise the flag, unsubscribe, destroy the logo and
    /// clear the reference.
    /// </summary>
    void LogoAnimationIsComplete()//-------------------------------------------------------    
    {
        DebugMessages.Write("Logo closed event received ");

        logoClosed = true;

        logoManager.onLogoAnimationComplete -= LogoAnimationIsComplete;

        logoManager.DestroyLogo();
        logoManager = null;
    }

    /// <summary>
    /// Unsubscribes so that a later ad close does not restart the logo and video chain.
    /// </summary>
    void FullScreenAdIsClosed()//-------------------------------------------------------    
    {
        advertisementManager.onFullScreenAdClosed -= FullScreenAdIsClosed;

        adClosed = true;
    }

	void LanguageSetIsDone(LanguageMessages error)//-------------------------------------------------------    
    {
		DebugMessages.Write("Language set event received ->" + error);
    }


    /// <summary>
    /// Unsubscribes first, so the fallback to local loading runs at most once per cloud load.
    /// </summary>
    void CloudLoadingIsDone(LoadMessages error)//-------------------------------------------------------    
    {
		cloudSaveManager.onCloudLoadingDone -= CloudLoadingIsDone;
		DebugMessages.Write("cloud load event received-> " + error);

		if (error == LoadMessages.SUCCESS) 
		{
		} 
		else
		{
			LoadLocalData();
		}
    }

    void LocalLoadingIsDone(LoadMessages error)//-------------------------------------------------------    
    {
		saveManger.onLoadingDone -= LocalLoadingIsDone;

		if (error == LoadMessages.SUCCESS)
		{
		
		}
    }


    void OnGUI()//-------------------------------------------------------    
    {
    }

	/// <summary>
	/// Duplicates destroyed in Awake also run this; delegate removal matches on the target
	/// instance, so the singleton's handlers are left in place.
	/// </summary>
	void OnDestroy()
	{
		GameOpsExtras.EventManager.IAPInitSucceededEvent -= OnInitSucceed;
		GameOpsExtras.EventManager.IAPInitFailureEvent -= OnInitFail;

		GameOpsExtras.EventManager.IAPProductsInfoReceivedEvent -= OnProductInfoSucceed;
		GameOpsExtras.EventManager.IAPProductsInfoErrorEvent -= OnProductInfoFail;

		GameOpsExtras.EventManager.IAPConsumePurchaseSucceededEvent -= OnConsumeSucceed;
		GameOpsExtras.EventManager.IAPConsumePurchaseFailureEvent -= OnConsumeFail;
	}

    /// <summary>
    /// When focus is lost with energy below 10, it schedules a reminder for the time needed to
    /// refill; otherwise, or when focus returns, it cancels and clears that reminder. For example,
    /// with 7 energy and 5 minutes per point, the delay is (10-7)*5*60 = 900 s, passed as 900000
    /// ms.
    /// </summary>
    void OnApplicationFocus(bool focusStatus)
    {
        if (!focusStatus)
        {
            if (gameStatus.savedProperties.energyPointsOwned < 10)
            {
                // times is in seconds; setDelay below is given milliseconds, hence the
                // multiplication by 1000.
                int times = (10 - gameStatus.savedProperties.energyPointsOwned) * gameStatus.savedPropertiesSecond.minutesForRechargeEnergy * 60;

                Area730.Notifications.NotificationBuilder notif = new Area730.Notifications.NotificationBuilder(id, title, body);
                notif.setTicker("Drive Die Repeat").setDefaults(-1).setDelay(times * 1000).setAutoCancel(true).setSmallIcon("ic_stat_action_settings").setLargeIcon("ic_launcher");
                Area730.Notifications.AndroidNotifications.scheduleNotification(notif.build());
            }
            else
            {
                Area730.Notifications.AndroidNotifications.cancelNotification(id);
                Area730.Notifications.AndroidNotifications.clear(id);
            }
        }
        else
        {
            Area730.Notifications.AndroidNotifications.cancelNotification(id);
            Area730.Notifications.AndroidNotifications.clear(id);
        }
    }
}
