/*
 * Drives a wheeled vehicle with a twin-barrel turret gun. After the base car set-up, it derives
 * engine and weapon figures from the saved upgrade levels. Each Move call then updates engine
 * sound, firing, reload, gear spin and turret aim. Firing takes bullets and shell casings from a
 * shared pool at a fixed rate while a coolDown budget drains, and releasing fire refills that
 * budget. The turret yaws toward the target found by the base class and pitches within a narrow
 * band, easing back to the angles recorded in SetGun when no target is held. Move does little
 * beyond base movement until InitializeCar sets fireTruckInitialized and engineSoundPlayInGame
 * near its end.
 */
using UnityEngine;
using System.Collections;

public class MainCar3 : WheelCar
{
    private GameObject mainBulletMiniGun;    
    public GameObject muzzleFlashMiniGunRight;
    public  GameObject muzzleFlashMiniGunLeft;
    public  GameObject turretBaseZ;
    public  GameObject turretArmX;

    private GameObject firedBullet;
    private GameObject firedBullet1;

    private float fireRatePerMinuteFront;
    private float fireRatePerMinuteMiniGun;
    private float fireRatePerMinuteRocket;

    private float fireTimeFront;
    /// <summary>
    /// Seconds accumulated since the last volley; setting it to the full interval makes the next
    /// ShootMiniGun call fire at once.
    /// </summary>
    private float fireTimeMiniGun;
    private Vector3 initialPositionTurretBaseZ;
    private Vector3 initialPositionTurretArmX;
    private float lerpTurretSpeed;
    private bool fireTruckInitialized = false;
    private Transform rayCastDamageDestination1;
    private int shellOutForce = 300;

    private  GameObject shell;
    private bool isShooting;

    public Transform shellOuterRight;
    public Transform shellOuterLeft;
    private  Transform collidersForCar;
    private UpgradeCar upgradeCar;
    /// <summary>
    /// Remaining seconds of continuous fire: it drains by deltaTime while firing and refills toward
    /// coolDownMax at coolDownMax / reloadTimeMax per second.
    /// </summary>
    private float coolDown;    
    private bool engineSoundPlayInGame;
    public static bool fireWasPressed;
    /// <summary>
    /// Becomes false when coolDown runs out while fire is held, which switches releasing fire to
    /// the per-frame StopShooting refill until the budget is full again.
    /// </summary>
    private bool readyToShoot;
    private float timeWithoutShooting;
    /// <summary>
    /// Set when the delayed-refill coroutine has been started, so each release starts it only once;
    /// resuming fire clears it.
    /// </summary>
    private bool startReloadWithoutShooting;

    /// <summary>
    /// The names are reversed by value: the pitch the arm may follow lies between -15 and 15, as
    /// MoveTurret checks.
    /// </summary>
    private int turretUpDownMaxAngle = -15;
    private int turretUpDownMinAngle = 15;

    private SpecialSounds engineSound = new SpecialSounds("Engine - Truck", null);
    private SpecialSounds miniGunSound = new SpecialSounds("minigun - rotating", null);
    private SpecialSounds miniGunUpRotate = new SpecialSounds("RotateUp", null);
    private SpecialSounds miniGunDownRotate = new SpecialSounds("RotateDown", null);
    private SpecialSounds bulletMinigunSound = new SpecialSounds("Minigun_Loop", null);    

    public Transform forwardAngrenaj;
    public Transform backAngrenaj;
    private int speedRotation = 10;

