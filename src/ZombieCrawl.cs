/*
 * A regular-strength zombie with 100 life per level that, unless marked local, creeps forward at
 * half a unit per second while zombieActive is set.
 */
using UnityEngine;

public class ZombieCrawl : ZombieGeneric
{
	float zombieLife;
	int zombieCoins;
	float zombieResistance;

	public bool isLocal;

	public override void Start()
	{
		// Must come first so gameStatus is set before it is read below.
		base.Start ();

		zombieLife = 100 * gameStatus.savedProperties.currentLevel;
		zombieCoins = gameStatus.regularZombieCoins[gameStatus.savedProperties.currentLevel-1];

		zombieResistance = ((15 * gameStatus.savedProperties.currentLevel)/(gameStatus.savedProperties.currentCar + 1)) - ((6.0f/gameStatus.maxUpgradeForZombieKit[gameStatus.savedProperties.currentCar])*gameStatus.currentZombieKit);

		zombie = new ZombieProperties(zombieLife, zombieCoins, zombieResistance, ZombieProperties.ZombieEnum.Slim);
	}

	public override void HitZombie (float value)
	{
		base.HitZombie (value);
	}

	void FixedUpdate()
	{
		// zombieActive starts true and is cleared only when initialization finishes, so the zombie
		// also creeps while waiting for the car and camera.
		if(!isLocal && zombieActive)
		{
			transform.Translate(Vector3.forward*0.5f*Time.deltaTime);
		}
	}
}
