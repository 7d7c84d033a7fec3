/*
 * A wheeled car with saved engine and transmission upgrades, an engine sound, and a three-barrel
 * turret gun that aims at a found target. InitializeCar derives acceleration, top speed, the
 * firing budget and the reload time from upgrade levels, then SetGun attaches the aim object to
 * the turret arm; Move runs the firing and turret logic only after SetGun has set
 * fireTruckInitialized. FireTruckController spends the coolDown budget while fire is held and
 * fires volleys through ShootMiniGun on a fixed interval. The budget refills either each frame
 * through StopShooting or, after 1.5 idle seconds, through StopShootingCorutine. The turret tracks
 * objectForHit when a target is found and otherwise eases back to its starting angles.
 */
using UnityEngine;
using System.Collections;

public class MainCar2 : WheelCar
{
	private GameObject mainBulletMiniGun;
	public GameObject muzzleFlashLeft;
	public GameObject muzzleFlashCenter;
	public GameObject muzzleFlashRight;
	public	GameObject turretBaseZ;
	public	GameObject turretArmX;
	public	GameObject turretGunCenter;
	private float fireRatePerMinuteFront;
	private float fireRatePerMinuteMiniGun;//for miniGun
	private float fireTimeFront;
	/// <summary>
	/// Seconds since the last volley; a volley fires once this exceeds 60 /
	/// fireRatePerMinuteMiniGun, which is 0.06 s at 1000 per minute.
	/// </summary>
	private float fireTimeMiniGun;
	private Vector3 initialPositionTurretBaseZ;
	private Vector3 initialPositionTurretArmX;
	private float	lerpTurretSpeed;
	private bool fireTruckInitialized;
	private Transform rayCastDamageDestination1; 
	public Transform ShellOuterLeft;
	public Transform ShellOuterCenter;
	public Transform ShellOuterRight;
	int ShellOutForce = 300;
	int turretUpDownMaxAngle = -25;
	int turretUpDownMinAngle = 20;
	Transform collidersForCar;
	private	bool shootingWasActive = false;
	private bool			isShooting = false;
	/// <summary>
	/// Spin-up timer: it grows while fire is held, and the first 0.05 s only spin the barrels.
	/// After release it is capped at 1 and decays to zero, slowing the barrel rotation.
	/// </summary>
	private float			timp = 0;
	private	bool	rotateUpStart=false;

	private UpgradeCar upgradeCar;
	SpecialSounds engineSound = new SpecialSounds("Engine - Truck", null);
	SpecialSounds miniGunSound = new SpecialSounds("minigun - rotating", null);
	SpecialSounds miniGunUpRotate = new SpecialSounds("RotateUp", null);
	SpecialSounds miniGunDownRotate = new SpecialSounds("RotateDown", null);
	SpecialSounds bulletMinigunSound = new SpecialSounds("Minigun_Loop", null);
	/// <summary>
	/// Remaining firing time in seconds; it drains by deltaTime while firing and refills at
	/// coolDownMax / reloadTimeMax per second.
	/// </summary>
	private float coolDown = 0;
	private	bool engineSoundPlayInGame=false;
	public static bool fireWasPressed = false;
	/// <summary>
	/// Set false when the budget runs out with fire held; while false, releasing fire refills
	/// through StopShooting every frame.
	/// </summary>
	private bool readyToShoot = false;
	private float timeWithoutShooting;
	/// <summary>
	/// Guards against starting a second idle-reload coroutine, and lets a new burst stop the
	/// running one.
	/// </summary>
	private bool startReloadWithoutShooting;