    public override IEnumerator InitializeCar ()
    {
        // The base set-up runs first; the engine properties assigned below then replace whatever
        // it set.
        yield return StartCoroutine(base.InitializeCar());

        coolDown = 0;
        fireWasPressed = false;
        engineSoundPlayInGame = false;        
        gameStatus = GameManager.Instance.GetGameStatus();
        // Polls once per frame, logging an error each time, until GameManager returns a status.
        while (gameStatus == null)
        {
            Debug.LogError("gameStatus Not Found");
            gameStatus = GameManager.Instance.GetGameStatus();
            yield return null;
        }

        float acceleration;
        float topSpeed;

        // Example: maxUpgradeForEngine 10 and currentEngine 5 give 10 + 3 * 5 = 25.
        acceleration = 10f + 30f / (gameStatus.maxUpgradeForEngine[gameStatus.savedProperties.currentCar]) * (gameStatus.currentEngine);
        // At zero upgrades topSpeed is 20; at full transmission and engine it reaches 20 + 9 + 4.5
        // = 33.5.
        topSpeed = 20f + 9f/ (gameStatus.maxUpgradeForTransmission[gameStatus.savedProperties.currentCar]) * (gameStatus.currentTransmission) + 
             4.5f/ (gameStatus.maxUpgradeForEngine[gameStatus.savedProperties.currentCar])*(gameStatus.currentEngine); 

        engine = new WheelCarProperties(acceleration, 40f, topSpeed, 200f);

        if (gameStatus.currentWeapon > 0)
        {
            readyToShoot = true;

            // Example with a weapon maximum of 5: level 1 gives 1.5 s of fire and a 14 s reload;
            // level 5 gives 3.5 s and 10 s.
            coolDownMax = 1f + 2.5f / (gameStatus.maxUpgradeForWeapon[gameStatus.savedProperties.currentCar]) * (gameStatus.currentWeapon);
            reloadTimeMax = 15f - 5f / (gameStatus.maxUpgradeForWeapon[gameStatus.savedProperties.currentCar]) * (gameStatus.currentWeapon);
            coolDown = coolDownMax;

            // The loaded prefab is replaced by its instance, whose transform later serves as the
            // aim reference for every bullet.
            mainBulletMiniGun = Resources.Load("Bullet/BulletPositionMiniGun") as GameObject;
            mainBulletMiniGun = Instantiate(mainBulletMiniGun) as GameObject;
            GameManager.Instance.GetSoundManager().AddSpecialSound(LevelController.soundsHolder, miniGunSound);
            GameManager.Instance.GetSoundManager().AddSpecialSound(LevelController.soundsHolder, bulletMinigunSound);
            GameManager.Instance.GetSoundManager().AddSpecialSound(LevelController.soundsHolder, miniGunUpRotate);
            GameManager.Instance.GetSoundManager().AddSpecialSound(LevelController.soundsHolder, miniGunDownRotate);

            // Volley and rotate sounds play once per Play call instead of looping.
            bulletMinigunSound.audioSource.loop = false;
            miniGunUpRotate.audioSource.loop = false;
            miniGunDownRotate.audioSource.loop = false;
        }
        
        // Both flashes start hidden whether or not a weapon is fitted.
        muzzleFlashMiniGunRight.SetActive(false);
        muzzleFlashMiniGunLeft.SetActive(false);


        if (gameStatus.currentWeapon > 0)
        {
            fireRatePerMinuteMiniGun = 1000;
            // 60 / 1000 = 0.06 s between volleys; starting the timer at the interval lets the
            // first volley fire immediately.
            fireTimeMiniGun = 60 / fireRatePerMinuteMiniGun;
        }

        GameManager.Instance.GetSoundManager().AddSpecialSound(LevelController.soundsHolder, engineSound);

        // smooth lerp
        lerpTurretSpeed = 15f;
        // SetGun runs before engine sound is enabled, and its last step sets fireTruckInitialized.
        SetGun();
        engineSoundPlayInGame = true;
    }

    void SetGun()
    {
        if (gameStatus.currentWeapon > 0)
        {
            // These local angles become the home pose that HomeTurretPosition eases back to.
            initialPositionTurretBaseZ = turretBaseZ.transform.localEulerAngles;
            initialPositionTurretArmX = turretArmX.transform.localEulerAngles;

            // Parented under the arm, the anchor's world angles follow both arm pitch and base
            // yaw; the 90-degree x turn sets its facing relative to the arm.
            mainBulletMiniGun.transform.parent = turretArmX.transform;
            mainBulletMiniGun.transform.localPosition = Vector3.zero;
            mainBulletMiniGun.transform.localEulerAngles = new Vector3(90, 0, 0);
            // Kept inactive; only its transform is read.
            mainBulletMiniGun.SetActive(false);
        }
        fireTruckInitialized = true;
    }

