using UnityEngine;
using System.Collections;
using UI = UnityEngine.UI;

public class MainCar1 : WheelCar
{
    #region // 3D objects
    /// <summary>
    /// Aim reference created in InitializeCar from a Resources prefab and parented to the turret
    /// arm in SetGun; each bullet copies its world rotation, so it is never shown and exists only
    /// when a weapon is fitted.
    /// </summary>
    private GameObject mainBulletMiniGun;
    public GameObject muzzleFlashMiniGun1;
    public GameObject muzzleFlashMiniGun2;
    public GameObject turretBaseZ;
    public GameObject turretArmX;
    public GameObject turretGunRight;
    public GameObject turretGunLeft;
    #endregion

    #region // fire rates
    private float fireRatePerMinuteFront;
    private float fireRatePerMinuteMiniGun;
    private float fireRatePerMinuteRocket;

    /// <summary>
    /// Not read or written anywhere in this class.
    /// </summary>
    private float fireTimeFront;
    /// <summary>
    /// Seconds gathered since the last pair of shots; ShootMiniGun fires once it passes 60 /
    /// fireRatePerMinuteMiniGun, and StopShooting and StopShootingCorutine preset it to that
    /// interval so the next press fires on its first eligible frame.
    /// </summary>
    private float fireTimeMiniGun;

    /// <summary>
    /// Local angles captured in SetGun before the turret first moves; HomeTurretPosition eases back
    /// to these.
    /// </summary>
    private Vector3 initialPositionTurretBaseZ;
    private Vector3 initialPositionTurretArmX;
    /// <summary>
    /// Used as a per-second lerp factor: at 60 fps, 15 * 0.0167 ≈ 0.25 of the remaining angle is
    /// covered each frame when aiming, half that when homing.
    /// </summary>
    private float lerpTurretSpeed;
    bool fireTruckInitialized;

    #endregion

    private Transform rayCastDamageDestination1;
    public Transform ShellOuterLeft;
    public Transform ShellOuterRight;
    private Transform collidersForCar;

    private int ShellOutForce = 300;
    /// <summary>
    /// Allowed arm pitch band in degrees for MoveTurret; targets below the band pin the arm at the
    /// minimum.
    /// </summary>
    private int turretUpDownMaxAngle = 60;
    private int turretUpDownMinAngle = -10;

	private bool shootingWasActive = false;
	private bool isShooting = false;
	/// <summary>
	/// Spin-up time of the barrels: it grows while fire is held, firing only starts once it reaches
	/// 0.05 s, and after release it decays back to zero to slow the barrels.
	/// </summary>
	private float timp = 0f;

    #region // sounds animations
    bool rotateUpStart = false;

    SpecialSounds engineSound = new SpecialSounds("Engine - Truck");
    SpecialSounds miniGunSound = new SpecialSounds("minigun - rotating");
    SpecialSounds miniGunUpRotate = new SpecialSounds("RotateUp");
    SpecialSounds miniGunDownRotate = new SpecialSounds("RotateDown");
    SpecialSounds bulletMinigunSound = new SpecialSounds("Minigun_Loop");

    

    #endregion

    private UpgradeCar upgradeCar;

    private GameObject firedBullet;
    private GameObject firedBullet1;
    /// <summary>
    /// Remaining seconds of continuous fire; it drains by Time.deltaTime while shooting and refills
    /// toward coolDownMax.
    /// </summary>
    private float coolDown = 0f;

    private bool engineSoundPlayInGame;

    public static bool fireWasPressed;
    /// <summary>
    /// Chooses the release branch in FireTruckController: false after the magazine ran empty, so
    /// the refill starts at once instead of after the 1.5 s wait.
    /// </summary>
    private bool readyToShoot = false;
    private float timeWithoutShooting = 0f;
    /// <summary>
    /// Marks that StopShootingCorutine is running, so it is started once per release and stopped by
    /// name when firing resumes.
    /// </summary>
    private bool startReloadWithoutShooting = false;

