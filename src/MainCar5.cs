/*
 * A wheeled truck with a twin-barrel minigun turret. The guns spin up, fire pooled bullets and
 * shells, aim at the target FindTarget picks, and drain a cooldown meter. InitializeCar waits for
 * the base setup, sizes the engine and weapon from saved upgrade levels, and ends with SetGun and
 * the engine-sound flag. Until then Move does only base.Move. After that, each physics step Move
 * runs the engine sound and FireTruckController, then aims the turret or sends it home. coolDown
 * holds the seconds of fire left; it is drained by shooting and refilled by StopShooting or
 * StopShootingCorutine.
 */
using System.Collections;
using Random = UnityEngine.Random;
using UnityEngine;

public class MainCar5 : WheelCar
{
	private GameObject mainBulletMiniGun;
	public GameObject muzzleFlashMiniGun1, muzzleFlashMiniGun2;
	public GameObject turretBaseZ, turretArmX, turretGunRight, turretGunLeft;
	private float fireRatePerMinuteFront, fireRatePerMinuteMiniGun, fireRatePerMinuteRocket;
	private float fireTimeFront, fireTimeMiniGun;
	private Vector3 initialPositionTurretBaseZ, initialPositionTurretArmX;
	private float lerpTurretSpeed;
	private bool fireTruckInitialized;
	private Transform rayCastDamageDestination1;
	private int ShellOutForce = 300;
	private Transform collidersForCar;
	public Transform ShellOuterLeft, ShellOuterRight;
	
	/// <summary>
	/// MoveTurret keeps the aimed arm pitch between -25 and 15 degrees.
	/// </summary>
	private int turretUpDownMaxAngle = -25;
	private int turretUpDownMinAngle = 15;
	
	/// <summary>
	/// SOUND
	/// </summary>
	SpecialSounds engineSound = new SpecialSounds ("Engine - Truck", null);
	SpecialSounds miniGunSound = new SpecialSounds ("minigun - rotating", null);
	SpecialSounds miniGunUpRotate = new SpecialSounds ("RotateUp", null);
	SpecialSounds miniGunDownRotate = new SpecialSounds ("RotateDown", null);
	SpecialSounds bulletMinigunSound = new SpecialSounds("Minigun_Loop", null);
	private bool shootingWasActive;
	private bool isShooting;
	/// <summary>
	/// timp adds up the seconds the trigger is held. It drives barrel spin-up, and, clamped to 1,
	/// it sets both the spin-down speed and where the spin-down clip starts.
	/// </summary>
	private float timp;
	private bool rotateUpStart;

	private UpgradeCar upgradeCar;

	private GameObject firedBullet, firedBullet1;

	private float coolDown;
	private bool engineSoundPlayInGame;

	public static bool fireWasPressed;

	/// <summary>
	/// Chooses the refill path after release. It is false once the meter empties, which makes
	/// StopShooting refill every step without the idle wait. It does not block firing, since any
	/// coolDown above zero fires.
	/// </summary>
	private bool readyToShoot;
	private float timeWithoutShooting;
	private bool startReloadWithoutShooting;

