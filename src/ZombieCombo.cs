/*
 * A regular-strength zombie that adds each car hit to a shared combo counter and raises the combo
 * event with the new count. Shots do no damage; they only show a pooled sparkle effect two units
 * above it.
 */
using UnityEngine;

public class ZombieCombo : ZombieGeneric
{
	float zombieLife;
	int zombieCoins;
	float zombieResistance;

	public override void Start()
	{
		base.Start ();

		zombieLife = 100 * gameStatus.savedProperties.currentLevel;
		zombieCoins = gameStatus.regularZombieCoins[gameStatus.savedProperties.currentLevel-1];

		// Level 2 with car 0 gives 30/1 = 30, minus 6 divided by the car's max kit upgrade, times
		// the current kit.
		zombieResistance = ((15 * gameStatus.savedProperties.currentLevel)/(gameStatus.savedProperties.currentCar + 1)) - ((6.0f/gameStatus.maxUpgradeForZombieKit[gameStatus.savedProperties.currentCar])*gameStatus.currentZombieKit);

		zombie = new ZombieProperties(zombieLife, zombieCoins, zombieResistance, ZombieProperties.ZombieEnum.Slim);
	}

	public override void HitZombie (float value)
	{
		base.HitZombie (value);

		WheelCar.numberOfComboZombies++;

		LevelController.TriggerSpecialZombieComboHitEvent(WheelCar.numberOfComboZombies);
	}

	public override void ShootZombie (float value)
	{
		// The base ShootZombie is not called, so shots never reduce this zombie's life.
		GameObject sparkleSpecialZombie = PoolingScript.current.GetSparkleShootSpecialZombieObject();

		if(sparkleSpecialZombie == null)
		{
			// With no free pooled sparkle, the shot has no effect at all.
			return;
		}

		sparkleSpecialZombie.transform.position = new Vector3(transform.position.x, transform.position.y + 2.0f, transform.position.z);
		sparkleSpecialZombie.transform.eulerAngles = Vector3.zero;
		sparkleSpecialZombie.SetActive(true);
	}
}
