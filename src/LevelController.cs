/*
 * Runs one level of a driving game. Awake resets the shared static counters and counts the zombies
 * under zombieHolder. Start spawns a pooling object and launches a coroutine that creates the
 * chosen car and waits for the scene objects and managers. The coroutine then sets the starting
 * fuel and the level's money ceiling, and either plays the intro camera or resumes at once. Fuel
 * is a countdown on a TimeManager: FixedUpdate calls GameOver when it drops below zero, and the
 * car's finish, death and checkpoint events drive LevelComplete, GameOver and the key count. Both
 * endings pay coins, save progress and log analytics before the end screens appear.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Heyzap;

/// <summary>
/// Scene-level controller for one run. Many of its fields are static so the car, interface and
/// popups can read them without a reference, and its static Instance is set by the first controller
/// to wake.
/// </summary>
public class LevelController : MonoBehaviour, ILevelController
{
	/// <summary>
	/// Added to totalMoneyPerLevel after the distance coins are rounded, before the zombie coins
	/// are added and before the permanent doubling.
	/// </summary>
	private const float totalMoneyError = 5000;

	/// <summary>
	/// Remembers one AudioSource and whether it was playing at pause time, so GetAllSoundAndPlay
	/// restarts only the sources that were audible.
	/// </summary>
	public class SoundProperties {
		
		public AudioSource audioSource;
		public bool playNow;
		
		public SoundProperties(AudioSource _audioSource, bool _playNow){

			audioSource = _audioSource;
			playNow = _playNow;
		}
	}
	/// <summary>
	/// Rebuilt on each GetAllSoundAndStop call and null until the first one; GetAllSoundAndPlay
	/// checks for that null.
	/// </summary>
	List<SoundProperties> listOfSounds;
	GenericCar playerController;
	PlayerInputController playerInputController;
	ILoader loader;
	GenericInterfaceController inGameInterface;
	TimeManager timeManager;
	GameStatus gameStatus;
	/// <summary>
	/// Filled by GetAllAnimatorFromInterface with every descendant of the in-game interface that
	/// has an Animator; SetAllAnimToExit and SetAllAnimToIntro drive them all together.
	/// </summary>
	List<GameObject> objectForWork= new List<GameObject>();
	/// <summary>
	/// Only initialized here; it is combined with cameraAnimFinish and isTutorial to decide whether
	/// the intro camera and the tutorial branches run.
	/// </summary>
	bool tutorialNO= true;
	
	
	public static bool carDead;
	public static float carLife;
	public static float carShield;
	int currentCar;
	public static bool stopCar;
	//UI
	Animator counterAnimator;
	/// <summary>
	/// When set, StartCountingGame and ResumeGameWithCounter show the countdown prefab, and
	/// ResumeGame destroys that prefab and clears the flag.
	/// </summary>
	bool showCounter;
	bool isTutorial;
	bool gunTutorial;
	bool fuelTutorial;
	/// <summary>
	/// Set by StartTimeCounter; while it is set, Update polls the counter animator and resumes the
	/// game once it reaches the Done state.
	/// </summary>
	bool isCounting;
	float timeFor3Stars;
	float timeFor2Stars;
	float timeFor1Stars;
	float tempPosTimeIndicator;
	float tempPosTimeIndicatorX;
	
	
	
	
	public static GameObject soundsHolder;
	/// <summary>
	/// Set by the first controller to wake; a later one only logs and leaves Instance pointing at
	/// the first.
	/// </summary>
	public static LevelController Instance;
	public static bool paused;
	GameObject playerGo;
	/// <summary>
	/// Starting fuel in timer seconds. FixedUpdate also uses it as the baseline for bonus fuel, so
	/// any remaining time above this value counts as bonus.
	/// </summary>
	public static float fuel;
	/// <summary>
	/// Stays 0 unless the starting fuel exceeds the car's maxFuelPerCar entry, in which case it
	/// holds that larger fuel value.
	/// </summary>
	public static float maxFuelTank;
	float[] volumeValue;
	
	public Transform startPosition;
	public static Transform startPositionTemp;
	public Transform[] powerUpPosition; // sets the place where the powerup prefab will be spawned
	public GameObject[] powerUpGameObject; // die prefab
	Transform finishObject;
	/// <summary>
	/// Distance driven along z from startPosition, refreshed each physics step while the game is
	/// not paused; distanceTotal is the same measure taken to the Finish object.
	/// </summary>
	public static float distanceProgress;
	public static float distanceTotal;
	/// <summary>
	/// Counts checkpoints reached in this run; reset in Awake.
	/// </summary>
	public static int numberOfKey;
	public static bool levelComplete;
	public static bool levelCompleteNew;
	
	public Transform CheckpointHolder;
	/// <summary>
	/// Z offsets of the CheckpointHolder children from startPosition, in child order. Awake sizes
	/// the array and the init coroutine fills it.
	/// </summary>
	public static float[] checkpointPositions;
	
	public Transform zombieHolder;
	public static int coinsFromZombies;
	public static int numberOfZombiesHit;
	public static int totalNumberOfZombies;
	
	bool isBonusFuel;
	bool isBonusDoubleCoins;
	/// <summary>
	/// Distance snapshot taken when double coins expire; it is paid a second time at the distance
	/// rate in the payout.
	/// </summary>
	float distanceBonus;
	public static int bonusCoinsFromZombies;
	
	/// <summary>
	/// Coins paid for the finished run; totalMoneyPerLevel is the level's computed money ceiling.
	/// </summary>
	public static float moneyPerLevel;
	public static float totalMoneyPerLevel;
	
	Canvas canvas;
	GameObject levelCompletedInterface;
	GameObject zombiePrefabEndLevel;
	GameObject outOfFuelPrefab;
	Animator comboPrefabAnimator;
	
	Animator cameraAnimator;
	bool cameraAnimFinish;
	
	GameObject zombiesForIntro;
	
	GameObject poolingObject;
	
	public static bool activateTutorialGun;
	/// <summary>
	/// Set when the played level is one already completed, after the payout has been cut to
	/// moneyPenaltyPercent.
	/// </summary>
	public static bool moneyPenalty;
	public static int longestCombo;
	public static bool bonusForDistance;
	
	Animator fireButtonAnimator;
	
	/// <summary>
	/// These events are static, so subscriptions outlive the instance unless OnDestroy removes
	/// them.
	/// </summary>
	public static event ActivateZombieAndCamera onActivateZombieAndCamera;
	public static event LevelCompleteReverse onLevelCompleteReverse; 
	public static event TutorialFuel onTutorialFuel; 
	public static event TutorialGun onTutorialGun;
	public static event SpecialComboHolder onSpecialComboHolder; 
	public static event SpecialZombieComboHit onSpecialZombieComboHit; 
	  
	/// <summary>
	/// Each Trigger method checks for null first, because raising a C# event with no subscribers
	/// would throw a NullReferenceException.
	/// </summary>
	public static void TriggerSpecialComboHolderEvent (bool state)
	{
		if (onSpecialComboHolder != null) {
			onSpecialComboHolder (state);
		}
	}
	
	public static void TriggerSpecialZombieComboHitEvent (int zombieNumber)
	{
		if (onSpecialZombieComboHit != null) {
			onSpecialZombieComboHit (zombieNumber);
		}
	}
	
	public static void TriggerTutorialFuelEvent ()
	{
		if (onTutorialFuel != null) {
			onTutorialFuel ();
		}
	}
	
	public static void TriggerTutorialGunEvent ()
	{
		if (onTutorialGun != null) {
			onTutorialGun ();
		}
	}
	
	public static void TriggerActivateZombieAndCameraEvent ()
	{
		if (onActivateZombieAndCamera != null) {
			onActivateZombieAndCamera ();
		}
	}
	public static void TriggerLevelCompleteReverseEvent ()
	{
		if (onLevelCompleteReverse != null) {
			onLevelCompleteReverse ();
		}
	}
	
		/// <summary>
		/// Registers empty ad display and network listeners and prefetches both ad kinds. It then
		/// resets the static state, since statics keep their values across scene loads and would
		/// otherwise carry the previous run's counts.
		/// </summary>
		void Awake(){
				
		     //create a callback delegate
		     HZInterstitialAd.AdDisplayListener listenerSimple = delegate(string adState, string adTag){
		     };
			
			 HZInterstitialAd.SetDisplayListener(listenerSimple);
		     
		     HZIncentivizedAd.AdDisplayListener listener = delegate(string adState, string adTag) {
		     };
			
		 HZIncentivizedAd.SetDisplayListener(listener);
			
			
		 HeyzapAds.NetworkCallbackListener networkListener = delegate(string network, string callback) {
		 };
		 HeyzapAds.SetNetworkCallbackListener(networkListener);
		
		//load Ads
		HZIncentivizedAd.Fetch();
		HZInterstitialAd.Fetch();
		
	
		
		
				
		activateTutorialGun= false;
		moneyPenalty= false;
		
		numberOfKey= 0;
		coinsFromZombies= 0;
		numberOfZombiesHit= 0;
		startPositionTemp= startPosition;
		
		moneyPerLevel= 0;
		
		levelComplete= false;
		levelCompleteNew= false;
		distanceBonus= 0;
		bonusCoinsFromZombies= 0;
		totalNumberOfZombies= 0;
		longestCombo= 0;
		bonusForDistance= false;
		
		// Each child of zombieHolder is a group whose own children are zombies. In combo zones the
		// zombies are also labelled 1 to n in child order through their ZombieNumber TextMesh, so
		// three zombies show "1", "2" and "3".
		for(int i= 0; i < zombieHolder.childCount; i++){
			
			totalNumberOfZombies+= zombieHolder.GetChild(i).transform.childCount;
			
			if(zombieHolder.GetChild(i).gameObject.name.Contains("ComboZombieZone")){
				
				for(int j= 0; j < zombieHolder.GetChild(i).childCount; j++){
					
					zombieHolder.GetChild(i).GetChild(j).FindChild("ZombieNumber").GetComponent<TextMesh>().text= (j+1).ToString();
					
				}
				
			}
						
		}
		
		totalNumberOfZombies+= 10;
		
		
		WheelCar.gameStart= false;
		print("TOTALLLLLLLLLLLLLLLLLLLLLL ZOMBIIIIIIIIIIIIIIIIIIIIIIIIII " + totalNumberOfZombies);
		
		// Only sized here; the init coroutine fills one entry per checkpoint child.
		checkpointPositions= new float[CheckpointHolder.childCount]; 
		paused= false;
		
		if(Instance){
			Debug.Log("exista deja!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!");
		}else{
			Instance= this;
		}
		
		
	}	
	
	// Use this for initialization
	void Start () {
		//pooling object to make the game rush free
		poolingObject= Instantiate(Resources.Load("Pooling/PoolingObject")) as GameObject;
		
		// Runs as a coroutine because several lookups poll once per frame until their object or
		// manager exists.
		StartCoroutine(InitializeLevelController());
		
	}	
	/// <summary>
	/// Order matters here. The car, camera, canvas and managers are found first. Then the timer and
	/// car events are wired, the popups created, the tutorial flags read and the fuel and money
	/// worked out. The intro or the resume runs last, because both use the animators and timer made
	/// earlier.
	/// </summary>
	IEnumerator InitializeLevelController(){
		
		onActivateZombieAndCamera += ActivateZombieAndCamera;
		onLevelCompleteReverse += ReverseLevelCompletAnim;
		GenericCar.onNextTutorial += ShowTutorial;
		
		// The saved car index picks the prefab, so car 2 loads Cars/MainCar2.
		currentCar= GameManager.Instance.GetGameStatus().savedProperties.currentCar;
		
		stopCar= false;
		GenericCar.autoAccelerate= false;
		carDead= false;
		
		//feel sound holder
		soundsHolder= new GameObject("SoundsHolder");
		soundsHolder.transform.position= Vector3.zero;
		
		
		

		playerGo= Instantiate(Resources.Load("Cars/MainCar" + currentCar)) as GameObject;
		playerGo.transform.position= startPosition.position;
		playerController= playerGo.GetComponent<GenericCar>();
		
		// Each waiting loop below retries its lookup once per frame until it gets a non-null
		// result.
		while(playerController == null){
			
			playerController= playerGo.GetComponent<GenericCar>();
			yield return null;
			
		}
		
		
		cameraAnimator= GameObject.Find("Main Camera").GetComponent<Animator>();
		
		while(cameraAnimator == null){
			
			cameraAnimator=  GameObject.Find("Main Camera").GetComponent<Animator>();
			yield return null;
			
		}
		
		
		canvas= GameObject.Find("Canvas").GetComponent<Canvas>();
		
		while(canvas == null){
			
			canvas= GameObject.Find("Canvas").GetComponent<Canvas>();
			yield return null;
			
		}
		
		
		zombiesForIntro= GameObject.Find("SpecialZombiesForIntro");
		
		while(zombiesForIntro == null){
			
			zombiesForIntro= GameObject.Find("SpecialZombiesForIntro");
			yield return null;
			
		}
		
		
		// The canvas is rendered through the GUI camera, not the main camera.
		canvas.worldCamera= CameraManager.guiCamera.camera;
		
		
		inGameInterface= GameObject.Find("InGameInterface").GetComponent<InGameInterfaceController>();
		
		fireButtonAnimator= GameObject.Find("FireButtonHolder").GetComponent<Animator>();
		
		outOfFuelPrefab= canvas.gameObject.transform.FindChild("OutOfFuelPrefab").gameObject;
		
		
		finishObject= GameObject.Find("Finish").transform;
		distanceProgress= 0;
		// For example, a Finish at z 1200 and a start at z 200 give a distanceTotal of 1000.
		distanceTotal= finishObject.position.z - startPosition.position.z;
		
		
		
		for(int a=0; a<CheckpointHolder.childCount; a++){
			
			// A checkpoint at z 450 with the start at z 200 is stored as 250, in the same units as
			// distanceProgress.
			checkpointPositions[a]= CheckpointHolder.GetChild(a).transform.position.z - startPosition.position.z;
			
		}
		
		
		comboPrefabAnimator= GameObject.Find("ComboNotification").GetComponent<Animator>(); 
		
		while(comboPrefabAnimator == null){
			
			comboPrefabAnimator= GameObject.Find("ComboNotification").GetComponent<Animator>(); 
			Debug.LogError("Combo Animator Not Found");
			yield return null;
			
		}
		
		//add the PlayerInputController on the player
		playerInputController= playerGo.AddComponent<PlayerInputController>();
		
		
		loader= GameManager.Instance.GetAssetLoader();
		
		
		while(loader == null){
			
			loader= GameManager.Instance.GetAssetLoader();
			
			yield return null;
			
		}
		
		
		gameStatus= GameManager.Instance.GetGameStatus();
		
		while(gameStatus == null){
			
			gameStatus= GameManager.Instance.GetGameStatus();
			
			yield return null;
			
		}
		
		
		if(gameStatus.savedProperties.musicOn){
			
			GameManager.Instance.GetSoundManager().AddLoopSound(GameManager.mainSoundHolder, GameManager.Instance.GetInGameSound().name, true, true);
		}
	
			
		
		
		// Fuel is modelled as time: the timer counts down from the starting fuel and stays paused
		// until ResumeTime.
		timeManager= gameObject.AddComponent<TimeManager>(); // initialize a timer component
		timeManager.SetPositiveOrNegativeCounter(false); // sets the time manager to start counting down
		
		// These subscriptions are removed in LevelComplete, GameOver and OnDestroy, so finish and
		// death are each handled once.
		playerController.onCarIsDead += GameOver; //unity event system to start when the player died the funtion GameOver
		playerController.onFinishReached += LevelComplete;//unity event system to  start when the player reach the finish line the function LevelComplete
		playerController.onCheckpointReached += CheckpointReached;
		

		
		// The end-of-level popup is built in advance, parked at y 1000 and hidden until
		// ActivateLevelFinishInterface turns it on.
		levelCompletedInterface=  Instantiate(Resources.Load("Popups/EndLevel_Popup")) as GameObject;
		levelCompletedInterface.transform.position= new Vector3(0, 1000, 0);
		levelCompletedInterface.transform.eulerAngles= Vector3.zero;
		levelCompletedInterface.SetActive(false);
		
		zombiePrefabEndLevel= Instantiate(Resources.Load("ZombiesEndLevel/ZombiesGroup")) as GameObject;
		zombiePrefabEndLevel.SetActive(false);
		
		// introInLevel is indexed by level minus one; a true entry means the intro has already
		// been watched, so the intro camera is skipped.
		cameraAnimFinish= gameStatus.savedProperties.introInLevel[gameStatus.savedProperties.currentLevel-1];
		
		isTutorial= gameStatus.savedProperties.isTutorial;
		gunTutorial= gameStatus.savedProperties.isGunTutorial;
		fuelTutorial= gameStatus.savedProperties.isFuelTutorial;
		
		
		// With a weapon already owned, gunTutorial is cleared and isTutorial set, so ResumeGame
		// takes its gun-tutorial branch.
		if(gameStatus.currentWeapon > 0 && gunTutorial){
			
			gunTutorial= false;
			isTutorial= true;
		}
		
		// StartCountingGame unsubscribes itself, so it runs only for the first interface load.
		loader.onInterfaceWasLoaded += StartCountingGame;
		
		
		if(gameStatus.savedProperties.bonusDoubleCoins > 0){
			
			// The saved double-coins value becomes a separate bonus timer that FixedUpdate watches
			// through GetFloatTimeBonus.
			timeManager.StartTimerBonus(gameStatus.savedProperties.bonusDoubleCoins);
			isBonusDoubleCoins= true;
			
		}else{
			
			isBonusDoubleCoins= false;
			
		}
		
		if(gameStatus.savedProperties.bonusFuel > 0){
			
			isBonusFuel= true;
			
		}else{
			
			isBonusFuel= false;
			
		}
		
		
		
		
		//adaugat din start pentru baga fuel mare
		
		if(gameStatus.savedProperties.currentCar > gameStatus.savedProperties.currentLevel - 1){
			
			// When the car index is above the level index, fuel is twice the level's maxFuelPerCar
			// entry and the upgrades are ignored.
			fuel= gameStatus.maxFuelPerCar[gameStatus.savedProperties.currentLevel-1]*2;
			
		}else{
			
			if(gameStatus.savedProperties.currentCar < gameStatus.savedProperties.currentLevel - 1){
			
				// When the car is older than the level, the base of 20 plus fuel upgrades plus
				// bonus fuel is scaled by 2 to the power of car minus level index. For example,
				// car 0 on level 3 gets base/4, so a base of 40 becomes 10 and is then raised to
				// the floor of 15.
				fuel= (20 + gameStatus.pointOfFuelPerUpgrade[gameStatus.savedProperties.currentCar]*gameStatus.currentFuel + gameStatus.savedProperties.bonusFuel)/ Mathf.Pow(2,(gameStatus.savedProperties.currentLevel- 1))*Mathf.Pow(2,gameStatus.savedProperties.currentCar);
				
			}else{
				
				// When the car matches the level, each of engine, transmission and wheels adds up
				// to 6, linear in its upgrade level. Level 1 adds 0 and the maximum adds 6; engine
				// 3 of 5 adds 6/4*2 = 3.
				fuel= 20 + gameStatus.pointOfFuelPerUpgrade[gameStatus.savedProperties.currentCar]*gameStatus.currentFuel + gameStatus.savedProperties.bonusFuel + 
				(6f/(gameStatus.maxUpgradeForEngine[gameStatus.savedProperties.currentCar]- 1))*(gameStatus.currentEngine - 1) + 
				(6f/(gameStatus.maxUpgradeForTransmission[gameStatus.savedProperties.currentCar]- 1))*(gameStatus.currentTransmission - 1)+
				(6f/(gameStatus.maxUpgradeForWheels[gameStatus.savedProperties.currentCar]- 1))*(gameStatus.currentWheel - 1);				
			}
			
		}
		
		
		// Starting fuel never goes below 15 timer seconds.
		if(fuel  < 15){
			
			fuel= 15;
			
		}
		
		maxFuelTank= 0;
		
		if(fuel > gameStatus.maxFuelPerCar[gameStatus.savedProperties.currentCar]){
			
			maxFuelTank= fuel;
			
		}
	
		
		// The timer starts from the final fuel value and is paused right away; ResumeTime releases
		// it once the intro or countdown ends.
		timeManager.StartTimer(fuel);
		timeManager.PauseTimer(); // makes the timer stop in the beginning of the level
		
		
		// The money ceiling is distance times the level's coin rate, rounded, plus
		// totalMoneyError. Each zombie group then adds its count times the coin value matching its
		// name. For example, 1000 at rate 2 gives 7000, and a Slim group of 4 at 10 coins adds 40.
		// A ComboZombie group adds one fixed amount whatever its size.
		totalMoneyPerLevel= (int)Mathf.Round(distanceTotal*gameStatus.distanceCoins[gameStatus.savedProperties.currentLevel - 1]) + totalMoneyError;
		
		for(int i= 0; i < zombieHolder.childCount; i++){
			
			if(zombieHolder.GetChild(i).gameObject.name.Contains("Slim")){
				
				totalMoneyPerLevel+= zombieHolder.GetChild(i).transform.childCount * gameStatus.regularZombieCoins[gameStatus.savedProperties.currentLevel - 1];
				
			}
			
			if(zombieHolder.GetChild(i).gameObject.name.Contains("Fat")){
				
				totalMoneyPerLevel+= zombieHolder.GetChild(i).transform.childCount * gameStatus.fatZombieCoins[gameStatus.savedProperties.currentLevel - 1];
				
			}
			
			if(zombieHolder.GetChild(i).gameObject.name.Contains("Football")){
				
				totalMoneyPerLevel+= zombieHolder.GetChild(i).transform.childCount * gameStatus.footballZombieCoins[gameStatus.savedProperties.currentLevel - 1];
				
			}
			
			if(zombieHolder.GetChild(i).gameObject.name.Contains("Boss")){
				
				totalMoneyPerLevel+= zombieHolder.GetChild(i).transform.childCount * gameStatus.bossZombieCoins[gameStatus.savedProperties.currentLevel - 1];
				
			}
			
			if(zombieHolder.GetChild(i).gameObject.name.Contains("Rhino")){
				
				totalMoneyPerLevel+= zombieHolder.GetChild(i).transform.childCount * gameStatus.bossRhinoZombieCoins[gameStatus.savedProperties.currentLevel - 1];
				
			}
			
			if(zombieHolder.GetChild(i).gameObject.name.Contains("ComboZombie")){
				
				totalMoneyPerLevel+= gameStatus.specialComboShortCoins[gameStatus.savedProperties.currentLevel - 1];
				
			}			
			
		}
		
		// Collects the interface animators now, so later pause and resume calls can toggle all of
		// them.
		GetAllAnimatorFromInterface(inGameInterface.gameObject.transform);
		
		// On the intro path, DynamicObjects stays hidden and Update finishes the intro. Otherwise
		// the game resumes at once with the camera at the same fixed angle the intro ends on.
		if(!cameraAnimFinish && tutorialNO){
			
			// Hides the DynamicObjects layer while the intro camera plays; Update turns it back
			// on. C# takes the shift count modulo 32, so a missing layer (NameToLayer returns -1)
			// becomes layer 31 rather than an invalid shift.
			cameraAnimator.gameObject.camera.cullingMask &= ~(1 << LayerMask.NameToLayer("DynamicObjects")); 
			
		}else{
			
			ResumeGame();
			
			// The car drives itself unless a tutorial is active.
			if(!isTutorial || !tutorialNO)
				GenericCar.autoAccelerate= true;
			
			cameraAnimator.enabled= false;
			
			zombiesForIntro.SetActive(false);
			cameraAnimator.gameObject.transform.eulerAngles= new Vector3(28, 0, 0);
			
		}
		
		// Reports the level start with player economy and progress values; max_vehicle is the
		// unlocked car count plus one.
		GameOps.LevelStarted (gameStatus.savedProperties.currentLevel, 
            			"days_without_upgrades", gameStatus.dayWithoutUpgrade.ToString(),
              			"coins_balance", gameStatus.savedProperties.coins.ToString(),
               			"last_played_day", gameStatus.savedProperties.numberOfDay.ToString(),
               			"total_coins_spent", gameStatus.savedPropertiesSecond.coinsSpent.ToString(),
               			"max_vehicle", (gameStatus.savedProperties.carsUnlock + 1).ToString() );
		
		// Every permanentCoins entry equal to 1 doubles the ceiling, so two such entries multiply
		// it by 4. This runs after the start report.
		for(int i= 0; i < gameStatus.permanentCoins.Length; i++){
			
			if(gameStatus.permanentCoins[i] == 1){
				
				totalMoneyPerLevel*= 2;
				
			}
			
			
		}
		
	}
	
	public PlayerInputController GetPlayerInputController(){
		
		return playerInputController;
		
	}
	
	/// <summary>
	/// Called through Invoke one second into a tutorial to freeze the car; RemoveKinematicCar
	/// releases it.
	/// </summary>
	void MakeKinematicCar(){
		
		playerGo.GetComponent<Rigidbody>().isKinematic= true;
	}
	
	public void RemoveKinematicCar(){
		
		playerGo.GetComponent<Rigidbody>().isKinematic= false;
		
	}
	

	/// <summary>
	/// Checks fuel, bonus timers and progress once per physics step. Once GameOver sets paused, the
	/// !paused guard keeps the out-of-fuel branch from firing again.
	/// </summary>
	void FixedUpdate () {
		
		// The init coroutine may still be waiting for the scene; nothing to check before the timer exists.
		if(timeManager == null){
			return;
		}
		
		//checks the time status
		if(timeManager.GetFloatTime() < 0 && !paused){ // if the time is out if gasoline the game is stopped
			
			
			GameOver();
			
		}else{
			
			
			// Time left above the starting fuel is bonus fuel. A timer at 35 with fuel 30 reports
			// 5. When it reaches 0, the bonus is cleared in memory and in saved properties. While
			// bonus fuel lasts, neither the fuel event nor the double-coins check runs.
			if(isBonusFuel){
				
				GenericCar.TriggerBonusFuelChangedEvent(timeManager.GetFloatTime() - fuel);
				
				if(timeManager.GetFloatTime() - fuel <= 0){
					
					isBonusFuel= false;
					gameStatus.savedProperties.bonusFuel= 0;
					
				}
				
			}else{
				
				if(isBonusDoubleCoins){
					
					GenericCar.TriggerBonusDoubleCoinChangedEvent(timeManager.GetFloatTimeBonus());
					
					if(timeManager.GetFloatTimeBonus() <= 0){
						
						isBonusDoubleCoins= false;
						gameStatus.savedProperties.bonusDoubleCoins= 0;
						
						// When double coins expire, the distance and zombie coins so far are
						// snapshotted. The payout adds them a second time, on top of the combo
						// bonuses already earned. For example, 200 m at 1 coin/m adds another 200.
						distanceBonus= distanceProgress;
						bonusCoinsFromZombies+= coinsFromZombies;
						
					}
					
				}
				
				GenericCar.TriggerFuelChangedEvent(timeManager.GetFloatTime());
				
			}
			
				
			
		}
			
		
		// Progress is measured only along z, so sideways or vertical motion does not count.
		if(!paused){
			
			distanceProgress= playerGo.transform.position.z - startPosition.position.z;
			GenericCar.TriggerCarProgressChangedEvent(distanceProgress);
			
			
		}
		
		
		
			
	}
	
	
	
	/// <summary>
	/// Polls the intro camera until its FinishAnimation state. It then marks the intro seen for
	/// this level, shows DynamicObjects again, fixes the camera pitch at 28 and resumes;
	/// cameraAnimFinish stops the check from repeating.
	/// </summary>
	void Update(){
		
		if(!cameraAnimFinish && tutorialNO){
			
			
			if(cameraAnimator.GetCurrentAnimatorStateInfo(0).IsName("Base Layer.FinishAnimation")){
			
				cameraAnimFinish= true;
				cameraAnimator.enabled= false;
				
				print(isTutorial);
				print(tutorialNO);
				if(!isTutorial || !tutorialNO)
					GenericCar.autoAccelerate= true;
				
				cameraAnimator.gameObject.camera.cullingMask|= (1 << LayerMask.NameToLayer("DynamicObjects")); 
				
				
				zombiesForIntro.SetActive(false);
				gameStatus.savedProperties.introInLevel[gameStatus.savedProperties.currentLevel-1]= true;
				
				cameraAnimator.gameObject.transform.eulerAngles= new Vector3(28, 0, 0);
				ResumeGame();
			}
			
			
		}
		
		
		// Resumes once the countdown animation reaches Done; isCounting is cleared first so
		// ResumeGame runs once.
		if(isCounting){
			
			if(counterAnimator.GetCurrentAnimatorStateInfo(0).IsName("Base Layer.Done")){
				
				isCounting= false;
				ResumeGame();
				
			}
			
			
		}
		
	}
	
	/// <summary>
	/// Runs once, on the first interface load, and starts the countdown only when showCounter is
	/// set.
	/// </summary>
	void StartCountingGame (ScreenNames currentInterface) {
		
		loader.onInterfaceWasLoaded -= StartCountingGame;
		
		if(showCounter){
			
			StartTimeCounter();
			
		}else{
			
			
			
			
			
		}
		
	}
	
	/// <summary>
	/// Pauses the game logic and places the Counter prefab at the centre of the GameManager canvas;
	/// the local canvas hides the field of the same name. Update resumes the game when the
	/// animation ends.
	/// </summary>
	public void StartTimeCounter(){
		
		paused= true;
		GameObject thisGo= Instantiate(Resources.Load("Interfaces/Counter")) as GameObject;
		RectTransform canvas= GameManager.Instance.GetCanvas().transform as RectTransform;
		thisGo.GetComponent<RectTransform>().SetParent(canvas, false);
		thisGo.transform.localPosition= new Vector3(0,0,0);
		thisGo.transform.localScale= new Vector3(1,1,1);
		
		
		counterAnimator= thisGo.GetComponent<Animator>();
		
		isCounting= true;
		
	}
	
	public void ResumeTime(){
		
		timeManager.ResumeTimer();
		
	}
	
	/// <summary>
	/// Setting timeScale to 0 stops physics and FixedUpdate, so the fuel timer and distance stop
	/// updating. Every AudioSource except those on MainSoundHolder is paused, and the interface
	/// animators are sent to their exit state.
	/// </summary>
	public void PauseGame(){		
		
		paused= true;
		
		WheelCar.gameStart= false;
		GetAllSoundAndStop();
		Time.timeScale = 0;
		
		
		SetAllAnimToExit();
		
	}
	
	/// <summary>
	/// The counter prefab is removed first if shown. Once the intro is over, the interface animates
	/// in. During a tutorial the fuel timer stays paused and the car is frozen after one second.
	/// The gun tutorial fires when gunTutorial is false, otherwise the fuel tutorial when
	/// fuelTutorial is set. Outside a tutorial the timer resumes.
	/// </summary>
	public void ResumeGame(){
		
		if(showCounter){
			
			Destroy(counterAnimator.gameObject);
			showCounter= false;
			
		}
		
		if(cameraAnimFinish || !tutorialNO){
			
			SetAllAnimToIntro();
			
			if(isTutorial && tutorialNO){
				
				Invoke("MakeKinematicCar", 1);
				
				if(!gunTutorial){
					
					activateTutorialGun= true;
					TriggerTutorialGunEvent();
					print("GUN TUTORIAL");
					
				}else{
					
					if(fuelTutorial){
						
						TriggerTutorialFuelEvent();
						
					}
					
				}
				
				
				
			}else{
				
				ResumeTime();
			}
			
		}
		
		
		WheelCar.gameStart= true;
		
		paused= false;		
		Time.timeScale = 1;
		GetAllSoundAndPlay();
		
		stopCar= false;
	}
	
	/// <summary>
	/// Opens the popup from the car's next-tutorial event and pauses like the pause popup does.
	/// </summary>
	void ShowTutorial(PopupNames popup){
		
		// Opened and paused like the pause popup; the tutorial popup's close resumes the game.
		inGameInterface.LoadPopup(popup);
		PauseGame();
	}
	
	/// <summary>
	/// Without the counter, this unpauses, restores time and sound and brings the interface back
	/// in. Unlike ResumeGame, it does not call ResumeTime or reset stopCar.
	/// </summary>
	public void ResumeGameWithCounter(){
		
		if(showCounter){
			
			StartTimeCounter();
			
		}else{
			
			paused= false;		
			
			WheelCar.gameStart= true;
			
			Time.timeScale = 1;
			GetAllSoundAndPlay();
			
			if(cameraAnimFinish || !tutorialNO){
						
				SetAllAnimToIntro();
				
			}
			
		}
		
		
		
		
	}
	
	/// <summary>
	/// Each call replaces listOfSounds with every AudioSource found, paused, except those on
	/// MainSoundHolder, so the music loop there keeps running. A second call in a row records the
	/// already-paused sources as not playing.
	/// </summary>
	public void GetAllSoundAndStop(){
		
		AudioSource[] audios= FindObjectsOfType(typeof(AudioSource)) as AudioSource[];
		
		listOfSounds= new List<SoundProperties>();
		
		for(int i= 0; i < audios.Length; i++){
			
			if(audios[i].gameObject.name != "MainSoundHolder"){
				
				listOfSounds.Add(new SoundProperties(audios[i], audios[i].isPlaying));
				audios[i].Pause();
				
			}
			
		}
		
	}
	
	/// <summary>
	/// Replays only the sources recorded as playing by the last GetAllSoundAndStop.
	/// </summary>
	public void GetAllSoundAndPlay(){
		
		if(listOfSounds != null){
			
			for(int i= 0; i < listOfSounds.Count; i++){
				
				if(listOfSounds[i].playNow){
					
					listOfSounds[i].audioSource.Play();
					
				}
				
			}
			
		}	
	}
	
	public void StartGame(){	
		
		Debug.Log("Start Game");
	}
	
	void CheckpointReached(){
		
		++numberOfKey;
		
	}
	
	/// <summary>
	/// Handles the finish. It freezes the run and unsubscribes the car events so finish and death
	/// cannot fire again. Then it pays coins, saves, reports the result, advances the level, saves
	/// again, pauses sounds and shows the end popup.
	/// </summary>
	public void LevelComplete(){
		
		
		paused= true;
		GameManager.Instance.GetSoundManager().FadeOutLoop();
		
		playerController.onFinishReached -= LevelComplete;
		playerController.onCheckpointReached -= CheckpointReached;
		playerController.onCarIsDead-= GameOver;
		
		timeManager.PauseTimer(); // stops the timer
		
		inGameInterface.DisableInterface();
		
		
		levelComplete= true;
		
		GameManager.Instance.GetSoundManager().AddFxSound(GameManager.mainSoundHolder, "interfata/EndLevelSound", false);
		
		gameStatus.savedProperties.distanceLastDay= 0;
		GenericCar.autoAccelerate= false;
		stopCar= true;	
		timeManager.PauseTimer(); 

		// The cast applies to distanceProgress alone, so distance is truncated before the rate.
		// For example, 250.7 at rate 2, 30 kill coins, 10 combo coins and a 100.4 snapshot give
		// 500+30+10+200 = 740.
		moneyPerLevel= (int)distanceProgress*gameStatus.distanceCoins[gameStatus.savedProperties.currentLevel - 1] + coinsFromZombies + bonusCoinsFromZombies + (int)distanceBonus*gameStatus.distanceCoins[gameStatus.savedProperties.currentLevel - 1];
		
		
		// Replaying a completed level cuts the payout to moneyPenaltyPercent; at 50, 740 becomes
		// 370, before the permanent doubling below.
		if(gameStatus.savedProperties.currentLevel <= gameStatus.savedProperties.levelsDone){
			
			moneyPerLevel= gameStatus.moneyPenaltyPercent*moneyPerLevel/100;
			moneyPenalty= true;
			
		}
		
		
		
		for(int i= 0; i < gameStatus.permanentCoins.Length; i++){
			
			if(gameStatus.permanentCoins[i] == 1){
				
				moneyPerLevel*= 2;
				
			}
			
			
		}
		
		gameStatus.savedProperties.coins+= moneyPerLevel;
		
		gameStatus.savedProperties.numberOfDay++;		
		gameStatus.SaveGameStatus();
		
		// Share of the level driven, rounded: 250.7 of 1000 gives 25.
		float percentage = Mathf.Round(distanceProgress*100/distanceTotal);
		
		// When the ad counter leaves remainder 1 modulo 3, for example 1, 4 or 7, and a video, the
		// double-coins offer and no infinite purchase are all present, the report sets
		// double_coins_from_video to true. The three calls differ only in that flag.
		if(gameStatus.savedProperties.showVideoAdsForDoubleCoinNumber % 3 == 1){
			if(HZIncentivizedAd.IsAvailable() && GameManager.Instance.GetEnergyManager().IsVideoForDoubleCoinsAvailable() == true && gameStatus.savedProperties.hasBoughtDoubleCoinsInfinite==false) {
				GameOps.LevelEnded (gameStatus.savedProperties.currentLevel,
			            true, 
			             "day",							gameStatus.savedProperties.numberOfDay.ToString(),
			               "distance",						percentage.ToString(),
			               "zombies_killed",				numberOfZombiesHit.ToString(),
			               "money_earned",					moneyPerLevel.ToString(),
			               "keys_collected",				numberOfKey.ToString(),
			               "car_level",						(gameStatus.savedProperties.currentCar + 1).ToString(),
			               "engine_level",					gameStatus.currentEngine.ToString(),
			               "transmission_level",			gameStatus.currentTransmission.ToString(),
						   "tire_level",					gameStatus.currentWheel.ToString(),
						   "kit_level",						gameStatus.currentZombieKit.ToString(),
			               "weapon_level",					gameStatus.currentWeapon.ToString(),
						   "fuel_level",					gameStatus.currentFuel.ToString(),
						   "energy_left",					gameStatus.savedProperties.energyPointsOwned.ToString(),
			               "coins_balance",					gameStatus.savedProperties.coins.ToString(),
						   "total_coins_spent",				gameStatus.savedPropertiesSecond.coinsSpent.ToString(),
						   "max_vehicle",					(gameStatus.savedProperties.carsUnlock+1).ToString(),
						   "coins_from_kills",				coinsFromZombies.ToString(),
						   "coins_from_combos",				bonusCoinsFromZombies.ToString(),
						   "coins_from_distance",			((int)distanceProgress*gameStatus.distanceCoins[gameStatus.savedProperties.currentLevel - 1]).ToString(),
			            "double_coins_from_video", true);
			} else {
				GameOps.LevelEnded (gameStatus.savedProperties.currentLevel,
			            true,
			              "day",							gameStatus.savedProperties.numberOfDay.ToString(),
			               "distance",						percentage.ToString(),
			               "zombies_killed",				numberOfZombiesHit.ToString(),
			               "money_earned",					moneyPerLevel.ToString(),
			               "keys_collected",				numberOfKey.ToString(),
			               "car_level",						(gameStatus.savedProperties.currentCar + 1).ToString(),
			               "engine_level",					gameStatus.currentEngine.ToString(),
			               "transmission_level",			gameStatus.currentTransmission.ToString(),
						   "tire_level",					gameStatus.currentWheel.ToString(),
						   "kit_level",						gameStatus.currentZombieKit.ToString(),
			               "weapon_level",					gameStatus.currentWeapon.ToString(),
						   "fuel_level",					gameStatus.currentFuel.ToString(),
						   "energy_left",					gameStatus.savedProperties.energyPointsOwned.ToString(),
			               "coins_balance",					gameStatus.savedProperties.coins.ToString(),
						   "total_coins_spent",				gameStatus.savedPropertiesSecond.coinsSpent.ToString(),
						   "max_vehicle",					(gameStatus.savedProperties.carsUnlock+1).ToString(),
						   "coins_from_kills",				coinsFromZombies.ToString(),
						   "coins_from_combos",				bonusCoinsFromZombies.ToString(),
						   "coins_from_distance",			((int)distanceProgress*gameStatus.distanceCoins[gameStatus.savedProperties.currentLevel - 1]).ToString(),
			            "double_coins_from_video", false);
				
			}		
		} else {
		    GameOps.LevelEnded (gameStatus.savedProperties.currentLevel,
		            true,
		               "day",							gameStatus.savedProperties.numberOfDay.ToString(),
		               "distance",						percentage.ToString(),
		               "zombies_killed",				numberOfZombiesHit.ToString(),
		               "money_earned",					moneyPerLevel.ToString(),
		               "keys_collected",				numberOfKey.ToString(),
		               "car_level",						(gameStatus.savedProperties.currentCar + 1).ToString(),
		               "engine_level",					gameStatus.currentEngine.ToString(),
		               "transmission_level",			gameStatus.currentTransmission.ToString(),
					   "tire_level",					gameStatus.currentWheel.ToString(),
					   "kit_level",						gameStatus.currentZombieKit.ToString(),
		               "weapon_level",					gameStatus.currentWeapon.ToString(),
					   "fuel_level",					gameStatus.currentFuel.ToString(),
					   "energy_left",					gameStatus.savedProperties.energyPointsOwned.ToString(),
		               "coins_balance",					gameStatus.savedProperties.coins.ToString(),
					   "total_coins_spent",				gameStatus.savedPropertiesSecond.coinsSpent.ToString(),
					   "max_vehicle",					(gameStatus.savedProperties.carsUnlock+1).ToString(),
					   "coins_from_kills",				coinsFromZombies.ToString(),
					   "coins_from_combos",				bonusCoinsFromZombies.ToString(),
					   "coins_from_distance",			((int)distanceProgress*gameStatus.distanceCoins[gameStatus.savedProperties.currentLevel - 1]).ToString(),
		            "double_coins_from_video", false);
		}
		
		// Setting the level's record to -1 turns off the record bonus for it, since GameOver only
		// pays when the stored record is 0 or more.
		gameStatus.highDistance[gameStatus.savedProperties.currentLevel-1]= -1; 
		
		// The test equals currentLevel <= totalLevels. levelsDone rises only when the finished
		// level was the newest one: with levelsDone 2, finishing level 3 makes currentLevel 4 and
		// levelsDone 3, but replaying level 2 changes nothing.
		if(gameStatus.savedProperties.currentLevel + 1 <= gameStatus.totalLevels + 1){
		
			gameStatus.savedProperties.currentLevel++;
		
			if(gameStatus.savedProperties.levelsDone + 1 <= gameStatus.totalLevels && gameStatus.savedProperties.levelsDone + 1 < gameStatus.savedProperties.currentLevel){
				
				gameStatus.savedProperties.levelsDone++;
				levelCompleteNew= true;
				
			}else{
				
				
				
			}
		
		}
		
		gameStatus.SaveGameStatus();
		
		GetAllSoundAndStop();
		
		ActivateLevelFinishInterface(); // menu that shows the completition of the level
		
	}	
	
	/// <summary>
	/// Only pauses the scene sounds.
	/// </summary>
	public void GameComplete(){
		
		GetAllSoundAndStop();
		
	}
	
	/// <summary>
	/// Ends the run when fuel runs out or the car dies. The payout works as in LevelComplete, a new
	/// distance record adds a bonus, and the day counter advances. The out-of-fuel panel is shown
	/// before saving and reporting.
	/// </summary>
	public void GameOver(){
		
		
		paused= true;
		levelComplete= false;
		
		GameManager.Instance.GetSoundManager().FadeOutLoop();	
		
		playerController.onFinishReached -= LevelComplete;
		playerController.onCarIsDead-= GameOver;
		
		moneyPerLevel= (int)distanceProgress*gameStatus.distanceCoins[gameStatus.savedProperties.currentLevel - 1] + coinsFromZombies + bonusCoinsFromZombies + (int)distanceBonus*gameStatus.distanceCoins[gameStatus.savedProperties.currentLevel - 1];
		
		if(gameStatus.savedProperties.currentLevel <= gameStatus.savedProperties.levelsDone){
			
			moneyPerLevel= gameStatus.moneyPenaltyPercent*moneyPerLevel/100;
			moneyPenalty= true;
			
		}
		
		for(int i= 0; i < gameStatus.permanentCoins.Length; i++){
			
			if(gameStatus.permanentCoins[i] == 1){
				
				moneyPerLevel*= 2;
				
			}
			
			
		}
		
		gameStatus.savedProperties.coins+= moneyPerLevel;
		
		// A record needs a stored value of 0 or more. For example, a stored 300 and a drive of 420
		// save 420 and add bonusForHighScore percent of the payout: 10 percent of 740 adds 74,
		// truncated to an integer.
		if((int)distanceProgress > gameStatus.highDistance[gameStatus.savedProperties.currentLevel-1] && gameStatus.highDistance[gameStatus.savedProperties.currentLevel-1] >= 0){
			
			gameStatus.highDistance[gameStatus.savedProperties.currentLevel-1]= (int)distanceProgress;
			gameStatus.savedProperties.coins+= (int)(gameStatus.bonusForHighScore*moneyPerLevel)/100;
			bonusForDistance= true;
			print("AM FACUT Un Nou Record");
			
		}else{
			
			print("NUUUUUUUUU AM FACUT Record");
			
		}
		
		++gameStatus.savedProperties.numberOfDay;
		
		GameManager.Instance.GetSoundManager().AddFxSound(GameManager.mainSoundHolder, "interfata/GameOverSound", false);
		
		GenericCar.autoAccelerate= false;
		stopCar= true;	
		timeManager.PauseTimer(); 
		
		EnableOutOfFuel();
		
		gameStatus.SaveGameStatus();
		GetAllSoundAndStop();
		
		float percentage = Mathf.Round(distanceProgress*100/distanceTotal);
		
		if(gameStatus.savedProperties.showVideoAdsForDoubleCoinNumber % 3 == 1){
			
			if(HZIncentivizedAd.IsAvailable() && GameManager.Instance.GetEnergyManager().IsVideoForDoubleCoinsAvailable() == true && gameStatus.savedProperties.hasBoughtDoubleCoinsInfinite==false) {
				
			GameOps.LevelEnded (gameStatus.savedProperties.currentLevel,
		            false,
		            "day",							gameStatus.savedProperties.numberOfDay.ToString(),
		               "distance",						percentage.ToString(),
		               "zombies_killed",				numberOfZombiesHit.ToString(),
		               "money_earned",					moneyPerLevel.ToString(),
		               "keys_collected",				numberOfKey.ToString(),
		               "car_level",						(gameStatus.savedProperties.currentCar + 1).ToString(),
		               "engine_level",					gameStatus.currentEngine.ToString(),
		               "transmission_level",			gameStatus.currentTransmission.ToString(),
					   "tire_level",					gameStatus.currentWheel.ToString(),
					   "kit_level",						gameStatus.currentZombieKit.ToString(),
		               "weapon_level",					gameStatus.currentWeapon.ToString(),
					   "fuel_level",					gameStatus.currentFuel.ToString(),
					   "energy_left",					gameStatus.savedProperties.energyPointsOwned.ToString(),
		               "coins_balance",					gameStatus.savedProperties.coins.ToString(),
					   "total_coins_spent",				gameStatus.savedPropertiesSecond.coinsSpent.ToString(),
					   "max_vehicle",					(gameStatus.savedProperties.carsUnlock+1).ToString(),
					   "coins_from_kills",				coinsFromZombies.ToString(),
					   "coins_from_combos",				bonusCoinsFromZombies.ToString(),
					   "coins_from_distance",			((int)distanceProgress*gameStatus.distanceCoins[gameStatus.savedProperties.currentLevel - 1]).ToString(),
		            "double_coins_from_video", true);
			} else {
				GameOps.LevelEnded (gameStatus.savedProperties.currentLevel,
		            false,
		            "day",							gameStatus.savedProperties.numberOfDay.ToString(),
		               "distance",						percentage.ToString(),
		               "zombies_killed",				numberOfZombiesHit.ToString(),
		               "money_earned",					moneyPerLevel.ToString(),
		               "keys_collected",				numberOfKey.ToString(),
		               "car_level",						(gameStatus.savedProperties.currentCar + 1).ToString(),
		               "engine_level",					gameStatus.currentEngine.ToString(),
		               "transmission_level",			gameStatus.currentTransmission.ToString(),
					   "tire_level",					gameStatus.currentWheel.ToString(),
					   "kit_level",						gameStatus.currentZombieKit.ToString(),
		               "weapon_level",					gameStatus.currentWeapon.ToString(),
					   "fuel_level",					gameStatus.currentFuel.ToString(),
					   "energy_left",					gameStatus.savedProperties.energyPointsOwned.ToString(),
		               "coins_balance",					gameStatus.savedProperties.coins.ToString(),
					   "total_coins_spent",				gameStatus.savedPropertiesSecond.coinsSpent.ToString(),
					   "max_vehicle",					(gameStatus.savedProperties.carsUnlock+1).ToString(),
					   "coins_from_kills",				coinsFromZombies.ToString(),
					   "coins_from_combos",				bonusCoinsFromZombies.ToString(),
					   "coins_from_distance",			((int)distanceProgress*gameStatus.distanceCoins[gameStatus.savedProperties.currentLevel - 1]).ToString(),
		            "double_coins_from_video", false);
				
			}
			
		} else {
		    GameOps.LevelEnded (gameStatus.savedProperties.currentLevel,
		            false,
		            "day",							gameStatus.savedProperties.numberOfDay.ToString(),
		               "distance",						percentage.ToString(),
		               "zombies_killed",				numberOfZombiesHit.ToString(),
		               "money_earned",					moneyPerLevel.ToString(),
		               "keys_collected",				numberOfKey.ToString(),
		               "car_level",						(gameStatus.savedProperties.currentCar + 1).ToString(),
		               "engine_level",					gameStatus.currentEngine.ToString(),
		               "transmission_level",			gameStatus.currentTransmission.ToString(),
					   "tire_level",					gameStatus.currentWheel.ToString(),
					   "kit_level",						gameStatus.currentZombieKit.ToString(),
		               "weapon_level",					gameStatus.currentWeapon.ToString(),
					   "fuel_level",					gameStatus.currentFuel.ToString(),
					   "energy_left",					gameStatus.savedProperties.energyPointsOwned.ToString(),
		               "coins_balance",					gameStatus.savedProperties.coins.ToString(),
					   "total_coins_spent",				gameStatus.savedPropertiesSecond.coinsSpent.ToString(),
					   "max_vehicle",					(gameStatus.savedProperties.carsUnlock+1).ToString(),
					   "coins_from_kills",				coinsFromZombies.ToString(),
					   "coins_from_combos",				bonusCoinsFromZombies.ToString(),
					   "coins_from_distance",			((int)distanceProgress*gameStatus.distanceCoins[gameStatus.savedProperties.currentLevel - 1]).ToString(),
		            "double_coins_from_video", false);
		}
		
	}
	
	/// <summary>
	/// Sends the fire button and every collected interface animator to their out state;
	/// SetAllAnimToIntro reverses it.
	/// </summary>
	void SetAllAnimToExit(){
		fireButtonAnimator.SetBool("animIn", false);
		
		foreach(GameObject objectWork in objectForWork){
			
			objectWork.GetComponent<Animator>().SetBool("animInGameInterface", false);
			
		}
		
	}
	
	void SetAllAnimToIntro(){
		fireButtonAnimator.SetBool("animIn", true);
		
		foreach(GameObject objectWork in objectForWork){
			
			objectWork.GetComponent<Animator>().SetBool("animInGameInterface", true);
			
		}
		
	}
	
	/// <summary>
	/// Walks the tree depth first and adds each descendant with an Animator; the root itself is not
	/// checked, and each call appends without clearing.
	/// </summary>
	void GetAllAnimatorFromInterface(Transform currentParent){
		
		
		foreach(Transform child in currentParent){
			
			Animator animator= child.GetComponent<Animator>();
			
			if(animator != null){
				
				objectForWork.Add(child.gameObject);
				
			}
			
			
			if(child.childCount > 0){
				
				GetAllAnimatorFromInterface(child);
				
			}
			
		}
		
	}
	
	/// <summary>
	/// Slides the interface out and shows the out-of-fuel panel. When the car is blocked, the
	/// panel's first child switches its text to "YOU DIED" and hides its image.
	/// </summary>
	void EnableOutOfFuel(){
		
		SetAllAnimToExit();
		
		outOfFuelPrefab.SetActive(true);
		outOfFuelPrefab.GetComponent<Animator>().SetBool("outOfFuelReverse", true);
		
		if(WheelCar.carIsBlocked){
			
			outOfFuelPrefab.transform.GetChild(0).transform.FindChild("OutOfFuelText").GetComponent<Text>().text= "YOU DIED";
			outOfFuelPrefab.transform.GetChild(0).transform.FindChild("OutOfFuelImage").gameObject.SetActive(false);
		}
		
	}
	
	/// <summary>
	/// One-shot handler: it unsubscribes itself and the checkpoint count. It places the end-level
	/// zombie group 5 units above and 13 units behind the car, facing back, then releases the
	/// camera and shows the finish interface.
	/// </summary>
	void ActivateZombieAndCamera(){
		
		onActivateZombieAndCamera -= ActivateZombieAndCamera;
		playerController.onCheckpointReached -= CheckpointReached;
		print("ACUM S_A TERMINAT NIVELUL");
		
		zombiePrefabEndLevel.transform.position= new Vector3(playerGo.transform.position.x, playerGo.transform.position.y + 5, playerGo.transform.position.z - 13.0f);
		zombiePrefabEndLevel.transform.eulerAngles= new Vector3(0, -180, 0);
		
		zombiePrefabEndLevel.SetActive(true);
		
		
		playerController.TriggerReleaseCameraEvent();
		
		ActivateLevelFinishInterface();
	}
	
	/// <summary>
	/// On a completed level the combo notification is reused as a LEVEL COMPLETED banner. The
	/// out-of-fuel panel is animated away, the new end popup is loaded under the in-game interface
	/// and the prebuilt popup is shown.
	/// </summary>
	public void ActivateLevelFinishInterface(){
		
		
		if(levelComplete){
			
			comboPrefabAnimator.SetBool("comboBool", true);
			
			comboPrefabAnimator.gameObject.transform.GetChild(0).GetChild(0).GetComponent<Text>().text= "LEVEL COMPLETED";
			
		}
		
		outOfFuelPrefab.GetComponent<Animator>().SetBool("outOfFuelReverse", false);
		
		
		loader.LoadPopupWithoutCanvas(PopupNames.EndLevel_PopupNew ,inGameInterface.gameObject, false);
		
		levelCompletedInterface.SetActive(true);
		
		
	}
	
	/// <summary>
	/// One-shot: it unsubscribes itself before hiding the banner.
	/// </summary>
	void ReverseLevelCompletAnim(){
		
		onLevelCompleteReverse -= ReverseLevelCompletAnim;
		comboPrefabAnimator.SetBool("comboBool",false);
	}
	
	/// <summary>
	/// Removes this instance's handlers from the static events and from the car, so nothing calls
	/// into a destroyed controller on the next level.
	/// </summary>
	void OnDestroy(){
		
		onLevelCompleteReverse -= ReverseLevelCompletAnim;
		onActivateZombieAndCamera -= ActivateZombieAndCamera;
		GenericCar.onNextTutorial -= ShowTutorial;
		playerController.onFinishReached -= LevelComplete;
		playerController.onCheckpointReached -= CheckpointReached;
		playerController.onCarIsDead-= GameOver;
	}
}