	/// <summary>
	/// yield return on the base coroutine waits for it to finish, so the rigidbody, cameras and
	/// gameStatus exist before the upgrade maths.
	/// </summary>
	public override IEnumerator InitializeCar ()
	{
		yield return StartCoroutine (base.InitializeCar ());

		coolDown = 0.0f;
		fireWasPressed = false;

		engineSoundPlayInGame = false;

		gameStatus = GameManager.Instance.GetGameStatus ();
		while (gameStatus == null){
			Debug.LogError("gameStatus Not Found");
			gameStatus = GameManager.Instance.GetGameStatus ();
			yield return null;
		}
		
		// Stats grow linearly with upgrade level over the car's maximum. With engine 2 of 5 and
		// transmission 5 of 5, acceleration is 10 + 6 * 2 = 22 and topSpeed is 20 + 9 + 0.9 * 2 =
		// 30.8.
		float acceleration = 10.0f + (30.0f / gameStatus.maxUpgradeForEngine [gameStatus.savedProperties.currentCar]) * gameStatus.currentEngine;
		float topSpeed = 20.0f + (9.0f / gameStatus.maxUpgradeForTransmission [gameStatus.savedProperties.currentCar]) * gameStatus.currentTransmission + (4.5f / gameStatus.maxUpgradeForEngine [gameStatus.savedProperties.currentCar]) * gameStatus.currentEngine;
		engine = new WheelCarProperties (acceleration, 40.0f, topSpeed, 200.0f);

		if (gameStatus.currentWeapon > 0) {
			readyToShoot = true;
			// With weapon 5 of 5, coolDownMax is 1 + 2.5 = 3.5 seconds of fire. reloadTimeMax is
			// 15 - 5 = 10, the seconds an empty meter takes to refill.
			coolDownMax = 1.0f + (2.5f / gameStatus.maxUpgradeForWeapon [gameStatus.savedProperties.currentCar]) * gameStatus.currentWeapon;
			reloadTimeMax = 15.0f - (5.0f / gameStatus.maxUpgradeForWeapon [gameStatus.savedProperties.currentCar]) * gameStatus.currentWeapon;
			coolDown = coolDownMax;
			
			// The loaded prefab serves only as an aiming anchor: bullets copy its rotation.
			mainBulletMiniGun = Resources.Load ("Bullet/BulletPositionMiniGun") as GameObject;
			mainBulletMiniGun = Instantiate (mainBulletMiniGun) as GameObject;

			GameManager.Instance.GetSoundManager ().AddSpecialSound (LevelController.soundsHolder, miniGunSound);
			GameManager.Instance.GetSoundManager ().AddSpecialSound (LevelController.soundsHolder, bulletMinigunSound);
			GameManager.Instance.GetSoundManager ().AddSpecialSound (LevelController.soundsHolder, miniGunUpRotate);
			GameManager.Instance.GetSoundManager ().AddSpecialSound (LevelController.soundsHolder, miniGunDownRotate);


			bulletMinigunSound.audioSource.loop = false;
			miniGunUpRotate.audioSource.loop = false;
			miniGunDownRotate.audioSource.loop = false;
		}
		
		muzzleFlashMiniGun1.SetActive (false);
		muzzleFlashMiniGun2.SetActive (false);
		
		if (gameStatus.currentWeapon > 0) {
			fireRatePerMinuteMiniGun = 1000.0f;
			// 1000 rounds a minute gives a 0.06 second interval. Starting the timer at the
			// interval lets the first trigger step fire at once.
			fireTimeMiniGun = 60.0f / fireRatePerMinuteMiniGun;
		}

		GameManager.Instance.GetSoundManager ().AddSpecialSound (LevelController.soundsHolder, engineSound);
		lerpTurretSpeed = 15.0f;
		SetGun ();
		engineSoundPlayInGame = true;
	}
	/// <summary>
	/// Saves the turret's starting angles before any aiming, for HomeTurretPosition to return to.
	/// It sets fireTruckInitialized last, so Move drives the weapon only after setup.
	/// </summary>
	private void SetGun()
	{
		

		
		if(gameStatus.currentWeapon > 0){
			initialPositionTurretBaseZ = turretBaseZ.transform.localEulerAngles;
			initialPositionTurretArmX = turretArmX.transform.localEulerAngles;
			mainBulletMiniGun.transform.parent = turretArmX.transform;
			mainBulletMiniGun.transform.localPosition = Vector3.zero;
			mainBulletMiniGun.transform.localEulerAngles = new Vector3 (0, 90, 90);
			mainBulletMiniGun.SetActive (false);
		}
		
		fireTruckInitialized = true;
	}

	/// <summary>
	/// Adds the step time to the shot timer. Once the timer passes the interval, it fires one
	/// bullet per barrel, resets the timer to zero and ejects two pooled shells. Dropping the
	/// surplus rounds the gaps up to whole steps, and an empty shell pool ends the ejection early.
	/// </summary>
	private void ShootMiniGun()
	{
		//start fire

		fireTimeMiniGun += Time.deltaTime;
		
		if (fireTimeMiniGun > (60.0f / fireRatePerMinuteMiniGun)) {
			if(gameStatus.savedProperties.soundOn){
				bulletMinigunSound.audioSource.Play();
				bulletMinigunSound.audioSource.time = 0.0f;
				bulletMinigunSound.audioSource.volume = Random.Range (0.5f, 0.5f);
			}

			InstantiateBulletMiniGunRight ();
			InstantiateBulletMiniGunLeft();
			
			fireTimeMiniGun = 0.0f;

			var shellFromPool = PoolingScript.current.GetShellObject ();
			
			if (shellFromPool == null) {
				return;
			}
			
			shellFromPool.transform.position = ShellOuterRight.position;
			shellFromPool.transform.rotation = Random.rotation;
			shellFromPool.SetActive (true);
			
			if (shellFromPool.rigidbody) {
				shellFromPool.rigidbody.AddForce (ShellOuterRight.forward * ShellOutForce);
			}
			
			var shellFromPool2 = PoolingScript.current.GetShellObject ();
			
			if (shellFromPool2 == null) {
				return;
			}
			
			shellFromPool2.transform.position = ShellOuterLeft.position;
			shellFromPool2.transform.rotation = Random.rotation;
			shellFromPool2.SetActive (true);
			
			if (shellFromPool2.rigidbody) {
				shellFromPool2.rigidbody.AddForce (ShellOuterLeft.forward * ShellOutForce);
			}

		}
	}

