/*
 * Runs the end-of-day results popup. It fades in a backdrop, then animates the distance, zombie
 * and money bars in a chained sequence of tweens and bonus animations. After that it lets the
 * player spend keys on sets of three prize boxes before loading the next scene. Control passes
 * between steps mostly through tween completion callbacks and Invoke calls named by string, and
 * through Update polling the bonus animators for their "AnimDone" state. Rewarded-video results
 * arrive in a listener registered in Start, which either grants double-coin money or adds keys and
 * builds a new box set. Shared state lives in static LevelController values and the saved game
 * properties, which this class both reads and changes, saving after every click.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class EndLevelPopUp : GenericPopupWithoutCanvas
{
    public TextMesh[] buttonsLabels;
	public TextMesh goodJobText;
	public TextMesh dayText;
	public TextMesh distanceText;
    public TextMesh distanceProgressText;
    public TextMesh distanceTotalText;
    public Transform distanceProgressBar;
    public Transform distanceArrowProgress;
    /// <summary>
    /// Local X the distance arrow reaches at 100 percent. Start places the arrow at percent times
    /// this over 100, so 50 percent of the saved distance gives 1.925.
    /// </summary>
    float arrowMoveDistance = 3.85f;
    public TextMesh zombieText;
    public TextMesh zombieProgressText;
    public TextMesh zombiesKilledText;
    public TextMesh zombiesTotalText;
    public Transform zombieProgressBar;
    public Transform zombieArrowProgress;
    public TextMesh moneyText;
    public TextMesh moneyProgressText;
    public TextMesh moneyMadeText;
    public TextMesh moneyTotalText;
    public Transform moneyProgressBar;
    public Transform moneyArrowProgress;
    public TextMesh numberOfKeys;
    public Sprite[] prizeSpriteArray;
    public Material boxMaterialClose;
    /// <summary>
    /// One-based number of the box holding the big prize in the current set. CalculateMoneyPrizes
    /// picks it, and ExecuteAnimationBox and ShowOtherPrizes compare each box number against it.
    /// </summary>
    private int bigPrizeNumber;
    /// <summary>
    /// Cast to BigPrize. The value 0 takes the money branch, which fills prizesForBox from the
    /// big-prize tables; other values store -1 and grant fuel or double coins instead.
    /// </summary>
    private int randomBigPrize;
    public GameObject boxHolderPrefab;
    private float bonusMoney;
    private ITweenAnimation tween;
    private SceneNames nextScene;
    /// <summary>
    /// Coin value for each of the three boxes of the current set, indexed by box number minus one.
    /// Every CalculateMoneyPrizes call rewrites it, and its values are already multiplied by
    /// doubleCoinInfinite.
    /// </summary>
    private float[] prizesForBox = new float[3];
    private GameObject selectedBox;
    private BoxWithPrize scriptFromSelectedBox;
    private int numberOfBoxClicked;
    private bool findBigPrize = false;		
	public GameObject[] objectForHide;
	public GameObject bgInterfaceAlpha;
	public GameObject retryButton;
	public GameObject levelSelectButton;
    public GameObject junkyardButton;
	public GameObject boxInterface;
	public static float textOverBoxPos = 2.7f;
    private float distancePercent;
    private float zombiePercent;
    private float moneyPercent;
    private Transform boxHolder;
    public GameObject closeButton;
    /// <summary>
    /// Which box set, counted from 1, contains the big prize. It is drawn once in Start, between 1
    /// and the key count.
    /// </summary>
    private int setOfBoxesWithBigPrize;
    /// <summary>
    /// Counts the box sets built so far. InstantiateBoxes increments it before prizes are
    /// calculated, so the first set is 1 and it matches setOfBoxesWithBigPrize at most once.
    /// </summary>
    private int setOfBoxesInstantiate = 0;
    private int moneyPerLevel;
    private int numberOfDecimals;
    private bool bonusKeyEarned = true;
    private int cutiaInCarePunPrimaDatapremiul;
    public TextMesh bonusText;   
    public Transform selectedBosEffectHolder;
    /// <summary>
    /// Key count captured at the end of Start. SubmitBoxEvent subtracts the current count from it
    /// to number each opened box.
    /// </summary>
    private int tempNumberOfKeys;
    /// <summary>
    /// Set when the key video button is pressed. The next InstantiateNewBoxes then slides the bonus
    /// key panel away instead of the used box set, and clears this flag.
    /// </summary>
    private bool showBonusKey = false;
    public GameObject bonusDoubleCoinHolder;
    public GameObject bonusKeyHolder;
    /// <summary>
    /// Set in FadeAlphaToBack when the double-coin offer is due, even if no ad is available at that
    /// moment. While true, InstantiateNewBoxes never offers the key video.
    /// </summary>
    private bool showVideoRewardsDoubleCoin = false;
    public GameObject[] doubleCoinsImage;
    /// <summary>
    /// Multiplier applied to every box prize. It is 1 normally, or the count of permanentCoins
    /// entries equal to 1 when the infinite double-coin purchase exists.
    /// </summary>
    private int doubleCoinInfinite = 1;
    private bool doubleMoneyVideoPress;
    /// <summary>
    /// Key count at Start, kept for the whole popup. It selects which box prize table (for 1, 2 or
    /// 3 keys) CalculateMoneyPrizes reads, even after keys are spent or added.
    /// </summary>
    private int tempNumberOfKeysForPrizes;
    /// <summary>
    /// Subtracted from currentLevel to get the prize table row: 2 when the level was completed, 1
    /// otherwise.
    /// </summary>
    private int levelCompleteScad;
    /// <summary>
    /// True once the double-coin offer was actually shown. Together with doubleMoneyVideoPress
    /// being false, it means the offer was passed over, which lowers the reward step when the
    /// player leaves.
    /// </summary>
    private bool videoRewardForDoubleCoinEnabled= false;
    public Animator distanceBonusAnimation;
    public Animator comboBonusAnimation;
    public Animator moneyBonusAnimation;
    public Animator tutorialMoneyBonusAnimation;
    private bool distanceBonusAnimationViewed = false;
    private bool comboBonusAnimationViewed = false;
    private bool moneyBonusAnimationViewed = false;
    public TextMesh distanceBonusMoneyText;
    public TextMesh comboZombieText;
    public TextMesh bonusMoneyText;
    public Transform percentVideoRewardHolder;
    /// <summary>
    /// Distance bonus coins, bonusForHighScore percent of the level money as it stood in Start; for
    /// example 20 percent of 500 gives 100.
    /// </summary>
    private float bonusMoneyForLongDistance;
    /// <summary>
    /// Coins granted by a finished double-coin video: the percentage at the current reward step
    /// times the level money. It is fixed in Start, so the distance bonus added later by
    /// UpdateMoneyBar does not enlarge it.
    /// </summary>
    private float bonusMoneyForWatchedVideo;
    /// <summary>
    /// Set after a video grants keys. It stops the key-video counter from rising and keeps the key
    /// video from being offered again in this popup.
    /// </summary>
    private bool newKeyFromVideoWasGiven = false;

    public override void  Start()
    {
        base.Start();
        // The three bonus animators are frozen at speed 0 here. StartBonuses, StartZombieBonus and
        // UpdateMoneyBar set speed 1 to play each one at its point in the results sequence.
        distanceBonusAnimation.speed = 0;
        comboBonusAnimation.speed = 0;
        moneyBonusAnimation.speed = 0;
        distanceBonusAnimationViewed = false;
        comboBonusAnimationViewed = false;
        moneyBonusAnimationViewed = false;
        showVideoRewardsDoubleCoin =false;
        newKeyFromVideoWasGiven = false;
        // Reset so that the InstantiateBoxes call at the end of Start counts as set 1.
        setOfBoxesInstantiate = 0;
		boxInterface.SetActive(false);
		// Passing false deactivates the results objects and their parent animator until the fade
		// coroutine shows them.
		HideShowObject(false);
        videoRewardForDoubleCoinEnabled = false;

        //Start coroutine for fading alpha to back.
        StartCoroutine(FadeAlphaToBack());
		// textOverBoxPos is static, so a 3.6 left by a fuel or double-coin prize in an earlier
		// popup would otherwise carry over.
		textOverBoxPos = 2.7f;
                
        //Reset start scale of progress bars.
        distanceProgressBar.localScale = new Vector3(0,1,1);
        zombieProgressBar.localScale = new Vector3(0, 1, 1);
        moneyProgressBar.localScale = new Vector3(0, 1, 1);
        
        // Unity's integer Random.Range excludes the maximum, so with 3 keys this yields 1, 2 or 3,
        // one of the sets those keys can open.
        setOfBoxesWithBigPrize = UnityEngine.Random.Range(1, LevelController.numberOfKey + 1);
        print("Set OF BOxEs WITH BIG PRIZE " + setOfBoxesWithBigPrize);

        //Listner for Show watch video Ads.
        Heyzap.HZIncentivizedAd.AdDisplayListener listener = delegate (string adState, string adTag)
        {
            // Two ad outcomes are handled. doubleMoneyVideoPress, set by whichever watch button
            // was pressed last, decides whether the result belongs to the double-coin offer or the
            // key offer.
            if (adState.Equals("incentivized_result_complete"))
            {
                if (doubleMoneyVideoPress)
                {

                    // Coins are granted before the offer panel closes. The reward step then rises
                    // by one, clamped to the last index of videoRewardMoneyPercentage, so with
                    // four percentages step 3 stays at 3.
                    DoubleCoinEarned();
                    VideoRewardForDoubleCoinOut();
                    gameStatus.numberOfVideoRewardPressed += 1;
                    if (gameStatus.numberOfVideoRewardPressed >= gameStatus.videoRewardMoneyPercentage.Length)
                    {
                        gameStatus.numberOfVideoRewardPressed = gameStatus.videoRewardMoneyPercentage.Length-1;
                    }
                    // The double-coin counter in the energy manager is reset here and again for an
                    // unfinished video, so any watched attempt resets it.
                    GameManager.Instance.GetEnergyManager().ResetCounterForDoubleCoins();
                    GameOps.ReportEvent("incentivized_video_ad_watched", new object[] { "place", "level_end", "present_type", "coins", "type_amount", LevelController.moneyPerLevel.ToString(), "is_fully_watched", true, "coins_balance", gameStatus.savedProperties.coins.ToString(), "last_played_day", (gameStatus.savedProperties.numberOfDay - 1).ToString(), "total_coins_spent", gameStatus.savedPropertiesSecond.coinsSpent.ToString(), "max_vehicle", (gameStatus.savedProperties.carsUnlock+1).ToString() });
                }
                else
                {
                    //Watch video full.
                    LevelController.numberOfKey += gameStatus.savedPropertiesSecond.keyRewardForWatchVideo;

                    // The label is refreshed before InstantiateNewBoxes runs.
                    numberOfKeys.text = "X" + LevelController.numberOfKey.ToString();
                    // With keys now above zero, InstantiateNewBoxes builds a new box set. Because
                    // showBonusKey is true, it slides the key offer panel away instead of the old
                    // boxes.
                    InstantiateNewBoxes();
                    // Marks the grant so InstantiateNewBoxes neither counts toward another key
                    // video nor offers one.
                    newKeyFromVideoWasGiven = true;

                    GameManager.Instance.GetEnergyManager().ResetCounterForKeyBonus();
                    GameOps.ReportEvent("incentivized_video_ad_watched", new object[] { "place", "level_end", "present_type", "key", "type_amount", gameStatus.savedPropertiesSecond.keyRewardForWatchVideo.ToString(), "is_fully_watched", true, "coins_balance", gameStatus.savedProperties.coins.ToString(), "last_played_day", (gameStatus.savedProperties.numberOfDay - 1).ToString(), "total_coins_spent", gameStatus.savedPropertiesSecond.coinsSpent.ToString(), "max_vehicle", (gameStatus.savedProperties.carsUnlock+1).ToString() });
                }
            }
            if (adState.Equals("incentivized_result_incomplete"))
            {
                // An unfinished double-coin video grants nothing and leaves the reward step
                // unchanged; only the counter and the report change.
                if (doubleMoneyVideoPress)
                {
                    GameManager.Instance.GetEnergyManager().ResetCounterForDoubleCoins();
                    GameOps.ReportEvent("incentivized_video_ad_watched", new object[] { "place", "level_end", "present_type", "coins", "type_amount", LevelController.moneyPerLevel.ToString(), "is_fully_watched", false, "coins_balance", gameStatus.savedProperties.coins.ToString(), "last_played_day", (gameStatus.savedProperties.numberOfDay - 1).ToString(), "total_coins_spent", gameStatus.savedPropertiesSecond.coinsSpent.ToString(), "max_vehicle", (gameStatus.savedProperties.carsUnlock+1).ToString() });
                }
                else
                {
                    GameManager.Instance.GetEnergyManager().ResetCounterForKeyBonus();
                    // Re-enables the popup, which the key button disabled; no keys are granted.
                    EnablePopup();
                    GameOps.ReportEvent("incentivized_video_ad_watched", new object[] { "place", "level_end", "present_type", "key", "type_amount", gameStatus.savedPropertiesSecond.keyRewardForWatchVideo.ToString(), "is_fully_watched", false, "coins_balance", gameStatus.savedProperties.coins.ToString(), "last_played_day", (gameStatus.savedProperties.numberOfDay - 1).ToString(), "total_coins_spent", gameStatus.savedPropertiesSecond.coinsSpent.ToString(), "max_vehicle", (gameStatus.savedProperties.carsUnlock + 1).ToString()});
                }
            }
        };
        Heyzap.HZIncentivizedAd.SetDisplayListener(listener);

		// Cleared so SubmitBoxEvent reports a money prize until a big prize is actually found.
		findBigPrize=false;
        //Tween animation.
        tween = GameManager.Instance.GetTweenAnimationManager();

        // Button labels are fitted to their colliders by the text manager, so buttonsLabels needs
        // at least three entries.
        textManager.GetTextToMatchCollider(TextIds.retry.ToString(), buttonsLabels[0]);
		textManager.GetTextToMatchCollider(TextIds.upgrades.ToString(), buttonsLabels[1]);
		textManager.GetTextToMatchCollider(TextIds.levelselect.ToString(), buttonsLabels[2]);
		numberOfKeys.text = "X" + LevelController.numberOfKey.ToString();


		string day = textManager.GetText(TextIds.day.ToString());
		string numberOfDay = gameStatus.savedProperties.numberOfDay.ToString();
		// Builds the heading from the day text, the saved day number and the completed text,
		// joined by spaces.
		string dayString = day + " " + numberOfDay + " " + textManager.GetText(TextIds.completed.ToString());

		textManager.GetTextToMatchColliderString(dayString, dayText);


		//Distance.
		textManager.GetTextToMatchCollider(TextIds.distance.ToString(), distanceText);
		// Rounded distance percentage; 450 out of 1000 gives 45. It is only stored here and
		// animated later by MoveDistanceProgressBar.
		distancePercent = Mathf.Round((LevelController.distanceProgress * 100) / LevelController.distanceTotal);
		distanceTotalText.text = Mathf.Round(LevelController.distanceTotal).ToString();

		
		textManager.GetTextToMatchCollider(TextIds.zombiesHit.ToString(), zombieText);
        // The first zombie figure leaves out the longest combo, which UpdateZombieBar adds back
        // after the combo animation. For example, 40 hits with a combo of 8 out of 80 zombies
        // shows 40 percent first, then 50.
        zombiePercent = (LevelController.numberOfZombiesHit - LevelController.longestCombo) * 100 / LevelController.totalNumberOfZombies;
		zombiesTotalText.text = LevelController.totalNumberOfZombies.ToString();
			
		
		textManager.GetTextToMatchCollider(TextIds.money.ToString(), moneyText);
		moneyTotalText.text = GeneralFunctions.ConvertMoney(LevelController.totalMoneyPerLevel);
        // Money share before any bonus; UpdateMoneyBar recomputes it after adding the distance
        // bonus.
        moneyPercent = ((LevelController.moneyPerLevel * 100) / LevelController.totalMoneyPerLevel);


        // A positive saved distance from an unfinished earlier day puts the marker arrow at that
        // share of the bar; with nothing saved, the arrow is hidden.
        if (gameStatus.savedProperties.distanceLastDay > 0)
        {
            float distanceTempPercent = (gameStatus.savedProperties.distanceLastDay * 100) / LevelController.distanceTotal;
            distanceArrowProgress.localPosition = new Vector3((distanceTempPercent * arrowMoveDistance) / 100, 0, 0);
        }
        else
        {
            distanceArrowProgress.gameObject.SetActive(false);
        }

        moneyPerLevel = (int)LevelController.moneyPerLevel;
        // Counts the permanentCoins entries equal to 1. With the infinite purchase, this count
        // becomes the prize multiplier and picks which doubleCoinsImage to show.
        int cutiaInCare = 0;
        for (int i = 0; i < gameStatus.permanentCoins.Length; i++)
        {
            if (gameStatus.permanentCoins[i]==1)
            {
                cutiaInCare += 1;
            }
        }
        if (gameStatus.savedProperties.hasBoughtDoubleCoinsInfinite)
        {
            doubleCoinInfinite = doubleCoinInfinite * (cutiaInCare);
            for (int i = 0; i < doubleCoinsImage.Length; i++)
            {
                // Only the image at index count minus one is active, so a count of 2 shows
                // doubleCoinsImage[1] and hides the rest.
                if (i == cutiaInCare - 1)
                {
                    doubleCoinsImage[i].SetActive(true);
                }
                else
                {
                    doubleCoinsImage[i].SetActive(false);
                }
            }
        }
        else
        {
            doubleCoinInfinite = 1;
            for (int i = 0; i < doubleCoinsImage.Length; i++)
            {
                doubleCoinsImage[i].SetActive(false);
            }
        }
        // Captured before any key is spent, so the prize table stays the same for every set in
        // this popup.
        tempNumberOfKeysForPrizes = LevelController.numberOfKey;

        if (LevelController.levelComplete)
        {
            levelCompleteScad = 2;
        }
        else
        {
            levelCompleteScad = 1;
        }
        // false reuses the BoxHolder child already under boxInterface as set 1; later sets are
        // instantiated.
        InstantiateBoxes(false);

        tempNumberOfKeys = LevelController.numberOfKey;

        // Both labels show the truncated integer of bonusForHighScore percent of the money. The
        // exact float is kept in bonusMoneyForLongDistance for UpdateMoneyBar.
        distanceBonusMoneyText.text = ((int)(gameStatus.bonusForHighScore*LevelController.moneyPerLevel)/100).ToString();
        comboZombieText.text = LevelController.longestCombo.ToString();
        bonusMoneyText.text = ((int)(gameStatus.bonusForHighScore * LevelController.moneyPerLevel) / 100).ToString();
        bonusMoneyForLongDistance = gameStatus.bonusForHighScore * LevelController.moneyPerLevel / 100;
        // numberOfVideoRewardPressed must be a valid index here. The listener keeps it below the
        // array length, and the navigation buttons keep it at 0 or above.
        bonusMoneyForWatchedVideo =  gameStatus.videoRewardMoneyPercentage[gameStatus.numberOfVideoRewardPressed] * LevelController.moneyPerLevel / 100;

    }

    /// <summary>
    /// Polls the three bonus animators each frame. When one reaches its "AnimDone" state, it is
    /// flagged, destroyed and, for distance and combo, followed by the bar update it unlocks. Each
    /// flag is set before Destroy so the destroyed animator is not read again.
    /// </summary>
    void Update()
    {
        if (!distanceBonusAnimationViewed)
        {
            if (distanceBonusAnimation.GetCurrentAnimatorStateInfo(0).IsName("AnimDone"))
            {
                distanceBonusAnimationViewed = true;
                Destroy(distanceBonusAnimation.gameObject);
                // Distance bonus finished: the money bar grows, and it may in turn start the combo
                // bonus.
                UpdateMoneyBar();
            }
        }

        if (!comboBonusAnimationViewed)
        {
            if (comboBonusAnimation.GetCurrentAnimatorStateInfo(0).IsName("AnimDone"))
            {
                comboBonusAnimationViewed = true;
                Destroy(comboBonusAnimation.gameObject);
                // Combo bonus finished: the zombie bar now counts the longest combo as well.
                UpdateZombieBar();
            }
        }

        if (!moneyBonusAnimationViewed)
        {
            if (moneyBonusAnimation.GetCurrentAnimatorStateInfo(0).IsName("AnimDone"))
            {
                moneyBonusAnimationViewed = true;
                Destroy(moneyBonusAnimation.gameObject);
            }
        }
    }
    /// <summary>
    /// Second zombie bar pass, run after the combo bonus. It tweens the percent text and killed
    /// count from the values MoveZombieProgressBar left up to the full hit count, and scales the
    /// bar to match.
    /// </summary>
    private void UpdateZombieBar()
    {
        float zombiePercent = (LevelController.numberOfZombiesHit * 100) / LevelController.totalNumberOfZombies;
        tween.ValueTo(this.zombiePercent, zombiePercent, 0.5f, "UpdateZombiePercentText", this.gameObject);
        tween.ValueTo((LevelController.numberOfZombiesHit-LevelController.longestCombo), LevelController.numberOfZombiesHit, 0.5f, "UpdateZombieKilledText", this.gameObject);
        tween.MakeTween(MoveTween.ScaleTo, zombieProgressBar.gameObject, zombiePercent/100, zombieProgressBar.localScale.y, zombieProgressBar.localScale.z, 0.5f, iTween.EaseType.linear, true, string.Empty, this.gameObject, 0, string.Empty, true);
        print("NEW PERCENT: " + zombiePercent);
        print("NR OF ZOMBIES: " + LevelController.numberOfZombiesHit);
    }

    /// <summary>
    /// Adds the distance bonus to LevelController.moneyPerLevel, so later reads of the level money,
    /// such as the analytics reports, include it. It then tweens the money text and bar from the
    /// old value to the new one and starts the money bonus animator.
    /// </summary>
    private void UpdateMoneyBar()
    {
        GameManager.Instance.GetSoundManager().AddFxSound(GameManager.mainSoundHolder, "interfata/EndLevelBonusuri", false);
        // Keeps the pre-bonus amount as the start value of the money text tween.
        float colector= LevelController.moneyPerLevel;
        LevelController.moneyPerLevel += bonusMoneyForLongDistance;
        float moneyPercent = (LevelController.moneyPerLevel * 100) / LevelController.totalMoneyPerLevel;
        moneyBonusAnimation.speed = 1;
        tween.ValueTo(this.moneyPercent, moneyPercent, 0.5f, "UpdateMoneyPercentText", this.gameObject);
        tween.ValueTo(colector, LevelController.moneyPerLevel, 0.5f, "UpdateMoneyMadeText", this.gameObject);
        // With a longest combo of 3 or more, the bar's completion starts the combo bonus;
        // otherwise the sequence ends here.
        if (LevelController.longestCombo >= 3)
        {
            tween.MakeTween(MoveTween.ScaleTo, moneyProgressBar.gameObject, moneyPercent/ 100, moneyProgressBar.localScale.y, moneyProgressBar.localScale.z, 0.5f, iTween.EaseType.linear, true, "StartZombieBonus", this.gameObject, 0, string.Empty, true);
        }
        else
        {                                                   
            tween.MakeTween(MoveTween.ScaleTo, moneyProgressBar.gameObject, moneyPercent/ 100, moneyProgressBar.localScale.y, moneyProgressBar.localScale.z, 0.5f, iTween.EaseType.linear, true, string.Empty, this.gameObject, 0, string.Empty, true);
        }
    }

    /// <summary>
    /// Counts the set and points boxHolder at its boxes before prizes are calculated, because
    /// CalculateMoneyPrizes reads both. New sets are parented under boxInterface at X 20 and
    /// tweened to X 0 over half a second, while InstantiateNewBoxes slides the replaced set to -20.
    /// </summary>
    private void InstantiateBoxes(bool instantiateBoolNew)
    {
        setOfBoxesInstantiate += 1;
        if (instantiateBoolNew)
        {
            GameObject newBoxHolder = Instantiate(boxHolderPrefab) as GameObject;
            newBoxHolder.transform.parent = boxInterface.transform;
            newBoxHolder.transform.localPosition = new Vector3(20f, -0.48f, 24f);
            newBoxHolder.transform.localEulerAngles = Vector3.zero;
            tween.MakeTween(MoveTween.MoveTo, newBoxHolder.gameObject, 0f, -0.48f,24f, 0.5f, iTween.EaseType.linear, true, string.Empty, this.gameObject, 0, string.Empty, true);
            boxHolder = newBoxHolder.transform;
        }
        else
        {
            boxHolder = boxInterface.transform.FindChild("BoxHolder").transform;
        }
        CalculateMoneyPrizes();
    }

    /// <summary>
    /// First link of the results chain, invoked from FadeAlphaToBack. It tweens the percent text
    /// from 0, fades the bar's first child and scales the bar; its completion calls
    /// MoveZombieProgressBar.
    /// </summary>
    private void MoveDistanceProgressBar()
    {
        GameManager.Instance.GetSoundManager().AddFxSound(GameManager.mainSoundHolder, "interfata/BaraNormalaSound", false);
        tween.ValueTo(0f, distancePercent, 0.5f, "UpdateDistancePercentText", this.gameObject);
        tween.MakeTween(FadeTween.FadeTo, distanceProgressBar.transform.GetChild(0).gameObject, 0, 0.5f, "linear", string.Empty, this.gameObject, 0, "fadeTween", true);
        tween.MakeTween(MoveTween.ScaleTo, distanceProgressBar.gameObject, distancePercent/ 100, distanceProgressBar.localScale.y, distanceProgressBar.localScale.z, 0.5f, iTween.EaseType.linear, true, "MoveZombieProgressBar", this.gameObject, 0, string.Empty, true);
    }

    /// <summary>
    /// Second link: the zombie percent and killed count still exclude the longest combo at this
    /// stage. Its completion calls MoveMoneyProgressBar.
    /// </summary>
    private void MoveZombieProgressBar()
    {
        GameManager.Instance.GetSoundManager().AddFxSound(GameManager.mainSoundHolder, "interfata/BaraNormalaSound", false);
        tween.ValueTo(0F, zombiePercent, 0.5f, "UpdateZombiePercentText", this.gameObject);        
	    tween.ValueTo(0, (LevelController.numberOfZombiesHit-LevelController.longestCombo), 0.5f, "UpdateZombieKilledText", this.gameObject);
        tween.MakeTween(FadeTween.FadeTo, zombieProgressBar.transform.GetChild(0).gameObject, 0, 0.5f, "linear", string.Empty, this.gameObject, 0, "fadeTween", true);
        tween.MakeTween(MoveTween.ScaleTo, zombieProgressBar.gameObject, zombiePercent/ 100, zombieProgressBar.localScale.y, zombieProgressBar.localScale.z, 0.5f, iTween.EaseType.linear, true, "MoveMoneyProgressBar", this.gameObject, 0, string.Empty, true);
    }

    /// <summary>
    /// Last link of the base chain. The bar's completion callback picks the next step: the distance
    /// bonus if LevelController.bonusForDistance, else the combo bonus for a combo of 3 or more,
    /// else nothing. The distance path reaches the combo bonus later through Update and
    /// UpdateMoneyBar.
    /// </summary>
    private void MoveMoneyProgressBar()
    {
        GameManager.Instance.GetSoundManager().AddFxSound(GameManager.mainSoundHolder, "interfata/BaraNormalaSound", false);
        tween.ValueTo(0F, moneyPercent, 0.5f, "UpdateMoneyPercentText", this.gameObject);
        tween.ValueTo(0f,LevelController.moneyPerLevel, 0.5f, "UpdateMoneyMadeText", this.gameObject);
        if (LevelController.bonusForDistance)
        {
            tween.MakeTween(FadeTween.FadeTo, moneyProgressBar.transform.GetChild(0).gameObject, 0, 0.5f, "linear", string.Empty, this.gameObject, 0, "fadeTween", true);
            tween.MakeTween(MoveTween.ScaleTo, moneyProgressBar.gameObject, moneyPercent/ 100, moneyProgressBar.localScale.y, moneyProgressBar.localScale.z, 0.5f, iTween.EaseType.linear, true, "StartBonuses", this.gameObject, 0, string.Empty, true);
        }
        else if (LevelController.longestCombo>=3)
        {
            tween.MakeTween(FadeTween.FadeTo, moneyProgressBar.transform.GetChild(0).gameObject, 0, 0.5f, "linear", string.Empty, this.gameObject, 0, "fadeTween", true);
            tween.MakeTween(MoveTween.ScaleTo, moneyProgressBar.gameObject, moneyPercent/ 100, moneyProgressBar.localScale.y, moneyProgressBar.localScale.z, 0.5f, iTween.EaseType.linear, true, "StartZombieBonus", this.gameObject, 0, string.Empty, true);
        }
        else
        {
            tween.MakeTween(FadeTween.FadeTo, moneyProgressBar.transform.GetChild(0).gameObject, 0, 0.5f, "linear", string.Empty, this.gameObject, 0, "fadeTween", true);
            tween.MakeTween(MoveTween.ScaleTo, moneyProgressBar.gameObject, moneyPercent/ 100, moneyProgressBar.localScale.y, moneyProgressBar.localScale.z, 0.5f, iTween.EaseType.linear, true, string.Empty, this.gameObject, 0, string.Empty, true);
        }
    }

    /// <summary>
    /// Unfreezes the distance bonus animator; Update notices its end and calls UpdateMoneyBar.
    /// </summary>
    private void StartBonuses()
    {
        GameManager.Instance.GetSoundManager().AddFxSound(GameManager.mainSoundHolder, "interfata/EndLevelBonusuri", false);
        distanceBonusAnimation.speed = 1;
    }
    
    /// <summary>
    /// Unfreezes the combo animator; Update notices its end and calls UpdateZombieBar.
    /// </summary>
    private void StartZombieBonus()
    {
        GameManager.Instance.GetSoundManager().AddFxSound(GameManager.mainSoundHolder, "interfata/EndLevelBonusuri", false);
        comboBonusAnimation.speed = 1;
    }

    /// <summary>
    /// Tween update callbacks reached by name. Each truncates the tweened float, so 44.9 shows as
    /// 44%.
    /// </summary>
    private void UpdateDistancePercentText(float value)
    {
        distanceProgressText.text = ((int)value).ToString() + "%";
    }
    private void UpdateZombiePercentText(float value)
    {
        zombieProgressText.text = ((int)value).ToString() + "%";
    }

    private void UpdateMoneyPercentText(float value)
    {
        moneyProgressText.text = ((int)value).ToString() + "%";
    }

    private void UpdateZombieKilledText(float value)
    {
        zombiesKilledText.text = ((int)value).ToString();
    }

    /// <summary>
    /// Money amounts pass through GeneralFunctions.ConvertMoney, as the money total does in Start.
    /// </summary>
    private void UpdateMoneyMadeText(float value)
    {
        moneyMadeText.text = GeneralFunctions.ConvertMoney(value);
    }

	/// <summary>
	/// Despite the parameter name, true activates every objectForHide entry and enables the
	/// animator on the first entry's parent, while false deactivates them. Either call hides one
	/// navigation button: the junkyard button after a completed level, the level-select button
	/// otherwise. objectForHide must have at least one entry.
	/// </summary>
	private void HideShowObject(bool hide)
	{
		for(int i=0; i<objectForHide.Length;i++)
		{
			objectForHide[i].SetActive(hide);
		}
		if(LevelController.levelComplete)
		{		    
            junkyardButton.SetActive(false);
		}
		else
		{			
			levelSelectButton.SetActive(false);
		}

		if(hide)
		{
			objectForHide[0].transform.parent.GetComponent<Animator>().enabled=true;
		}
		else
		{
			objectForHide[0].transform.parent.GetComponent<Animator>().enabled=false;
		}
	}

	/// <summary>
	/// Raises the backdrop alpha toward 0.4 at 1 per second, reaching it after about 0.4 s, while
	/// the loop itself runs for 2 s of frame time.
	/// </summary>
	IEnumerator FadeAlphaToBack()
	{
		float t = 0;
		float alphaNumber=0;
		while(t<2)
		{
			t += Time.deltaTime;
            alphaNumber = Mathf.MoveTowards(alphaNumber, .4f, Time.deltaTime);
			bgInterfaceAlpha.GetComponent<SpriteRenderer>().color = new Color(1f,1f,1f,alphaNumber);
			yield return null;
		}
		// Only after the fade does the level-complete reverse event fire. The results appear 0.2 s
		// later, and the distance bar starts 0.3 s after that.
		LevelController.TriggerLevelCompleteReverseEvent();
		yield return new WaitForSeconds(0.2f);
		HideShowObject(true);
		GameManager.Instance.GetSoundManager().AddFxSound(GameManager.mainSoundHolder, "interfata/ShowResults", false);
		AddSound();
        Invoke("MoveDistanceProgressBar", 0.3f);
        // This counter decides when the double-coin video is offered: always when no keys were
        // earned, otherwise on odd counts. In both cases the offer needs an available incentivized
        // ad, the energy manager's permission and no infinite double-coin purchase.
        savedProperties.showVideoAdsForDoubleCoinNumber += 1;
        if (LevelController.numberOfKey == 0)
        {
            showVideoRewardsDoubleCoin = true;
            if (Heyzap.HZIncentivizedAd.IsAvailable() && GameManager.Instance.GetEnergyManager().IsVideoForDoubleCoinsAvailable() && !gameStatus.savedProperties.hasBoughtDoubleCoinsInfinite)
            {            
                VideoRewardForDoubleCoinIn();
            }
        }
        else if (savedProperties.showVideoAdsForDoubleCoinNumber % 2 == 1)
        {
            showVideoRewardsDoubleCoin = true;
            if (Heyzap.HZIncentivizedAd.IsAvailable() && GameManager.Instance.GetEnergyManager().IsVideoForDoubleCoinsAvailable() && !gameStatus.savedProperties.hasBoughtDoubleCoinsInfinite)
            {
                VideoRewardForDoubleCoinIn();
            }
        }
        else if (savedProperties.showVideoAdsForDoubleCoinNumber / 2 == 0)
        {
            savedProperties.showVideoAdsForDoubleCoinNumber = 0;
        }
    }

	/// <summary>
	/// Spends one key and refreshes its label; it runs once per opened box.
	/// </summary>
	private void UpdateKeys()
	{
        LevelController.numberOfKey -= 1;
		numberOfKeys.text = "X" + LevelController.numberOfKey.ToString();
	}

	/// <summary>
	/// Credits a prize to both the saved coins and the level money, tweening the money text from
	/// the old total to the new one. It is used for the double-coin video reward.
	/// </summary>
	private void UpdateMoneyGeneral(float prize)
	{
        savedProperties.coins += prize;       //Update coins in saved properties.
        LevelController.moneyPerLevel += prize;
        tween.ValueTo(LevelController.moneyPerLevel-prize, LevelController.moneyPerLevel, 0.5f, "UpdateMoneyMadeText", this.gameObject); //TWEEN for Money.
	}

    /// <summary>
    /// Box prizes go only to the saved coins; the level money and its text stay unchanged.
    /// </summary>
    private void UpdateMoneyFromBoxes(float prize)
    {
        savedProperties.coins += prize;       //Update coins in saved properties.
    }


	/// <summary>
	/// Applies a big prize to a box. When loose is true the box was not chosen, so its prize is
	/// only displayed: fuel and double-coin bonuses are written to saved properties only when loose
	/// is false. Money is credited by the caller, not here.
	/// </summary>
	private void GiveBigPrize(BigPrize prize, Transform parentObj,float prizeMoney, float textPos,bool loose)
	{
		switch (prize)
		{
		case BigPrize.Money:

			bonusMoney = prizeMoney;
			InstantiatePrizePrefab(BigPrize.Money, parentObj,bonusMoney , textPos, loose);


			break;
		case BigPrize.Fuel:
            if (!loose)
            {
                savedProperties.bonusFuel = 5;
            }

			InstantiatePrizePrefab(BigPrize.Fuel, parentObj,0, textPos, loose);
			
			
			break;
		case BigPrize.DoubleCoins:
            if (!loose)
            {
                savedProperties.bonusDoubleCoins = 20;
            }

			InstantiatePrizePrefab(BigPrize.DoubleCoins, parentObj,0, textPos, loose);

			
			break;
		default:
			break;
		}
	}

	/// <summary>
	/// Asks the box's BoxWithPrize to create its prize object, choosing the opened or not-chosen
	/// variant by loose, and then fills it in. Child 0 of that object holds the sprite and child 1
	/// the text.
	/// </summary>
	private void InstantiatePrizePrefab(BigPrize prize, Transform parentObj,float prizeMoney, float textPos,bool loose)
	{
		if(!loose)
		{
			parentObj.gameObject.GetComponent<BoxWithPrize>().InstantiatePrizePrefab(parentObj);
		}
		else
		{
			parentObj.gameObject.GetComponent<BoxWithPrize>().InstantiatePrizePrefabLoose(parentObj);
		}
		TextMesh  prizeText;
		SpriteRenderer prizeSprite= parentObj.gameObject.GetComponent<BoxWithPrize>().prizePrefabObj.transform.GetChild(0).GetComponent<SpriteRenderer>();
        prizeText = parentObj.gameObject.GetComponent<BoxWithPrize>().prizePrefabObj.transform.GetChild(1).GetComponent<TextMesh>();
		bonusMoney = prizeMoney;
		switch (prize)
		{
		case BigPrize.Money:
			prizeText.text = GeneralFunctions.ConvertMoney(bonusMoney) + " $";
			// Money uses sprite 0, except the big-prize box of the big-prize set, which uses
			// sprite 1.
			if(setOfBoxesInstantiate != setOfBoxesWithBigPrize || parentObj.name != "Box" + bigPrizeNumber)
			{
				prizeSprite.sprite = prizeSpriteArray[0];
			}
			else
			{
				prizeSprite.sprite = prizeSpriteArray[1];
			}
			break;
		case BigPrize.Fuel:
			prizeSprite.sprite = prizeSpriteArray[2];
			// Raises the static text offset from 2.7 to 3.6; it keeps that value until the next
			// Start.
			textOverBoxPos = 3.6f;
            prizeText.text = string.Empty;
			
			break;
		case BigPrize.DoubleCoins:
			prizeSprite.sprite = prizeSpriteArray[3];
			textOverBoxPos = 3.6f;
			prizeText.text = string.Empty;
			
			break;
		default:
			break;
		}	
		// textPos is the per-box offset of -0.5, 0 or 0.5 from ExecuteAnimationBox or
		// ShowOtherPrizes.
		parentObj.gameObject.GetComponent<BoxWithPrize>().MoveUpPrizePrefab(textPos);
	}


	/// <summary>
	/// Dispatches on the clicked object's name. Several name checks run for the same click, and the
	/// game status is saved after every click.
	/// </summary>
	public override void PerformClickActions(GameObject button)
	{
		//In case of "JUNKYARD"
		if (button.name == AllButtons.JunkyardButton_EndLevelPopup.ToString())
		{
			nextScene = SceneNames.Junkyard;
            if (!LevelController.levelComplete)
            {
                // An unfinished day stores its distance so the next results screen can mark it
                // with the arrow; a completed day clears it.
                gameStatus.savedProperties.distanceLastDay = LevelController.distanceProgress; 
            }
            else
            {
                gameStatus.savedProperties.distanceLastDay = 0;
            }
            // The video was offered but not watched, so the reward drops back one step, clamped
            // at 0; each watched video raises it one step.
            if (videoRewardForDoubleCoinEnabled && !doubleMoneyVideoPress)
            {
                gameStatus.numberOfVideoRewardPressed -= 1;
                if (gameStatus.numberOfVideoRewardPressed < 0)
                {
                    gameStatus.numberOfVideoRewardPressed = 0;
                }
            }
            GameManager.Instance.GetSoundManager().AddFxSound(GameManager.mainSoundHolder, "interfata/ButtonSoundForward", false);
		

			// With no keys, the popup closes and ShowInterstitial loads nextScene. With keys, the
			// box interface opens, and the scene loads once InstantiateNewBoxes finds the keys
			// spent.
			if (LevelController.numberOfKey < 1)
			{
				ShowInterstitial();
				DisablePopup();
			}
			else
			{
				boxInterface.SetActive(true);
                levelSelectButton.SetActive(false);
                junkyardButton.SetActive(false);
				// The double-coin offer is hidden once the boxes are shown.
				VideoRewardForDoubleCoinOut();
			}
		}

		//In case of "LEVEL SELECTED"
		if (button.name == AllButtons.LevelSelect_EndLevelPopup.ToString())
		{
			nextScene = SceneNames.Map;
            if (!LevelController.levelComplete)
            {
                gameStatus.savedProperties.distanceLastDay = LevelController.distanceProgress;
            }
            else
            {
                gameStatus.savedProperties.distanceLastDay = 0;
            }

            // Same reward-step drop as for the junkyard button.
            if (videoRewardForDoubleCoinEnabled && !doubleMoneyVideoPress)
            {
                gameStatus.numberOfVideoRewardPressed -= 1;
                if (gameStatus.numberOfVideoRewardPressed < 0)
                {
                    gameStatus.numberOfVideoRewardPressed = 0;
                }
            }
            GameManager.Instance.GetSoundManager().AddFxSound(GameManager.mainSoundHolder, "interfata/ButtonSoundForward", false);
			

			if (LevelController.numberOfKey < 1)
			{
				ShowInterstitial();
				DisablePopup();
			}
			else
			{
				boxInterface.SetActive(true);
                levelSelectButton.SetActive(false);
                junkyardButton.SetActive(false); 
                VideoRewardForDoubleCoinOut();
			}
		}

		// Closing loads the nextScene chosen earlier by the junkyard or level-select button.
		if (button.name == AllButtons.CloseButton_EndLevelPopup.ToString())
		{			
			DisablePopup();
            ShowInterstitial();
			GameManager.Instance.GetSoundManager().AddFxSound(GameManager.mainSoundHolder, "interfata/ButtonSoundBackward", false);
		}
		// A box click counts only while keys remain. Boxes are named "Box1" to "BoxN" in their
		// holder's child order. The match becomes the chosen box, and every other box's collider
		// is disabled so no second box opens in the same set.
		if (LevelController.numberOfKey> 0 && button.name.Contains("Box"))
		{	

            for (int i = 1; i <= boxHolder.childCount; i++)
            {

                if (button.name == "Box" + i)
                {
                    GameManager.Instance.GetSoundManager().AddFxSound(GameManager.mainSoundHolder, "interfata/BoxClickSound", false);
                    DisablePopup();
                    selectedBox = button.gameObject;
                    scriptFromSelectedBox = selectedBox.GetComponent<BoxWithPrize>();
                    numberOfBoxClicked = i;
                    scriptFromSelectedBox.PutBoxInRotationZero();
                    // The effect holder's children line up with the box numbers, so box 2 uses
                    // child 1.
                    selectedBosEffectHolder.GetChild(numberOfBoxClicked-1).GetComponent<Animator>().SetBool("startEffect",true);
                    // The prize is revealed after 0.5 s, letting the selection effect play first.
                    Invoke("ExecuteAnimationBox",0.5f);
                    selectedBox.GetComponent<Collider>().enabled = false;
                    UpdateKeys();
                    // With the last key spent, closing is blocked until InstantiateNewBoxes either
                    // offers the key video, which re-enables close, or moves on.
                    if (LevelController.numberOfKey == 0)
                    {
                        closeButton.GetComponent<Collider>().enabled = false;
                    }
                        
                }
                else
                {
                    boxHolder.FindChild("Box" + i).gameObject.GetComponent<Collider>().enabled = false;
                }
            }


		}

        //Watch video for extra key.
        if (button.name == AllButtons.WatchVideoButtonForKey.ToString())
        {
            // Showing the ad also lowers the interstitial counter. Below 2 it becomes 0, above
            // minRestartsToShowInterstitial it becomes that minimum minus 2, and otherwise it
            // drops by 2. With a minimum of 4, counts of 1, 3 and 7 become 0, 1 and 2.
            Heyzap.HZIncentivizedAd.Show();
            if (gameStatus.savedProperties.showAdsNumber - 2 < 0)
            {
                gameStatus.savedProperties.showAdsNumber = 0;
            }
            else if (gameStatus.savedProperties.showAdsNumber > gameStatus.minRestartsToShowInterstitial)
            {
                gameStatus.savedProperties.showAdsNumber = gameStatus.minRestartsToShowInterstitial - 2;
            }
            else
            {
                gameStatus.savedProperties.showAdsNumber -= 2;
            }
            print("Watch Video Button For Key");
            // The button is disabled and the popup closed until the ad listener reports.
            // doubleMoneyVideoPress set to false routes the result to the key reward.
            button.gameObject.GetComponent<Collider>().enabled = false;
            DisablePopup();

            GameManager.Instance.GetSoundManager().AddFxSound(GameManager.mainSoundHolder, "interfata/ButtonSoundForward", false);
            doubleMoneyVideoPress = false;
            showBonusKey = true;
            
            GameOps.ReportEvent("incentivized_video_ad_set", new object[] { "place", "level_end", "present_type", "key", "type_amount", gameStatus.savedPropertiesSecond.keyRewardForWatchVideo.ToString(), "coins_balance", gameStatus.savedProperties.coins.ToString(), "last_played_day", (gameStatus.savedProperties.numberOfDay - 1).ToString(), "total_coins_spent", gameStatus.savedPropertiesSecond.coinsSpent.ToString(), "max_vehicle", (gameStatus.savedProperties.carsUnlock+1).ToString() });
        }
        // Unlike the key button, this leaves the popup enabled. doubleMoneyVideoPress set to true
        // routes the listener result to DoubleCoinEarned.
        if (button.name == AllButtons.WatchVideoButtonForDoubleCoins.ToString())
        {
            print("Watch Video Button For Double Coins");
            Heyzap.HZIncentivizedAd.Show();
            if (gameStatus.savedProperties.showAdsNumber - 2 < 0)
            {
                gameStatus.savedProperties.showAdsNumber = 0;
            }
            else if (gameStatus.savedProperties.showAdsNumber > gameStatus.minRestartsToShowInterstitial)
            {
                gameStatus.savedProperties.showAdsNumber = gameStatus.minRestartsToShowInterstitial - 2;
            }
            else
            {
                gameStatus.savedProperties.showAdsNumber -= 2;
            }
            button.gameObject.GetComponent<Collider>().enabled = false;
            GameManager.Instance.GetSoundManager().AddFxSound(GameManager.mainSoundHolder, "interfata/ButtonSoundForward", false);
            doubleMoneyVideoPress = true;
            
            GameOps.ReportEvent("incentivized_video_ad_set", new object[] { "place", "level_end", "present_type", "coins", "type_amount", LevelController.moneyPerLevel.ToString(), "coins_balance", gameStatus.savedProperties.coins.ToString(), "last_played_day", (gameStatus.savedProperties.numberOfDay - 1).ToString(), "total_coins_spent", gameStatus.savedPropertiesSecond.coinsSpent.ToString(), "max_vehicle", (gameStatus.savedProperties.carsUnlock+1).ToString() });
        }
        gameStatus.SaveGameStatus();
	}

    /// <summary>
    /// Marks the offer as shown and highlights the current reward step. The child of
    /// percentVideoRewardHolder at numberOfVideoRewardPressed turns yellow, the rest turn white at
    /// alpha 100 of 255, and each label shows its percentage. The holder must not have more
    /// children than videoRewardMoneyPercentage has entries.
    /// </summary>
    private void VideoRewardForDoubleCoinIn()
    {
        videoRewardForDoubleCoinEnabled = true;
        for (int i = 0; i < percentVideoRewardHolder.childCount; i++)
        {
            if (i == gameStatus.numberOfVideoRewardPressed)
            {
                percentVideoRewardHolder.GetChild(i).GetComponent<SpriteRenderer>().color = new Color32(255, 206, 0, 255);
                percentVideoRewardHolder.GetChild(i).GetChild(0).GetComponent<TextMesh>().color = new Color32(255, 206, 0, 255);
                percentVideoRewardHolder.GetChild(i).GetChild(0).GetComponent<TextMesh>().text = gameStatus.videoRewardMoneyPercentage[i].ToString() + "%";
            }
            else
            {
                percentVideoRewardHolder.GetChild(i).GetComponent<SpriteRenderer>().color = new Color32(255, 255, 255, 100);
                percentVideoRewardHolder.GetChild(i).GetChild(0).GetComponent<TextMesh>().color = new Color32(255, 255, 255, 100);
                percentVideoRewardHolder.GetChild(i).GetChild(0).GetComponent<TextMesh>().text = gameStatus.videoRewardMoneyPercentage[i].ToString() + "%";
            }
        }
        // The first offer ever plays the tutorial variant and records that it was seen; later
        // offers play the plain one.
        if (!gameStatus.tutorialForVideorewardWasSeen)
        {
            bonusDoubleCoinHolder.GetComponent<Animator>().SetBool("watchVideoIn",true);
            gameStatus.tutorialForVideorewardWasSeen = true;
            tutorialMoneyBonusAnimation.SetBool("watchVideoInTutorial",true);
        }
        else
        {
            bonusDoubleCoinHolder.GetComponent<Animator>().SetBool("watchVideoInWithoutTutorial", true);
        }
       
    }

    /// <summary>
    /// Clears all three animator flags so that whichever variant was playing exits.
    /// </summary>
    private void VideoRewardForDoubleCoinOut()
    {
        bonusDoubleCoinHolder.GetComponent<Animator>().SetBool("watchVideoIn", false);
        bonusDoubleCoinHolder.GetComponent<Animator>().SetBool("watchVideoInWithoutTutorial", false);
        tutorialMoneyBonusAnimation.SetBool("watchVideoInTutorial", false);
    }


    /// <summary>
    /// Grants the amount fixed in Start: with a step percentage of 50 and level money of 400, that
    /// is 200 coins.
    /// </summary>
    private void DoubleCoinEarned()
    {
        UpdateMoneyGeneral(bonusMoneyForWatchedVideo);
        print("ATAT MAI ADAUG: " + gameStatus.videoRewardMoneyPercentage[gameStatus.numberOfVideoRewardPressed] * LevelController.moneyPerLevel / 100);
    }


    /// <summary>
    /// With keys left, the used set slides out and a new one is built. Otherwise the popup either
    /// offers the key video or moves on to the interstitial, based on the counter.
    /// </summary>
    private void InstantiateNewBoxes()
    {
        // Keys remain, either left over or just granted by the key video, so another set is built.
        if (LevelController.numberOfKey >0)
        {
            DebugMessages.Write("1111111111111111");
			if (!showBonusKey)
			{
                DebugMessages.Write("22222222222222");
                // The used set slides to X -20 over 0.3 s, and the popup is re-enabled when it
                // arrives.
                tween.MakeTween(MoveTween.MoveTo, boxHolder.gameObject, -20f, -.48f, 24f, 0.3f, iTween.EaseType.linear, true, "EnablePopup", this.gameObject, 0, string.Empty,true);
			}
			else
			{
                DebugMessages.Write("3333333333333333");
                tween.MakeTween(MoveTween.MoveTo, bonusKeyHolder, -20f, -.48f, 24f, 0.3f, iTween.EaseType.linear, true, "EnablePopup", this.gameObject, 0, string.Empty, true); ;
                // Taking the key video resets its offer counter.
                savedProperties.showVideoAdsForNewKeyNumber = 0;
				showBonusKey=false;
			}
            // Stops the selection effect of the last opened box before the new set replaces it.
            selectedBosEffectHolder.GetChild(numberOfBoxClicked - 1).GetComponent<Animator>().SetBool("startEffect", false);
            InstantiateBoxes(true);
            GameManager.Instance.GetSoundManager().AddFxSound(GameManager.mainSoundHolder, "interfata/BoxSwitchSound", false);            
        }
        else
        {
            DebugMessages.Write("444444444444444444");
            DebugMessages.Write("KEY NUMBER VIDEO REWARD:   " + savedProperties.showVideoAdsForNewKeyNumber);
            // The key video is offered only once this counter reaches 2. Below that, each time the
            // keys run out the counter rises, unless a video already gave keys, and the scene
            // moves on through ShowInterstitial.
            if (savedProperties.showVideoAdsForNewKeyNumber < 2)
            {
                if (!newKeyFromVideoWasGiven)
                {
                    savedProperties.showVideoAdsForNewKeyNumber += 1;
                }
                DebugMessages.Write("555555555555555");
                Invoke("ShowInterstitial", 0.5f);
            }
            else if (!showVideoRewardsDoubleCoin && Heyzap.HZIncentivizedAd.IsAvailable() && GameManager.Instance.GetEnergyManager().IsVideoForKeyBonusAvailable() && !newKeyFromVideoWasGiven)
            {
                // Offers the key video: the counter resets, the boxes slide out, bonusKeyHolder
                // slides in to X -0.5 and the popup is re-enabled. The close button works again so
                // the player can leave instead.
                DebugMessages.Write("666666666666666666");
                savedProperties.showVideoAdsForNewKeyNumber = 0;                      
                tween.MakeTween(MoveTween.MoveTo, boxHolder.gameObject, -20f, -.48f, 24f, 0.3f, iTween.EaseType.linear, true, string.Empty, this.gameObject, 0, string.Empty,true);
                selectedBosEffectHolder.GetChild(numberOfBoxClicked - 1).GetComponent<Animator>().SetBool("startEffect", false);
                GameManager.Instance.GetSoundManager().AddFxSound(GameManager.mainSoundHolder, "interfata/BoxSwitchSound", false);
                tween.MakeTween(MoveTween.MoveTo, bonusKeyHolder, -.5f, -.48f, 24f, 0.3f, iTween.EaseType.linear, true, "EnablePopup", this.gameObject, 0, string.Empty, true);
                closeButton.GetComponent<Collider>().enabled = true;

            }			
			else
			{
                DebugMessages.Write("7777777777777777777");
                // No key offer is possible, so the counter still rises unless keys were already
                // granted, and the scene moves on.
                if (!newKeyFromVideoWasGiven)
                {
                    savedProperties.showVideoAdsForNewKeyNumber += 1;
                }
				Invoke("ShowInterstitial", 0.5f);
			}
        }
    }

    /// <summary>
    /// Reveals the chosen box after the click delay. The horizontal offset is -0.5, 0 or 0.5 for
    /// boxes 1, 2 and 3. The box holds the big prize only if it is number bigPrizeNumber in the set
    /// numbered setOfBoxesWithBigPrize, and money from either kind of box goes straight to saved
    /// coins.
    /// </summary>
    private void ExecuteAnimationBox()
    {
        float numberTween;
        if (numberOfBoxClicked ==1)
        {
            numberTween = -.5f;
        }
        else if (numberOfBoxClicked == 2)
        {
            numberTween = 0f;
        }
        else
        {
            numberTween = .5f;
        }

        if (numberOfBoxClicked == bigPrizeNumber && setOfBoxesInstantiate == setOfBoxesWithBigPrize)
        {
            findBigPrize=true;
            if (randomBigPrize == 0) //money
            {
                bonusMoney = prizesForBox[numberOfBoxClicked-1];
                print("Big prize !!!!!!!!!!!!!!!!!!!!!!!!!!!!!!   ");
                UpdateMoneyFromBoxes(bonusMoney);
                GiveBigPrize((BigPrize)randomBigPrize, selectedBox.transform, bonusMoney, numberTween, false);
            }
            else //fuel or Double Coins
            {
                bonusMoney = 0;
                GiveBigPrize((BigPrize)randomBigPrize, selectedBox.transform, bonusMoney, numberTween, false);
            }
        }
        else
        {
            findBigPrize=false;
            print("NORMAL prize !!!!!!!!!!!!!!!!!!!!!!!!!!!!!!");
            bonusMoney = prizesForBox[numberOfBoxClicked-1];
            UpdateMoneyFromBoxes(bonusMoney);
            InstantiatePrizePrefab(BigPrize.Money, selectedBox.transform, bonusMoney, numberTween, false);
        }
        // Opens the chosen box, then reveals the others, which also schedules the next step.
        scriptFromSelectedBox.OpenBox();		
		ShowOtherPrizes();
    }

	/// <summary>
	/// Opens every box except the chosen one with loose set to true, so their contents are
	/// displayed but not credited here. It then reports the opened box and schedules
	/// InstantiateNewBoxes after 1.5 s.
	/// </summary>
	private void ShowOtherPrizes()
	{		
        float numberTween;
		for (int i = 0; i < boxHolder.childCount; i++)
		{
			if(i+1!=numberOfBoxClicked)
			{
				if (i+1 ==1)
				{
					numberTween = -.5f;
				}
				else if (i+1 == 2)
				{
					numberTween = 0f;
				}
				else
				{
					numberTween = .5f;
				}

				BoxWithPrize scriptFromBox = boxHolder.GetChild(i).gameObject.GetComponent<BoxWithPrize>();
				print("Cutie Selectata " + numberOfBoxClicked);
				print("Premiu Mare " + bigPrizeNumber);
				scriptFromBox.PutBoxInRotationZero();
				scriptFromBox.TurnOffLightFromBox();
				scriptFromBox.OpenBox();
                if (i+1 == bigPrizeNumber && setOfBoxesInstantiate == setOfBoxesWithBigPrize)
				{
                    if (randomBigPrize == 0) //money
					{
                        GiveBigPrize((BigPrize)randomBigPrize, boxHolder.GetChild(i).transform, prizesForBox[i], numberTween, true);
					}
					else
					{
                        GiveBigPrize((BigPrize)randomBigPrize, boxHolder.GetChild(i).transform, 0, numberTween, true);
					}
				}
				else
				{					
					InstantiatePrizePrefab(BigPrize.Money, boxHolder.GetChild(i).transform, prizesForBox[i], numberTween,true);
                    
				}
			}
		}		
		SubmitBoxEvent();
		Invoke("InstantiateNewBoxes",1.5f);
	}

    /// <summary>
    /// key_id counts the keys spent since Start: starting with 3 keys, the first box reports 1 and
    /// the second 2. The prize type is the big-prize kind only when the big prize was found, money
    /// otherwise. prize_value is the chosen box's entry in prizesForBox, which is -1 for a
    /// non-money big prize.
    /// </summary>
    private void SubmitBoxEvent()
    {
        int tempKeyID = tempNumberOfKeys - LevelController.numberOfKey;
        if (findBigPrize)
        {
            GameOps.ReportEvent("box_opened", new object[] { "key_id", tempKeyID.ToString(), "prize_type", (BigPrize)randomBigPrize, "prize_value", prizesForBox[numberOfBoxClicked - 1].ToString(), "coins_balance", gameStatus.savedProperties.coins.ToString(), "last_played_day", (gameStatus.savedProperties.numberOfDay - 1).ToString(), "total_coins_spent", gameStatus.savedPropertiesSecond.coinsSpent.ToString(), "max_vehicle", (gameStatus.savedProperties.carsUnlock + 1).ToString() });
        }
        else
        {
            GameOps.ReportEvent("box_opened", new object[] { "key_id", tempKeyID.ToString(), "prize_type", BigPrize.Money, "prize_value", prizesForBox[numberOfBoxClicked - 1].ToString(), "coins_balance", gameStatus.savedProperties.coins.ToString(), "last_played_day", (gameStatus.savedProperties.numberOfDay - 1).ToString(), "total_coins_spent", gameStatus.savedPropertiesSecond.coinsSpent.ToString(), "max_vehicle", (gameStatus.savedProperties.carsUnlock + 1).ToString() });
        }
    }
    

    public override void EnablePopup() 
	{
        base.EnablePopup();
	}

    #region ADS SHOW
    /// <summary>
    /// Counts one more level end in the saved interstitial counter and draws a threshold between
    /// minRestartsToShowInterstitial and maxRestartsToShowInterstitial inclusive. The ad shows, and
    /// the counter restarts, once the counter reaches the threshold and an interstitial is
    /// available. For example, with min 3 and max 5, a counter of 4 shows an ad only when the draw
    /// is 3 or 4.
    /// </summary>
    private void ShowInterstitial()
    {
        savedProperties.showAdsNumber += 1;
        gameStatus.SaveGameStatus();
        int randomShowInterstitial = UnityEngine.Random.Range(gameStatus.minRestartsToShowInterstitial, gameStatus.maxRestartsToShowInterstitial + 1);
        if (Heyzap.HZInterstitialAd.IsAvailable() && randomShowInterstitial <= savedProperties.showAdsNumber)
        {
            savedProperties.showAdsNumber = 0;
            gameStatus.SaveGameStatus();
            Heyzap.HZInterstitialAd.Show();
        }

        // The scene load follows at once, whether or not an ad was shown.
        AdFinished("user hasBoughtSomething");
    }

    #endregion

    #region Private Methods
    /// <summary>
    /// Fills prizesForBox for the current set from the table matching the key count at Start, using
    /// row currentLevel minus levelCompleteScad. A money penalty scales each value by
    /// moneyPenaltyPercent with integer division, so 50 percent of 305 gives 152.
    /// </summary>
    private void CalculateMoneyPrizes()
    {
        List<int> firstSet = new List<int>();
        List<int> secondSet = new List<int>();
        List<int> thirdSet = new List<int>();
        if (tempNumberOfKeysForPrizes == 1)
        {
            for (int i = 0; i < gameStatus.firstSetOfBoxes.GetLength(1); i++)
            {
                firstSet.Add(gameStatus.firstSetOfBoxes[savedProperties.currentLevel - levelCompleteScad, i]);
                if (LevelController.moneyPenalty)
                {
                    firstSet[i] = (gameStatus.moneyPenaltyPercent * firstSet[i]) / 100;
                }
                print(firstSet[i]);
            }        
        }
        else if (tempNumberOfKeysForPrizes == 2)
        {
            for (int i = 0; i < gameStatus.secondSetOfBoxes.GetLength(1); i++)
            {
                secondSet.Add(gameStatus.secondSetOfBoxes[savedProperties.currentLevel - levelCompleteScad, i]);
                if (LevelController.moneyPenalty)
                {
                    secondSet[i] = (gameStatus.moneyPenaltyPercent * secondSet[i]) / 100;
                }
                print(secondSet[i]);
            }
        }
        else if (tempNumberOfKeysForPrizes == 3)
        {
            for (int i = 0; i < gameStatus.thirdSetOfBoxes.GetLength(1); i++)
            {
                thirdSet.Add(gameStatus.thirdSetOfBoxes[savedProperties.currentLevel - levelCompleteScad, i]);
                if (LevelController.moneyPenalty)
                {
                    thirdSet[i] = (gameStatus.moneyPenaltyPercent * thirdSet[i]) / 100;
                }
                print(thirdSet[i]);
            }
        }
        


        // In the big-prize set, one box gets the big prize and the other two get different table
        // columns. One random entry is removed before the second is drawn, so the same column
        // cannot be used twice.
        if (setOfBoxesInstantiate == setOfBoxesWithBigPrize)
        {
            // bigPrizeNumber runs from 1 to the number of boxes, and prizesForBox has three slots,
            // so a holder must not have more than three boxes.
            bigPrizeNumber = UnityEngine.Random.Range(1, boxHolder.childCount + 1);
            randomBigPrize = UnityEngine.Random.Range(0, 1);
            if (randomBigPrize == 0) //money
            {
                if (tempNumberOfKeysForPrizes == 1)
                {
                    prizesForBox[bigPrizeNumber - 1] = gameStatus.bigPrizeForFirstSetOfBoxes[savedProperties.currentLevel - levelCompleteScad, UnityEngine.Random.Range(0, gameStatus.bigPrizeForFirstSetOfBoxes.GetLength(1))];
                    if (LevelController.moneyPenalty)
                    {
                        prizesForBox[bigPrizeNumber - 1] = (gameStatus.moneyPenaltyPercent * prizesForBox[bigPrizeNumber - 1]) / 100;
                    }
                    print("Premiu Mare Este " + prizesForBox[bigPrizeNumber - 1]);
                }
                else if (tempNumberOfKeysForPrizes == 2)
                {
                    prizesForBox[bigPrizeNumber - 1] = gameStatus.bigPrizeForSecondSetOfBoxes[savedProperties.currentLevel - levelCompleteScad, UnityEngine.Random.Range(0, gameStatus.bigPrizeForSecondSetOfBoxes.GetLength(1))];
                    if (LevelController.moneyPenalty)
                    {
                        prizesForBox[bigPrizeNumber - 1] = (gameStatus.moneyPenaltyPercent * prizesForBox[bigPrizeNumber - 1]) / 100;
                    }
                    print("Premiu Mare Este " + prizesForBox[bigPrizeNumber - 1]);
                }                
                else if (tempNumberOfKeysForPrizes == 3)
                {
                    prizesForBox[bigPrizeNumber - 1] = gameStatus.bigPrizeForThirdSetOfBoxes[savedProperties.currentLevel - levelCompleteScad, UnityEngine.Random.Range(0, gameStatus.bigPrizeForThirdSetOfBoxes.GetLength(1))];
                    if (LevelController.moneyPenalty)
                    {
                        prizesForBox[bigPrizeNumber - 1] = (gameStatus.moneyPenaltyPercent * prizesForBox[bigPrizeNumber - 1]) / 100;
                    }
                    print("Premiu Mare Este " + prizesForBox[bigPrizeNumber - 1]);
                }
                
            }
            else //fuel or Double Coins
            {
                // -1 marks a non-money big prize; ExecuteAnimationBox does not credit it.
                prizesForBox[bigPrizeNumber - 1] = -1;
            }

            if (tempNumberOfKeysForPrizes == 1)
            {
                if (bigPrizeNumber-1 == 0)
                {
                    int randomIndex = UnityEngine.Random.Range(0, firstSet.Count);
                    prizesForBox[1] = firstSet[randomIndex];
                    firstSet.RemoveAt(randomIndex);
                    prizesForBox[2] = firstSet[UnityEngine.Random.Range(0, firstSet.Count)];
                }
                else if (bigPrizeNumber-1 == 1)
                {
                    int randomIndex = UnityEngine.Random.Range(0, firstSet.Count);
                    prizesForBox[0] = firstSet[randomIndex];
                    firstSet.RemoveAt(randomIndex);
                    prizesForBox[2] = firstSet[UnityEngine.Random.Range(0, firstSet.Count)];
                }
                else
                {
                    int randomIndex = UnityEngine.Random.Range(0, firstSet.Count);
                    prizesForBox[0] = firstSet[randomIndex];
                    firstSet.RemoveAt(randomIndex);
                    prizesForBox[1] = firstSet[UnityEngine.Random.Range(0, firstSet.Count)];
                }
            }
            else if (tempNumberOfKeysForPrizes== 2)
            {
                if (bigPrizeNumber-1 == 0)
                {
                    int randomIndex = UnityEngine.Random.Range(0, secondSet.Count);
                    prizesForBox[1] = secondSet[randomIndex];
                    secondSet.RemoveAt(randomIndex);
                    prizesForBox[2] = secondSet[UnityEngine.Random.Range(0, secondSet.Count)];
                }
                else if (bigPrizeNumber-1 == 1)
                {
                    int randomIndex = UnityEngine.Random.Range(0, secondSet.Count);
                    prizesForBox[0] = secondSet[randomIndex];
                    secondSet.RemoveAt(randomIndex);
                    prizesForBox[2] = secondSet[UnityEngine.Random.Range(0, secondSet.Count)];
                }
                else
                {
                    int randomIndex = UnityEngine.Random.Range(0, secondSet.Count);
                    prizesForBox[0] = secondSet[randomIndex];
                    secondSet.RemoveAt(randomIndex);
                    prizesForBox[1] = secondSet[UnityEngine.Random.Range(0, secondSet.Count)];
                }
            }
            else if (tempNumberOfKeysForPrizes == 3)
            {
                if (bigPrizeNumber-1 == 0)
                {
                    int randomIndex = UnityEngine.Random.Range(0, thirdSet.Count);
                    prizesForBox[1] = thirdSet[randomIndex];
                    thirdSet.RemoveAt(randomIndex);
                    prizesForBox[2] = thirdSet[UnityEngine.Random.Range(0, thirdSet.Count)];
                }
                else if (bigPrizeNumber-1 == 1)
                {
                    int randomIndex = UnityEngine.Random.Range(0, thirdSet.Count);
                    prizesForBox[0] = thirdSet[randomIndex];
                    thirdSet.RemoveAt(randomIndex);
                    prizesForBox[2] = thirdSet[UnityEngine.Random.Range(0, thirdSet.Count)];
                }
                else
                {
                    int randomIndex = UnityEngine.Random.Range(0, thirdSet.Count);
                    prizesForBox[0] = thirdSet[randomIndex];
                    thirdSet.RemoveAt(randomIndex);
                    prizesForBox[1] = thirdSet[UnityEngine.Random.Range(0, thirdSet.Count)];
                }
            }
        }
        else
        {
            // Other sets give each of the three boxes a distinct column by drawing without
            // replacement, so each table row needs at least three columns.
            if (tempNumberOfKeysForPrizes == 1)
            {
                for (int i = 0; i < prizesForBox.Length; i++)
                {
                    int randomIndex = UnityEngine.Random.Range(0, firstSet.Count);
                    prizesForBox[i] = firstSet[randomIndex];
                    firstSet.RemoveAt(randomIndex);
                }            
            }
           
            else if (tempNumberOfKeysForPrizes == 2)
            {
                for (int i = 0; i < prizesForBox.Length; i++)
                {
                    int randomIndex = UnityEngine.Random.Range(0, secondSet.Count);
                    prizesForBox[i] = secondSet[randomIndex];
                    secondSet.RemoveAt(randomIndex);
                }
            }
           
            else if (tempNumberOfKeysForPrizes == 3)
            {
                for (int i = 0; i < prizesForBox.Length; i++)
                {
                    int randomIndex = UnityEngine.Random.Range(0, thirdSet.Count);
                    prizesForBox[i] = thirdSet[randomIndex];
                    thirdSet.RemoveAt(randomIndex);
                }
            }
           
        }

        // The infinite double-coin multiplier is applied last, after any penalty, so a 150 prize
        // with a multiplier of 2 becomes 300.
        for (int i = 0; i < prizesForBox.Length; i++)
        {
            prizesForBox[i] *= doubleCoinInfinite;
        }
    }

    /// <summary>
    /// Loads nextScene with the loading prefab; the response argument is not used.
    /// </summary>
    private void AdFinished(string response)
    {
        //Invoke the Loader
        loader.LoadNewScene(nextScene, true, LoadingDirection.Default, LoadingGraphics.LoadingPrefab.ToString());
    }

    /// <summary>
    /// Restarts the main loop sound on the main sound holder, passing savedProperties.musicOn
    /// through as the third argument.
    /// </summary>
    private void AddSound()
    {
        if (savedProperties.musicOn)
        {
            GameManager.Instance.GetSoundManager().AddLoopSound(GameManager.mainSoundHolder, GameManager.Instance.GetMainSound().name, true, true);

        }
        else
        {
            GameManager.Instance.GetSoundManager().AddLoopSound(GameManager.mainSoundHolder, GameManager.Instance.GetMainSound().name, false, true);
        }
    }

    #endregion
    }