    void ShootMiniGun()
    {
        fireTimeMiniGun += Time.deltaTime;
        // At most one volley per call, even when a long frame spans several intervals.
        if (fireTimeMiniGun > 60f / fireRatePerMinuteMiniGun)
        {
            if (gameStatus.savedProperties.soundOn)
            {
                bulletMinigunSound.audioSource.Play();
                bulletMinigunSound.audioSource.volume = Random.Range(0.5f, 0.5f);
            }
            InstantiateBulletMiniGunRight();
            InstantiateBulletMiniGunLeft();

            // Reset to zero rather than reduced by the interval, so time past the interval is
            // dropped.
            fireTimeMiniGun = 0;
           
            GameObject shellRight = PoolingScript.current.GetShellObject();
            // An empty pool returns here and also skips the left casing.
            if (shellRight == null)
                return;
            shellRight.transform.position = shellOuterRight.position;
            shellRight.transform.rotation = Random.rotation;
            shellRight.SetActive(true);

            // The casing gets a push of shellOutForce (300) along the ejector's forward axis, in
            // the default force mode.
            if (shellRight.rigidbody)
            {
                shellRight.rigidbody.AddForce(shellOuterRight.forward * shellOutForce);
            }           

            GameObject shellLeft = PoolingScript.current.GetShellObject();
            if (shellLeft == null)
                return;
            shellLeft.transform.position = shellOuterLeft.position;
            shellLeft.transform.rotation = Random.rotation;
            shellLeft.SetActive(true);

            if (shellLeft.rigidbody)
            {
                shellLeft.rigidbody.AddForce(shellOuterLeft.forward * shellOutForce);
            }
        }
    }

    void InstantiateBulletMiniGunRight()
    {
        firedBullet = PoolingScript.current.GetBulletObject();
        if (firedBullet == null)
            return;
        firedBullet.transform.position = muzzleFlashMiniGunRight.transform.position;

        // Yaw and roll are copied from the anchor; pitch gets a random offset between -1 and 0
        // degrees.
        firedBullet.transform.eulerAngles = new Vector3(mainBulletMiniGun.transform.eulerAngles.x + Random.Range(-1f, 0f), mainBulletMiniGun.transform.eulerAngles.y, mainBulletMiniGun.transform.eulerAngles.z);
        // ShootBullet is called before the pooled object is activated.
        firedBullet.GetComponent<Bullet>().ShootBullet();        

        firedBullet.SetActive(true); 

        muzzleFlashMiniGunRight.SetActive(true);
        // The 0.05 s flash is shorter than the 0.06 s volley interval, so it goes out between
        // volleys.
        Invoke("DisableFlashMiniGunRight", 0.05f);
    }

    void DisableFlashMiniGunRight()
    {
        muzzleFlashMiniGunRight.SetActive(false);
    }

    /// <summary>
    /// Mirrors the right barrel, using its own bullet field and flash.
    /// </summary>
    void InstantiateBulletMiniGunLeft()
    {
        firedBullet1 = PoolingScript.current.GetBulletObject();
        if (firedBullet1 == null)
            return;
        firedBullet1.transform.position = muzzleFlashMiniGunLeft.transform.position;

        firedBullet1.transform.eulerAngles = new Vector3(mainBulletMiniGun.transform.eulerAngles.x + Random.Range(-1f, 0f), mainBulletMiniGun.transform.eulerAngles.y, mainBulletMiniGun.transform.eulerAngles.z);
        firedBullet1.GetComponent<Bullet>().ShootBullet();

        firedBullet1.SetActive(true);

        muzzleFlashMiniGunLeft.SetActive(true);
        Invoke("DisableFlashMiniGunLeft", 0.05f);
    }

    void DisableFlashMiniGunLeft()
    {
        muzzleFlashMiniGunLeft.SetActive(false);
    }

    void EngineSoundController()
    {
        // Does nothing while the engine sound has no audio source.
        if (engineSound.audioSource != null)
        {
			float fxVolume = GameManager.Instance.GetSoundManager().GetFxVolume();
			
			if(gameStatus.savedProperties.soundOn)
			{
				// Example: at half of engineMaxRPM, volume is fxVolume + 0.05 and pitch is 0.6 +
				// 0.2 = 0.8; the pitch is capped at 1.
				engineSound.audioSource.volume = fxVolume + Mathf.Abs(0.1f/engine.engineMaxRPM * engine.RPM);
				if ( 0.6f + Mathf.Abs(0.4f/engine.engineMaxRPM * engine.RPM) <= 1)
					engineSound.audioSource.pitch = 0.6f + Mathf.Abs(0.4f/engine.engineMaxRPM * engine.RPM);
				else
					engineSound.audioSource.pitch = 1.0f;
			}
        }
    }

