/*
 * Holds the player's persisted progress, settings, counters, and the price and upgrade tables,
 * marked serializable so the save managers in GameStatus can write it. GameStatus reads and writes
 * the per-car current arrays at index currentCar and saves after every change. Price tables have
 * one row per car and one column per upgrade step, with zeros past a car's last step. The per-car
 * arrays have six entries to match those rows.
 */
using UnityEngine;

[System.Serializable]
public class SavedProperties {
	public int levelsDone;
	/// <summary>
	/// currentCar indexes the per-car current arrays and the price table rows, so it must stay
	/// within 0 to 5 or those lookups throw.
	/// </summary>
	public int currentLevel = 1,currentWorld,currentCar;
	public int carsUnlock;
	public int totalCar = 3;
	public bool musicOn = true;
	public bool soundOn = true;
	public bool world2Unlocked,world3Unlocked,qualityHigh = true;
	public int showAdsNumber = -1,showVideoAdsForDoubleCoinNumber,showVideoAdsForNewKeyNumber;
	public int energyPointsOwned = 1145589076;
	public float coins = 1.1455891e+09f;
	public int numberOfDay;
	public bool qualityOverwritten;
	public bool vibrationOn;
	public bool hasBoughtSomething;
	public bool hasBoughtDoubleCoinsInfinite;
	public bool hasBoughtRepairsInfinite;
	public bool storyWasShowed;
	public SuportedLanguages lang;
	public float distanceLastDay;
	// Properties 
	public bool liked,followed,rated;
	/// <summary>
	/// Lifetime counters, saved with the rest of the player state.
	/// </summary>
	public int totalMinigunBullet,totalShotgunBullet,totalRocketFiered,totalMortarFiered,totalFrontFlip,totalBackFlip,totalMissileDestroy,totalRepaired;
	public int totalCoinsSpend;
	public int totalRefill;
	public float timeInAir,bonusFuel,bonusDoubleCoins;
	public int levelToRate = 5;
	public bool isTutorial = true, isGunTutorial = true,isFuelTutorial = true,isUpgradeTutorial = true,isBuyCarTutorial = true; 
	public bool runGameFirstTime = true;
	public int[] moneyPacksValues = new int[4]{25000,100000,250000,1200000};

	// Max values for each ability
	public int maxFuel = 75000;
	/// <summary>
	/// Upper limits for abilities; nothing in this class enforces them.
	/// </summary>
	public int maxBoost = 7;
	public int maxSpeed = 100;
	public int maxBulletCooldown = 10;

	// points of fuel from each upgrade
	public float[] pointOfFuelPerUpgrade = new float[]{4.8f,4f,4.5f,5f,5.5f,5.5f,5.5f,5.5f,5.5f,5.5f};
	/// <summary>
	/// Ten entries, more than the six-car arrays below; GameStatus keeps its own tables under the
	/// same names with different values.
	/// </summary>
	public float[] maxFuelPerCar = new float[]{68,60,65,70,75,75,75,75,75,75};
	public bool[] introInLevel = new bool[10];

	// Cars prices
	public int[] carPrices = new int[]{
		0,//fury
		10000, //dragon fire
		82000, //meshine
		125000, //doom rider
		165000, //ice giant
		165000, //bone crusher
		70000, //rhinoo
		80000,
		90000,
		100000
	};
	// Weapon prices for each car, following weapons order
	public int[,] weaponPrices = new int[,]{
		{900,1500,1850,2100,2400,2700,0,0,0,0},
		{1800,3250,4700,6100,7550,9000,0,0,0,0},
		{2700,4850,7000,9200,11350,13500,0,0,0,0},
		{3600,6500,9350,12250,15100,19200,0,0,0,0},
		{4500,8100,11700,15300,18900,21000,24300,28000,0,0},
		{4500,8100,11700,15300,18900,21000,24300,28000,0,0}//10
	};
	// fuel prices for each car, following fuel order
	public int[,] fuelPrices = new int[,]{
		{500,820,1000,1250,1500,1700,1950,2200,2500,2800},
	   {1000,2000,3000,4000,5000,6000,7000,8000,9000,10000},
		{1500,3000,4500,6000,7500,9000,10500,12000,13500,15000},
		{2000,4000,6000,8000,10000,12000,14000,16000,18000,20000},
		{2500,5000,7500,10000,12500,15000,17500,20000,22500,25000},
		{2500,5000,7500,10000,12500,15000,17500,20000,22500,25000}//15
	};
	// boost prices for each car, following boost order 
	public int[,] boostPrices = new int[6,10];
	