    public override IEnumerator InitializeCar()
    {
        // The base setup must finish before gameStatus and the car parts are read below.
        yield return StartCoroutine(base.InitializeCar());
        coolDown = 0f;
        fireWasPressed = false;

        engineSoundPlayInGame = false;

        gameStatus = GameManager.Instance.GetGameStatus();

        // Polls once per frame until the game status exists; nothing below runs before that.
        while (gameStatus == null)
        {
            Debug.LogError("gameStatus Not Found");
            gameStatus = GameManager.Instance.GetGameStatus();
            yield return null;
        };
        #region STATS

        // Stats scale linearly with upgrade level; with maxUpgradeForEngine 10 and currentEngine
        // 5, acceleration is 10 + 3 * 5 = 25.
        float acceleration = 10 + ((30f / gameStatus.maxUpgradeForEngine[gameStatus.savedProperties.currentCar]) * gameStatus.currentEngine);
        // With transmission 4 of 10 and engine 5 of 10, top speed is 20 + 0.9 * 4 + 0.45 * 5 =
        // 25.85.
        float topSpeed = 20 + ((9f / gameStatus.maxUpgradeForTransmission[gameStatus.savedProperties.currentCar]) * gameStatus.currentTransmission) + (4.5f / gameStatus.maxUpgradeForEngine[gameStatus.savedProperties.currentCar]) * gameStatus.currentEngine;
        print("ACCELERATION: " + acceleration);
        print("TOP SPEED: " + topSpeed);
        engine = new WheelCarProperties(acceleration, 40, topSpeed, 200);

        #endregion

        #region // cooldown and reload
        if (gameStatus.currentWeapon > 0)
        {
            readyToShoot = true;

            // With weapon level 4 of 10, coolDownMax is 1 + 0.25 * 4 = 2 seconds of fire, and
            // reloadTimeMax is 15 - 0.5 * 4 = 13 seconds to refill it from empty.
            coolDownMax = 1 + ((2.5f / gameStatus.maxUpgradeForWeapon[gameStatus.savedProperties.currentCar]) * gameStatus.currentWeapon);
            reloadTimeMax = 15 - ((5f / gameStatus.maxUpgradeForWeapon[gameStatus.savedProperties.currentCar]) * gameStatus.currentWeapon);
            print("COOLDOWN: " + coolDownMax);
            print("RELOAD: " + reloadTimeMax);
            coolDown = coolDownMax;

            mainBulletMiniGun = Resources.Load("Bullet/BulletPositionMiniGun") as GameObject;
            mainBulletMiniGun = Instantiate(mainBulletMiniGun) as GameObject;

            // The audio sources exist only after registering, so the loop flags are set after
            // these calls.
            GameManager.Instance.GetSoundManager().AddSpecialSound(LevelController.soundsHolder, miniGunSound);
            GameManager.Instance.GetSoundManager().AddSpecialSound(LevelController.soundsHolder, bulletMinigunSound);
            GameManager.Instance.GetSoundManager().AddSpecialSound(LevelController.soundsHolder, miniGunUpRotate);
            GameManager.Instance.GetSoundManager().AddSpecialSound(LevelController.soundsHolder, miniGunDownRotate);

            // play these sounds once
            bulletMinigunSound.audioSource.loop = false;
            miniGunUpRotate.audioSource.loop = false;
            miniGunDownRotate.audioSource.loop = false;

        }
        #endregion

        #region // flashes 
        muzzleFlashMiniGun1.SetActive(false);
        muzzleFlashMiniGun2.SetActive(false);
        #endregion

        #region // fire rate
        if (gameStatus.currentWeapon > 0)
        {
            fireRatePerMinuteMiniGun = 1000;
            // 60 / 1000 gives 0.06 s between shot pairs; at 60 fps a pair needs four frames, about
            // 15 pairs per second.
            fireTimeMiniGun = 60 / fireRatePerMinuteMiniGun;
        }
        #endregion
        // The engine sound is registered whether or not a weapon is fitted.
        GameManager.Instance.GetSoundManager().AddSpecialSound(LevelController.soundsHolder, engineSound);
        
        lerpTurretSpeed = 15.0f;
        SetGun();
        // Set last, so Move does not drive the engine sound before the source is registered and
        // engine is built.
        engineSoundPlayInGame = true;

    }