	public override IEnumerator InitializeCar()
	{
		yield return StartCoroutine(base.InitializeCar());
		coolDown = 0;
		fireWasPressed = false;
		engineSoundPlayInGame=false;
		gameStatus = GameManager.Instance.GetGameStatus();
		// Polls every frame until the game manager returns a status, since every derived value
		// below reads it.
		while(gameStatus == null)
		{
			Debug.LogError("gameStatus Not Found");
			gameStatus = GameManager.Instance.GetGameStatus();
			yield return null;
		}

		// Ranges from 10 at engine level 0 to 40 at the maximum level; with a maximum of 5 and
		// level 2 it is 10 + 6 * 2 = 22.
		float acceleration = 10f + 30f / gameStatus.maxUpgradeForEngine[gameStatus.savedProperties.currentCar]*gameStatus.currentEngine;
		// Runs from 17 with no upgrades to 17 + 9 + 4.5 = 30.5 with transmission and engine both
		// at their maximum.
		float topSpeed =  17f + 9f / gameStatus.maxUpgradeForTransmission[gameStatus.savedProperties.currentCar] * gameStatus.currentTransmission +4.5f/ gameStatus.maxUpgradeForEngine[gameStatus.savedProperties.currentCar]*gameStatus.currentEngine;
		engine = new WheelCarProperties(acceleration, 40, topSpeed, 200);
		if(gameStatus.currentWeapon > 0)
		{
			readyToShoot = true;
			// Firing budget grows from 1 to 3.5 seconds and reload time shrinks from 15 to 10
			// seconds; with a maximum of 4 and level 2 they are 2.25 and 12.5.
			coolDownMax = 1f+2.5f/ gameStatus.maxUpgradeForWeapon[gameStatus.savedProperties.currentCar]*gameStatus.currentWeapon;
			reloadTimeMax = 15f-5f/ gameStatus.maxUpgradeForWeapon[gameStatus.savedProperties.currentCar]*gameStatus.currentWeapon;
			coolDown= coolDownMax;
			mainBulletMiniGun = Resources.Load("Bullet/BulletPositionMiniGun") as GameObject;
			// The spawned instance is the aim reference whose world rotation every bullet copies.
			mainBulletMiniGun =  Instantiate(mainBulletMiniGun)as GameObject;
		
			GameManager.Instance.GetSoundManager().AddSpecialSound(LevelController.soundsHolder, miniGunSound);
			GameManager.Instance.GetSoundManager().AddSpecialSound(LevelController.soundsHolder, bulletMinigunSound);
			GameManager.Instance.GetSoundManager().AddSpecialSound(LevelController.soundsHolder, miniGunUpRotate);
			GameManager.Instance.GetSoundManager().AddSpecialSound(LevelController.soundsHolder,miniGunDownRotate);
			// The volley clip is restarted by hand on each volley, so it must not loop.
			bulletMinigunSound.audioSource.loop = false;
			miniGunUpRotate.audioSource.loop = false;
			miniGunDownRotate.audioSource.loop = false;
		}
		muzzleFlashLeft.SetActive(false);
		muzzleFlashCenter.SetActive(false);
		muzzleFlashRight.SetActive(false);
		if(gameStatus.currentWeapon>0)
		{
			fireRatePerMinuteMiniGun = 1000f;
			// Starting at the full interval lets the first volley fire on the first call to
			// ShootMiniGun.
			fireTimeMiniGun = 60f / fireRatePerMinuteMiniGun;
		}

		GameManager.Instance.GetSoundManager().AddSpecialSound(LevelController.soundsHolder, engineSound);
		lerpTurretSpeed = 15;
		SetGun();
		engineSoundPlayInGame=true;
	}

	void SetGun()
	{
		if(gameStatus.currentWeapon > 0)
		{
			// Starting angles that HomeTurretPosition eases back to.
			initialPositionTurretBaseZ = turretBaseZ.transform.localEulerAngles;
			initialPositionTurretArmX = turretArmX.transform.localEulerAngles;
			// Placed at the arm's origin with a fixed local rotation, so its world rotation
			// follows the arm's aim.
			mainBulletMiniGun.transform.parent=turretArmX.transform;
			mainBulletMiniGun.transform.localPosition=Vector3.zero;
			mainBulletMiniGun.transform.localEulerAngles=new Vector3(0,90,90);
			mainBulletMiniGun.SetActive(false);
		}
		// Set even without a weapon, so Move still calls FireTruckController for unarmed cars.
		fireTruckInitialized = true;
	}