    void FireTruckController(UserInput inputReader)
    {                   
        // Holding fire shoots while coolDown lasts. Releasing after emptying it refills every
        // frame; releasing with budget left starts the delayed refill.
        if (inputReader.fire)
        {
            if (coolDown > 0)
            {
                timeWithoutShooting = 0;
                if (startReloadWithoutShooting)
                {
                    // The string-based stop matches the string-based start below, cancelling a
                    // pending delayed refill.
                    StopCoroutine("StopShootingCorutine");
                }
                readyToShoot = true;
                startReloadWithoutShooting = false;
                coolDown -= Time.deltaTime;
                TriggerCooldownChangedShootEvent(coolDown);
                
                ShootMiniGun();
            }
            else
            {
                // With the budget spent and fire still held, there is neither firing nor refilling
                // until release.
                readyToShoot = false;
            }
        }
        else if (!inputReader.fire && !readyToShoot)
        {
            StopShooting();
        }
        else if (!inputReader.fire && !startReloadWithoutShooting && coolDown > 0)
        {
            startReloadWithoutShooting = true;
            StartCoroutine("StopShootingCorutine");
        }
    }

    void StopShooting()
    {
        // Example: coolDownMax 3.5 and reloadTimeMax 10 refill 0.35 per second, so an empty budget
        // is full after 10 s.
        coolDown += (coolDownMax / reloadTimeMax) * Time.deltaTime;
        if (coolDown > coolDownMax)
        {
            coolDown = coolDownMax;
            // Firing is unlocked again only once the budget is full.
            readyToShoot = true;
        }
        TriggerCooldownChangedReloadEvent(coolDown);
        // Primes the volley timer so the next press fires at once.
        fireTimeMiniGun = 60f / fireRatePerMinuteMiniGun;
    }

    IEnumerator StopShootingCorutine()
    {
        fireTimeMiniGun = 60f / fireRatePerMinuteMiniGun;
        if (readyToShoot)
        {
            // Waits 1.5 s of no firing; FireTruckController zeroes this counter and stops the
            // coroutine if firing resumes.
            while (timeWithoutShooting <= 1.5f)
            {
                timeWithoutShooting += Time.deltaTime;
                yield return null;
            }
            if (timeWithoutShooting >= 1.5f)
            {
                // Refills one step per frame until coolDown passes the maximum; the overshoot is
                // clamped just below.
                while (coolDown <= coolDownMax)
                {
                    coolDown += (coolDownMax / reloadTimeMax) * Time.deltaTime;
                    TriggerCooldownChangedReloadEvent(coolDown);
                    yield return null;
                }
                if (coolDown > coolDownMax)
                {
                    coolDown = coolDownMax;
                }
            }
        }
    }