    private void SetGun()
    {

        if (gameStatus.currentWeapon > 0)
        {
            // The angles are stored before the aim reference is attached, so the home pose is the
            // turret's starting pose.
            initialPositionTurretBaseZ = turretBaseZ.transform.localEulerAngles;
            initialPositionTurretArmX = turretArmX.transform.localEulerAngles;

            mainBulletMiniGun.transform.parent = turretArmX.transform;
            // The reference sits at the arm's origin, turned 90 degrees about z, and stays
            // inactive; only its orientation is used.
            mainBulletMiniGun.transform.localPosition = Vector3.zero;
            mainBulletMiniGun.transform.localEulerAngles = new Vector3(0, 0, 90);
            mainBulletMiniGun.SetActive(false);
        }


        // Set even without a weapon, since Move checks this flag before any shooting or turret
        // logic.
        fireTruckInitialized = true;
    }

 

    private void ShootMiniGun()
    {
        // Time is added before the check, so a preset value of exactly one interval fires on this
        // call.
        fireTimeMiniGun += Time.deltaTime;
        if (fireTimeMiniGun > 60 / fireRatePerMinuteMiniGun)
        {

            if (gameStatus.savedProperties.soundOn)
            {
                bulletMinigunSound.audioSource.Play();
                // Restarting from zero makes each shot pair play the clip from its start.
                bulletMinigunSound.audioSource.time = 0;
                bulletMinigunSound.audioSource.volume = UnityEngine.Random.Range(0.5f, 0.5f);
            }

            InstantiateBulletMiniGunRight();
            InstantiateBulletMiniGunLeft();
            fireTimeMiniGun = 0;

            // If the pool has no shell for the right side, the method returns and the left shell
            // is skipped for this shot as well.
            GameObject shellRight = PoolingScript.current.GetShellObject();
            if (shellRight == null) return;
            shellRight.transform.position = ShellOuterRight.position;
            shellRight.transform.rotation = Random.rotation;
            shellRight.SetActive(true);
            if (shellRight.rigidbody)
            {
                // Shells are thrown along the ejector's forward axis with force 300 at a random
                // spin.
                shellRight.rigidbody.AddForce(ShellOuterRight.forward * ShellOutForce);
            }

            GameObject shellLeft = PoolingScript.current.GetShellObject();
            if (shellLeft == null) return;
            shellLeft.transform.position = ShellOuterLeft.position;
            shellLeft.transform.rotation = Random.rotation;
            shellLeft.SetActive(true);
            if (shellLeft.rigidbody)
            {
                shellLeft.rigidbody.AddForce(ShellOuterLeft.forward * ShellOutForce);
            }
        }
    }

    private void InstantiateBulletMiniGunRight()
    {
        firedBullet = PoolingScript.current.GetBulletObject();
        // An empty pool means no bullet and no flash for this barrel this shot.
        if (firedBullet == null) return;

        firedBullet.transform.position = muzzleFlashMiniGun1.transform.position;
        // Spread only lowers the angles: x by up to 1 degree and y by up to 2 degrees, both from
        // the aim reference's rotation.
        firedBullet.transform.eulerAngles = new Vector3(mainBulletMiniGun.transform.eulerAngles.x + UnityEngine.Random.Range(-1f, 0f), mainBulletMiniGun.transform.eulerAngles.y + UnityEngine.Random.Range(-2f, 0f), mainBulletMiniGun.transform.eulerAngles.z);
        // ShootBullet is called before the object is activated, then the flash is shown for 0.05 s
        // via an Invoke by method name.
        firedBullet.GetComponent<Bullet>().ShootBullet();
        firedBullet.SetActive(true);
        muzzleFlashMiniGun1.SetActive(true);
        Invoke("DisableFlashMiniGunRight", 0.05f);
    }

