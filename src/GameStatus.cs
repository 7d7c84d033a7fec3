using UnityEngine;
/// <summary>
/// Runtime state plus balance tables. Persistent data lives in the two saved property objects,
/// which must be loaded before any member that reads them is used.
/// </summary>
public class GameStatus{
	// Number of video rewards pressed by the user, is used to give extra coins to the user in the Video reward shop
	public int numberOfVideoRewardPressed;
	public int dayWithoutUpgrade;
	public bool tutorialForVideorewardWasSeen;

	// saved properties
	public SavedProperties savedProperties;
	private ISave<SavedProperties> saveManager;
	// second set of saved properties
	public SavedPropertiesSecond savedPropertiesSecond;
	private ISave<SavedPropertiesSecond> saveManagerSecond;

	// max number of car,level,and upgrades
	public int totalCar = 6;
	public int totalLevels = 6;
	/// <summary>
	/// One entry per car. Each value must not exceed the nonzero columns in the matching price row
	/// of SavedProperties.
	/// </summary>
	public int[] maxUpgradeForEngine = new int[6]{4,4,6,6,8,8};
	public int[] maxUpgradeForTransmission = new int[6]{4,4,6,6,8,8};
	public int[] maxUpgradeForWheels = new int[6]{4,4,6,6,8,8};
	public int[] maxUpgradeForZombieKit = new int[6]{4,4,6,6,8,8};
	public int[] maxUpgradeForWeapon= new int[6]{6,6,6,6,8,8};
	public int[] maxUpgradeForFuel= new int[6]{10,10,10,10,10,10};

	public int minRestartsToShowInterstitial = 3;
	public int maxRestartsToShowInterstitial = 4;

	// Money per zombie for each level,for each zombie
	public int[] regularZombieCoins = new int[6]{20,25,27,35,40,40};
	public int[] fatZombieCoins = new int[6]{30,37,45,52,60,60};
	public int[] footballZombieCoins = new int[6]{40,50,60,70,80,80};
	public int[] bossZombieCoins = new int[6]{100,125,150,175,200,200};
	public int[] bossRhinoZombieCoins = new int[6]{150,185,225,250,300,300};
	// how much money you receive for each 100m travelled, for each level
	public float[] distanceCoins = new float[]{1f,1.25f,1.5f,1.75f,2f,2f};
	// how much money you receive for each combo kill, for each level
	public int[] specialComboShortCoins = new int[6]{200,300,400,500,600,700};
	public int[] specialComboLongCoins = new int[6]{200,300,400,500,600,700};

	// bonus ralated with combo and kills
	// For each rule we have a bonus specified in % that will apply
	// For 3 kills, for 4 kills, for 5 or more kills
	public int percentFor3Zombies=20,percentFor4Zombies=25,percentFor5OrMoreZombies = 30;
	// delay between kills, for a combo to happen
	public float delayBetweenCombos = 2f,timeForCombo = 0.75f;

	// Relate to Fuel management
	// point per upgrade, for each car, this values is used with the fuel upgrade to increment the current car fuel
	public float[] pointOfFuelPerUpgrade = new float[]{3.0f,2.2f,2.5f,2.2f,2.7f,3.2f,5.5f,5.5f,5.5f,5.5f};
	// the max fuel que a car can posses for each car, max fuel
	public float[] maxFuelPerCar = new float[]{68,60,63,60,65,70,75,75,75,75};
	// The percentage/bonus that will receive a user by pressing the 2X bonus in the shop
	public int bonusForHighScore = 10;
	// tha amount of coins the user will give after pressing the bonus video reward
	public int[] videoRewardMoneyPercentage = new int[]{40,50,60};

	// Failed attempt for money reward for travelled distance(loosing money)
	// thats why we use it
	public int moneyPenaltyPercent = 30;

	// high score for each level, last element if for the endless level
	public int[] highDistance = new int[10];

	// Push notification
	public string pushNotificationId = "ids";

	// coins given for each level reward
	public int[] permanentCoins = new int[3];

