/*
 * A regular-strength zombie: 100 life per level, coins from the regular table and the standard
 * resistance formula, with unchanged base hit handling.
 */
using UnityEngine;

public class ZombieEating : ZombieGeneric
{
	float zombieLife;
	int zombieCoins;
	float zombieResistance;

	public override void Start()
	{
		base.Start ();

		zombieLife = 100 * gameStatus.savedProperties.currentLevel;
		zombieCoins = gameStatus.regularZombieCoins[gameStatus.savedProperties.currentLevel-1];

		// Level 1 with car 1 gives 15/2 = 7 by integer division, before the kit reduction.
		zombieResistance = ((15 * gameStatus.savedProperties.currentLevel)/(gameStatus.savedProperties.currentCar + 1)) - ((6.0f/gameStatus.maxUpgradeForZombieKit[gameStatus.savedProperties.currentCar])*gameStatus.currentZombieKit);

		zombie = new ZombieProperties(zombieLife, zombieCoins, zombieResistance, ZombieProperties.ZombieEnum.Slim);
	}

	public override void HitZombie (float value)
	{
		base.HitZombie (value);
	}
}