    private void InstantiateBulletMiniGunLeft()
    {
        firedBullet1 = PoolingScript.current.GetBulletObject();
        if (firedBullet1 == null) return;

        firedBullet1.transform.position = muzzleFlashMiniGun2.transform.position;
        firedBullet1.transform.eulerAngles = new Vector3(mainBulletMiniGun.transform.eulerAngles.x + UnityEngine.Random.Range(-1f, 0f), mainBulletMiniGun.transform.eulerAngles.y + UnityEngine.Random.Range(-2f, 0f), mainBulletMiniGun.transform.eulerAngles.z);
        firedBullet1.GetComponent<Bullet>().ShootBullet();
        firedBullet1.SetActive(true);
        muzzleFlashMiniGun2.SetActive(true);
        Invoke("DisableFlashMiniGunLeft", 0.05f);
    }

    private void DisableFlashMiniGunRight()
    {
        muzzleFlashMiniGun1.SetActive(false);
    }
    private void DisableFlashMiniGunLeft()
    {
        muzzleFlashMiniGun2.SetActive(false);
    }
    #region // sounds and animations controller

    private void EngineSoundController()
    {
        if (engineSound.audioSource != null)
        {
            float initialSoundVolume = GameManager.Instance.GetSoundManager().GetFxVolume();
            if (gameStatus.savedProperties.soundOn)
            {
                // Volume and pitch rise with the RPM fraction; at half of max RPM the volume is
                // the fx volume plus 0.05 and the pitch 0.8, and the pitch is capped at 1.0 from
                // full RPM upward.
                engineSound.audioSource.volume = initialSoundVolume + Mathf.Abs(0.1f / engine.engineMaxRPM * engine.RPM);

                if (0.6f + Mathf.Abs(0.4f / engine.engineMaxRPM * engine.RPM) <= 1.0f)
                    engineSound.audioSource.pitch = 0.6f + Mathf.Abs(0.4f / engine.engineMaxRPM * engine.RPM);
                else
                    engineSound.audioSource.pitch = 1.0f;
            }
        }
    }

    private void FireTruckController(UserInput inputReader)
    {


        if (inputReader.fire)
        {
            // coolDown above zero means shots remain; the first 0.05 s of holding fire only spins
            // the barrels up.
            if (coolDown > 0)
            {
				shootingWasActive = true;
                timp += Time.deltaTime;
                if (timp < 0.05f)
                {
                    // Barrel spin speed follows timp, so the barrels speed up over the spin-up
                    // frames.
                    turretGunLeft.transform.Rotate(Vector3.right * 50 * timp);
                    turretGunRight.transform.Rotate(-Vector3.right * 50 * timp);
                    if (!rotateUpStart)
                    {
                        rotateUpStart = true;
                        if (gameStatus.savedProperties.soundOn)
                        {
                            miniGunUpRotate.audioSource.Play(); // rotation up sound
                            miniGunUpRotate.audioSource.volume = 1.0f;
                        }
                    }
                }
                else
                {
                    // Real firing resets the idle timer and cancels any pending delayed refill.
                    timeWithoutShooting = 0f;
                    if (startReloadWithoutShooting)
                    {
                        // StopCoroutine with a name only stops coroutines started with that name,
                        // which is why the refill is started by string below.
                        StopCoroutine("StopShootingCorutine");
                    }
                    readyToShoot = true;
                    startReloadWithoutShooting = false;
                    coolDown -= Time.deltaTime;
                    
                    // Once the spin-up has passed, coolDown drains one second per second of fire;
                    // with coolDownMax 2 the guns fire for 2 seconds.
                    GenericCar.TriggerCooldownChangedShootEvent(coolDown);

                    ShootMiniGun();
                    if (gameStatus.savedProperties.soundOn)
                    {
                        miniGunSound.audioSource.volume = GameManager.Instance.GetSoundManager().GetFxVolume();
                    }
                    miniGunUpRotate.audioSource.volume = 0f;

                    turretGunLeft.transform.Rotate(Vector3.right * 50);
                    turretGunRight.transform.Rotate(-Vector3.right * 50);
                }
            }
            else
            {
                // Holding fire on an empty magazine spins down and marks the gun for the immediate
                // refill on release.
                StopGunRotationAndSound();
                readyToShoot = false;
            }
        }
        else
        {
            // inputReader.fire is always false in this branch, so only readyToShoot, coolDown and
            // the coroutine flag decide among the three cases.
            if (!inputReader.fire && (!readyToShoot || coolDown <= 0))
            {
                // After running empty, the refill starts the same frame fire is released.
                StopShooting();
                StopGunRotationAndSound();
            }
            else
                if (!inputReader.fire && !startReloadWithoutShooting && coolDown > 0)
                {
                    startReloadWithoutShooting = true;
                    // After a partial burst, the refill waits 1.5 s in the coroutine.
                    StartCoroutine("StopShootingCorutine");
                }
                else
                    if (!inputReader.fire && coolDown > 0)
                    {
                        StopGunRotationAndSound();
                    }
        }
    }