	private void InstantiateBulletMiniGunRight()
	{
		
		firedBullet = PoolingScript.current.GetBulletObject ();
		
		if (firedBullet == null) {
			return;
		}

		firedBullet.transform.position = muzzleFlashMiniGun1.transform.position;
		// Spread is up to 1 degree on x and 2 degrees on y, from the float overload of Random.Range.
		firedBullet.transform.eulerAngles = new Vector3 (mainBulletMiniGun.transform.eulerAngles.x + Random.Range (-1f, 0f), mainBulletMiniGun.transform.eulerAngles.y + Random.Range (-2f,0f), mainBulletMiniGun.transform.eulerAngles.z);
		firedBullet.GetComponent<Bullet> ().ShootBullet ();
		
		firedBullet.SetActive (true);
		muzzleFlashMiniGun1.SetActive (true);
		Invoke ("DisableFlashMiniGunRight", 0.05f);
		
	}

	private void InstantiateBulletMiniGunLeft()
	{
		
		firedBullet1 = PoolingScript.current.GetBulletObject ();
		
		if (firedBullet1 == null) {
			return;
		}

		firedBullet1.transform.position = muzzleFlashMiniGun2.transform.position;
		firedBullet1.transform.eulerAngles = new Vector3 (mainBulletMiniGun.transform.eulerAngles.x + Random.Range (-1f, 0f), mainBulletMiniGun.transform.eulerAngles.y + Random.Range (-2f,0f), mainBulletMiniGun.transform.eulerAngles.z);
		firedBullet1.GetComponent<Bullet> ().ShootBullet ();
		
		firedBullet1.SetActive (true);
		muzzleFlashMiniGun2.SetActive (true);
		Invoke ("DisableFlashMiniGunLeft", 0.05f);
		
	}

	private void DisableFlashMiniGunRight()
	{
		
		muzzleFlashMiniGun1.SetActive (false);
		
	}

	private void DisableFlashMiniGunLeft()
	{
		
		muzzleFlashMiniGun2.SetActive (false);
		
	}

	/// <summary>
	/// Both values scale with RPM over its maximum. Volume is the FX level plus up to 0.1, and
	/// pitch is 0.6 plus up to 0.4, capped at 1. At half the maximum RPM, pitch is 0.8 and volume
	/// is FX + 0.05.
	/// </summary>
	private void EngineSoundController()
	{
		if(engineSound.audioSource != null){
			float globalValue = GameManager.Instance.GetSoundManager().GetFxVolume();
			if(gameStatus.savedProperties.soundOn){
				engineSound.audioSource.volume = globalValue + Mathf.Abs((0.1f/engine.engineMaxRPM) * engine.RPM);
				if(0.6f + Mathf.Abs((0.4f/engine.engineMaxRPM) * engine.RPM) <= 1.0f){
					engineSound.audioSource.pitch = 0.6f + Mathf.Abs((0.4f/engine.engineMaxRPM) * engine.RPM);
				}else{
					engineSound.audioSource.pitch = 1.0f;
				}
			}
		}
	}

