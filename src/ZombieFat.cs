/*
 * A fat zombie with 200 life per level, coins from the fat table and a stronger resistance
 * formula. Car hits use the base damage and also print a debug message.
 */
using UnityEngine;

public class ZombieFat : ZombieGeneric
{
	float zombieLife;
	int zombieCoins;
	float zombieResistance;

	public override void Start()
	{
		base.Start ();

		zombieLife = 200 * gameStatus.savedProperties.currentLevel;
		zombieCoins = gameStatus.fatZombieCoins[gameStatus.savedProperties.currentLevel-1];

		// Level 2 with car 0 gives 50/1 = 50, minus 9 divided by the car's max kit upgrade, times
		// the current kit.
		zombieResistance = ((25 * gameStatus.savedProperties.currentLevel)/(gameStatus.savedProperties.currentCar + 1)) - ((9.0f/gameStatus.maxUpgradeForZombieKit[gameStatus.savedProperties.currentCar])*gameStatus.currentZombieKit);

		zombie = new ZombieProperties(zombieLife, zombieCoins, zombieResistance, ZombieProperties.ZombieEnum.Fat);
	}

	public override void HitZombie (float value)
	{
		base.HitZombie (value);
		print("ZOMBIE FAT");
	}
}