    private void StopGunRotationAndSound()
    {
        // The sound part runs once per burst, because the flag is cleared here and set again only
        // while firing.
        if (shootingWasActive)
        {
            miniGunUpRotate.audioSource.volume = 0f;
            miniGunSound.audioSource.volume = 0f;
            shootingWasActive = false;
            // Capping timp limits the spin-down sound to at most 1 second.
            if (timp > 1.0f)
            {
                timp = 1.0f;
            }
            rotateUpStart = false;
            if (gameStatus.savedProperties.soundOn)
            {
                // Starting the clip at length minus timp leaves exactly timp seconds of it, so a
                // longer spin-up gives a longer spin-down sound.
                miniGunDownRotate.audioSource.time = miniGunDownRotate.audioSource.clip.length - timp;
                miniGunDownRotate.audioSource.Play(); // rotation down sound
                miniGunDownRotate.audioSource.volume = UnityEngine.Random.Range(0.5f, 0.5f);
            }
        }
        if (gameStatus.currentWeapon > 0)
        {
            // Runs every call, so the barrels slow by the frame time until timp hits zero and they
            // stop.
            timp -= Time.deltaTime;
            if (timp < 0.0f)
            {
                timp = 0.0f;
            }
            turretGunLeft.transform.Rotate(Vector3.right * 50 * timp);
            turretGunRight.transform.Rotate(-Vector3.right * 50 * timp);
        }

    }

    IEnumerator StopShootingCorutine()
    {
        // The next press fires at once rather than waiting one full interval.
        fireTimeMiniGun = 60 / fireRatePerMinuteMiniGun;

        while (timeWithoutShooting <= 1.5f)
        {
            timeWithoutShooting += Time.deltaTime;
            yield return null;
        };
        if (timeWithoutShooting >= 1.5f)
        {
            // Refills at coolDownMax / reloadTimeMax per second; with 2 and 13, an empty magazine
            // is full after 13 s and overshoot is clamped below.
            while (coolDown <= coolDownMax)
            {
                coolDown += (coolDownMax / reloadTimeMax) * Time.deltaTime;
                GenericCar.TriggerCooldownChangedReloadEvent(coolDown);
                yield return null;
            };

            if (coolDown > coolDownMax)
            {
                coolDown = coolDownMax;
            }
        }
    }