	void ShootMiniGun()
	{
		// Each passing of the interval fires one volley: three bullets, then up to three ejected
		// shells.
		fireTimeMiniGun += Time.deltaTime;
		if (fireTimeMiniGun >60f / fireRatePerMinuteMiniGun){
			if(gameStatus.savedProperties.soundOn==true){
				bulletMinigunSound.audioSource.Play();
				bulletMinigunSound.audioSource.time=0;
				bulletMinigunSound.audioSource.volume = UnityEngine.Random.Range(.5f,.5f);
			}
			InstantiateBulletMiniGunRight();
			InstantiateBulletMiniGunCenter();
			InstantiateBulletMiniGunLeft();

			// The timer is reset before shells are taken, so an empty shell pool skips only the
			// remaining shells; the bullets have already fired.
			fireTimeMiniGun = 0f;
			GameObject cartridgeRight = PoolingScript.current.GetShellObject();
			if(cartridgeRight == null){
				return;
			}
			cartridgeRight.transform.position = ShellOuterRight.position;
			cartridgeRight.transform.rotation = UnityEngine.Random.rotation;
			cartridgeRight.SetActive(true);
			if (cartridgeRight.rigidbody)
			{
				cartridgeRight.rigidbody.AddForce(ShellOuterRight.forward * ShellOutForce);
			}
			GameObject cartridgeLeft = PoolingScript.current.GetShellObject();
			if(cartridgeLeft == null){
				return;
			}
			cartridgeLeft.transform.position = ShellOuterLeft.position;
			
			cartridgeLeft.transform.rotation = UnityEngine.Random.rotation;
			cartridgeLeft.SetActive(true);
			if (cartridgeLeft.rigidbody)
			{
				cartridgeLeft.rigidbody.AddForce(ShellOuterLeft.forward * ShellOutForce);
			}
			GameObject cartridgeCenter =PoolingScript.current.GetShellObject();
			if(cartridgeCenter == null){
				return;
			}
			cartridgeCenter.transform.position = ShellOuterCenter.position;
			cartridgeCenter.transform.rotation = UnityEngine.Random.rotation;
			cartridgeCenter.SetActive(true);
			if (cartridgeCenter.rigidbody)
			{
				cartridgeCenter.rigidbody.AddForce(ShellOuterCenter.forward * ShellOutForce);
			}
		}
	}
	GameObject firedBullet;
	GameObject firedBullet1;
	GameObject firedBullet2;
	/// <summary>
	/// Takes a pooled bullet, places it at the right muzzle, gives it the aim rotation with spread,
	/// and shows the flash for 0.05 s. When the pool is empty, there is neither a bullet nor a
	/// flash.
	/// </summary>
	void InstantiateBulletMiniGunRight()
	{
		firedBullet = PoolingScript.current.GetBulletObject();
		if(firedBullet == null){
			return;
		}
		firedBullet.transform.position = muzzleFlashRight.transform.position;
		// Random.Range with float arguments adds up to 1 degree on x and 2 on y, a slight spread.
		firedBullet.transform.eulerAngles = new Vector3(mainBulletMiniGun.transform.eulerAngles.x+UnityEngine.Random.Range(-1f,0f),mainBulletMiniGun.transform.eulerAngles.y+UnityEngine.Random.Range(-2f,0f),mainBulletMiniGun.transform.eulerAngles.z);
		firedBullet.GetComponent<Bullet>().ShootBullet();
		firedBullet.SetActive(true);
		muzzleFlashRight.SetActive(true);
		// Invoke resolves the method by its string name, so renaming DisableFlashMiniGunRight
		// breaks this call silently.
		Invoke("DisableFlashMiniGunRight",0.05f);
	}
	