    void MoveTurret()
    {
        // objectFound and objectForHit come from FindTarget in the base class.
        if (objectFound && objectForHit != null)
        {
            // Yaw relative to the car: the base turns with the car, so its heading is taken off.
            float targetAngleY = Mathf.Atan2(objectForHit.position.x - turretBaseZ.transform.position.x, objectForHit.position.z - turretBaseZ.transform.position.z) * 180 / Mathf.PI - transform.eulerAngles.y;
            // The result is followed within the range between turretUpDownMaxAngle and
            // turretUpDownMinAngle; past turretUpDownMinAngle it is held there, and past
            // turretUpDownMaxAngle the turret homes instead.
            float targetAngleX = Mathf.Atan2(objectForHit.position.z - turretArmX.transform.position.z, objectForHit.position.y - turretArmX.transform.position.y) * 180 / Mathf.PI;                                                              

            // Unity reports these local angles in the 0 to 360 range; LerpAngle handles the wrap
            // when blending.
            float currentAngleTurretArmX = turretArmX.transform.localEulerAngles.x;
            float currentAngleTurretBaseZ = turretBaseZ.transform.localEulerAngles.y;

            // Car pitch is added and 35 degrees taken off. Example: a raw angle of 50 on a level
            // car gives 15, the edge of the follow band.
            float tempTargetAngle = targetAngleX + transform.localEulerAngles.x - 35f;
            // A single wrap keeps the value within about one turn either side of zero.
            if (tempTargetAngle < -360) 
            {
                tempTargetAngle += 360;
            }
            if (tempTargetAngle > 360) 
            {
                tempTargetAngle -= 360;   
            }
            
            // Example: 100 falls here, so the arm eases toward 15 and holds there.
            if (tempTargetAngle > turretUpDownMinAngle && tempTargetAngle < 180) 
            {
                currentAngleTurretArmX = Mathf.LerpAngle(currentAngleTurretArmX, turretUpDownMinAngle, Time.deltaTime * lerpTurretSpeed);
            }
            else if (tempTargetAngle >= turretUpDownMaxAngle && tempTargetAngle <= turretUpDownMinAngle || tempTargetAngle >= 360 + turretUpDownMaxAngle) 
            {
                // Example: both 10 and 350 are followed directly, since 350 is at least 345.
                currentAngleTurretArmX = Mathf.LerpAngle(currentAngleTurretArmX, tempTargetAngle, Time.deltaTime * lerpTurretSpeed);
            }
            else 
            {
                HomeTurretPosition();
                currentAngleTurretArmX = turretArmX.transform.localEulerAngles.x;
            }


            // A factor of deltaTime * 15 closes about a quarter of the gap per frame at 60 fps.
            currentAngleTurretBaseZ = Mathf.LerpAngle(currentAngleTurretBaseZ, targetAngleY, Time.deltaTime * lerpTurretSpeed);        
         
            turretBaseZ.transform.localEulerAngles = new Vector3(turretBaseZ.transform.localEulerAngles.x, currentAngleTurretBaseZ, turretBaseZ.transform.localEulerAngles.z);
            // The arm's y and z stay fixed at their recorded home values, so it only pitches.
            turretArmX.transform.localEulerAngles = new Vector3(currentAngleTurretArmX, initialPositionTurretArmX.y, initialPositionTurretArmX.z);
        }
    }
    void RotateAngrenaj()
    {
        // Both gears turn 10 degrees about their local x axis on each call, regardless of
        // deltaTime.
        forwardAngrenaj.Rotate(Vector3.right, speedRotation);      
        backAngrenaj.Rotate(Vector3.right, speedRotation);  
    }
    public override void Move(UserInput _inputReader)
    {
        base.Move(_inputReader);
       
        if (engineSoundPlayInGame)
        {
            EngineSoundController();
        }
        // While LevelController.stopCar is set, firing, gear spin and target tracking all pause.
        if (fireTruckInitialized && !LevelController.stopCar)
        {         
           FireTruckController(_inputReader);      
           RotateAngrenaj();          
            // When an air target is detected, ground targeting is skipped and the turret homes
            // below instead.
            if (gameStatus.currentWeapon > 0 && !onAirTargetDetect)
            {
                FindTarget();
                MoveTurret();                
            }         
        }
        // Homes when no target is found or an air target is detected; this check does not look at
        // stopCar.
        if (!objectFound && fireTruckInitialized && gameStatus.currentWeapon > 0 ||
            fireTruckInitialized && gameStatus.currentWeapon > 0 && onAirTargetDetect)
        {
            HomeTurretPosition();
        }   
      
       
    }

    public void HomeTurretPosition()
    {
        float tempCurrentAngleTurretArmX = turretArmX.transform.localEulerAngles.x;
        float tempCurrentAngleTurretBaseZ = turretBaseZ.transform.localEulerAngles.y;

        // Homing uses half the tracking speed, about 12.5% of the gap per frame at 60 fps.
        tempCurrentAngleTurretArmX = Mathf.LerpAngle(tempCurrentAngleTurretArmX, initialPositionTurretArmX.x, Time.deltaTime * lerpTurretSpeed/2f);
        tempCurrentAngleTurretBaseZ = Mathf.LerpAngle(tempCurrentAngleTurretBaseZ, initialPositionTurretBaseZ.y, Time.deltaTime * lerpTurretSpeed/2f);

        turretArmX.transform.localEulerAngles = new Vector3(tempCurrentAngleTurretArmX, initialPositionTurretArmX.y, initialPositionTurretArmX.z);
        turretBaseZ.transform.localEulerAngles = new Vector3(turretBaseZ.transform.localEulerAngles.x, tempCurrentAngleTurretBaseZ, turretBaseZ.transform.localEulerAngles.z);
    }
}