	// this arrays are used for the Reward Today system, are for storing prices for each box in the reward today
	// firstSetOfBoxes 1 diamonds,secondSetOfBoxes 3 diamonds,thirdSetOfBoxes 6 diamonds
	public int[,] firstSetOfBoxes = new int[6,5]{
		{100,125,150,175,200},
		{200,225,275,325,375},
		{225,275,350,400,450},
		{275,325,400,450,525},
		{300,375,450,525,600},
		{300,375,450,525,600}
	};
	public int[,] secondSetOfBoxes = new int[6,5]{
		{200,225,250,275,300},
		{375,425,475,500,575},
		{450,500,575,600,675},
		{525,600,650,700,800},
		{600,675,750,800,900},
		{600,675,750,800,900}
	};
	public int[,] thirdSetOfBoxes = new int[6,5]{
		{300,325,350,375,400},
		{575,600,650,700,750},
		{675,725,800,850,900},
		{800,850,925,975,1050},
		{900,975,1050,1125,1200},
		{900,975,1050,1125,1200}
	};

	public int[,] bigPrizeForFirstSetOfBoxes = new int[6,3]{
	    {500,600,700},
		{950,1125,1325},
		{1125,1350,1575},
		{1325,1575,1850},
		{1500,1800,2100},
		{1500,1800,2100}
	};
	public int[,] bigPrizeForSecondSetOfBoxes = new int[6,3]{
		{700,800,900},
		{1325,1500,1700},
		{1575,1800,2025},
		{1850,2100,2375},
		{2100,2400,2700},
		{2100,2400,2700}
	};
	public int[,] bigPrizeForThirdSetOfBoxes = new int[6,3]{
		{1000,1500,2000},
		{1875,2825,3750},
		{2250,3375,4500},
		{2625,3950,5250},
		{3000,4500,6000},
		{3000,4500,6000}
	};

	/// <summary>
	/// Must run before SaveGameStatus or any current* property, or the save managers and data are
	/// null.
	/// </summary>
	public void LoadGameStatus(SavedProperties _savedProperties,SavedPropertiesSecond _savedPropertiesSeccond){
		// Set the acutal save reference
		savedProperties = _savedProperties;
		saveManager = GameManager.Instance.GetSaveManager();
		// Set the acutal save reference
		savedPropertiesSecond = _savedPropertiesSeccond;
		saveManagerSecond = GameManager.Instance.GetSaveManagerSecond();
	}
	/// <summary>
	/// Writes both saved sets and the config JSON every time. Each per-car setter below calls this,
	/// so every upgrade change costs a full save.
	/// </summary>
	public void SaveGameStatus(){
		saveManager.Save (savedProperties);
		saveManagerSecond.Save (savedPropertiesSecond);
		GameManager.Instance.GetGameConfig().SaveJSON();
	}

	// Helper methods to set data for each car
	public int currentFuel{
		get{
			return savedProperties.currentFuel[savedProperties.currentCar];
		}
		set{
			savedProperties.currentFuel[savedProperties.currentCar] = value;
			SaveGameStatus();
		}
	}
	public int currentWeapon{
		get{
			return savedProperties.currentWeapon[savedProperties.currentCar];
		}
		set{
			savedProperties.currentWeapon[savedProperties.currentCar] = value;
			SaveGameStatus();
		}
	}
	
	public int currentEngine{
		get{
			return savedProperties.currentEngine[savedProperties.currentCar];
		}
		set{
			savedProperties.currentEngine[savedProperties.currentCar] = value;
			SaveGameStatus();
		}
	}
	public int currentTransmission{
		get{
			return savedProperties.currentTransmission[savedProperties.currentCar];
		}
		set{
			savedProperties.currentTransmission[savedProperties.currentCar] = value;
			SaveGameStatus();
		}
	}
	
	public int currentBoost{
		get{
			return savedProperties.currentBoost[savedProperties.currentCar];
		}
		set{
			savedProperties.currentBoost[savedProperties.currentCar] = value;
			SaveGameStatus();
		}
	}
	public int currentWheel{
		get{
			return savedProperties.currentWheel[savedProperties.currentCar];
		}
		set{
			savedProperties.currentWheel[savedProperties.currentCar] = value;
			SaveGameStatus();
		}
	}
	
	public int currentZombieKit{
		get{
			return savedProperties.currentZombieKit[savedProperties.currentCar];
		}
		set{
			savedProperties.currentZombieKit[savedProperties.currentCar] = value;
			SaveGameStatus();
		}
	}
}