	/// <summary>
	/// With fire held and the meter above zero, the first 0.05 seconds only spin the barrels up.
	/// After that, each step drains coolDown by the step time, broadcasts it and shoots. Holding
	/// fire on an empty meter spins down and clears readyToShoot. On release, an emptied meter
	/// refills each step through StopShooting, while a partly used meter starts
	/// StopShootingCorutine once and then only spins down.
	/// </summary>
	private void FireTruckController(UserInput inputReader)
	{
		if (inputReader.fire) {
			if(coolDown > 0.0f){
				shootingWasActive = true;
				timp += Time.deltaTime;
				if(timp < 0.05f){
					turretGunLeft.transform.Rotate(Vector3.forward * 50.0f * timp);
					turretGunRight.transform.Rotate(-Vector3.forward * 50.0f * timp);
					
					if(rotateUpStart == false){
						rotateUpStart = true;
						if(gameStatus.savedProperties.soundOn){
							miniGunUpRotate.audioSource.Play();
							miniGunUpRotate.audioSource.volume = 1;
						}
					}
				}else{
					timeWithoutShooting = 0.0f;
					if(startReloadWithoutShooting){
						// Started and stopped by its string name so StopCoroutine can find it.
						// Firing again cancels the idle wait, so the meter does not refill in the
						// middle of a burst.
						StopCoroutine("StopShootingCorutine");
					}
					readyToShoot = true;
					startReloadWithoutShooting = false;
					coolDown -= Time.deltaTime;
					GenericCar.TriggerCooldownChangedShootEvent(coolDown);
					ShootMiniGun();
					if(gameStatus.savedProperties.soundOn){
						miniGunSound.audioSource.volume = GameManager.Instance.GetSoundManager().GetFxVolume();
					}
					miniGunUpRotate.audioSource.volume = 0;
					
					turretGunLeft.transform.Rotate(Vector3.forward * 50.0f);
					turretGunRight.transform.Rotate(-Vector3.forward * 50.0f);
					
				}
			}else{
				StopGunRotationAndSound();
				readyToShoot = false;
			}
		}
		else {
			if(!inputReader.fire && (!readyToShoot || coolDown <= 0.0f)){
				StopShooting();
				StopGunRotationAndSound();
			}
			else if(!inputReader.fire && coolDown > 0.0f && startReloadWithoutShooting == false){
				startReloadWithoutShooting = true;
				StartCoroutine("StopShootingCorutine");
			}
			else if(!inputReader.fire && coolDown > 0.0f){
				StopGunRotationAndSound();
			}
			
		}
	}
	/// <summary>
	/// On the first call after firing, mutes the spin sounds and plays the spin-down clip from its
	/// length minus timp, so a short burst plays only the clip's tail. Every call then lowers timp
	/// and turns the barrels by 50 * timp degrees, so they coast to a stop.
	/// </summary>
	private void StopGunRotationAndSound()
	{
		if(shootingWasActive){
			miniGunUpRotate.audioSource.volume = 0;
			miniGunSound.audioSource.volume = 0;
			shootingWasActive = false;
			if(timp > 1.0f){
				timp = 1.0f;
			}
			rotateUpStart = false;
			if(gameStatus.savedProperties.soundOn){
				miniGunDownRotate.audioSource.time = miniGunDownRotate.audioSource.clip.length - timp;
				miniGunDownRotate.audioSource.Play();
				miniGunDownRotate.audioSource.volume = Random.Range(0.5f,0.5f);
			}
		}
		if(gameStatus.currentWeapon > 0){
			timp -= Time.deltaTime;
			if(timp < 0.0f){
				timp = 0.0f;
			}
			turretGunLeft.transform.Rotate(Vector3.forward * 50.0f *  timp);
			turretGunRight.transform.Rotate(-Vector3.forward * 50.0f * timp);
		}
	}

	/// <summary>
	/// Refills only after more than 1.5 seconds without firing; FireTruckController resets
	/// timeWithoutShooting on each shot step. The rate coolDownMax / reloadTimeMax per second fills
	/// an empty meter in reloadTimeMax seconds. The loop overshoots once before the clamp.
	/// </summary>
	IEnumerator StopShootingCorutine()
	{
		fireTimeMiniGun = 60.0f / fireRatePerMinuteMiniGun;
		while(timeWithoutShooting <= 1.5f){
			timeWithoutShooting += Time.deltaTime;
			yield return null;
		}
		if(timeWithoutShooting >= 1.5f){
			while(coolDown <= coolDownMax){
				coolDown += (coolDownMax/reloadTimeMax) * Time.deltaTime;
				GenericCar.TriggerCooldownChangedReloadEvent(coolDown);
				yield return null;
			}
			if(coolDown > coolDownMax){
				coolDown = coolDownMax;
			}
		}
	}

	/// <summary>
	/// Refills at the same rate as the idle coroutine but with no wait, and sets readyToShoot only
	/// when the meter is full.
	/// </summary>
	private void StopShooting()
	{
		//stop fire
		
		coolDown += (coolDownMax/reloadTimeMax) * Time.deltaTime;
		if(coolDown > coolDownMax){
			coolDown = coolDownMax;
			readyToShoot = true;
		}

		GenericCar.TriggerCooldownChangedReloadEvent(coolDown);
		
		fireTimeMiniGun = 60.0f / fireRatePerMinuteMiniGun;
	}

