/*
 * A wheeled car with a three-barrel minigun turret that aims itself at a detected target and fires
 * while the fire input is held. InitializeCar derives engine figures from saved upgrade levels
 * and, when a weapon is owned, loads the aim object and sounds; SetGun then mounts the aim object
 * and sets fireTruckInitialized. Each Move call runs engine sound, firing and cooldown, target
 * tracking, and turret homing. Firing drains coolDown, releasing fire starts a delayed refill, and
 * emptying it blocks firing until StopShooting refills it, all through shared fields such as
 * coolDown, readyToShoot and startReloadWithoutShooting.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MainCar4 : WheelCar
{
	/// <summary>
	/// Scene instance parented under the turret arm; its world rotation gives the direction of
	/// every fired bullet, and it stays inactive because only its transform is read.
	/// </summary>
	GameObject mainBulletMiniGun;
	public GameObject muzzleFlashLeft;
	public GameObject muzzleFlashCenter;
	public GameObject muzzleFlashRight;
	int ShellOutForce = 300;
	public GameObject turretBaseZ;
	public GameObject turretArmX;
	public GameObject turretGunCenter;
	float fireRatePerMinuteFront;
	float fireRatePerMinuteMiniGun;
	float fireTimeFront;
	float fireTimeMiniGun;
	Vector3 initialPositionTurretBaseZ;
	Vector3 initialPositionTurretArmX;
	float lerpTurretSpeed;
	bool fireTruckInitialized;
	Transform rayCastDamageDestination1;
	/// <summary>
	/// Pitch limits in degrees used by MoveTurret: the arm pitch target is held between -20 and 9.
	/// </summary>
	const int turretUpDownMaxAngle = -20;
	const int turretUpDownMinAngle = 9;
	public Transform ShellOuterLeft;
	public Transform ShellOuterCenter;
	public Transform ShellOuterRight;
	Transform collidersForCar;
	bool shootingWasActive =false;
	bool isShooting=false;
	float timp;
	bool rotateUpStart;
	UpgradeCar upgradeCar;
	/// <summary>
	/// Seconds since fire was released, counted by StopShootingCorutine and reset to zero on every
	/// firing frame.
	/// </summary>
	private float timeWithoutShooting = 0.0f;
	/// <summary>
	/// True while the delayed refill coroutine is pending, so it starts only once per release and
	/// can be cancelled when fire resumes.
	/// </summary>
	bool startReloadWithoutShooting = false;
	private GameObject firedBullet;
	GameObject firedBullet1;
	GameObject firedBullet2;
	/// <summary>
	/// Seconds of continuous fire left, between 0 and coolDownMax.
	/// </summary>
	private float coolDown;
	private float timeToCoolDown;
	bool engineSoundPlayInGame = false;
	public static bool fireWasPressed = false;

	//SPECIAL SOUNDS************************
	SpecialSounds engineSound = new SpecialSounds ("Engine - Truck", null);
	SpecialSounds miniGunSound = new SpecialSounds ("minigun - rotating",null);
	SpecialSounds miniGunUpRotate = new SpecialSounds ("RotateUp",null);
	SpecialSounds miniGunDownRotate = new SpecialSounds ("RotateDown",null);
	SpecialSounds bulletMinigunSound = new SpecialSounds ("Minigun_Loop",null);
	//*************************************
	bool readyToShoot = false;

	public override IEnumerator InitializeCar()
	{
		yield return StartCoroutine(base.InitializeCar());
		coolDown = 0.0f;
		timeToCoolDown = 0.0f;
		fireWasPressed = false;
		engineSoundPlayInGame = false;

		// Polls every frame until the game status exists, since every later step reads upgrade
		// levels from it.
		gameStatus = GameManager.Instance.GetGameStatus ();
		while (gameStatus == null){
			Debug.LogError("gameStatus Not Found");
			gameStatus = GameManager.Instance.GetGameStatus();
			yield return null;
		}
		// Acceleration grows from 10 at engine level 0 to 40 at max level; top speed is 18 plus up
		// to 9 from transmission and up to 4.5 from engine, so 18 to 31.5.
		float acceleration = 10f + (30f / gameStatus.maxUpgradeForEngine[gameStatus.savedProperties.currentCar]) * gameStatus.currentEngine;
		float topSpeed = 18f + (9f / gameStatus.maxUpgradeForTransmission[gameStatus.savedProperties.currentCar]) * gameStatus.currentTransmission + (4.5f / gameStatus.maxUpgradeForEngine[gameStatus.savedProperties.currentCar]) * gameStatus.currentEngine;
		engine = new WheelCarProperties( acceleration, 40f, topSpeed, 200f);
		
		if(gameStatus.currentWeapon > 0){
			readyToShoot = true;
			// Example with max weapon level 4 and level 2: coolDownMax = 1 + 0.625 * 2 = 2.25 s of
			// fire, reloadTimeMax = 15 - 1.25 * 2 = 12.5 s for a full refill.
			coolDownMax = 1.0f+(2.5f/gameStatus.maxUpgradeForWeapon[gameStatus.savedProperties.currentCar])*gameStatus.currentWeapon;
			reloadTimeMax = 15.0f-(5.0f/gameStatus.maxUpgradeForWeapon[gameStatus.savedProperties.currentCar])*gameStatus.currentWeapon;
			coolDown = coolDownMax;

			mainBulletMiniGun = Resources.Load ("Bullet/BulletPositionMiniGun") as GameObject;
			Missile = Resources.Load ("Bullet/Rocket") as GameObject;
			// Replaces the loaded prefab reference with a scene instance, which SetGun then
			// parents to the turret.
			mainBulletMiniGun = Instantiate(mainBulletMiniGun) as GameObject;

			GameManager.Instance.GetSoundManager().AddSpecialSound(LevelController.soundsHolder,miniGunSound);
			GameManager.Instance.GetSoundManager().AddSpecialSound(LevelController.soundsHolder,bulletMinigunSound);
			GameManager.Instance.GetSoundManager().AddSpecialSound(LevelController.soundsHolder,miniGunUpRotate);
			GameManager.Instance.GetSoundManager().AddSpecialSound(LevelController.soundsHolder,miniGunDownRotate);
			// The shot and turret rotate sounds play once per trigger instead of looping.
			bulletMinigunSound.audioSource.loop = false;
			miniGunUpRotate.audioSource.loop = false;
			miniGunDownRotate.audioSource.loop = false;
		}
		
		muzzleFlashLeft.SetActive(false);
		muzzleFlashCenter.SetActive(false);
		muzzleFlashRight.SetActive(false);
		if(gameStatus.currentWeapon > 0){
			// 1000 rounds per minute gives 0.06 s between volleys; starting the timer at that
			// interval lets the first held frame fire at once.
			fireRatePerMinuteMiniGun = 1000;
			fireTimeMiniGun = 60/fireRatePerMinuteMiniGun;
		}
		GameManager.Instance.GetSoundManager().AddSpecialSound(LevelController.soundsHolder,engineSound);
		lerpTurretSpeed = 15;
		SetGun();
		engineSoundPlayInGame = true;
	} 
	/// <summary>
	/// Stores the turret's starting local angles as the home pose for HomeTurretPosition and
	/// MoveTurret, and mounts the aim object at the arm's origin rotated (0, 90, 90).
	/// fireTruckInitialized is set even without a weapon, which lets Move run FireTruckController.
	/// </summary>
	void SetGun()
	{
		if(gameStatus.currentWeapon > 0){
			initialPositionTurretBaseZ = turretBaseZ.transform.localEulerAngles;
			initialPositionTurretArmX = turretArmX.transform.localEulerAngles;
			mainBulletMiniGun.transform.parent = turretArmX.transform;
			mainBulletMiniGun.transform.localPosition = Vector3.zero;
			mainBulletMiniGun.transform.localEulerAngles = new Vector3(0,90,90);
			mainBulletMiniGun.SetActive(false);
		}
		fireTruckInitialized = true;
	}
	GameObject Missile;
	
	void ShootMiniGun()
	{
		// At most one volley fires per frame and the timer resets to zero, so below about 16.7
		// frames per second the real rate drops under 1000 per minute.
		fireTimeMiniGun += Time.deltaTime;
		
		if(fireTimeMiniGun > (60 / fireRatePerMinuteMiniGun))
		{
			if(gameStatus.savedProperties.soundOn){
				bulletMinigunSound.audioSource.Play ();
				// Setting time to zero after Play restarts the clip for each volley; the volume
				// range always yields 0.5.
				bulletMinigunSound.audioSource.time = 0;
				bulletMinigunSound.audioSource.volume = Random.Range(0.5f,0.5f);
			}
			InstantiateBulletMiniGunRight ();
			InstantiateBulletMiniGunCenter ();
			InstantiateBulletMiniGunLeft ();
			fireTimeMiniGun = 0;
			
			GameObject   shellInstantiate = PoolingScript.current.GetShellObject();
			// An empty shell pool returns early and skips the remaining shells; the bullets of
			// this volley are already fired.
			if (shellInstantiate == null) { return; }
			shellInstantiate.transform.position = ShellOuterRight.position;
			shellInstantiate.transform.rotation = Random.rotation;
			shellInstantiate.SetActive(true);
			if(shellInstantiate.rigidbody){
				shellInstantiate.rigidbody.AddForce(ShellOuterRight.forward * ShellOutForce);
			}

			GameObject shellInstantiate1 = PoolingScript.current.GetShellObject();
			if (shellInstantiate1 == null) { return; }
			shellInstantiate1.transform.position = ShellOuterLeft.position;
			shellInstantiate1.transform.rotation = Random.rotation;
			shellInstantiate1.SetActive(true);
			if(shellInstantiate1.rigidbody){
				shellInstantiate1.rigidbody.AddForce(ShellOuterLeft.forward * ShellOutForce);
			}
			
			GameObject shellInstantiate2 = PoolingScript.current.GetShellObject();
			if (shellInstantiate2 == null) { return; }
			shellInstantiate2.transform.position =ShellOuterCenter.position;
			shellInstantiate2.transform.rotation = Random.rotation;
			shellInstantiate2.SetActive(true);
			if(shellInstantiate2.rigidbody){
				shellInstantiate2.rigidbody.AddForce(ShellOuterCenter.forward * ShellOutForce);
			}
		}
		
	}
	/// <summary>
	/// Takes a pooled bullet, places it at the right muzzle and copies the aim object's angles,
	/// lowering x by up to 1 degree and y by up to 2 for spread, then shows the flash for 0.05 s.
	/// An empty pool skips the shot and the flash.
	/// </summary>
	void InstantiateBulletMiniGunRight()
	{
		firedBullet = PoolingScript.current.GetBulletObject();
		if (firedBullet == null) { return; }
		firedBullet.transform.position = muzzleFlashRight.transform.position;
		firedBullet.transform.eulerAngles = new Vector3(mainBulletMiniGun.transform.eulerAngles.x + Random.Range(-1f, 0f), mainBulletMiniGun.transform.eulerAngles.y + Random.Range(-2f, 0f), mainBulletMiniGun.transform.eulerAngles.z);
		firedBullet.GetComponent<Bullet>().ShootBullet();
		firedBullet.SetActive(true);
		muzzleFlashRight.SetActive(true);
		Invoke("DisableFlashMiniGunRight", 0.05f);
	}
	void InstantiateBulletMiniGunCenter()
	{
		firedBullet1 = PoolingScript.current.GetBulletObject();
		if (firedBullet1 == null) { return; }
		firedBullet1.transform.position = muzzleFlashCenter.transform.position;
		firedBullet1.transform.eulerAngles = new Vector3(mainBulletMiniGun.transform.eulerAngles.x + Random.Range(-1f, 0f), mainBulletMiniGun.transform.eulerAngles.y + Random.Range(-2f, 0f), mainBulletMiniGun.transform.eulerAngles.z);
		firedBullet1.GetComponent<Bullet>().ShootBullet();
		firedBullet1.SetActive(true);
		muzzleFlashCenter.SetActive(true);
		Invoke("DisableFlashMiniGunCenter", 0.05f);
	}
	void InstantiateBulletMiniGunLeft()
	{

		firedBullet2 = PoolingScript.current.GetBulletObject();
		if (firedBullet2 == null) { return; }
		firedBullet2.transform.position = muzzleFlashLeft.transform.position;
		firedBullet2.transform.eulerAngles = new Vector3(mainBulletMiniGun.transform.eulerAngles.x + Random.Range(-1f, 0f), mainBulletMiniGun.transform.eulerAngles.y + Random.Range(-2f, 0f), mainBulletMiniGun.transform.eulerAngles.z);
		firedBullet2.GetComponent<Bullet>().ShootBullet();
		muzzleFlashLeft.SetActive(true);
		firedBullet2.SetActive(true);
		Invoke("DisableFlashMiniGunLeft", 0.05f);
	}
	void DisableFlashMiniGunRight()
	{
		muzzleFlashRight.SetActive(false);
	}
	void DisableFlashMiniGunCenter()
	{
		muzzleFlashCenter.SetActive(false);
	}
	void DisableFlashMiniGunLeft()
	{
		muzzleFlashLeft.SetActive(false);
	}

	/// <summary>
	/// Example at half of max RPM: pitch 0.6 + 0.2 = 0.8 and volume is the effects volume plus
	/// 0.05; above max RPM the pitch is held at 1.0.
	/// </summary>
	void EngineSoundController()
	{
		if(engineSound.audioSource != null)
		{
			float volume = GameManager.Instance.GetSoundManager().GetFxVolume();
			if(gameStatus.savedProperties.soundOn)
			{
				engineSound.audioSource.volume = volume + Mathf.Abs((0.1f/engine.engineMaxRPM)*engine.RPM);
				if(0.6f + Mathf.Abs((0.4f/engine.engineMaxRPM)*engine.RPM)<=1.0f)
				engineSound.audioSource.pitch = 0.6f + Mathf.Abs((0.4f/engine.engineMaxRPM)*engine.RPM);
				else engineSound.audioSource.pitch = 1.0f;

			 }
		}
	}

	/// <summary>
	/// Held fire with coolDown left drains it by frame time and shoots; held fire with none left
	/// clears readyToShoot. Released fire while not ready refills every frame; released while ready
	/// with coolDown left starts the delayed refill once.
	/// </summary>
	private void FireTruckController(UserInput inputReader)
	{
		if (inputReader.fire)
		{
			if(coolDown > 0.0f)
			{
				timeWithoutShooting = 0.0f;

				if(startReloadWithoutShooting)
				{
					// Stopping by name only affects coroutines started with the string overload,
					// which matches how it is started below.
					StopCoroutine("StopShootingCorutine");
				}
				readyToShoot = true;
				startReloadWithoutShooting = false;
				coolDown -= Time.deltaTime;

				GenericCar.TriggerCooldownChangedShootEvent(coolDown);

				ShootMiniGun();
			}
			else
			{
				readyToShoot = false;
			}
		}
		else if(!inputReader.fire && !readyToShoot)
		{
			StopShooting();
		}
		else if (!inputReader.fire && !startReloadWithoutShooting && coolDown > 0.0f)
		{
			startReloadWithoutShooting = true;
			StartCoroutine("StopShootingCorutine");
		}
	}

	void StopShooting()
	{
		// Refill speed is coolDownMax / reloadTimeMax per second; with 2.25 and 12.5 that is 0.18
		// per second, so empty to full takes 12.5 s.
		coolDown += (coolDownMax/reloadTimeMax) * Time.deltaTime;
		if(coolDown > coolDownMax)
		{
			coolDown = coolDownMax;
			readyToShoot = true;
		}
	
		GenericCar.TriggerCooldownChangedReloadEvent(coolDown);
		// Keeps the fire timer at one interval so the next press fires on its first frame.
		fireTimeMiniGun = 60/fireRatePerMinuteMiniGun;
	}

	/// <summary>
	/// Does nothing unless readyToShoot; otherwise waits until more than 1.5 s pass without firing,
	/// then refills coolDown frame by frame.
	/// </summary>
	private IEnumerator StopShootingCorutine()
	{
		fireTimeMiniGun = 60/fireRatePerMinuteMiniGun;
		if(readyToShoot)
		{
			while(timeWithoutShooting <= 1.5f)
			{
				timeWithoutShooting += Time.deltaTime;
				yield return null;
			}

			if(timeWithoutShooting >= 1.5f)
			{
				// The loop runs while coolDown is at or below max, so it passes max by one step
				// before the clamp below.
				while(coolDown <= coolDownMax)
				{
					coolDown += (coolDownMax/reloadTimeMax) * Time.deltaTime;
					GenericCar.TriggerCooldownChangedReloadEvent(coolDown);
					yield return null;
				}

				if(coolDown> coolDownMax)
				{
					coolDown = coolDownMax;
				}
			}
		}
	}

	/// <summary>
	/// Yaw comes from the atan2 of the target's world z and x offsets from the base, pitch from its
	/// z and y offsets from the arm, both in degrees.
	/// </summary>
	void MoveTurret()
	{
		if( objectFound && objectForHit != null )
		{
			float xDifference1 = objectForHit.position.z - turretBaseZ.transform.position.z;
			float zDifference1 = turretBaseZ.transform.position.x - objectForHit.position.x;
			float atanZ = Mathf.Atan2(xDifference1,zDifference1);
			float zRotation = atanZ * 180/ Mathf.PI;
			
			
			float xDifference = objectForHit.position.z - turretArmX.transform.position.z;
			float yDifference = objectForHit.position.y - turretArmX.transform.position.y;
			float atanX = Mathf.Atan2(xDifference, yDifference);
			float xRotation = atanX * 180/ Mathf.PI;
			
			float x = turretArmX.transform.localEulerAngles.x;
			float z = turretBaseZ.transform.localEulerAngles.y;
			
			// The car's local x tilt is added and 95 taken off, then the value is wrapped into
			// -360 to 360.
			float diff1 = xRotation + transform.localEulerAngles.x - 95;
			if(diff1 < -360){ diff1 += 360;}
			if(diff1 > 360){ diff1 -= 360;}
			
			// Example: diff1 = 30 eases toward 9; diff1 = 200 lies between 180 and 340, so it
			// eases toward -20; diff1 = 350 falls to the last branch, which LerpAngle treats as
			// -10.
			if(diff1 > turretUpDownMinAngle && diff1 < 180)
			{
				x = Mathf.LerpAngle(x, turretUpDownMinAngle, Time.deltaTime * lerpTurretSpeed);
			}
			else
			if(diff1 < turretUpDownMaxAngle || (diff1 > 180 && diff1 < 360 + turretUpDownMaxAngle))
			{
				x = Mathf.LerpAngle(x, turretUpDownMaxAngle, Time.deltaTime * lerpTurretSpeed);
			}
			else
			{
				x = Mathf.LerpAngle(x, diff1, Time.deltaTime * lerpTurretSpeed);
			}
			// Each frame eases the turret by deltaTime * 15 of the remaining angle, so it turns
			// smoothly and does not snap. The car's heading is taken off, as the base turns with it.
			z = Mathf.LerpAngle(z, -90+zRotation-transform.eulerAngles.y, Time.deltaTime * lerpTurretSpeed);
			
			turretBaseZ.transform.localEulerAngles = new Vector3(turretBaseZ.transform.localEulerAngles.x,z,turretBaseZ.transform.localEulerAngles.z);
			// Only the arm's x changes; its y and z stay at the home pose stored by SetGun.
			turretArmX.transform.localEulerAngles = new Vector3(x,initialPositionTurretArmX.y,initialPositionTurretArmX.z);
		}
		
		
	}

	public override void Move(UserInput _inputReader)
	{
		// Base movement runs first, then engine sound, then firing and aiming unless the level has
		// stopped the car.
		base.Move (_inputReader);

		if(engineSoundPlayInGame)
		{
			EngineSoundController();
		}

		if(fireTruckInitialized && !LevelController.stopCar)
		{
			FireTruckController(_inputReader);
			
			// While an air target is detected the turret skips ground aiming and is homed below
			// instead.
			if(gameStatus.currentWeapon>0 && !onAirTargetDetect)
			{
				FindTarget ();
				MoveTurret ();
			}
		}
		
		// Homing runs even when the level has stopped the car, whenever there is no target or an
		// air target is detected.
		if((!objectFound && fireTruckInitialized && gameStatus.currentWeapon>0 ) || (fireTruckInitialized && gameStatus.currentWeapon>0 && onAirTargetDetect))
		{
			HomeTurretPosition();
		}
	}

	/// <summary>
	/// Eases both turret joints back to the angles stored in SetGun at half the aiming speed, 7.5
	/// times frame time.
	/// </summary>
	public void HomeTurretPosition()
	{
		float x = turretArmX.transform.localEulerAngles.x;
		float z = turretBaseZ.transform.localEulerAngles.y;

		x = Mathf.LerpAngle(x, initialPositionTurretArmX.x, Time.deltaTime * lerpTurretSpeed/2);
		z = Mathf.LerpAngle(z,  initialPositionTurretBaseZ.y, Time.deltaTime * lerpTurretSpeed/2);

		turretArmX.transform.localEulerAngles = new Vector3(x ,initialPositionTurretArmX.y, initialPositionTurretArmX.z);
		turretBaseZ.transform.localEulerAngles = new Vector3(turretBaseZ.transform.localEulerAngles.x, z,turretBaseZ.transform.localEulerAngles.z);
	}

}
