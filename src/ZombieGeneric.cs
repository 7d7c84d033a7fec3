/*
 * Shared base for the game's zombies. Initialization waits for the player's car and the main
 * camera. A walk check then polls once a second: it wakes the zombie when the car is less than 120
 * units behind it, and removes it once the car has passed it by more than 10. Subclasses build the
 * zombie field after base.Start. ShootZombie and HitZombie subtract damage and call KillZombie at
 * zero or below, which spawns pooled blood, awards coins with floating text, raises the death
 * event, plays a sound and destroys the object.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public abstract class ZombieGeneric : MonoBehaviour
{
	/// <summary>
	/// Created by each subclass's Start; its life is reduced in place by the damage methods.
	/// </summary>
	internal ZombieProperties zombie;

	public GameObject zombieBloodShoot;
	public SkinnedMeshRenderer zombieMesh;
	public Material[] zombieMaterial;

	protected ITweenAnimation tween;
	protected GameStatus gameStatus;

	GameObject playerGo;

	/// <summary>
	/// Set on death so the pass-by removal in the walk check skips this zombie.
	/// </summary>
	protected bool zombieCrash;

	GameObject cameraMain;

	internal float zombieLifeAtStart;

	GameObject blood;
	GameObject moneyPrefab;

	/// <summary>
	/// Starts true so the walk check cannot wake the zombie until initialization clears it; set
	/// true again once woken.
	/// </summary>
	protected bool zombieActive = true;

	/// <summary>
	/// Set by the rhino boss before base damage calls, so a kill uses the rhino blood, height and
	/// sound; reset in KillZombie.
	/// </summary>
	internal bool bloodRhinoBoss;

	public delegate void ZombieDeath();
	public static event ZombieDeath onZombieDeath;

	public delegate void ZombieBoss();
	public static event ZombieBoss onZombieBoss;

	public static void TriggerZombieDeathEvent()
	{
		if (onZombieDeath != null)
		{
			onZombieDeath();
		}
	}

	public static void TriggerZombieBossEvent()
	{
		if (onZombieBoss != null)
		{
			onZombieBoss();
		}
	}

	public virtual void Start()
	{
		// The coroutine runs synchronously up to its first yield, so tween and gameStatus are
		// already set when a subclass Start continues.
		StartCoroutine(InitializeZombie());
	}

	IEnumerator InitializeZombie()
	{
		tween = GameManager.Instance.GetTweenAnimationManager();

		// The animator stays off and the body kinematic until the walk check wakes the zombie.
		gameObject.GetComponent<Animator>().enabled = false;

		zombieCrash = false;
		
		transform.GetComponent<Rigidbody>().isKinematic = true;

		if(zombieMesh != null)
		{
			zombieMesh.material = zombieMaterial[Random.Range(0, zombieMaterial.Length)];
		}
		
		gameStatus = GameManager.Instance.GetGameStatus();

		// With currentCar 2 the searched name is "MainCar2(Clone)"; the loop below retries each
		// frame until it exists.
		playerGo = GameObject.Find("MainCar"+gameStatus.savedProperties.currentCar+"(Clone)");
		
		while(playerGo == null)
		{
			playerGo = GameObject.Find("MainCar"+gameStatus.savedProperties.currentCar+"(Clone)");
			yield return null;
		}

		cameraMain = GameObject.Find("Main Camera");

		while(cameraMain == null)
		{
			cameraMain = GameObject.Find("Main Camera");
			yield return null;
		}

		// Its first check runs at once, while zombieActive is still true, so waking can first
		// happen a second later.
		StartCoroutine(StartZombieToWalk());

		zombieActive = false;
	}

	public virtual void InstantiateZombieMoney()
	{
		// The full amount is counted even when no pooled money text is free.
		LevelController.coinsFromZombies += zombie.money;
		LevelController.numberOfZombiesHit++;

		moneyPrefab = PoolingScript.current.GetTextMoneyObject();

		if(moneyPrefab == null)
		{
			return;
		}

		// On an already finished level only the penalty share is shown, by integer math: 40
		// percent of 250 gives "+100".
		if(gameStatus.savedProperties.currentLevel <= gameStatus.savedProperties.levelsDone)
		{
			int parcedMoney = (gameStatus.moneyPenaltyPercent*zombie.money)/100;
			moneyPrefab.transform.GetChild(0).GetComponent<TextMesh>().text = "+" + GeneralFunctions.ConvertMoney(parcedMoney) + " $";
		}
		else
		{
			moneyPrefab.transform.GetChild(0).GetComponent<TextMesh>().text = "+" + GeneralFunctions.ConvertMoney(zombie.money) + " $";
		}

		// Restores full opacity, since the fade tween below leaves the text transparent.
		moneyPrefab.transform.GetChild(0).GetComponent<Renderer>().material.SetColor("_Color", new Color32(255, 255, 255, 255));

		moneyPrefab.transform.position = transform.position + new Vector3(0, 5.0f, 0);
		// Parenting to the camera keeps the text moving with the view; the move tween then uses
		// local coordinates.
		moneyPrefab.transform.SetParent(cameraMain.transform);
		moneyPrefab.transform.localEulerAngles = Vector3.zero;
		moneyPrefab.SetActive(true);

		tween.MakeTween(FadeTween.FadeTo, moneyPrefab.transform.GetChild(0).gameObject, 0.0f, 1.2f, "linear", string.Empty, moneyPrefab, 0.0f, "fadeTween", true);
		// Rises by 5 to 8 local units over 1.2 seconds while fading out.
		tween.MakeTween(MoveTween.MoveTo, moneyPrefab, moneyPrefab.transform.localPosition.x, moneyPrefab.transform.localPosition.y + Random.Range(5.0f, 8.0f), moneyPrefab.transform.localPosition.z, 1.2f, iTween.EaseType.linear, true, string.Empty, moneyPrefab, 0.0f, string.Empty, true);
	}

	void KillZombie()
	{
		DestroyCollidersParent ();

		if(!bloodRhinoBoss)
		{
			blood = PoolingScript.current.GetBloodObject();
		}
		else
		{
			blood = PoolingScript.current.GetBloodRhinoBossObject();
		}
		
		// Without a pooled blood object, only the blood effect is skipped: the reward, the event
		// and the destroy still follow.
		if(blood != null)
		{
			if(!bloodRhinoBoss)
			{
				blood.transform.position = new Vector3(transform.position.x, transform.position.y + 2.0f, transform.position.z);
			}
			else
			{
				blood.transform.position = new Vector3(transform.position.x, transform.position.y + 3.0f, transform.position.z);
			}

			blood.transform.eulerAngles = Vector3.zero;
			blood.SetActive(true);
		}
		
		// While the car is stopped, no coins are awarded and no death sound plays.
		if(!LevelController.stopCar)
		{
			InstantiateZombieMoney();
		}
		
		TriggerZombieDeathEvent();
		
		zombieCrash = true;

		// The integer Random.Range excludes 6, so one of five death sounds is picked.
		int randomDeath = Random.Range(1, 6);

		if(!LevelController.stopCar)
		{
			if(!bloodRhinoBoss)
			{
				GameManager.Instance.GetSoundManager ().AddFxSound (GameManager.mainSoundHolder, "ZombieDeathSound" + randomDeath, false);
			}
			else
			{
				GameManager.Instance.GetSoundManager ().AddFxSound (GameManager.mainSoundHolder, "RhinoDead", false);
			}
		}

		bloodRhinoBoss = false;

		// Destroy takes effect at the end of the frame, so subclass code after a base damage call
		// still runs.
		Destroy(gameObject);
	}

	public virtual void ShootZombie(float value)
	{
		// A zombie already at or below zero is dead and ignores further damage.
		if (zombie.life <= 0)
		{
			return;
		}
		
		zombie.life -= value;

		if (zombie.life > 1)
		{

		}
		else if (zombie.life <= 0)
		{
			KillZombie();
		}
	}

	public virtual void HitZombie (float value)
	{
		// Set even when the zombie is already dead.
		WheelCar.skidmarksOn = true;
		
		if (zombie.life <= 0)
		{
			return;
		}
		
		zombie.life -= value;
		
		if (zombie.life <= 0)
		{
			KillZombie();
		}
	}

	protected void DestroyCollidersParent()
	{
		// Only the tag changes; no collider is removed or disabled here.
		gameObject.tag = "Untagged";
	}

	IEnumerator StartZombieToWalk()
	{
		// A destroyed car object tests false, so nothing happens without a car or without
		// auto-acceleration.
		if(playerGo && GenericCar.autoAccelerate)
		{
			float distancebetweenZombieAndCar = transform.position.z - playerGo.transform.position.z;

			if(!LevelController.stopCar)
			{
				if(distancebetweenZombieAndCar < 120.0f && distancebetweenZombieAndCar > 0 && !zombieActive)
				{
					gameObject.GetComponent<Animator>().enabled = true;
					// A random start time keeps neighbouring zombies out of step.
					gameObject.GetComponent<Animator>().Play("Animation", 0, Random.Range(0f, 1f));

					transform.GetComponent<Rigidbody>().isKinematic = false;

					// Both boss classes use the Boss type, so either one raises the boss event
					// when it wakes.
					if(zombie.zombieType.ToString() == ZombieProperties.ZombieEnum.Boss.ToString())
					{
						TriggerZombieBossEvent();
					}

					zombieActive = true;
					transform.GetComponent<Rigidbody>().AddForce(new Vector3(0,-0.01f,0), ForceMode.Acceleration);
				}
				
				if(distancebetweenZombieAndCar < -10.0f && !zombieCrash)
				{
					DestroyImmediate(gameObject);
					TriggerZombieDeathEvent();
				}
			}
		}
		
		// Each pass starts a fresh coroutine after one second, so polling continues for the
		// object's whole life.
		yield return new WaitForSeconds(1.0f);

		StartCoroutine(StartZombieToWalk());
	}
}