	/// <summary>
	/// Example: row 0 has four nonzero prices and row 4 has eight, matching maxUpgradeForEngine in
	/// GameStatus, {4,4,6,6,8,8}; zeros fill the rest of the ten columns.
	/// </summary>
	public int[,] enginePrices = new int[,]{
		{500,750,1600,2200,0,0,0,0,0,0},
		{500,1500,2700,3900,0,0,0,0,0,0},
		{350,2250,4050,5850,6700,8600,0,0,0,0},
		{350,3000,5400,7800,9200,10500,0,0,0,0},
		{350,3750,6750,9750,11300,14000,16500,19000,0,0},
		{350,3750,6750,9750,11300,14000,16500,19000,0,0}//20
	};
	
	/// <summary>
	/// Nonzero lengths per row are 4, 4, 6, 6, 8, 8, as in maxUpgradeForTransmission.
	/// </summary>
	public int[,] transmissionPrices = new int[,]{
		{650,900,1500,2300,0,0,0,0,0,0},
		{650,1800,3250,4700,0,0,0,0,0,0},
		{350,2700,4850,7000,8900,10000,0,0,0,0},
		{350,3600,6500,9350,11700,14000,0,0,0,0},
		{350,4500,8100,11700,14000,16100,19000,22500,0,0},
		{350,4500,8100,11700,14000,16100,19000,22500,0,0}//25
	};
	
	/// <summary>
	/// Same layout as enginePrices, with nonzero lengths 4, 4, 6, 6, 8, 8 by row, matching
	/// maxUpgradeForWheels.
	/// </summary>
	public int[,] wheelPrices = new int[,]{
		{550,650,1100,1500,0,0,0,0,0,0},
		{340,1300,2350,3400,0,0,0,0,0,0},
		{350,1950,3500,5050,6300,7800,0,0,0,0},
		{350,2600,4700,6750,9000,11000,0,0,0,0},
		{350,3250,5850,8450,11300,13500,15200,18000,0,0},
		{350,3250,5850,8450,11300,13500,15200,18000,0,0}//30
	};
	
	/// <summary>
	/// Same layout again; row lengths 4, 4, 6, 6, 8, 8 match maxUpgradeForZombieKit.
	/// </summary>
	public int[,] zombieKitPrices = new int[,]{
		{900,1200,1800,2400,0,0,0,0,0,0},
		{1800,3250,4700,6100,0,0,0,0,0,0},
		{2700,4850,7000,9200,11000,13200,0,0,0,0},
		{3600,6500,9350,12250,15000,18900,0,0,0,0},
		{4500,8100,11700,15300,18200,20300,23000,26500,0,0},
		{4500,8100,11700,15300,18200,20300,23000,26500,0,0}//35
	};
	// current cars proporties ,will be used in garage, cars, and weapon (total of 6)
	public int[] currentFuel = new int[]{0,0,0,0,0,0};
	/// <summary>
	/// Each per-car array holds a level for cars 0 to 5. Engine, transmission and wheel levels
	/// start at 1, while weapon, fuel, boost and zombie kit start at 0.
	/// </summary>
	public int[] currentWeapon = new int[]{0,0,0,0,0,0};
	public int[] currentEngine = new int[]{1,1,1,1,1,1};
	public int[] currentTransmission = new int[]{1,1,1,1,1,1};
	public int[] currentBoost = new int[]{0,0,0,0,0,0};
	public int[] currentWheel = new int[]{1,1,1,1,1,1};
	public int[] currentZombieKit = new int[]{0,0,0,0,0,0};
}
