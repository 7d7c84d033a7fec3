/*
 * A boss zombie whose life, coins and resistance scale with the current level and car, and whose
 * remaining life is shown by scaling a bar. Damage first goes through the base class, then the bar
 * is resized or hidden. Each physics step it raycasts down to the road to clear the Hit flag once
 * grounded, and passes a one-step HitByBullet pulse to the animator. It walks forward while the
 * animator is in the Walk state.
 */
using UnityEngine;

public class ZombieBoss : ZombieGeneric
{
	float zombieLife;
	int zombieCoins;
	float zombieResistance;

	public Transform lifeBarProgress;
	float zombieLifeMax;

	Animator anim;
	Rigidbody zombieRigidbody;

	bool onGround;
	bool hitByBullet;

	int walkState;

	public override void Start()
	{
		// Must come first: the base coroutine sets gameStatus before its first yield, and the
		// lines below read it.
		base.Start ();

		// At level 3 this gives 2100 life; the coin table is indexed from level 1, so the level
		// must be at least 1.
		zombieLife = 700 * gameStatus.savedProperties.currentLevel;
		zombieCoins = gameStatus.bossZombieCoins[gameStatus.savedProperties.currentLevel-1];

		// The first term uses integer division: level 1 with car 1 gives 50/2 = 25, before the
		// kit-upgrade reduction is subtracted.
		zombieResistance = ((50 * gameStatus.savedProperties.currentLevel)/(gameStatus.savedProperties.currentCar + 1)) - ((16.0f/gameStatus.maxUpgradeForZombieKit[gameStatus.savedProperties.currentCar])*gameStatus.currentZombieKit);

		zombie = new ZombieProperties(zombieLife, zombieCoins, zombieResistance, ZombieProperties.ZombieEnum.Boss);
		zombieLifeAtStart = zombie.life;

		anim = transform.GetComponent<Animator>();
		zombieRigidbody = transform.GetComponent<Rigidbody>();

		zombieLifeMax = zombie.life;

		walkState = Animator.StringToHash("Base Layer.Walk");
	}

	public override void ShootZombie (float value)
	{
		base.ShootZombie (value);

		// Read and reset by FixedUpdate, so the animator sees it for one physics step.
		hitByBullet = true;

		// Life in (0, 1] hides the bar even though the base class only kills at zero or below.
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
		base.HitZombie (value);
		// VelocityChange adds 7 units per second along world z, whatever the mass.
		zombieRigidbody.AddForce(new Vector3(0, 0, 1)*7.0f, ForceMode.VelocityChange);

		anim.SetBool("Hit", true);

		if(zombie.life > 1)
		{
			ModifyLifeBar(zombie.life);

			if(!LevelController.stopCar)
			{
				GameManager.Instance.GetSoundManager().AddFxSound(GameManager.mainSoundHolder, "BigZombieSound", false);
			}
		}
		else if(zombie.life <= 1)
		{
			lifeBarProgress.gameObject.SetActive(false);

			GenericCar.TriggerBloodOnScreenEvent();
		}
	}

	bool IsGrounded()
	{
		Debug.DrawRay(gameObject.transform.position, -Vector3.up*0.5f, Color.red);

		// Only colliders on the Road layer within 0.5 units below count as ground.
		return Physics.Raycast (gameObject.transform.position, -Vector3.up, 0.5f, 1 << LayerMask.NameToLayer("Road"));
	}

	void FixedUpdate()
	{
		onGround = IsGrounded ();

		if(onGround)
		{
			anim.SetBool("Hit", false);
		}

		anim.SetBool("HitByBullet", hitByBullet);
		hitByBullet = false;

		if(anim.GetCurrentAnimatorStateInfo(0).nameHash == walkState)
		{
			transform.Translate(Vector3.forward*3.0f*Time.deltaTime);
		}
	}

	void ModifyLifeBar(float life)
	{
		// With 2100 max life and 700 left, the bar's x scale becomes about 0.33.
		lifeBarProgress.localScale = new Vector3(life/zombieLifeMax, 1, 1);
	}
}