	void InstantiateBulletMiniGunCenter()
	{
		firedBullet1 = PoolingScript.current.GetBulletObject();
		if(firedBullet1 == null){
			return;
		}
		firedBullet1.transform.position = muzzleFlashCenter.transform.position;
		firedBullet1.transform.eulerAngles = new Vector3(mainBulletMiniGun.transform.eulerAngles.x+UnityEngine.Random.Range(-1f,0f),mainBulletMiniGun.transform.eulerAngles.y+UnityEngine.Random.Range(-2f,0f),mainBulletMiniGun.transform.eulerAngles.z);
		firedBullet1.GetComponent<Bullet>().ShootBullet();
		firedBullet1.SetActive(true);
		muzzleFlashCenter.SetActive(true);
		Invoke("DisableFlashMiniGunCenter",0.05f);
	}
	
	void InstantiateBulletMiniGunLeft()
	{
		firedBullet2 =PoolingScript.current.GetBulletObject();
		if(firedBullet2== null){
			return;
		}
		firedBullet2.transform.position = muzzleFlashLeft.transform.position;
		firedBullet2.transform.eulerAngles = new Vector3(mainBulletMiniGun.transform.eulerAngles.x+UnityEngine.Random.Range(-1f,0f),mainBulletMiniGun.transform.eulerAngles.y+UnityEngine.Random.Range(-2f,0f),mainBulletMiniGun.transform.eulerAngles.z);
		firedBullet2.GetComponent<Bullet>().ShootBullet();
		muzzleFlashLeft.SetActive(true);
		firedBullet2.SetActive(true);
		Invoke("DisableFlashMiniGunLeft",0.05f);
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
	///////////////SOUNDS//////////////////////
	void EngineSoundController()
	{
		if(engineSound.audioSource!=null){
			float fxVolume = GameManager.Instance.GetSoundManager().GetFxVolume();
			if(gameStatus.savedProperties.soundOn == true){
				// Volume adds up to 0.1 above the effects volume at maximum RPM. Abs makes reverse
				// RPM count the same.
				engineSound.audioSource.volume = fxVolume + Mathf.Abs(0.1f / engine.engineMaxRPM * engine.RPM);
				if(0.6f + Mathf.Abs(0.4f / engine.engineMaxRPM * engine.RPM) <= 1){
					// Pitch rises from 0.6 at idle to 1 at maximum RPM; half the maximum gives
					// 0.8, and anything above 1 is clamped.
					engineSound.audioSource.pitch = 0.6f + Mathf.Abs(0.4f / engine.engineMaxRPM * engine.RPM);
				}
				else{
					engineSound.audioSource.pitch = 1;
				}
			}
		}
	}
	
	///////////////////////TruckShooting////////////////////
	void FireTruckController(UserInput inputReader)
	{
		if(inputReader.fire == true){
			if(coolDown > 0)
			{
				shootingWasActive = true;			
				timp += Time.deltaTime;
				// During the first 0.05 s the barrels speed up with timp and the spin-up sound
				// starts once per burst; no shots are fired yet.
				if(timp <0.05f)
				{
					turretGunCenter.transform.Rotate(Vector3.right*50f*timp);
					if(rotateUpStart == false){
						rotateUpStart = true;
						if(gameStatus.savedProperties.soundOn==true){
							miniGunUpRotate.audioSource.Play();
							miniGunUpRotate.audioSource.volume=1;				
						}
					}
				}
				else{
					timeWithoutShooting=0;
					if(startReloadWithoutShooting == true)
						StopCoroutine("StopShootingCorutine");
					readyToShoot = true;
					startReloadWithoutShooting = false;
					// Drains one frame of budget and reports it before the volley check.
					coolDown -= Time.deltaTime;
					GenericCar.TriggerCooldownChangedShootEvent(coolDown);
					ShootMiniGun();
					if(gameStatus.savedProperties.soundOn==true){
						miniGunSound.audioSource.volume=GameManager.Instance.GetSoundManager().GetFxVolume();
					}
					miniGunUpRotate.audioSource.volume=0;
					// Full-speed barrel spin of 50 degrees per frame.
					turretGunCenter.transform.Rotate(Vector3.right*50f);
				}
			}					
			else{
				// The budget ran out with fire still held, so the barrels wind down and release
				// switches to per-frame refilling.
				StopGunRotationAndSound();
				readyToShoot = false;
			}
		}
		else{
			// On release, a drained or not-ready gun refills directly each frame. Otherwise the
			// first released frame starts the 1.5 s delayed reload, and later frames only wind the
			// barrels down.
			if(readyToShoot==false || coolDown <= 0)
			{
				StopShooting ();	
				StopGunRotationAndSound();
			}
			else if(startReloadWithoutShooting == false && coolDown > 0){
				startReloadWithoutShooting =true;
				StartCoroutine("StopShootingCorutine");
			}
			else if (coolDown > 0)
				StopGunRotationAndSound();
		}
	}
	void StopGunRotationAndSound()
	{
		// Runs once per burst. It mutes the spin sounds and plays the wind-down clip starting timp
		// seconds before its end, so a short burst hears only the tail; the cap of 1 limits it to
		// the last second.
		if(shootingWasActive == true)
		{
			miniGunUpRotate.audioSource.volume=0;
			miniGunSound.audioSource.volume=0;
			shootingWasActive=false;
			if(timp>1f)
				timp=1;
			rotateUpStart=false;
			if(gameStatus.savedProperties.soundOn==true){
				miniGunDownRotate.audioSource.time=miniGunDownRotate.audioSource.clip.length-timp;
				miniGunDownRotate.audioSource.Play();
				miniGunDownRotate.audioSource.volume=UnityEngine.Random.Range(.5f,.5f);
			}
		}
		if(gameStatus.currentWeapon > 0)
		{
			// Called on every released frame, so the barrel rotation slows from 50 * timp degrees
			// per frame to a stop.
			timp-= Time.deltaTime;
			if(timp < 0)
				timp=0;
			turretGunCenter.transform.Rotate(Vector3.right*50f*timp);
		}
	}
	IEnumerator StopShootingCorutine()
	{
		// Primes the volley timer so the next press fires right after spin-up.
		fireTimeMiniGun = 60f / fireRatePerMinuteMiniGun;
		// Firing frames reset timeWithoutShooting and stop this coroutine, so the refill starts
		// only after 1.5 uninterrupted idle seconds.
		while(timeWithoutShooting <=1.5f)
		{
			timeWithoutShooting+=Time.deltaTime;
			yield return null;
		}
		if(timeWithoutShooting>=1.5f)
		{	
			while(coolDown <= coolDownMax)
			{

				// For example, coolDownMax 2.25 and reloadTimeMax 12.5 give 0.18 per second, so a
				// full refill from empty takes 12.5 s.
				coolDown += (coolDownMax/reloadTimeMax)* Time.deltaTime;
				GenericCar.TriggerCooldownChangedReloadEvent(coolDown);
				yield return null;
			}
			// The loop runs while coolDown is at most coolDownMax, so its final step overshoots
			// and is clamped here.
			if(coolDown > coolDownMax)
			{
				coolDown = coolDownMax;
			}
		}
	}
	void StopShooting()
	{
		// Refills at the same rate as the coroutine but without the idle delay. readyToShoot
		// returns only when the budget is full.
		coolDown += (coolDownMax/reloadTimeMax)*Time.deltaTime;
		if(coolDown > coolDownMax){
			coolDown = coolDownMax;
			readyToShoot = true;
		}
		GenericCar.TriggerCooldownChangedReloadEvent(coolDown);
		fireTimeMiniGun = 60f / fireRatePerMinuteMiniGun;
	}
	////////////////TurretRotation///////////////////
	void MoveTurret()
	{
		if(objectFound == true && objectForHit != null)
		{

			// The yaw angle, in degrees, is taken in the XZ plane from the target to the turret
			// base, and 90 and the car's heading are added to it when it is applied below.
			float angle = Mathf.Atan2 (turretBaseZ.transform.position.z - objectForHit.position.z, turretBaseZ.transform.position.x - objectForHit.position.x) * 180f/ Mathf.PI;
			// Pitch angle in degrees from the arm to the target, measured in the plane of z
			// against y.
			float radius = (Mathf.Atan2(objectForHit.position.z - turretArmX.transform.position.z,objectForHit.position.y - turretArmX.transform.position.y)) * 180 / Mathf.PI;
			// This rig keeps arm pitch in local y and base yaw in local x, so these axes are read
			// and written back.
			float angleforXarmRotation=turretArmX.transform.localEulerAngles.y;
			float angleForZbaseRotation=turretBaseZ.transform.localEulerAngles.x;

			// Adds the car's own pitch and a fixed offset of 120, then wraps into the range -360
			// to 360 once.
			float newAngle = radius + transform.localEulerAngles.x - 120;
			if(newAngle<-360)
			{
				newAngle+=360;
			}
			if(newAngle>360)
			{
				newAngle-=360;
			}
			// Angles between 20 and 180 are held at the lower limit, and angles below -25 (or
			// between 180 and 335) are clamped to the upper limit.
			if(newAngle > turretUpDownMinAngle && newAngle <180)
			{
				angleforXarmRotation=Mathf.LerpAngle(angleforXarmRotation,turretUpDownMinAngle, Time.deltaTime*lerpTurretSpeed);
			}
			else if(newAngle < (turretUpDownMaxAngle) || (newAngle > 180 && newAngle < 360 + turretUpDownMaxAngle)){
				angleforXarmRotation=Mathf.LerpAngle(angleforXarmRotation,turretUpDownMaxAngle, Time.deltaTime*lerpTurretSpeed);
			}
			else
				angleforXarmRotation=Mathf.LerpAngle(angleforXarmRotation,newAngle, Time.deltaTime*lerpTurretSpeed);
			// Each lerp moves a fraction of 15 * deltaTime toward the goal, about a quarter per
			// frame at 60 frames per second.
			angleForZbaseRotation=Mathf.LerpAngle(angleForZbaseRotation, 90 + angle + transform.eulerAngles.y, Time.deltaTime * lerpTurretSpeed);
			turretBaseZ.transform.localEulerAngles = new Vector3(angleForZbaseRotation, 0,0);
			turretArmX.transform.localEulerAngles = new Vector3(initialPositionTurretArmX.x,angleforXarmRotation,initialPositionTurretArmX.z);
		}
	}
	public  override void Move(UserInput _inputReader)
	{
		// The base movement runs first; sound, firing and aiming follow, and firing and aiming are
		// skipped while LevelController.stopCar is set.
		base.Move(_inputReader);
		if(engineSoundPlayInGame == true)
			EngineSoundController();
		if(fireTruckInitialized == true && LevelController.stopCar == false)
		{
			FireTruckController(_inputReader);
			if(gameStatus.currentWeapon > 0 && onAirTargetDetect == false)
			{
				FindTarget();
				MoveTurret();
			}
		}
		// && binds tighter than ||, so an armed, initialized turret goes home when no target is
		// found or when onAirTargetDetect is set, even while the car is stopped.
		if(objectFound == false && fireTruckInitialized == true && gameStatus.currentWeapon > 0 || fireTruckInitialized == true && gameStatus.currentWeapon > 0 && onAirTargetDetect == true)
		{
			HomeTurretPosition();
		}
	}
	public void HomeTurretPosition()
	{
		float angleforXarmRotation=turretArmX.transform.localEulerAngles.y;
		float angleForZbaseRotation=turretBaseZ.transform.localEulerAngles.x;

		// Uses half the tracking speed, so the return is slower than aiming.
		angleforXarmRotation=Mathf.LerpAngle(angleforXarmRotation,initialPositionTurretArmX.y, Time.deltaTime*lerpTurretSpeed/2);
		angleForZbaseRotation=Mathf.LerpAngle(angleForZbaseRotation,initialPositionTurretBaseZ.x, Time.deltaTime*lerpTurretSpeed/2);
		turretArmX.transform.localEulerAngles = new Vector3(initialPositionTurretArmX.x,angleforXarmRotation,initialPositionTurretArmX.z);
		turretBaseZ.transform.localEulerAngles = new Vector3(angleForZbaseRotation, 0,0);
	}
}