	/// <summary>
	/// Aims only while a target is held. Yaw comes from the XZ bearing to the target. Pitch is the
	/// atan2 of the Z and Y offsets plus the car's pitch minus 95, wrapped once into -360 to 360.
	/// LerpAngle with Time.deltaTime * 15 closes that fraction of the gap on each step.
	/// </summary>
	private void MoveTurret()
	{
		if(objectFound && objectForHit != null){
			float lookAtZ =  Mathf.Atan2(turretBaseZ.transform.position.z - objectForHit.position.z, objectForHit.position.x - turretBaseZ.transform.position.x) * 180 / Mathf.PI;
			float lookAtX = Mathf.Atan2(objectForHit.position.z - turretArmX.transform.position.z, objectForHit.position.y - turretArmX.transform.position.y) * 180/Mathf.PI;
			float newPositionTurretArmX = turretArmX.transform.localEulerAngles.x;
			float newPositionTurretBaseZ = turretBaseZ.transform.localEulerAngles.y;
			float tempTurretX = lookAtX + transform.localEulerAngles.x - 95;
			
			
			if(tempTurretX < -360){
				tempTurretX += 360;
			}
			if(tempTurretX > 360){
				tempTurretX -= 360;
			}
			
			// Pitches in (15, 180) are pulled to 15, and those below -25 or in (180, 335) are
			// pulled to -25. Other pitches are followed: 350 means -10 and is tracked as it is,
			// while 30 is held at 15.
			if((tempTurretX > turretUpDownMinAngle && tempTurretX < 180)){
				newPositionTurretArmX = Mathf.LerpAngle(newPositionTurretArmX, turretUpDownMinAngle, Time.deltaTime * lerpTurretSpeed);
			}else if(tempTurretX< turretUpDownMaxAngle || (tempTurretX > 180 && tempTurretX < 360 + turretUpDownMaxAngle)){
				newPositionTurretArmX = Mathf.LerpAngle(newPositionTurretArmX, turretUpDownMaxAngle, Time.deltaTime * lerpTurretSpeed);
			}else{
				newPositionTurretArmX = Mathf.LerpAngle(newPositionTurretArmX, tempTurretX, Time.deltaTime * lerpTurretSpeed);
			}

			// Yaw is offset by 90 to match the turret model's rest orientation, and the car's heading
			// is taken off, as the base turns with the car.
			newPositionTurretBaseZ = Mathf.LerpAngle(newPositionTurretBaseZ, 90 + lookAtZ - transform.eulerAngles.y, Time.deltaTime * lerpTurretSpeed);
			turretBaseZ.transform.localEulerAngles = new Vector3(turretBaseZ.transform.localEulerAngles.x, newPositionTurretBaseZ,turretBaseZ.transform.localEulerAngles.z);
			turretArmX.transform.localEulerAngles = new Vector3(newPositionTurretArmX, initialPositionTurretArmX.y, initialPositionTurretArmX.z);
			
		}
	}

	/// <summary>
	/// Base movement runs first. Weapon logic needs fireTruckInitialized and a car that is not
	/// stopped. Ground targeting is skipped while onAirTargetDetect is set, and then, as when no
	/// target is found, the turret goes home.
	/// </summary>
	public override void Move (UserInput _inputReader)
	{
		base.Move (_inputReader);
		
		if(engineSoundPlayInGame){
			EngineSoundController();
		}
		
		if(fireTruckInitialized && !LevelController.stopCar){
			FireTruckController(_inputReader);
			if(gameStatus.currentWeapon > 0 && !onAirTargetDetect){
				FindTarget();
				MoveTurret();
			}
		}

		if((!objectFound && fireTruckInitialized && gameStatus.currentWeapon > 0) || (fireTruckInitialized && gameStatus.currentWeapon > 0 && onAirTargetDetect)){
			HomeTurretPosition();
		}
	}

	/// <summary>
	/// Eases both turret joints back to the angles SetGun saved, at half the aiming speed.
	/// </summary>
	public void HomeTurretPosition()
	{
		float newPositionTurretArmX = turretArmX.transform.localEulerAngles.x;
		float newPositionTurretBaseZ = turretBaseZ.transform.localEulerAngles.y;
		
		newPositionTurretArmX = Mathf.LerpAngle(newPositionTurretArmX, initialPositionTurretArmX.x, Time.deltaTime * lerpTurretSpeed/2);
		newPositionTurretBaseZ = Mathf.LerpAngle(newPositionTurretBaseZ, initialPositionTurretBaseZ.y, Time.deltaTime * lerpTurretSpeed/2);
		
		turretArmX.transform.localEulerAngles = new Vector3(newPositionTurretArmX, initialPositionTurretArmX.y, initialPositionTurretArmX.z);
		turretBaseZ.transform.localEulerAngles = new Vector3(turretBaseZ.transform.localEulerAngles.x,newPositionTurretBaseZ, turretBaseZ.transform.localEulerAngles.z);
		
	}
}
