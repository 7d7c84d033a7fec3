/*
 * A football zombie with 300 life per level, coins from the football table and a resistance
 * formula stronger than the fat zombie's, using the base hit handling.
 */
using UnityEngine;

public class ZombieFootbalPlayer : ZombieGeneric
{
	float zombieLife;
	int zombieCoins;
	float zombieResistance;

	public override void Start()
	{
		base.Start ();

		zombieLife = 300 * gameStatus.savedProperties.currentLevel;
		zombieCoins = gameStatus.footballZombieCoins[gameStatus.savedProperties.currentLevel-1];

		// Level 2 with car 1 gives 70/2 = 35, minus 12 divided by the car's max kit upgrade, times
		// the current kit.
		zombieResistance = ((35 * gameStatus.savedProperties.currentLevel)/(gameStatus.savedProperties.currentCar + 1)) - ((12.0f/gameStatus.maxUpgradeForZombieKit[gameStatus.savedProperties.currentCar])*gameStatus.currentZombieKit);

		zombie = new ZombieProperties(zombieLife, zombieCoins, zombieResistance, ZombieProperties.ZombieEnum.Football);
	}

	public override void HitZombie (float value)
	{
		base.HitZombie (value);
	}
}
