/*
 * Drives the in-game HUD: fuel, progress, boost, shot and bonus indicators, blood overlays, combo
 * counters and the tutorial popups. Start launches a coroutine that waits frame by frame for the
 * spawned player car, the level controller and the car component, places the checkpoint markers,
 * then subscribes to static events on GenericCar, LevelController and ZombieGeneric according to
 * the saved boost, weapon and bonus state. The handlers update widgets during play, and OnDestroy
 * removes each subscription this class adds so no static event keeps calling a destroyed HUD.
 * Tutorial popups chain through button clicks: each close collects the next panel's animators, and
 * Update starts them once the tutorial animator reaches that panel's idle state.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class InGameInterfaceController : GenericInterfaceController
{
	bool viewInterface = false;
	GenericCar playerController;
	public RectTransform fuelBar;
	public Image fuelBarColor;
	public Image fuelIndicatorColor;
	public Image fuelBGColor;
    public Animator fuelBgAnimation;
	public Image boostIndicator;
	public GameObject boostButton;
	public RectTransform carProgress;
    public RectTransform carProgressLastDay;
    public Transform checkpointObjectHolder;
	/// <summary>
	/// World positions of the placed checkpoint markers, one per child of checkpointObjectHolder;
	/// being static, they hold the values of the most recently set-up HUD.
	/// </summary>
	public static Vector3[] checkpointPosition;
    public GameObject fireButton;
    public Image shootIndicator;

    public GameObject bonusFuelIndicator;
    public Image bonusFuel;
    public GameObject bonusDoubleCoinIndicator;
    public Image bonusDoubleCoin;


	/// <summary>
	/// Starting x of the progress markers; progress offsets are always added to these rather than
	/// to the current position.
	/// </summary>
	float tempCarProgress;
    float tempCarProgressLastDay;
	float bulletReloadElapsed;
    float nitroReloadElapsed;
	float timeToReloadBar;
	float timeToShoot;
	float timeToReloadBarNitro;
	float timeToNitro;
    float maxBonusFuel;
    float maxBonusDoubleCoin;
	
	/// <summary>
	/// Bar height from the first fuel update; the warning colour band is measured against it.
	/// </summary>
	float fuelBarHeight;
	/// <summary>
	/// 1 means no tint; it falls toward 0 as fuel drops, shifting the fuel widgets toward red.
	/// </summary>
	float colorChange = 1;

	/// <summary>
	/// Cleared during setup so the first ChangeFuelIndicator call records fuelBarHeight.
	/// </summary>
	bool setCurrentPosition = false;

    float fuelTank;

    public Image[] bloodOnScreenObjects;
    public Sprite[] bloodOnScreenImage;

    ITweenAnimation tween;

    public Animator tutorialAnimator;
    LevelController levelController;
    public Button[] interfaceButtons;
    /// <summary>
    /// Animators of tutorial panels to start; entries are appended and never removed, so later
    /// calls to PlayForwardAnim also reach earlier panels.
    /// </summary>
    List<Animator> objectForWork = new List<Animator>();
    public Transform fuelTutorialHolder,
                      controlTutorialHolder,
                      progressTutorialHolder,
                        gunTutorialHolder;

    /// <summary>
    /// Each flag lets Update start a panel's animators only once.
    /// </summary>
    bool animFromFuelTutorial,
                         animFromControlTutorial,
                         animFromProgressTutorial,
                         animFromGunTutorial;

    public Animator comboBonusHolderAnimator;
    public RectTransform comboBonusBackground;
    public Transform specialComboZombieHeadEmptyHolder, specialComboZombieHeadFullHolder;
    public Text specialComboNumberText;
    public Animator fireButtonAnimator;
    /// <summary>
    /// Index of the blood overlay currently shown; the delayed fade and its callback read it.
    /// </summary>
    int randomBlood;

    public override void Start()
    {
        base.Start();

        StartCoroutine(InitializeInGameInterfaceController());
    }

    /// <summary>
    /// Subscribes to the gun tutorial first, then each wait loop polls once per frame until its
    /// object exists, so the rest of the setup runs only after the car clone and the level
    /// controller are present.
    /// </summary>
    IEnumerator InitializeInGameInterfaceController()
    {
        LevelController.onTutorialGun += ActivateTutorialGun;
        objectForWork = new List<Animator>();
        GameObject playerGo = GameObject.Find("MainCar" + gameStatus.savedProperties.currentCar + "(Clone)");
        while (playerGo == null)
        {
            playerGo = GameObject.Find("MainCar" + gameStatus.savedProperties.currentCar + "(Clone)");
            yield return null;
        }

        levelController = GameObject.Find("LevelScriptsHolder").GetComponent<LevelController>();
        while (levelController == null)
        {
            levelController = GameObject.Find("LevelScriptsHolder").GetComponent<LevelController>();
            yield return null;
        }

        // Each marker moves right from its authored spot by 680 * checkpoint distance / total
        // distance; a checkpoint at 1000 of 4000 moves 170. LevelController.checkpointPositions
        // needs an entry for every child.
        checkpointPosition = new Vector3[checkpointObjectHolder.childCount];

        for (int i = 0; i < checkpointObjectHolder.childCount; i++)
        {
            float tempValue = (680*LevelController.checkpointPositions[i])/LevelController.distanceTotal;
            RectTransform checkpointObj = checkpointObjectHolder.GetChild(i).GetComponent<RectTransform>();
            checkpointObj.anchoredPosition = new Vector2(checkpointObj.anchoredPosition.x + tempValue, checkpointObj.anchoredPosition.y);
            checkpointPosition[i] = checkpointObj.transform.position;
        }

        colorChange = 1;

        tween = GameManager.Instance.GetTweenAnimationManager();
        tempCarProgress = carProgress.anchoredPosition.x;
        tempCarProgressLastDay = carProgressLastDay.anchoredPosition.x;
        // The previous day's marker uses the same mapping and is hidden when no distance was
        // saved.
        if(gameStatus.savedProperties.distanceLastDay > 0)
        {
            float tempValue = (680 * gameStatus.savedProperties.distanceLastDay) / LevelController.distanceTotal;
            carProgressLastDay.anchoredPosition = new Vector2(tempCarProgressLastDay + tempValue, carProgressLastDay.anchoredPosition.y);
        }
        else
        {
            carProgressLastDay.gameObject.SetActive(false);
        }


		playerController = playerGo.GetComponent<GenericCar>();
        while (playerController == null)
        {
            playerController = playerGo.GetComponent<GenericCar>();
            yield return null;
        }

		timeToReloadBarNitro = playerController.boostTimeReloadMax;
		timeToNitro = playerController.boostTimeMax;
        // Boost stays unusable until a reload coroutine fills the bar.
        boostButton.GetComponent<Button>().interactable = false;

        // With no boost equipped nothing is subscribed and the button stays disabled; otherwise a
        // reload starts at once.
        if (gameStatus.currentBoost == 0)
        {
        }
        else
        {
            ChangeBoostIndicatorReload();
            GenericCar.onBoostChanged += new BoostChanged(ChangeBoostIndicator);
            GenericCar.onBoostChangedReloaded += new BoostChangedReloaded(ChangeBoostIndicatorReload);
            GenericCar.onNitroWasPressed += new NitroWasPressed(NitroWasPressedFunction);
        }


        timeToReloadBar = playerController.coolDownMax;
        timeToShoot = playerController.coolDownMax;
        // With no weapon the fire button is hidden and no shot events are subscribed.
        if (gameStatus.currentWeapon == 0)
        {
            fireButton.SetActive(false);
        }
        else
        {
            shootIndicator.fillAmount = 1;
            GenericCar.onCooldownChangedShoot += new CooldownChangedShoot(ChangeBulletIndicatorShoot);
            GenericCar.onCooldownChangedReload += new CooldownChangedReload(ChangeBulletIndicatorReload);
            GenericCar.onFireWasPressed += new FireWasPressed(FireWasPressedFunction);
            ZombieGeneric.onZombieBoss += new ZombieGeneric.ZombieBoss(ScaleFireButton);
        }


        if (gameStatus.savedProperties.bonusFuel <= 0)
        {
            bonusFuelIndicator.SetActive(false);
        }
        else
        {
            // The starting bonus amount becomes the full-bar reference for later updates.
            maxBonusFuel = gameStatus.savedProperties.bonusFuel;
            ChangeBonusFuelIndicator(maxBonusFuel);
            GenericCar.onBonusFuelChanged += new BonusFuelChanged(ChangeBonusFuelIndicator);
        }

        if (gameStatus.savedProperties.bonusDoubleCoins <= 0)
        {
            bonusDoubleCoinIndicator.SetActive(false);
        }
        else
        {
            maxBonusDoubleCoin = gameStatus.savedProperties.bonusDoubleCoins;
            ChangeBonusDoubleCoinIndicator(maxBonusDoubleCoin);
            GenericCar.onBonusDoubleCoinChanged += new BonusDoubleCoinChanged(ChangeBonusDoubleCoinIndicator);
        }


        GenericCar.onBloodOnScreen += new BloodOnScreen(ShowBloodOnScreen);

        setCurrentPosition = false;

        //set fuel tank
        if (gameStatus.maxFuelPerCar[gameStatus.savedProperties.currentCar] >= LevelController.maxFuelTank)
        {
            fuelTank = gameStatus.maxFuelPerCar[gameStatus.savedProperties.currentCar];
        }else{
            fuelTank = LevelController.maxFuelTank;
        }

        // This first call fixes fuelBarHeight, since setCurrentPosition was just cleared.
        ChangeFuelIndicator(LevelController.fuel); //fuel
        GenericCar.onFuelChanged += new FuelChanged(ChangeFuelIndicator);

        GenericCar.onCarProgressChanged += new CarProgressChanged(ChangeProgressIndicator);

        LevelController.onTutorialFuel += new TutorialFuel(ActivateTutorialFire);
        // Covers a gun tutorial flagged before the subscription at the start of this coroutine
        // existed.
        if(LevelController.activateTutorialGun)
        {
            ActivateTutorialGun();
        }

        LevelController.onSpecialComboHolder += new SpecialComboHolder(ComboBonusHolderController);
        LevelController.onSpecialZombieComboHit += new SpecialZombieComboHit(SpecialZombieComboHitActivateHead);
    }
    /// <summary>
    /// Plays the full-head animation for the hit slot; the counter shows
    /// WheelCar.numberOfComboZombies plus one.
    /// </summary>
    void SpecialZombieComboHitActivateHead(int zombieNumber)
    {
        specialComboZombieHeadFullHolder.GetChild(zombieNumber).GetComponent<Animator>().SetBool("animIn", true);
        specialComboNumberText.text = (WheelCar.numberOfComboZombies + 1).ToString();
    }

    /// <summary>
    /// Resets the counter, shows one empty head per zombie required and sizes the background to 80
    /// + (total - 1) * 25, but at least 220: 4 zombies give 155, so 220 is used, while 7 give 230.
    /// On hiding, the full heads are reset one second later.
    /// </summary>
    void ComboBonusHolderController(bool state)
    {
        specialComboNumberText.text = "0";

        float boundWidth= 0;
        boundWidth = 80 + (WheelCar.totalComboZombieForHit - 1) * 25;
        for(int i = 0; i < specialComboZombieHeadEmptyHolder.childCount; i++)
        {
            if (i >= WheelCar.totalComboZombieForHit)
            {
                specialComboZombieHeadEmptyHolder.GetChild(i).gameObject.SetActive(false);
            }
            else
            {
                specialComboZombieHeadEmptyHolder.GetChild(i).gameObject.SetActive(true);
            }
        }

        if (boundWidth > 220)
        {
            comboBonusBackground.sizeDelta = new Vector2(boundWidth, comboBonusBackground.rect.height);
        }else
        {
            comboBonusBackground.sizeDelta = new Vector2(220, comboBonusBackground.rect.height);
        }

        comboBonusHolderAnimator.SetBool("animIn", state);

        if(!state)
        {
            Invoke("ReverseFullHead", 1);
        }
    }

    void ReverseFullHead()
    {
        for(int i = 0; i < specialComboZombieHeadFullHolder.childCount; i++)
        {
            specialComboZombieHeadFullHolder.GetChild(i).GetComponent<Animator>().SetBool("animIn", false);
        }
    }

    /// <summary>
    /// Hides the previous overlay, picks index 0, 1 or 2 (the int form of Random.Range excludes 3),
    /// shows it at alpha 200 of 255 and starts a fade one second later. bloodOnScreenObjects needs
    /// at least three entries.
    /// </summary>
    void ShowBloodOnScreen()
    {
        for(int i = 0; i < bloodOnScreenObjects.Length; i++)
        {
            bloodOnScreenObjects[randomBlood].color = new Color32(255, 255, 255, 0);
        }
        randomBlood = UnityEngine.Random.Range(0, 3);
        bloodOnScreenObjects[randomBlood].color = new Color32(255, 255, 255, 200);
        Invoke("DissapearBloodFromScreen", 1);
    }

    void DissapearBloodFromScreen()
    {
        // ValueTo calls BloodDissapearAlpha by name with values running from the current alpha
        // down to 0 over one second.
        tween.ValueTo(bloodOnScreenObjects[randomBlood].color.a, 0, 1f, "BloodDissapearAlpha", this.gameObject);
    }

    void BloodDissapearAlpha(float value)
    {
        bloodOnScreenObjects[randomBlood].color = new Color(255.0f, 255.0f, 255.0f, value);  
    }

    /// <summary>
    /// Restarts the fire button's scale animation from its first frame when the boss event fires.
    /// </summary>
    void ScaleFireButton()
    {
        fireButton.GetComponent<Animator>().enabled = true;
        fireButton.GetComponent<Animator>().Play("FireButtonScale", 0, 0);
    }

    void FireWasPressedFunction()
    {
        // The Animator is disabled first so it does not override the fixed 0.8 scale set next.
        fireButton.GetComponent<Animator>().enabled = false;
        fireButton.GetComponent<RectTransform>().localScale = new Vector3(0.8f, 0.8f, 0.8f);
        fireButton.GetComponent<Button>().interactable = false;
        fireButton.GetComponent<ButtonsEventTriggers>().enabled = false;
    }

    void NitroWasPressedFunction()
    {
        boostButton.GetComponent<Button>().interactable = false;
        boostButton.GetComponent<ButtonsEventTriggers>().enabled = false;
    }

	/// <summary>
	/// Uses the same 680-unit mapping as the checkpoints, added to the marker's starting x.
	/// </summary>
	void ChangeProgressIndicator(float currentDistance){
		float tempValue = (680*currentDistance)/LevelController.distanceTotal;
		carProgress.anchoredPosition = new Vector2(tempCarProgress + tempValue, carProgress.anchoredPosition.y);
	}

	/// <summary>
	/// The ratio is capped at 1 and the height kept within 0..128. The tint only changes between
	/// half and a quarter of the reference height: with a reference of 128 the band is 32..64, and
	/// a height of 48 gives colorChange = 1 - (64 - 48) / 32 = 0.5, an animation speed of 1.5 and a
	/// colour of (1, 0.5, 0.5). Outside the band the last tint stays.
	/// </summary>
	void ChangeFuelIndicator (float currentFuel){
		float tempValue = currentFuel/fuelTank;
        if (tempValue > 1)
        {
            tempValue = 1;
        }

        float sizeAfterPercent = (tempValue * 128);

        if(sizeAfterPercent < 0)
        {
            sizeAfterPercent = 0;
        }

		if(!setCurrentPosition)
		{
			setCurrentPosition = true;
			fuelBarHeight = sizeAfterPercent;
		}

		fuelBar.sizeDelta =  new Vector2(fuelBar.sizeDelta.x, sizeAfterPercent);
        if(sizeAfterPercent < (fuelBarHeight*5)/10 && sizeAfterPercent>fuelBarHeight/4 ){
			colorChange = 1 - (1 / ((fuelBarHeight*5)/10 - fuelBarHeight/4)) * ((fuelBarHeight*5)/10 - sizeAfterPercent);
			if(colorChange < 0)
            {
                colorChange = 0;
            }
            fuelBgAnimation.SetBool("fuelScaler", true);
            fuelBgAnimation.speed = 1 + (1-colorChange);
            fuelBarColor.color = new Color(1, colorChange, colorChange);
            fuelIndicatorColor.color = new Color(1, colorChange, colorChange);
            fuelBGColor.color = new Color(1, colorChange, colorChange);
		}
	}

    /// <summary>
    /// The fill is the remaining bonus over the starting bonus, and the indicator hides once it
    /// reaches 0.
    /// </summary>
    void ChangeBonusFuelIndicator (float currentBonusFuel)
    {
        bonusFuel.fillAmount = currentBonusFuel /maxBonusFuel;
        if (bonusFuel.fillAmount <= 0)
        {
            bonusFuelIndicator.SetActive(false);
        }
    }

    void ChangeBonusDoubleCoinIndicator(float currentBonusDoubleCoin)
    {
        bonusDoubleCoin.fillAmount = currentBonusDoubleCoin / maxBonusDoubleCoin;
        if(bonusDoubleCoin.fillAmount <= 0)
        {
            bonusDoubleCoinIndicator.SetActive(false);
        }
    }

    /// <summary>
    /// The shot fill is the car's value relative to its cooldown maximum.
    /// </summary>
    void ChangeBulletIndicatorShoot(float currentBullet){
		shootIndicator.fillAmount = currentBullet/timeToShoot;
	}

	void ChangeBoostIndicator(float currentBoost){
		boostIndicator.fillAmount = currentBoost/timeToNitro;
	}

	/// <summary>
	/// Every reload event starts a new coroutine; they all share nitroReloadElapsed.
	/// </summary>
	void ChangeBoostIndicatorReload(){
		StartCoroutine(ReloadNitroBar());
	}

	/// <summary>
	/// Ramps the boost fill from 0 over timeToReloadBarNitro seconds. Image keeps fillAmount within
	/// 0..1, so an overshooting last step reads as 1 and the button and its triggers are
	/// re-enabled.
	/// </summary>
	IEnumerator ReloadNitroBar()
	{
        nitroReloadElapsed = 0;
        
        while (nitroReloadElapsed < timeToReloadBarNitro)
        {
            nitroReloadElapsed += Time.deltaTime;
            boostIndicator.fillAmount = nitroReloadElapsed / timeToReloadBarNitro;
            yield return null;
        }

        if(boostIndicator.fillAmount == 1)
        {
            boostButton.GetComponent<Button>().interactable = true;
            boostButton.GetComponent<ButtonsEventTriggers>().enabled = true;
        }
	}

	void ChangeBulletIndicatorReload(float cooldown)
	{
		shootIndicator.fillAmount = cooldown/timeToReloadBar;
	}

	/// <summary>
	/// Ramps the shot fill to full unless it is already full, then re-enables the fire triggers.
	/// </summary>
	IEnumerator ReloadBulletBar()
	{
		bulletReloadElapsed = 0;
		if(shootIndicator.fillAmount != 1)
		{
			while(bulletReloadElapsed < timeToReloadBar)
			{
				bulletReloadElapsed += Time.deltaTime;
				shootIndicator.fillAmount = bulletReloadElapsed/timeToReloadBar;
				yield return null;
			}
		}

		if(shootIndicator.fillAmount == 1)
		{
            print("INCARCAT");
            fireButton.GetComponent<ButtonsEventTriggers>().enabled = true;
        }

	}

	/// <summary>
	/// Buttons are matched by GameObject name against AllButtons. Closing the control panel
	/// collects the fuel panel, and closing the fuel panel collects the progress panel; closing the
	/// progress or gun panel ends the tutorial, releases the car, re-enables the buttons and starts
	/// play half a second later.
	/// </summary>
	public override void PerformClickActions(GameObject button)
	{
		if (button.name == AllButtons.PauseButton_InGameInterface.ToString()) {
			PausedGame ();
		}
		if (button.name == AllButtons.StartGameButton_InGameInterface.ToString()) {
		}
        if(button.name == AllButtons.CloseTutorialFuel.ToString())
        {
            tutorialAnimator.SetBool("closeTutorialFuel", true);
            GameManager.Instance.GetSoundManager().AddFxSound(GameManager.mainSoundHolder, "interfata/PopupDisappear", false);
            Invoke("PopAppearSound", 0.7f);
            GetChildsWithComponent(progressTutorialHolder);
        }
        if(button.name == AllButtons.CloseTutorialProgressBar.ToString())
        {
            tutorialAnimator.SetBool("closeTutorialProgressBar", true);
            GameManager.Instance.GetSoundManager().AddFxSound(GameManager.mainSoundHolder, "interfata/PopupDisappear", false);
            GetChildsWithComponent(gunTutorialHolder);
            gameStatus.savedProperties.isTutorial = false;
            levelController.RemoveKinematicCar();
            Invoke("StartGame", 0.5f);
            EnableDisableButtonsInterface(true);
        }

        if (button.name == AllButtons.CloseTutorialController.ToString())
        {
            tutorialAnimator.SetBool("closeTutorialControl", true);
            GameManager.Instance.GetSoundManager().AddFxSound(GameManager.mainSoundHolder, "interfata/PopupDisappear", false);
            Invoke("PopAppearSound", 0.7f);
            GetChildsWithComponent(fuelTutorialHolder);
        }

        if(button.name == AllButtons.CloseTutorialGun.ToString())
        {
            tutorialAnimator.SetBool("secondTutorial", false);
            GameManager.Instance.GetSoundManager().AddFxSound(GameManager.mainSoundHolder, "interfata/PopupDisappear", false);
            gameStatus.savedProperties.isTutorial = false;
            gameStatus.savedProperties.isGunTutorial = false;
            levelController.RemoveKinematicCar();
            Invoke("StartGame", 0.5f);
            EnableDisableButtonsInterface(true);
        }

	}

    /// <summary>
    /// Polls the tutorial animator each frame; reaching a panel's idle state starts the collected
    /// panel animators once.
    /// </summary>
    void Update()
    {
        if(tutorialAnimator.GetCurrentAnimatorStateInfo(0).IsName("IdleCarController") && !animFromControlTutorial)
        {
            animFromControlTutorial = true;
            PlayForwardAnim();
        }

        if (tutorialAnimator.GetCurrentAnimatorStateInfo(0).IsName("IdleFuelTutorial") && !animFromFuelTutorial)
        {
            animFromFuelTutorial = true;
            PlayForwardAnim();

        }

        if (tutorialAnimator.GetCurrentAnimatorStateInfo(0).IsName("IdleProgressBarAimation") && !animFromProgressTutorial)
        {
            animFromProgressTutorial = true;
            PlayForwardAnim();

        }

        if (tutorialAnimator.GetCurrentAnimatorStateInfo(0).IsName("IdleGunTutorial") && !animFromGunTutorial)
        {
            animFromGunTutorial = true;
            PlayForwardAnim();
        }
    }

    /// <summary>
    /// Runs by name after a tutorial closes: turns on automatic acceleration and resumes level
    /// time.
    /// </summary>
    void StartGame()
    {
        GenericCar.autoAccelerate = true;
        levelController.ResumeTime();
    }


    /// <summary>
    /// Depth-first walk that adds every Animator found below currentParent, excluding the parent
    /// itself. Calling it twice on the same holder adds the same animators twice.
    /// </summary>
    public void GetChildsWithComponent(Transform currentParent)
    {
        foreach (Transform child in currentParent)
        {
            Animator anims = child.GetComponent<Animator>();
            if (anims != null)
            {
                objectForWork.Add(anims);
            }

            if (child.childCount > 0)
            {
                GetChildsWithComponent(child);
            }
        }
    }

    void PlayForwardAnim()
    {
        for(int i =0; i <objectForWork.Count; i++)
        {
            objectForWork[i].SetBool("playAnim", true);
        }
    }

    void PopAppearSound()
    {
        GameManager.Instance.GetSoundManager().AddFxSound(GameManager.mainSoundHolder, "interfata/PopupAppear", false);
    }

    void OnApplicationPause(bool pauseStatus)
    {
        if (AssetsLoaderManager.isLoading)
            return;
    }

    IEnumerator Freeze()
	{
		if(LevelController.paused)
			Time.timeScale = 0;
		
		yield return new WaitForEndOfFrame();
	}

	/// <summary>
	/// Records that player input was disabled here, so EnableButtons restores it only after this
	/// pause.
	/// </summary>
	void PausedGame()
	{
        LoadPopup(PopupNames.Pause_Popup);
        LevelController.Instance.PauseGame();
        viewInterface = true;
        LevelController.Instance.GetPlayerInputController().DisableInterface();
    }

    public override void EnableButtons()
    {
        if (viewInterface)
        {
            LevelController.Instance.GetPlayerInputController().EnableInterface();
            viewInterface = false;
        }
        base.EnableButtons();
    }

    /// <summary>
    /// Buttons whose name contains "Fire" also have their ButtonsEventTriggers toggled.
    /// </summary>
    void EnableDisableButtonsInterface(bool status)
    {
        for(int i = 0; i < interfaceButtons.Length; i++)
        {
            interfaceButtons[i].interactable = status;

            if (interfaceButtons[i].gameObject.name.Contains("Fire"))
            {
                interfaceButtons[i].gameObject.GetComponent<ButtonsEventTriggers>().enabled = status;
            }
        }
    }


    /// <summary>
    /// Handles the fuel tutorial event: opens the first tutorial, queues the control panel's
    /// animators and locks the HUD buttons.
    /// </summary>
    void ActivateTutorialFire()
    {
        tutorialAnimator.SetBool("firstTutorial", true);
        GetChildsWithComponent(controlTutorialHolder);
        EnableDisableButtonsInterface(false);
        GameManager.Instance.GetSoundManager().AddFxSound(GameManager.mainSoundHolder, "interfata/PopupAppear", false);
    }

    void ActivateTutorialGun(){
        print("ACTIVEZ GUN TUTORIAL");
        tutorialAnimator.SetBool("secondTutorial", true);
        GetChildsWithComponent(gunTutorialHolder);
        EnableDisableButtonsInterface(false);
        GameManager.Instance.GetSoundManager().AddFxSound(GameManager.mainSoundHolder, "interfata/PopupAppear", false);
    }

    /// <summary>
    /// Removal works because delegates built from the same method and target compare equal, even
    /// when created with new.
    /// </summary>
    public override void OnDestroy()
    {
        base.OnDestroy();
        GenericCar.onFireWasPressed -= new FireWasPressed(FireWasPressedFunction);
        GenericCar.onCooldownChangedShoot -= new CooldownChangedShoot(ChangeBulletIndicatorShoot);
        GenericCar.onCooldownChangedReload -= new CooldownChangedReload(ChangeBulletIndicatorReload);
        GenericCar.onFuelChanged -= new FuelChanged(ChangeFuelIndicator);
        GenericCar.onCarProgressChanged -= new CarProgressChanged(ChangeProgressIndicator);
        GenericCar.onBoostChanged -= new BoostChanged(ChangeBoostIndicator);
        GenericCar.onBoostChangedReloaded -= new BoostChangedReloaded(ChangeBoostIndicatorReload);
        GenericCar.onNitroWasPressed -= new NitroWasPressed(NitroWasPressedFunction);

        GenericCar.onBonusFuelChanged -= new BonusFuelChanged(ChangeBonusFuelIndicator);
        GenericCar.onBonusDoubleCoinChanged -= new BonusDoubleCoinChanged(ChangeBonusDoubleCoinIndicator);

        ZombieGeneric.onZombieBoss -= new ZombieGeneric.ZombieBoss(ScaleFireButton);

        GenericCar.onBloodOnScreen -= new BloodOnScreen(ShowBloodOnScreen);

        LevelController.onTutorialFuel -= new TutorialFuel(ActivateTutorialFire);
        LevelController.onTutorialGun -= new TutorialGun(ActivateTutorialGun);

        LevelController.onSpecialComboHolder -= new SpecialComboHolder(ComboBonusHolderController);
        LevelController.onSpecialZombieComboHit -= new SpecialZombieComboHit(SpecialZombieComboHitActivateHead);
    }

}
