/*
 * The strongest boss: 1000 life per level, coins from its own table, and a life bar scaled to
 * remaining life. It sets bloodRhinoBoss before every base damage call so a kill uses the rhino
 * blood and death sound. After a car hit it sets the Hit flag, pushes itself along world z and
 * updates or hides the bar. The Hit flag clears once the animator is back in its Animation state.
 */
using UnityEngine;

public class ZombieRhinoBoss : ZombieGeneric
{
	float zombieLife;
	int zombieCoins;
	float zombieResistance;

	public Transform lifeBarProgress;
	float zombieLifeMax;

	Animator anim;
	Rigidbody zombieRigidbody;

	Vector3 coliderAttackPos = new Vector3(0, .5f, .36f);
	Vector3 coliderHitPos = new Vector3(0, .5f, -1.2f);

	CapsuleCollider coliderCapsule;

	public override void Start()
	{
		// Must come first so gameStatus is set before it is read below.
		base.Start ();

		zombieLife = 1000 * gameStatus.savedProperties.currentLevel;
		zombieCoins = gameStatus.bossRhinoZombieCoins[gameStatus.savedProperties.currentLevel-1];

		// Level 1 with car 0 gives 100/1 = 100, minus 16 divided by the car's max kit upgrade,
		// times the current kit.
		zombieResistance = ((100 * gameStatus.savedProperties.currentLevel)/(gameStatus.savedProperties.currentCar + 1)) - ((16.0f/gameStatus.maxUpgradeForZombieKit[gameStatus.savedProperties.currentCar])*gameStatus.currentZombieKit);

		zombie = new ZombieProperties(zombieLife, zombieCoins, zombieResistance, ZombieProperties.ZombieEnum.Boss);
		zombieLifeAtStart = zombie.life;

		zombieRigidbody = transform.GetComponent<Rigidbody>();
		anim = transform.GetComponent<Animator>();

		coliderCapsule = transform.GetComponent<CapsuleCollider>();

		zombieLifeMax = zombie.life;
	}

	public override void ShootZombie (float value)
	{
		// Must precede the base call, because KillZombie reads this flag and then resets it.
		bloodRhinoBoss = true;

		base.ShootZombie (value);

		if(zombie.life > 1)
		{
			ModifyLifeBar(zombie.life);
		}
		else if(zombie.life <= 1)
		{
			lifeBarProgress.gameObject.SetActive(false);
		}
	}

	public override void HitZombie (float value)
	{
		bloodRhinoBoss = true;

		base.HitZombie (value);

		anim.SetBool("Hit", true);

		zombieRigidbody.AddForce(new Vector3(0, 0, 1)*7.0f, ForceMode.VelocityChange);

		if(zombie.life > 1)
		{
			ModifyLifeBar(zombie.life);

			if(!LevelController.stopCar)
			{
				// The same RhinoDead clip used on death also plays on a hit it survives.
				GameManager.Instance.GetSoundManager().AddFxSound(GameManager.mainSoundHolder, "RhinoDead", false);
			}
		}
		else if(zombie.life <= 1)
		{
			// Still runs after a killing hit, since the base class's Destroy is deferred.
			lifeBarProgress.gameObject.SetActive(false);

			GenericCar.TriggerBloodOnScreenEvent();
		}
	}

	void FixedUpdate()
	{
		if(anim.GetCurrentAnimatorStateInfo(0).IsName("Animation"))
		{
			anim.SetBool("Hit", false);
		}
		else
		{
		}
	}

	void ModifyLifeBar(float life)
	{
		lifeBarProgress.localScale = new Vector3(life/zombieLifeMax, 1, 1);
	}
}