    private void StopShooting()
    {
        // Called every frame after an empty magazine, adding the same refill step as the
        // coroutine; readyToShoot is restored only once the magazine is full.
        coolDown += (coolDownMax / reloadTimeMax) * Time.deltaTime;

        if (coolDown > coolDownMax)
        {
            coolDown = coolDownMax;
            readyToShoot = true;
        }

        GenericCar.TriggerCooldownChangedReloadEvent(coolDown);
        fireTimeMiniGun = 60 / fireRatePerMinuteMiniGun;

    }
    #endregion
    #region // shooting turret movements and fire controller
    private void MoveTurret()
    {
        // objectFound and objectForHit are base fields; the turret aims only when both show a
        // target.
        if (objectFound && objectForHit != null)
        {
            // World heading from the turret base to the target in degrees; a target straight along
            // +x gives 0.
            float rotation = Mathf.Atan2(turretBaseZ.transform.position.z - objectForHit.position.z, objectForHit.position.x - turretBaseZ.transform.position.x) * 180 / Mathf.PI;
            float lookAt = Mathf.Atan2(objectForHit.position.z - turretArmX.transform.position.z, turretArmX.transform.position.y - objectForHit.position.y) * 180 / Mathf.PI;
            
            float newAngleY = turretArmX.transform.localEulerAngles.y;
            float newAngleZ = turretBaseZ.transform.localEulerAngles.z;

            // Elevation is corrected by the car's own pitch and offset by 87 degrees, then wrapped
            // once into the range of plus or minus 360.
            float newAngleUpDown = lookAt + transform.localEulerAngles.x - 87;
            if (newAngleUpDown < -360) newAngleUpDown += 360;
            if (newAngleUpDown > 360) newAngleUpDown -= 360;
            if (newAngleUpDown < turretUpDownMinAngle)
            {
                newAngleY = Mathf.LerpAngle(newAngleY, turretUpDownMinAngle, Time.deltaTime * lerpTurretSpeed);
            }
            // Targets above the -10 to 60 degree range send the arm back toward home. The base
            // still yaws toward the target afterward, relative to the car's heading.
            else if (newAngleUpDown >= turretUpDownMinAngle && newAngleUpDown <= turretUpDownMaxAngle)
            {
                newAngleY = Mathf.LerpAngle(newAngleY, newAngleUpDown, Time.deltaTime * lerpTurretSpeed);
            }
            else
            {
                HomeTurretPosition();
                newAngleY = turretArmX.transform.localEulerAngles.y;
            }
            // Subtracting the car's yaw turns the world heading into a base-local angle; the base
            // keeps yawing even when the arm is sent home.
            newAngleZ = Mathf.LerpAngle(newAngleZ, -90 + rotation - transform.eulerAngles.y, Time.deltaTime * lerpTurretSpeed);

            turretBaseZ.transform.localEulerAngles = new Vector3(turretBaseZ.transform.localEulerAngles.x, turretBaseZ.transform.localEulerAngles.y, newAngleZ);
            // Only the arm's y angle changes; its x and z stay at the starting pose.
            turretArmX.transform.localEulerAngles = new Vector3(initialPositionTurretArmX.x, newAngleY, initialPositionTurretArmX.z);
        }
    }
    #endregion

    public override void Move(UserInput _inputReader)
    {
        // The base driving step runs first, then the engine sound, shooting and aiming in that
        // order.
        base.Move(_inputReader);

        if (engineSoundPlayInGame)
            EngineSoundController();

        if (fireTruckInitialized && !LevelController.stopCar)
        {
            FireTruckController(_inputReader);
            if (gameStatus.currentWeapon > 0 && !onAirTargetDetect)
            {
                FindTarget();
                MoveTurret();
            }
        }

        // Turrets with a weapon ease home when no target is found or when onAirTargetDetect is
        // set, even while LevelController.stopCar halts the shooting logic.
        if ((!objectFound && fireTruckInitialized && gameStatus.currentWeapon > 0) || (fireTruckInitialized && gameStatus.currentWeapon > 0 && onAirTargetDetect))
        {
            HomeTurretPosition();
        }

    }

    public void HomeTurretPosition()
    {
        float newAngleY = turretArmX.transform.localEulerAngles.y;
        float newAngleZ = turretBaseZ.transform.localEulerAngles.z;

        // Homing uses half the aiming speed, about 0.125 of the remaining angle per frame at 60
        // fps.
        newAngleY = Mathf.LerpAngle(newAngleY, initialPositionTurretArmX.y, Time.deltaTime * lerpTurretSpeed / 2);
        newAngleZ = Mathf.LerpAngle(newAngleZ, initialPositionTurretBaseZ.z, Time.deltaTime * lerpTurretSpeed / 2);

        turretArmX.transform.localEulerAngles = new Vector3(initialPositionTurretArmX.x, newAngleY, initialPositionTurretArmX.z);
        turretBaseZ.transform.localEulerAngles = new Vector3(turretBaseZ.transform.localEulerAngles.x, turretBaseZ.transform.localEulerAngles.y, newAngleZ);
    }
}
