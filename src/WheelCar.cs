/*
 * Drives a Unity car with four or six wheels: once per call to Move it reads input, sets motor and
 * brake torque on each wheel collider, places the visual wheels by raycast, steers by sliding the
 * car sideways within x of -9 to 9, and runs the nitro boost timers. InitializeCar is a coroutine
 * that must finish and set carInitialized before Move does more than cap vertical speed and start
 * the blocked-car watch. It pairs visual wheels, colliders and skidmarks by name substrings. Move
 * resets the airborne counters and WheelActions fills them again, and the collision handlers read
 * them to decide how hard a zombie slows the car. Ordinary combos pass through OnCollisionEnter,
 * StartComboCorutine and ShowComboNotification, while special combos run from OnTriggerEnter to
 * OnTriggerExit. Many statics are shared with other classes and are reset at the start of
 * InitializeCar.
 */
using UnityEngine;
using System.Collections;
using System;


public abstract class WheelCar : GenericCar
{
    /// <summary>
    /// Wheel slots filled by InitializeCar when a child name contains FL, FR, RL or RR;
    /// WheelActions gives the front pair steering yaw and the rear pair motor torque.
    /// </summary>
    protected Wheel wheelFL;  //Vinstri framhjól
    protected Wheel wheelFR;  //Hægri framhjól
    protected Wheel wheelRL;  //Vinstri afturhjól
    protected Wheel wheelRR;  //Hægri afturhjól
    /// <summary>
    /// Middle wheels are created, animated, driven and averaged into the RPM only when sixWheels is
    /// true; otherwise they stay null and every use of them sits behind a sixWheels check.
    /// </summary>
    protected Wheel wheelML;
    protected Wheel wheelMR;
    /// <summary>
    /// Holds one skidmark object per wheel; StopSkidmarks moves it between the car and the car's
    /// parent so marks can stay behind in the world.
    /// </summary>
    Transform skidmarksParent;

    bool auto = false;
    float newZrotation;
    float newZrotationBody;
    float newYrotation;
    float newXrotation;
    float newXposition;

    /// <summary>
    /// Number of wheels whose ground ray missed during the latest Move; Move sets it to zero before
    /// the wheel pass, and OnCollisionEnter reads it, where fewer than 3 counts as mostly grounded.
    /// </summary>
    int wheelsOnAir = 0;
    int wheelsOnAirFront = 0;

    /// <summary>
    /// Set only at the end of InitializeCar; until then Move skips driving, steering and boost.
    /// </summary>
    bool carInitialized = false; // hefur carið komið af stað?
    public static bool flip = false;

    Transform wheelsTransform;
    internal Transform pctRef;
    

    /// <summary>
    /// Set true by ChangeSuspensionAnimation after every suspension clip is found; Move starts that
    /// coroutine on each call while this is still false, and WheelActions only scrubs the clips
    /// once it is true.
    /// </summary>
    bool suspensionsReady = false;
    public static bool playAnimationSuspension = false;

    GameObject dustParticleSystemObj;
    GameObject screwRight;
    GameObject screwLeft;

    internal bool onAirTargetDetect;
    float tempTimeOnAir;

    /// <summary>
    /// When true, Move starts CheckIfCarIsBlocked whenever no such check is already running.
    /// </summary>
    public static bool gameStart = false;
    public static bool takeDamage = false;

    public static bool drawRocketLock = false;
    public static bool drawableRocket = false;
    /// <summary>
    /// Lateral steering amount kept in -1..1; it multiplies the sideways shift applied to the car's
    /// x position in Move.
    /// </summary>
    float steer = 0f;
    /// <summary>
    /// Same range as steer; gives the car's yaw quaternion component and the body's yaw offset.
    /// </summary>
    public static float steerRotation = 0f;
    /// <summary>
    /// Ramps ten times faster than steer and is multiplied by steerAngle, so -1 turns the front
    /// wheels -30 degrees about their up axis.
    /// </summary>
    float steerRotationWheel = 0f;
    float steerAngle = 30f;

    float newXangle;
    float newZangle;

    public static float forcePerWheel = 0f;
    
    /// <summary>
    /// Boost effect objects: enabled while boost burns, disabled when it runs out, and disabled at
    /// start whenever the boost upgrade is at least 1.
    /// </summary>
    public GameObject[] partycleSystemBoost;

    /// <summary>
    /// Set on the component; turns on the ML and MR wheels and makes them drive wheels.
    /// </summary>
    public bool sixWheels =false;

    Animation steerLeftAnim;
    Animation steerRightAnim;
    /// <summary>
    /// Sideways speed in units per second at full steer and top speed; it starts at 0, so there is
    /// no lateral drift until the first steer above speed 1 sets it to 25, and nothing resets it.
    /// </summary>
    float speedSteer = 0;
    /// <summary>
    /// Remember which direction was held on the last call; the first frame in a new direction pulls
    /// all steering values to zero before they start to build up.
    /// </summary>
    bool steerLeftBool = false;
    bool steerRightBool = false;

    /// <summary>
    /// Visual body turned about its local y by steering; tempBodyPosY keeps its rest yaw so the
    /// offset is added to it, not to the last frame.
    /// </summary>
    public Transform bodyCar;
    Camera mainCamera;

    /// <summary>
    /// First child of the main camera; its emission and particle cap follow timeForParticle (0..1)
    /// scaled to 0..100, so the effect fades in and out over one second.
    /// </summary>
    ParticleSystem cameraParticle;
    float timeForParticle;


    /// <summary>
    /// Indexed by CurrentGear in ShiftGears and WheelActions, so it must hold at least one entry.
    /// </summary>
    public float[] GearRatio; // Listi með gírveldistuðlum
    int CurrentGear = 0;     // Núverandi gír
    private float accelerateValue = 0; // Inngjöf

    /// <summary>
    /// ShiftGears compares EngineRPM times the current gear ratio against these two bounds.
    /// </summary>
    float MaxEngineRPM = 1000f;     // Hámarks snúningshraði vélarinnar, mælt í rpm?
    float MinEngineRPM = 600f;      // Lágmarks snúningshraði vélarinnar, mælt í rpm?
    int AppropriateGear;           // Viðeigandi gír
    bool nitroWasPressed = false;
    /// <summary>
    /// readyToBoost turns true once timeToBoostTime passes boostTimeMax's reload time;
    /// timeToBoostTime counts seconds since the last boost ran out.
    /// </summary>
    bool readyToBoost = false;
    float timeToBoostTime = 0;

    bool hugeObstacleHit = false;
    /// <summary>
    /// Steering rate per second, from 1 to 2 depending on the wheel upgrade level.
    /// </summary>
    float wheelUpgrade;

    internal GameObject bulletAndShellHolder;

    bool startComboBool = false;
    float tempBodyPosY = 0;
    int numberoFZombiesCombo = 0;
    int coinsInCombo = 0;
    /// <summary>
    /// End point of the CheckAltitude linecast; Move drops it to local y -20 when no wheel is
    /// airborne, and a HugeObstacles hit raises it to -5.
    /// </summary>
    public Transform linecastObject;

    Animator comboPrefabAnimator;
    Animator superComboPrefabAnimator;

    bool skidmarksDraw = false;
    /// <summary>
    /// Local offset applied to skidmarksParent each time it is attached back to the car.
    /// </summary>
    Vector3 skidmarksparentPos = new Vector3(-0.1f, 0.1f, 0.78f);
    /// <summary>
    /// While true, grounded wheels show their skidmarks; AddBackToPos sets it false one second
    /// after a skidmark burst starts.
    /// </summary>
    public static bool skidmarksOn = false;

    /// <summary>
    /// Indexed by combo size; slots 0 and 1 are empty because a notification only appears above 2
    /// zombies, and any count above 5 uses slot 5.
    /// </summary>
    private string[] comboTextArray = new string[]{ "", "", "2xCombo", "3xCombo", "4xCombo", "5xCombo" };

    /// <summary>
    /// Zombie hits since the last blood effect; numberWhenBloodOnScreenAppear is the randomly drawn
    /// threshold.
    /// </summary>
    int zombieHitForBloodOnScreen = 0;
    int numberWhenBloodOnScreenAppear = 0;
    /// <summary>
    /// Guard so only one CheckIfCarIsBlocked runs; it stays true after the car is found blocked.
    /// </summary>
    bool checkCarBlockStartCorutine;
    float tempCarPositionWhenStartCorutine;
    public static bool carIsBlocked = false;
    /// <summary>
    /// Reset to -1 when a special combo starts, so numberOfComboZombies + 1 is the hit count that
    /// OnTriggerExit compares with totalComboZombieForHit.
    /// </summary>
    public static int numberOfComboZombies = 0;




    /// <summary>
    /// Looping zone sound registered in InitializeCar at volume 0, then faded in and out by
    /// triggers and by the stop-car branch of Move.
    /// </summary>
    SpecialSounds zoneZombieSound = new SpecialSounds("ZoneZombieSound", null);

    /// <summary>
    /// One-shot guards so each ComboZombie zone is started and ended only once;
    /// ResetSpecialComboVariable clears both half a second after the exit.
    /// </summary>
    bool startSpecialCombo = false;
    bool endSpecialCombo = false;

    /// <summary>
    /// Zone number taken from the ComboZombie trigger's name after its first underscore.
    /// </summary>
    public static int specialComboZoneNumber = 0;
    public static int totalComboZombieForHit = 0;





    /// <summary>
    /// Speed magnitude written after the wheel pass in Move, so the acceleration check earlier in
    /// the same call still sees the previous value.
    /// </summary>
    public static float carVelocity = 0;

    private float oldRPM;


    /// <summary>
    /// Resets the shared flags, runs the base setup, then waits frame by frame until every required
    /// object exists. Only after that does it pair the wheel parts and set carInitialized. It is a
    /// coroutine, so setup can span several frames, and a missing object keeps it looping and
    /// logging on each frame.
    /// </summary>
    public override System.Collections.IEnumerator InitializeCar()
    {
        if (bodyCar != null) {
            // Stores the body's rest yaw so Move can add the steering offset on top of it.
            tempBodyPosY = bodyCar.localEulerAngles.y;
        }
        drawRocketLock = false;
        drawableRocket = false;
        flip = false;
        takeDamage = false;
        nitroWasPressed = false;
        readyToBoost = false;
        timeToBoostTime = 0;
        specialComboZoneNumber = 0;
        totalComboZombieForHit = 0;

        startSpecialCombo = false;
        endSpecialCombo = false;

        
        checkCarBlockStartCorutine = false;
        carIsBlocked = false;
        // The base setup must finish before gameStatus is read.
        yield return StartCoroutine(base.InitializeCar());
        gameStatus = GameManager.Instance.GetGameStatus();
        bulletAndShellHolder = new GameObject("BulletAndShellHolder");
        bulletAndShellHolder.transform.position = Vector3.zero;

        zombieHitForBloodOnScreen = 0;
        // The integer overload of Random.Range excludes its upper bound, so the first blood effect
        // needs 5 to 9 zombie hits.
        numberWhenBloodOnScreenAppear = UnityEngine.Random.Range(5, 10);

        while (gameStatus == null)
        {
            gameStatus = GameManager.Instance.GetGameStatus();
			Debug.LogError("gameStatus Not Found");
            yield return null;
        }

        // With currentBoost 2 the boost burns for 0.3 + 0.2 = 0.5 s and reloads in 10 - 0.6 = 9.4
        // s; below level 1 these fields are left as they are.
        if (gameStatus.currentBoost >= 1) {
            //ATTENTION, THIS IS FOR THE INITIAL STATE OF BOOST
            boostTime = 0;
            boostTimeMax = 0.3f + 0.1f*gameStatus.currentBoost;
            boostTimeReloadMax = 10-gameStatus.currentBoost*0.3f;
            for (int i = 0; i < partycleSystemBoost.Length; i++)
            {
                partycleSystemBoost[i].SetActive(false);
            }
        }

        // Level 1 gives 1, the car's maximum gives 2, and other levels give 1 + level/max; for
        // example max 5 and level 3 give 1 + 0.2 * 3 = 1.6.
        if (gameStatus.currentWheel == 1)
        {
            wheelUpgrade = 1;
        }
        else if (gameStatus.currentWheel == gameStatus.maxUpgradeForWheels[gameStatus.savedProperties.currentCar])
        {
            wheelUpgrade = 2f;
        }
        else
        {
            wheelUpgrade = 1 + (1f / gameStatus.maxUpgradeForWheels[gameStatus.savedProperties.currentCar] * gameStatus.currentWheel);
        }


        // These lookups search only direct children of this car.
        wheelsTransform = transform.FindChild("Wheels");
        while (wheelsTransform == null)
        {
            wheelsTransform = transform.FindChild("Wheels");
            Debug.LogError("Wheels Transform Not Found");
            yield return null;
        }

        Transform wheelsCollider = transform.FindChild("WheelColliders");
        while (wheelsCollider == null)
        {
            wheelsCollider = transform.FindChild("WheelColliders");
            Debug.LogError("Wheels Colliders Not Found");
            yield return null;
        }

        mainCamera = GameObject.Find("Main Camera").GetComponent<Camera>();
        while (mainCamera == null)
        {
            mainCamera = GameObject.Find("Main Camera").GetComponent<Camera>();
            Debug.LogError("MainCamera Not Found");
            yield return null;
        }

        skidmarksParent = transform.FindChild("SkidmarksParent");
        while (skidmarksParent == null)
        {
            skidmarksParent = transform.FindChild("SkidmarksParent");
            Debug.LogError("skidmarksParent Not Found");
            yield return null;
        }

        // Assumes the camera's first child carries the particle system.
        cameraParticle = mainCamera.gameObject.transform.GetChild(0).GetComponent<ParticleSystem>();
        while (cameraParticle == null)
        {
            cameraParticle = mainCamera.gameObject.transform.GetChild(0).GetComponent<ParticleSystem>();
            Debug.LogError("cameraParticle Not Found");
            yield return null;
        }

        comboPrefabAnimator = GameObject.Find("ComboNotification").GetComponent<Animator>();
        while (comboPrefabAnimator == null)
        {
            comboPrefabAnimator = GameObject.Find("ComboNotification").GetComponent<Animator>();
            Debug.LogError("Combo Animator Not Found");
            yield return null;
        }

        superComboPrefabAnimator = GameObject.Find("BonusComboNotification").GetComponent<Animator>();
        while (superComboPrefabAnimator == null)
        {
            superComboPrefabAnimator = GameObject.Find("BonusComboNotification").GetComponent<Animator>();
            Debug.LogError("Bonus Combo Notification Not Found");
            yield return null;
        }

        // Starts with no particles so the effect only shows while boost burns.
        cameraParticle.emissionRate = 0;
        cameraParticle.maxParticles = 0;

        // Matching uses name substrings, so a later child with the same code replaces an earlier
        // one. The collider and skidmark loops below write into the Wheel objects created here, so
        // every code they match needs a visual wheel first.
        for (int i = 0; i < wheelsTransform.childCount; i++)
        {
            if (wheelsTransform.GetChild(i).name.Contains("FL"))
            {
                wheelFL = new Wheel();
                wheelFL.transform = wheelsTransform.GetChild(i);
            }
            if (wheelsTransform.GetChild(i).name.Contains("FR"))
            {
                wheelFR = new Wheel();
                wheelFR.transform = wheelsTransform.GetChild(i);
            }

            if (wheelsTransform.GetChild(i).name.Contains("RL"))
            {
                wheelRL = new Wheel();
                wheelRL.transform = wheelsTransform.GetChild(i);
            }
            if (wheelsTransform.GetChild(i).name.Contains("RR"))
            {
                wheelRR = new Wheel();
                wheelRR.transform = wheelsTransform.GetChild(i);
            }

            // Middle codes are looked for only on six-wheel cars.
            if (sixWheels)
            {
                if (wheelsTransform.GetChild(i).name.Contains("MR"))
                {
                    wheelMR = new Wheel();
                    wheelMR.transform = wheelsTransform.GetChild(i);
                }
                if (wheelsTransform.GetChild(i).name.Contains("ML"))
                {
                    wheelML = new Wheel();
                    wheelML.transform = wheelsTransform.GetChild(i);
                }
            }
        }

        // Second pass: attaches each WheelCollider to the wheel whose code its name contains.
        for (int i = 0; i < wheelsCollider.childCount; i++)
        {
            if (wheelsCollider.GetChild(i).name.Contains("FL"))
            {
                wheelFL.collider = wheelsCollider.GetChild(i).GetComponent<WheelCollider>();
            }
            if (wheelsCollider.GetChild(i).name.Contains("FR"))
            {
                wheelFR.collider = wheelsCollider.GetChild(i).GetComponent<WheelCollider>();
            }

            if (wheelsCollider.GetChild(i).name.Contains("RL"))
            {
                wheelRL.collider = wheelsCollider.GetChild(i).GetComponent<WheelCollider>();
            }
            if (wheelsCollider.GetChild(i).name.Contains("RR"))
            {
                wheelRR.collider = wheelsCollider.GetChild(i).GetComponent<WheelCollider>();
            }

            if (sixWheels)
            {
                if (wheelsCollider.GetChild(i).name.Contains("MR"))
                {
                    wheelMR.collider = wheelsCollider.GetChild(i).GetComponent<WheelCollider>();
                }
                if (wheelsCollider.GetChild(i).name.Contains("ML"))
                {
                    wheelML.collider = wheelsCollider.GetChild(i).GetComponent<WheelCollider>();
                }
            }
        }

        // Third pass: attaches each wheel's skidmark object, which WheelActions turns on and off.
        for (int i = 0; i < skidmarksParent.childCount; i++)
        {
            if (skidmarksParent.GetChild(i).name.Contains("FL"))
            {
                wheelFL.skidmark = skidmarksParent.GetChild(i).gameObject;
            }
            if (skidmarksParent.GetChild(i).name.Contains("FR"))
            {
                wheelFR.skidmark = skidmarksParent.GetChild(i).gameObject;
            }

            if (skidmarksParent.GetChild(i).name.Contains("RL"))
            {
                wheelRL.skidmark = skidmarksParent.GetChild(i).gameObject;
            }
            if (skidmarksParent.GetChild(i).name.Contains("RR"))
            {
                wheelRR.skidmark = skidmarksParent.GetChild(i).gameObject;
            }
            if (sixWheels)
            {
                if (skidmarksParent.GetChild(i).name.Contains("MR"))
                {
                    wheelMR.skidmark = skidmarksParent.GetChild(i).gameObject;
                }
                if (skidmarksParent.GetChild(i).name.Contains("ML"))
                {
                    wheelML.skidmark = skidmarksParent.GetChild(i).gameObject;
                }
            }
        }
        // From the next Move on, the car drives; upgrades and sound registration follow in this
        // same frame.
        carInitialized = true;
        GetComponent<UpgradeCar>().RefreshUpgrades(gameStatus.savedProperties.currentCar);

        // Registers the zone sound and mutes it until a zone trigger or a stopped car fades it in.
        GameManager.Instance.GetSoundManager().AddSpecialSound(LevelController.soundsHolder, zoneZombieSound);
        zoneZombieSound.audioSource.volume = 0;
    }

    /// <summary>
    /// Finds each suspension object by name anywhere in the scene, starts its clip and freezes it
    /// at speed 0 so WheelActions can set its time directly from how far the suspension is
    /// compressed. Each lookup retries every frame until found, and suspensionsReady is set last so
    /// no clip is scrubbed before all of them exist.
    /// </summary>
    IEnumerator ChangeSuspensionAnimation()
    {
        //FL
        wheelFL.animation = GameObject.Find("SuspentionFL").GetComponent<Animation>();
        while (wheelFL.animation == null)
        {
            wheelFL.animation = GameObject.Find("SuspentionFL").GetComponent<Animation>();
            yield return null;
        }
        wheelFL.animation.Play();
        wheelFL.animation["Take 001"].speed = 0;

        //FR
        wheelFR.animation = GameObject.Find("SuspentionFR").GetComponent<Animation>();
        while(wheelFR.animation == null)
        {
            wheelFR.animation = GameObject.Find("SuspentionFR").GetComponent<Animation>();
            yield return null;
        }
        wheelFR.animation.Play();
        wheelFR.animation["Take 001"].speed = 0;

        //RL
        wheelRL.animation = GameObject.Find("SuspentionRL").GetComponent<Animation>();
        while (wheelRL.animation == null)
        {
            wheelRL.animation = GameObject.Find("SuspentionRL").GetComponent<Animation>();
            yield return null;
        }
        wheelRL.animation.Play();
        wheelRL.animation["Take 001"].speed = 0;

        //RR
        wheelRR.animation = GameObject.Find("SuspentionRR").GetComponent<Animation>();
        while (wheelRR.animation == null)
        {
            wheelRR.animation = GameObject.Find("SuspentionRR").GetComponent<Animation>();
            yield return null;
        }
        wheelRR.animation.Play();
        wheelRR.animation["Take 001"].speed = 0;

        if (sixWheels)
        {
            wheelMR.animation = GameObject.Find("SuspentionMR").GetComponent<Animation>();
            while (wheelMR.animation == null)
            {
                wheelMR.animation = GameObject.Find("SuspentionMR").GetComponent<Animation>();
                yield return null;
            }
            wheelMR.animation.Play();
            wheelMR.animation["Take 001"].speed = 0;

            wheelML.animation = GameObject.Find("SuspentionML").GetComponent<Animation>();
            while (wheelML.animation == null)
            {
                wheelML.animation = GameObject.Find("SuspentionML").GetComponent<Animation>();
                yield return null;
            }
            wheelML.animation.Play();
            wheelML.animation["Take 001"].speed = 0;
        }





        suspensionsReady = true;
    }

    /// <summary>
    /// Returns true when the segment from the car to linecastObject crosses a collider on the Road
    /// layer; the shifted bit builds a layer mask with only that layer, and the debug line shows
    /// only in the editor.
    /// </summary>
    bool CheckAltitude()
    {
        if (Physics.Linecast(transform.position, linecastObject.position, 1 << LayerMask.NameToLayer("Road")))
        {
            Debug.DrawLine(transform.position, linecastObject.position, Color.red);
            return true;
        }
        return false;
    }

    /// <summary>
    /// Notes the car's z, waits 7 seconds of scaled time, then checks progress. If the car moved 5
    /// units or less and is past z 100, it is marked blocked and the dead event fires; for example,
    /// 200 becoming 204 counts as blocked and 206 does not. In any other case the guard is cleared
    /// so Move starts a new 7-second check.
    /// </summary>
    IEnumerator CheckIfCarIsBlocked()
    {
        checkCarBlockStartCorutine = true;
        tempCarPositionWhenStartCorutine = transform.position.z;
        float timeForWait = 0;
        while (timeForWait < 7)
        {
            timeForWait += Time.deltaTime;
            yield return null;
        }

        if (tempCarPositionWhenStartCorutine + 5 >= transform.position.z)
        {
            if (transform.position.z > 100)
            {
                carIsBlocked = true;
                TriggerCarIsDeadEvent();
                yield break;
            }
        }
        checkCarBlockStartCorutine = false;
    }

    /// <summary>
    /// Runs once per physics step with the latest input: it caps upward speed, starts the
    /// blocked-car watch, then, once initialized and while the car lives, handles throttle, wheels,
    /// stopping, steering, boost and tilt in that order.
    /// </summary>
    public override void Move(UserInput _inputReader)
    {
        

        // Vertical speed above 10 is cut to 10 on every call, even before initialization.
        if(carRigidbody.velocity.y > 10)
        {
            carRigidbody.velocity = new Vector3(carRigidbody.velocity.x, 10, carRigidbody.velocity.z);
        }

        if (!checkCarBlockStartCorutine && gameStart)
        {
           StartCoroutine(CheckIfCarIsBlocked());
        }

        inputReader = _inputReader;
        if (carInitialized && !LevelController.carDead)
        {
            
            if (!suspensionsReady)
            {
                StartCoroutine(ChangeSuspensionAnimation());
            }

            // With auto-acceleration, throttle is forced on and base.Move is skipped.
            if (autoAccelerate)
            {
               
                inputReader.up = true;
            }
            else
            {
                
                base.Move(_inputReader);
            }

            // Cleared here so WheelActions can count airborne wheels fresh for this call.
            wheelsOnAir = 0;
            wheelsOnAirFront = 0;

            // Throttle eases toward 1 at rate 3 per second and falls toward 0 at rate 10; at a
            // 0.02 s step it rises from 0 to 0.06 on the first frame. RPM and gear change only
            // while accelerating below top speed.
            if (inputReader.up && carVelocity < engine.maxSpeed)
            {
                accelerateValue = Mathf.Lerp(accelerateValue, 1, Time.deltaTime*3);
                if (accelerateValue > 1)
                {
                    accelerateValue = 1f;
                }
                EngineRPM = engine.RPM = CalcEngineRPM();   // Reikna snúningshraða vélarinnar og hægt er að skoða hana í variable glugga
                ShiftGears();                               // Kalla á shiftgears fallið sem er hérna fyrir neðan, sem sér svo um að breyta gírum
                
            }
            else
            {
                accelerateValue = Mathf.Lerp(accelerateValue, 0, Time.deltaTime*10);
                if (accelerateValue < 0)
                {
                    accelerateValue = 0f;
                }
            }

            // Every wheel reads the same accelerateValue and input; the down flag set just below
            // reaches WheelActions only on a later call.
            WheelActions(wheelFR);
            WheelActions(wheelRR);
            WheelActions(wheelFL);
            WheelActions(wheelRL);

            if (sixWheels)
            {
                WheelActions(wheelML);
                WheelActions(wheelMR);
            }

            // When the level asks the car to stop, braking is forced on; below speed 1 the
            // zombie-and-camera event fires and the zone sound fades in on every such call until
            // the level completes.
            if (LevelController.stopCar) {
				inputReader.down = true;
				if (carVelocity < 1f && !LevelController.levelComplete) {
					LevelController.TriggerActivateZombieAndCameraEvent ();
                    GameManager.Instance.GetSoundManager().FadeInZobieZoneSound(zoneZombieSound.audioSource, 2);
				}
			} else {
				inputReader.down = false;
			}

            // With every wheel on the ground, the altitude linecast reaches 20 units below its
            // parent.
            if(wheelsOnAir < 1)
            {
                linecastObject.localPosition = new Vector3(linecastObject.localPosition.x, -20, linecastObject.localPosition.z);
            }

            carVelocity = carRigidbody.velocity.magnitude;

            TriggerCarSpeedChangedEvent(carVelocity);

            // Steering moves x directly and keeps the car between -9 and 9.
            float xPos = transform.position.x;

            // Steering applies only above speed 1. On the first frame of a press the values are
            // pulled toward 0 with factor dt * 100, which Mathf.Lerp clamps to 1 at 0.02 s, so
            // they snap to zero. After that, with wheelUpgrade 1.5, steer falls 0.03 per frame and
            // reaches -1 in about 34 frames, while the wheel angle falls 0.3 per frame and reaches
            // -1 in 4.
            if (_inputReader.left)
            {
                if (transform.position.x > -9)
                {
                    if (carVelocity > 1)
                    {
                        speedSteer = 25;
                        if (!steerLeftBool)
                        {
                            if (steer != 0)
                            {
                                steer = Mathf.Lerp(steer, 0f, Time.deltaTime * 100);
                                steerRotation = Mathf.Lerp(steerRotation, 0f, Time.deltaTime * 10);
                                steerRotationWheel = Mathf.Lerp(steerRotationWheel, 0f, Time.deltaTime * 100);
                            }
                        }
                        else
                        {
                            steer -= wheelUpgrade * Time.deltaTime;
                            steerRotation -= wheelUpgrade * Time.deltaTime;
                            steerRotationWheel -= wheelUpgrade * Time.deltaTime * 10;
                        }
                        steerLeftBool = true;
                        steerRightBool = false;
                        if (steer < -1)
                        {
                            steer = -1;
                        }
                        if (steerRotation < -1)
                        {
                            steerRotation = -1;
                        }
                        if (steerRotationWheel < -1)
                        {
                            steerRotationWheel = -1;
                        }
                    }
                }
                else
                {
                    steer = Mathf.Lerp(steer, 0f, Time.deltaTime * 3);
                    steerRotation = Mathf.Lerp(steerRotation, 0f, Time.deltaTime * 2);
                    xPos = Mathf.Lerp(xPos, -9f, Time.deltaTime * 5);
                    steerRotationWheel = Mathf.Lerp(steerRotationWheel, 0f, Time.deltaTime * 10);
                }
            }
            else if (_inputReader.right)
            {
                if (transform.position.x < 9)
                {
                    if (carVelocity > 1)
                    {
                        speedSteer = 25;
                        if (!steerRightBool)
                        {
                            if (steer != 0)
                            {
                                steer = Mathf.Lerp(steer, 0f, Time.deltaTime * 100);
                                steerRotation = Mathf.Lerp(steerRotation, 0f, Time.deltaTime * 10);
                                steerRotationWheel = Mathf.Lerp(steerRotationWheel, 0f, Time.deltaTime * 100);
                            }
                        }
                        else
                        {
                            steerRotation += wheelUpgrade * Time.deltaTime;
                            steer += wheelUpgrade * Time.deltaTime;
                            steerRotationWheel += wheelUpgrade * Time.deltaTime * 10;
                        }
                        steerRightBool = true;
                        steerLeftBool = false;
                        if (steer > 1)
                        {
                            steer = 1;
                        }
                        if (steerRotation > 1)
                        {
                            steerRotation = 1;
                        }
                        if (steerRotationWheel > 1)
                        {
                            steerRotationWheel = 1;
                        }
                    }
                }
                else
                {
                    xPos = Mathf.Lerp(xPos, 9f, Time.deltaTime * 5);
                    steer = Mathf.Lerp(steer, 0f, Time.deltaTime * 3);
                    steerRotation = Mathf.Lerp(steerRotation, 0f, Time.deltaTime * 2);
                    steerRotationWheel = Mathf.Lerp(steerRotationWheel, 0f, Time.deltaTime * 10);
                }
            }
            else
            {
                steer = Mathf.Lerp(steer, 0f, Time.deltaTime * 3);
                steerRotation = Mathf.Lerp(steerRotation, 0f, Time.deltaTime * 2);
                steerRotationWheel = Mathf.Lerp(steerRotationWheel, 0f, Time.deltaTime * 10);
                steerLeftBool = false;
                steerRightBool = false;
            }

            // steerRotation * 0.25 is used as a raw quaternion y component, not as degrees. The
            // sideways move is speedSteer * dt * steer * v / maxSpeed; at full steer and top speed
            // with dt 0.02 that is 25 * 0.02 = 0.5 units per frame. The body turns up to 10
            // degrees opposite to steerRotation.
            newYrotation = steerRotation * 0.25f;
            xPos += speedSteer * Time.deltaTime * steer * (carVelocity / engine.maxSpeed);
            newZrotationBody = -steerRotation * 10;

            if (bodyCar != null) {
                bodyCar.localEulerAngles = new Vector3(bodyCar.localEulerAngles.x, newZrotationBody + tempBodyPosY, bodyCar.localEulerAngles.z);
            }
            // If the car is already past an edge, x is pulled back strongly with factor 15 * dt.
            if (transform.position.x > 9)
            {
                xPos = Mathf.Lerp(xPos, 9, Time.deltaTime * 15);
            }
            else if (transform.position.x < -9)
            {
                xPos = Mathf.Lerp(xPos, -9, Time.deltaTime * 15);
            }
            // Sets x directly on the transform, keeping the physics-driven y and z.
            transform.position = new Vector3(xPos, transform.position.y, transform.position.z);

            // A nitro press is latched and the input flag consumed, so holding the button does not
            // fire it again.
            if (inputReader.secondFire && !nitroWasPressed)
            {
                nitroWasPressed = true;
                inputReader.secondFire = false;
                TriggerNitroWasPressedEvent();
            }
            // Boost burns only when reloaded and latched. Force is added only below 1.5 times top
            // speed, while boost time still drains above it. A press made during reload stays
            // latched, so the burn starts on its own once the reload ends.
            if ( readyToBoost && nitroWasPressed)
            {
                if (boostTime > 0)
                {

                    boostTime -= Time.deltaTime;
                    timeForParticle += Time.deltaTime;
                    if (timeForParticle > 1)
                    {
                        timeForParticle = 1;
                    }
                    TriggerBoostChangedEvent(boostTime);
                    for (int i = 0; i < partycleSystemBoost.Length; i++)
                    {
                        partycleSystemBoost[i].SetActive(true);
                    }
                    if (carVelocity < engine.maxSpeed * 1.5f)
                    {
                        cameraParticle.emissionRate = (int)(100 * timeForParticle);
                        cameraParticle.maxParticles = (int)(100 * timeForParticle);
                        carRigidbody.AddForce(transform.forward * 100, ForceMode.Acceleration);

                    }
                }

                else
                {
                    readyToBoost = false;
                    nitroWasPressed = false;
                    TriggerBoostChangedReloadedEvent();
                    timeToBoostTime = 0;
                    for (int i = 0; i < partycleSystemBoost.Length; i++)
                    {
                        partycleSystemBoost[i].SetActive(false);
                    }
                }
            }
            else
            {
                timeForParticle -= Time.deltaTime;
                if (timeForParticle < 0)
                {
                    timeForParticle = 0;
                }
                cameraParticle.emissionRate = (int)(100 * timeForParticle);
                cameraParticle.maxParticles = (int)(100 * timeForParticle);
                timeToBoostTime += Time.deltaTime;
                if (timeToBoostTime > boostTimeReloadMax)
                {
                    boostTime = boostTimeMax;
                    readyToBoost = true;

                }
            }

            // transform.rotation.x and z are raw quaternion components, clamped to ±0.5 before the
            // rotation is rebuilt with the current w.
            newXrotation = transform.rotation.x;

            if (newXrotation > 0.5f)
                newXrotation = 0.5f;
            else if (newXrotation < -0.5f)
                newXrotation = -0.5f;

            if (newZrotation > 0.5f)
                newZrotation = 0.5f;
            else if (newZrotation < -0.5f)
                newZrotation = -0.5f;

            transform.rotation = new Quaternion(newXrotation, newYrotation, newZrotation, transform.rotation.w);

            
        }
    }

    /// <summary>
    /// Gear index moves up when RPM times ratio passes 1000 and down when it falls below 600,
    /// staying within the array. Both tests run in one call, so with ratios {2, 1.5, 1}, gear 0 and
    /// RPM 600 the car shifts up (1200), then sees 900 and stays in gear 1.
    /// </summary>
    private void ShiftGears()
    {
        if (EngineRPM*GearRatio[CurrentGear] > MaxEngineRPM) // skipta upp
        {
            CurrentGear++;
            if (CurrentGear >= GearRatio.Length)
                CurrentGear = GearRatio.Length-1;
        }

        if (EngineRPM*GearRatio[CurrentGear] < MinEngineRPM && CurrentGear != 0) // skipta niður
        {
            CurrentGear--;
            if (CurrentGear < 0)
                CurrentGear = 0;
        }
    }

    /// <summary>
    /// Engine RPM is the average collider RPM of the driven wheels: the two rear ones, plus the
    /// middle pair on six-wheel cars. Rear readings of 300 and 340 give 320.
    /// </summary>
    private float CalcEngineRPM()	// Reikna snúningshraða vélarinnar
    {

        if (sixWheels)
        {
            return (wheelRL.collider.rpm + wheelRR.collider.rpm + wheelML.collider.rpm + wheelMR.collider.rpm) / 4;
        }
        else
        {
            return (wheelRL.collider.rpm + wheelRR.collider.rpm) / 2;
        }
    }

    private void WheelActions(Wheel wheel)
    {

        float brakes = 0f;
        float suspensionDistance = 0f;

        // Braking zeroes the shared throttle field, so torque for this wheel and every later wheel
        // in the same pass is zero; both stop-car branches apply full brake torque.
        if (inputReader.down)
        {
            
				if (LevelController.stopCar) {
					brakes = engine.brakeTorque;
                accelerateValue = 0;
				} else {
                accelerateValue = 0;
                    // If the player is trying to go in the opposite direction apply brakes
                    brakes = engine.brakeTorque;
				}
        }

        // Drive wheels are picked by collider name. Torque equals engineTorque * ratio / 1.5 *
        // throttle, so torque 300, ratio 2 and throttle 0.5 give 200.
        if (sixWheels)
        {
            if (wheel.collider.name.Contains("RL") || wheel.collider.name.Contains("RR") || wheel.collider.name.Contains("ML") || wheel.collider.name.Contains("MR"))
            {

                wheel.collider.motorTorque = (engine.engineTorque / (1.5f / GearRatio[CurrentGear])) * accelerateValue;

            }
        }
        else
        {
            if (wheel.collider.name.Contains("RL") || wheel.collider.name.Contains("RR"))
            {
                wheel.collider.motorTorque = (engine.engineTorque / (1.5f / GearRatio[CurrentGear])) * accelerateValue;
            }
        }
        // Brake torque goes to every wheel, driven or not.
        wheel.collider.brakeTorque = brakes;

        RaycastHit hit;
        // The ray starts at the collider's center in world space and reaches down one suspension
        // length plus one radius, the farthest the wheel can reach.
        Vector3 wheelPosition = wheel.collider.transform.TransformPoint(wheel.collider.center);

        if (Physics.Raycast(wheelPosition, -wheel.collider.transform.up, out hit, wheel.collider.suspensionDistance + wheel.collider.radius))
        {
            // Grounded: the visual wheel sits one radius above the hit, and its distance from the
            // center measures how far the suspension hangs.
            wheel.transform.position = hit.point + (wheel.collider.transform.up * wheel.collider.radius);

            suspensionDistance = Vector3.Distance(wheelPosition, hit.point + (wheel.collider.transform.up * wheel.collider.radius));
            wheel.isOnAir = false;

            // Unity reports eulerAngles.x in 0..360, so only pitch readings from 0 to 13 degrees
            // pass this test.
            if (skidmarksOn && transform.eulerAngles.x <= 13)
            {
                wheel.skidmark.SetActive(true);
                // The first grounded wheel in a burst attaches the skidmark holder to the car at
                // its offset and starts the one-second skidmark cycle; skidmarksDraw blocks a
                // restart until it ends.
                if (!skidmarksDraw)
                {
                    
                    skidmarksParent.parent = transform;
                    skidmarksParent.localPosition = skidmarksparentPos;
                    StartCoroutine(StopSkidmarks());
                }
                
            }
            else
            {
                wheel.skidmark.SetActive(false);
            }
        }
        else
        {
            // Airborne: the visual wheel hangs at full suspension extension and is counted, with
            // front wheels counted separately.
            wheel.transform.position = wheelPosition - (wheel.collider.transform.up * wheel.collider.suspensionDistance);

            suspensionDistance = Vector3.Distance(wheelPosition, wheelPosition - (wheel.collider.transform.up * wheel.collider.suspensionDistance));
            wheel.isOnAir = true;
            wheelsOnAir++;
            
            if(wheel.collider.name.Contains("FR") || wheel.collider.name.Contains("FL"))
            {
                wheelsOnAirFront++;
            }
            wheel.skidmark.SetActive(false);
        }

        // Maps hang distance onto the frozen clip: spinner is 10 at no extension and 0 at full.
        // With suspensionDistance 0.3 and a measured 0.15, spinner is 5, so the clip sits at half
        // its length.
        if (suspensionsReady)
        {
            float spinner = 10 - (suspensionDistance * 10 / wheel.collider.suspensionDistance);

            wheel.animation["Take 001"].time = (wheel.animation["Take 001"].length / 10) * spinner;
        }

        // Front wheels add steering yaw on top of the spin; every wheel turns about its collider's
        // x axis by the accumulated rotationValue.
        if (wheel.collider.name.Contains("FR") || wheel.collider.name.Contains("FL"))
        {
            wheel.transform.rotation = wheel.collider.transform.rotation * Quaternion.Euler(wheel.rotationValue, (steerRotationWheel * steerAngle), 0);

        }
        else
        {
            wheel.transform.rotation = wheel.collider.transform.rotation * Quaternion.Euler(wheel.rotationValue, 0, 0);
        }
        // Adds spin in degrees from collider RPM; 100 rpm at dt 0.02 adds 100 * 360/59 * 0.02 ≈
        // 12.2 degrees.
        wheel.rotationValue += wheel.collider.rpm * (360f / 59) * Time.deltaTime;
    }

    /// <summary>
    /// After half a second the skidmark holder is moved to the car's parent, so the marks stay
    /// where they were laid, and its rotation is reset; AddBackToPos then ends the cycle.
    /// </summary>
    IEnumerator StopSkidmarks()
    {
        skidmarksDraw = true;
        yield return new WaitForSeconds(0.5f);
        skidmarksParent.parent = transform.parent;
        skidmarksParent.localEulerAngles = Vector3.zero;
        StartCoroutine(AddBackToPos());
        
        
    }

    /// <summary>
    /// Half a second later skidmarks turn off and a new burst may start, so each burst lasts one
    /// second in all.
    /// </summary>
    IEnumerator AddBackToPos()
    {
        yield return new WaitForSeconds(0.5f);
        skidmarksOn = false;
        skidmarksDraw = false;
    }

    /// <summary>
    /// Clears the current hit target; OnTriggerEnter calls it when the finish is reached.
    /// </summary>
    private void ObjectForHitOutOftarget()
    {
        objectFound = false;
        objectForHit = null;
    }

    IEnumerator HugeObstacleHitChange()
    {
        if (!hugeObstacleHit)
        {
            yield return new WaitForSeconds(2);
            hugeObstacleHit = false;
        }
    }

    /// <summary>
    /// Opens a combo window of timeForCombo seconds, shows a notification if more than 2 zombies
    /// were hit, then waits delayBetweenCombos before another combo can begin. startComboBool stays
    /// true through both waits. StartCoroutine runs up to the first yield at once, so the zombie
    /// that opened the combo already sees the flag set and adds its coins.
    /// </summary>
    IEnumerator StartComboCorutine()
    {
        float timeForCombo = gameStatus.timeForCombo;
        float resetComboCorutine = gameStatus.delayBetweenCombos;
        startComboBool = true;
        while (timeForCombo > 0)
        {
            timeForCombo -= Time.deltaTime;
            yield return null;
        }
        if (numberoFZombiesCombo > 2)
        {
            ShowComboNotification(numberoFZombiesCombo);
        }
        while (resetComboCorutine > 0)
        {
            resetComboCorutine -= Time.deltaTime;
            yield return null;
        }
        startComboBool = false;
    }



    /// <summary>
    /// Updates the longest-combo record, then adds a bonus that is a whole-number percentage of the
    /// combo's coins. For example, 20 percent of 57 coins gives 1140 / 100 = 11 by integer
    /// division, and the label reads "4xCombo = 68$". The coin tally is cleared and the banner
    /// hides after one second.
    /// </summary>
    void ShowComboNotification(int numberOfZombies)
    {

        int bonusCoins = 0;
        if (numberOfZombies > LevelController.longestCombo)
        {
            LevelController.longestCombo = numberOfZombies;
        }
        
        if (numberOfZombies == 3)
        {
            bonusCoins = (gameStatus.percentFor3Zombies * coinsInCombo) / 100;
        }
        else if (numberOfZombies == 4)
        {
            bonusCoins = (gameStatus.percentFor4Zombies * coinsInCombo) / 100;
        }
        else
        {
            bonusCoins = (gameStatus.percentFor5OrMoreZombies * coinsInCombo) / 100;
        }
        GameManager.Instance.GetSoundManager().AddFxSound(GameManager.mainSoundHolder, "interfata/ComboSound", false);
        LevelController.bonusCoinsFromZombies += bonusCoins;
        comboPrefabAnimator.SetBool("comboBool", true);

        if (numberOfZombies <= 5)
        {
            comboPrefabAnimator.gameObject.transform.GetChild(0).GetChild(0).GetComponent<UnityEngine.UI.Text>().text = comboTextArray[numberOfZombies] + " = " + (bonusCoins + coinsInCombo).ToString() + "$";
        }
        else
        {
            comboPrefabAnimator.gameObject.transform.GetChild(0).GetChild(0).GetComponent<UnityEngine.UI.Text>().text = comboTextArray[5] + " = " + (bonusCoins + coinsInCombo).ToString() + "$";
        }
        coinsInCombo = 0;
        Invoke("HideComboNotification", 1f);
    }

    void HideComboNotification()
    {
        comboPrefabAnimator.SetBool("comboBool", false);
    }

    void HideSuperComboNotification()
    {
        superComboPrefabAnimator.SetBool("comboBool", false);
    }

    /// <summary>
    /// Shows the special-combo banner for 1.5 seconds. On success it pays the short reward for 6 or
    /// fewer zombies, otherwise the long one, picked by currentLevel - 1, so level 1 reads index 0,
    /// and puts the colored amount in place of %X%. Either way every tinted object keeps its alpha,
    /// turned from 0..1 into a byte, while its color changes.
    /// </summary>
    void ShowComboNotificationForSpecialCombo(bool success)
    {
        BonusComboNotification bonusCombo = superComboPrefabAnimator.gameObject.GetComponent<BonusComboNotification>();


        if (success)
        {
            GameManager.Instance.GetSoundManager().AddFxSound(GameManager.mainSoundHolder, "interfata/ComboSuccess", false);
            string textCombo = "SUPER COMBO %X%";
            textCombo = GeneralFunctions.ColoredText("SUPER COMBO %X%", new Color32(0, 222, 254, 255));
            string coinsForCombo;
            if (totalComboZombieForHit <= 6)
            {
                LevelController.bonusCoinsFromZombies += gameStatus.specialComboShortCoins[gameStatus.savedProperties.currentLevel - 1];
                coinsForCombo = GeneralFunctions.ColoredText((gameStatus.specialComboShortCoins[gameStatus.savedProperties.currentLevel - 1] + "$"), new Color32(0, 255, 2, 255));
            }
            else
            {
                LevelController.bonusCoinsFromZombies += gameStatus.specialComboLongCoins[gameStatus.savedProperties.currentLevel - 1];
                coinsForCombo = GeneralFunctions.ColoredText((gameStatus.specialComboLongCoins[gameStatus.savedProperties.currentLevel - 1] + "$"), new Color32(0, 255, 2, 255));
            }
            textCombo = textCombo.Replace("%X%", coinsForCombo);


            bonusCombo.textCombo.text = textCombo;
            for (int i = 0; i < bonusCombo.objectWithColor.Length; i++)
            {
                bonusCombo.objectWithColor[i].color = new Color32(0, 222, 254, (byte)(bonusCombo.objectWithColor[i].color.a * 255));
            }
        }
        else
        {
            GameManager.Instance.GetSoundManager().AddFxSound(GameManager.mainSoundHolder, "interfata/ComboFail", false);
            bonusCombo.textCombo.color = new Color32(255, 0, 0, 255);

            bonusCombo.textCombo.text = "SUPER COMBO FAILED";

            for (int i = 0; i < bonusCombo.objectWithColor.Length; i++)
            {
                bonusCombo.objectWithColor[i].color = new Color32(255, 0, 0, (byte)(bonusCombo.objectWithColor[i].color.a * 255));
            }
        }
        superComboPrefabAnimator.SetBool("comboBool", true);
        Invoke("HideSuperComboNotification", 1.5f);
    }





    /// <summary>
    /// Runs on physics contacts only while this component is enabled; the tag tests are separate
    /// ifs, and the blood counter check at the end runs for every collision.
    /// </summary>
    void OnCollisionEnter(Collision col)
	{
        if (enabled)
        {
            if (col.gameObject.tag == "Untagged")
            {
                GameManager.Instance.GetSoundManager().AddFxSound(GameManager.mainSoundHolder, "ImpactSoundObstacles", false);
            }
            // Heavy obstacles raise the linecast end and place one pooled sparkle per contact
            // point; an empty pool leaves the whole handler, skipping the blood check.
            if (col.gameObject.tag == "HugeObstacles")
            {
                linecastObject.localPosition = new Vector3(linecastObject.localPosition.x, -5, linecastObject.localPosition.z);
                GameManager.Instance.GetSoundManager().AddFxSound(GameManager.mainSoundHolder, "ImpactSoundObstacles", false);
                foreach (ContactPoint cpoint in col.contacts)
                {
                    GameObject impactSparkle = PoolingScript.current.GetSparkleHitObstacleObject();
                    if (impactSparkle == null) return;
                    impactSparkle.transform.position = cpoint.point;
                    impactSparkle.transform.eulerAngles = Vector3.zero;
                    impactSparkle.SetActive(true);
                }
            }


         
            // Boss damage is a percentage of the boss's starting life: base + (k / kit maximum) *
            // kit level. The base and k depend on whether currentCar + 1 equals, exceeds or trails
            // currentLevel. For example, base 30, k 30, maximum 5 and level 2 give 42 percent,
            // which is 420 of 1000 life.
            if (col.gameObject.tag == "ZombiBoss")
            {

                ZombieGeneric zombiInfo = col.gameObject.GetComponent<ZombieGeneric>();


                // Slowdown scales with resistance and speed: resistance 10 at vz 20 with top speed
                // 40 removes 5.
                float newSpeedX = zombiInfo.zombie.resistance * carRigidbody.velocity.z / engine.maxSpeed;

                // With at most two wheels airborne, the car loses the full slowdown. If that would
                // stop it, the car is instead kicked upward at a point one unit behind it and its
                // forward speed is set to 0.
                if (wheelsOnAir < 3 && zombiInfo.zombie.resistance > 0)
                {
                    if (gameStatus.savedProperties.currentCar + 1 == gameStatus.savedProperties.currentLevel)
                    {

                        zombiInfo.HitZombie(((30 + (30 / gameStatus.maxUpgradeForZombieKit[gameStatus.savedProperties.currentCar]) * gameStatus.currentZombieKit)) * zombiInfo.zombieLifeAtStart / 100);

                    }

                    else if (gameStatus.savedProperties.currentCar + 1 > gameStatus.savedProperties.currentLevel)
                    {

                        zombiInfo.HitZombie(((70 + (90 / gameStatus.maxUpgradeForZombieKit[gameStatus.savedProperties.currentCar]) * gameStatus.currentZombieKit)) * zombiInfo.zombieLifeAtStart / 100);
                    }
                    else
                    {
                        zombiInfo.HitZombie(((10 + (16 / gameStatus.maxUpgradeForZombieKit[gameStatus.savedProperties.currentCar]) * gameStatus.currentZombieKit)) * zombiInfo.zombieLifeAtStart / 100);
                    }

                    if (carRigidbody.velocity.z - newSpeedX > 0)
                    {
                        carRigidbody.velocity = new Vector3(carRigidbody.velocity.x, carRigidbody.velocity.y, carRigidbody.velocity.z - newSpeedX);
                    }
                    else
                    {
                        carRigidbody.AddForceAtPosition(new Vector3(0, 1, 0) * ((30 * carRigidbody.velocity.z) / engine.maxSpeed), new Vector3(carRigidbody.transform.position.x, carRigidbody.transform.position.y, carRigidbody.transform.position.z - 1), ForceMode.VelocityChange);
                        carRigidbody.velocity = new Vector3(carRigidbody.velocity.x, carRigidbody.velocity.y, 0);
                    }
                }
                else if (zombiInfo.zombie.resistance > 0)
                {

                    if (gameStatus.savedProperties.currentCar + 1 == gameStatus.savedProperties.currentLevel)
                    {
                        zombiInfo.HitZombie(((30 + (30 / gameStatus.maxUpgradeForZombieKit[gameStatus.savedProperties.currentCar]) * gameStatus.currentZombieKit)) * zombiInfo.zombieLifeAtStart / 100);

                    }
                    else if (gameStatus.savedProperties.currentCar + 1 > gameStatus.savedProperties.currentLevel)
                    {

                        zombiInfo.HitZombie(((70 + (90 / gameStatus.maxUpgradeForZombieKit[gameStatus.savedProperties.currentCar]) * gameStatus.currentZombieKit)) * zombiInfo.zombieLifeAtStart / 100);
                    }
                    else
                    {
                        zombiInfo.HitZombie(((10 + (16 / gameStatus.maxUpgradeForZombieKit[gameStatus.savedProperties.currentCar]) * gameStatus.currentZombieKit)) * zombiInfo.zombieLifeAtStart / 100);
                    }

                    if (carRigidbody.velocity.z - (newSpeedX / 2) > 0)
                    {
                        carRigidbody.velocity = new Vector3(carRigidbody.velocity.x, carRigidbody.velocity.y, carRigidbody.velocity.z - (newSpeedX / 2));
                    }
                    else
                    {
                        carRigidbody.velocity = new Vector3(carRigidbody.velocity.x, carRigidbody.velocity.y, 0);
                    }
                }
                else
                {
                    if (gameStatus.savedProperties.currentCar + 1 == gameStatus.savedProperties.currentLevel)
                    {
                        zombiInfo.HitZombie(((30 + (30 / gameStatus.maxUpgradeForZombieKit[gameStatus.savedProperties.currentCar]) * gameStatus.currentZombieKit)) * zombiInfo.zombieLifeAtStart / 100);

                    }
                    else if (gameStatus.savedProperties.currentCar + 1 > gameStatus.savedProperties.currentLevel)
                    {

                        zombiInfo.HitZombie(((70 + (90 / gameStatus.maxUpgradeForZombieKit[gameStatus.savedProperties.currentCar]) * gameStatus.currentZombieKit)) * zombiInfo.zombieLifeAtStart / 100);
                    }
                    else
                    {
                        zombiInfo.HitZombie(((10 + (16 / gameStatus.maxUpgradeForZombieKit[gameStatus.savedProperties.currentCar]) * gameStatus.currentZombieKit)) * zombiInfo.zombieLifeAtStart / 100);
                    }
                }
            }

            // The rhino boss takes lower damage percentages; while mostly grounded, every hit
            // kicks the car up and sets its forward speed to -10, pushing it back.
            if (col.gameObject.tag == "ZombiRhinoBoss")
            {

                ZombieGeneric zombiInfo = col.gameObject.GetComponent<ZombieGeneric>();


                float newSpeedX = zombiInfo.zombie.resistance * carRigidbody.velocity.z / engine.maxSpeed;

                if (wheelsOnAir < 3 && zombiInfo.zombie.resistance > 0)
                {
                    if (gameStatus.savedProperties.currentCar + 1 == gameStatus.savedProperties.currentLevel)
                    {

                        zombiInfo.HitZombie(((10 + (30 / gameStatus.maxUpgradeForZombieKit[gameStatus.savedProperties.currentCar]) * gameStatus.currentZombieKit)) * zombiInfo.zombieLifeAtStart / 100);

                    }

                    else if (gameStatus.savedProperties.currentCar + 1 > gameStatus.savedProperties.currentLevel)
                    {

                        zombiInfo.HitZombie(((30 + (90 / gameStatus.maxUpgradeForZombieKit[gameStatus.savedProperties.currentCar]) * gameStatus.currentZombieKit)) * zombiInfo.zombieLifeAtStart / 100);
                    }
                    else
                    {
                        zombiInfo.HitZombie(((5 + (16 / gameStatus.maxUpgradeForZombieKit[gameStatus.savedProperties.currentCar]) * gameStatus.currentZombieKit)) * zombiInfo.zombieLifeAtStart / 100);
                    }


                    carRigidbody.AddForceAtPosition(new Vector3(0, 1, 0) * ((30 * carRigidbody.velocity.z) / engine.maxSpeed), new Vector3(carRigidbody.transform.position.x, carRigidbody.transform.position.y, carRigidbody.transform.position.z - 1), ForceMode.VelocityChange);
                    carRigidbody.velocity = new Vector3(carRigidbody.velocity.x, carRigidbody.velocity.y, -10);

                    
                }
                else if (zombiInfo.zombie.resistance > 0)
                {

                    if (gameStatus.savedProperties.currentCar + 1 == gameStatus.savedProperties.currentLevel)
                    {
                        zombiInfo.HitZombie(((10 + (30 / gameStatus.maxUpgradeForZombieKit[gameStatus.savedProperties.currentCar]) * gameStatus.currentZombieKit)) * zombiInfo.zombieLifeAtStart / 100);

                    }
                    else if (gameStatus.savedProperties.currentCar + 1 > gameStatus.savedProperties.currentLevel)
                    {

                        zombiInfo.HitZombie(((30 + (90 / gameStatus.maxUpgradeForZombieKit[gameStatus.savedProperties.currentCar]) * gameStatus.currentZombieKit)) * zombiInfo.zombieLifeAtStart / 100);
                    }
                    else
                    {
                        zombiInfo.HitZombie(((5 + (16 / gameStatus.maxUpgradeForZombieKit[gameStatus.savedProperties.currentCar]) * gameStatus.currentZombieKit)) * zombiInfo.zombieLifeAtStart / 100);
                    }

                    if (carRigidbody.velocity.z - (newSpeedX / 2) > 0)
                    {
                        carRigidbody.velocity = new Vector3(carRigidbody.velocity.x, carRigidbody.velocity.y, carRigidbody.velocity.z - (newSpeedX / 2));
                    }
                    else
                    {
                        carRigidbody.velocity = new Vector3(carRigidbody.velocity.x, carRigidbody.velocity.y, 0);
                    }
                }
                else
                {
                    if (gameStatus.savedProperties.currentCar + 1 == gameStatus.savedProperties.currentLevel)
                    {
                        zombiInfo.HitZombie(((10 + (30 / gameStatus.maxUpgradeForZombieKit[gameStatus.savedProperties.currentCar]) * gameStatus.currentZombieKit)) * zombiInfo.zombieLifeAtStart / 100);

                    }
                    else if (gameStatus.savedProperties.currentCar + 1 > gameStatus.savedProperties.currentLevel)
                    {

                        zombiInfo.HitZombie(((30 + (90 / gameStatus.maxUpgradeForZombieKit[gameStatus.savedProperties.currentCar]) * gameStatus.currentZombieKit)) * zombiInfo.zombieLifeAtStart / 100);
                    }
                    else
                    {
                        zombiInfo.HitZombie(((5 + (16 / gameStatus.maxUpgradeForZombieKit[gameStatus.savedProperties.currentCar]) * gameStatus.currentZombieKit)) * zombiInfo.zombieLifeAtStart / 100);
                    }
                }
            }

            // The zombie's collider is disabled first so one zombie is hit once. It loses all its
            // current life, and the car slows by the same rule used for bosses.
            if (col.gameObject.tag == "Zombi")
            {

                ZombieGeneric zombiInfo = col.gameObject.GetComponent<ZombieGeneric>();

                col.collider.enabled = false;

                float newSpeedX = zombiInfo.zombie.resistance * carRigidbody.velocity.z / engine.maxSpeed;

                if (wheelsOnAir < 3 && zombiInfo.zombie.resistance > 0)
                {
                    if (carRigidbody.velocity.z - newSpeedX > 0)
                    {
                        carRigidbody.velocity = new Vector3(carRigidbody.velocity.x, carRigidbody.velocity.y, carRigidbody.velocity.z - newSpeedX);
                    }
                    else
                    {
                        carRigidbody.velocity = new Vector3(carRigidbody.velocity.x, carRigidbody.velocity.y, 0);
                    }
                    zombiInfo.HitZombie(zombiInfo.zombie.life);
                }
                else if (zombiInfo.zombie.resistance > 0)
                {
                    if (carRigidbody.velocity.z - (newSpeedX / 2) > 0)
                    {
                        carRigidbody.velocity = new Vector3(carRigidbody.velocity.x, carRigidbody.velocity.y, carRigidbody.velocity.z - (newSpeedX / 2));
                    }
                    else
                    {
                        carRigidbody.velocity = new Vector3(carRigidbody.velocity.x, carRigidbody.velocity.y, 0);
                    }
                    zombiInfo.HitZombie(zombiInfo.zombie.life);
                }
                else
                {
                    zombiInfo.HitZombie(zombiInfo.zombie.life);
                }

                // A new combo window opens only when none is running and no special combo is
                // active; coins count only while a window is open, but the hit count always grows.
                if (!startComboBool && !startSpecialCombo)
                {
                    numberoFZombiesCombo = 0;
                    coinsInCombo = 0;
                    StartCoroutine(StartComboCorutine());
                }
                if (startComboBool)
                {
                    coinsInCombo += zombiInfo.zombie.money;
                }

                zombieHitForBloodOnScreen++;
                
                numberoFZombiesCombo++;
            }

            // Every 5 to 9 zombie hits the blood effect fires and a new threshold is drawn.
            if(zombieHitForBloodOnScreen >= numberWhenBloodOnScreenAppear)
            {
                zombieHitForBloodOnScreen = 0;
                numberWhenBloodOnScreenAppear = UnityEngine.Random.Range(5, 10);
                TriggerBloodOnScreenEvent();
            }
        }
	}

    /// <summary>
    /// Handles trigger zones only while this component is enabled; each tag is tested separately.
    /// </summary>
    void OnTriggerEnter(Collider other)
    {
        if (enabled)
        {
            // The finish trigger is disabled so it fires once.
            if (other.tag == "Finish")
            {
                other.enabled = false;
                TriggerFinishReachedEvent();
                ObjectForHitOutOftarget();
            }
            // The checkpoint is retagged and disabled so it counts once. The number is the last
            // character of its parent's name, so a name ending in 3 reads checkpointPosition[2]; a
            // non-digit there makes int.Parse throw.
            if (other.tag == "Checkpoint")
            {
                other.tag = "Untagged";
                other.enabled = false;
                keyObject = other.gameObject.transform.parent.FindChild("Cheie");
                GameObject keyEffect = Instantiate(keyObject.GetComponent<KeyRotationIdle>().keyEffect) as GameObject;
                keyEffect.transform.position = keyObject.transform.position;
                keyEffect.transform.eulerAngles = Vector3.zero;

                int checkpointNumber = int.Parse(other.gameObject.transform.parent.name.Substring(other.gameObject.transform.parent.name.Length - 1));

                // Projects the key from the main camera's screen position into the GUI camera's
                // world, so it starts at the same screen spot on the UI layer, then tweens its
                // scale and moves it toward the stored checkpoint position shifted 3 units on x.
                Vector3 convert = mainCameraGeneric.WorldToScreenPoint(keyObject.position);
                keyObject.position = guiCamera.ScreenToWorldPoint(convert);
                Vector3 posToMove = InGameInterfaceController.checkpointPosition[checkpointNumber - 1];
                keyObject.gameObject.layer = LayerMask.NameToLayer("UI");
                keyObject.GetComponent<KeyRotationIdle>().speedUpRotation();
                tween.MakeTween(MoveTween.ScaleTo, keyObject.gameObject, 0.3f, 0.3f, 0.3f, 1f, iTween.EaseType.linear, true, "DoNothing", gameObject, 0f, string.Empty, true);
                tween.MakeTween(MoveTween.MoveTo, keyObject.gameObject, posToMove.x + 3, posToMove.y, posToMove.z, 1f, iTween.EaseType.linear, false, "RemoveColectable", gameObject, 0f, string.Empty, true);
                TriggerCheckpointReachedEvent();
            }
            if (other.tag == "Death")
            {
                TriggerCarIsDeadEvent();
            }
            // Only one tutorial popup is raised until tutorialTrigger is cleared; the trigger's
            // name picks the popup.
            if (other.tag == "Tutorial" && !tutorialTrigger)
            {
                other.enabled = false;
                tutorialTrigger = true;
                if (other.name == "TutorialFire")
                {
                    TriggerNextTutoriaEvent(PopupNames.TutorialFire_Popup);
                }
                if (other.name == "TutorialTilt")
                {
                    TriggerNextTutoriaEvent(PopupNames.TutorialTilt_Popup);
                }
            }
            // The zone sound fades in only with sound on; leaving the zone fades it out either
            // way.
            if (other.tag == "ZoneZombieSound" && gameStatus.savedProperties.soundOn)
            {
                GameManager.Instance.GetSoundManager().FadeInZobieZoneSound(zoneZombieSound.audioSource, 2);
            }

            // Starting a special combo sets the hit counter to -1, takes the target count from the
            // zone's child count, and reports the start as short (6 or fewer) or long.
            if (other.tag == "ComboZombie" && !startSpecialCombo)
            {
                print("RESETEZ VARIABILE SI INCEP SA NUMAR");
                numberOfComboZombies = -1;
                startSpecialCombo = true;
                totalComboZombieForHit = other.gameObject.transform.childCount;

                if (totalComboZombieForHit <= 6)
                {
                    GameOps.ReportEvent("super_combo_short", new object[]{
                    "super_combo_start" ,
                    true ,
                    "current_level" , gameStatus.savedProperties.currentLevel.ToString() ,
                    "coins_balance" , gameStatus.savedProperties.coins.ToString() ,
                    "last_played_day" , gameStatus.savedProperties.numberOfDay.ToString() ,
                    "total_coins_spent" , gameStatus.savedPropertiesSecond.coinsSpent.ToString() ,
                    "max_vehicle" , (gameStatus.savedProperties.carsUnlock + 1).ToString() });
                }
                else
                {
                    GameOps.ReportEvent("super_combo_long", new object[]{
                    "super_combo_start" ,
                    true ,
                    "current_level" , gameStatus.savedProperties.currentLevel.ToString() ,
                    "coins_balance" , gameStatus.savedProperties.coins.ToString() ,
                    "last_played_day" , gameStatus.savedProperties.numberOfDay.ToString() ,
                    "total_coins_spent" , gameStatus.savedPropertiesSecond.coinsSpent.ToString() ,
                    "max_vehicle" , (gameStatus.savedProperties.carsUnlock + 1).ToString() });
                }
                // A trigger name like "Combo_3" gives zone 3; a non-number after the underscore
                // leaves 0, and a name with no underscore makes the index throw.
                Int32.TryParse(other.gameObject.name.Split('_')[1],out specialComboZoneNumber);
                LevelController.TriggerSpecialComboHolderEvent(true);
            }
        }
    }

    /// <summary>
    /// Unlike the enter handler, this runs even while the component is disabled.
    /// </summary>
    void OnTriggerExit(Collider other)
    {
        if (other.tag == "ZoneZombieSound")
        {
            GameManager.Instance.GetSoundManager().FadeOutZobieZoneSound(zoneZombieSound.audioSource, 2);
        }



        // Ends a special combo once, clearing the guards after half a second. Success needs hits
        // (counter + 1) to reach the zone's total: with 5 targets, counter 4 succeeds and counter
        // 3 fails. Either way the result is reported and the banner shown.
        if (other.tag == "ComboZombie" && !endSpecialCombo)
        {
            endSpecialCombo = true;
            StartCoroutine(ResetSpecialComboVariable());
            print("Afisam ce am facut in combo, am reusit sau nu!");
            LevelController.TriggerSpecialComboHolderEvent(false);

            if (numberOfComboZombies + 1 >= totalComboZombieForHit)
            {
                if (totalComboZombieForHit <= 6)
                {
                    GameOps.ReportEvent("super_combo_short", new object[]{
                    "complete_super_combo" ,
                    true ,
                    "current_level" , gameStatus.savedProperties.currentLevel.ToString() ,
                    "zombie_hit" , (numberOfComboZombies + 1).ToString() ,
                    "coins_balance" , gameStatus.savedProperties.coins.ToString() ,
                    "last_played_day" , gameStatus.savedProperties.numberOfDay.ToString() ,
                    "total_coins_spent" , gameStatus.savedPropertiesSecond.coinsSpent.ToString() ,
                    "max_vehicle" , (gameStatus.savedProperties.carsUnlock + 1).ToString() });
                }
                else
                {
                    GameOps.ReportEvent("super_combo_long", new object[]{
                    "complete_super_combo" ,
                    true ,
                    "current_level" , gameStatus.savedProperties.currentLevel.ToString() ,
                    "zombie_hit" , (numberOfComboZombies + 1).ToString() ,
                    "coins_balance" , gameStatus.savedProperties.coins.ToString() ,
                    "last_played_day" , gameStatus.savedProperties.numberOfDay.ToString() ,
                    "total_coins_spent" , gameStatus.savedPropertiesSecond.coinsSpent.ToString() ,
                    "max_vehicle" , (gameStatus.savedProperties.carsUnlock + 1).ToString() });
                }


                ShowComboNotificationForSpecialCombo(true);
            }
            else
            {
                if (totalComboZombieForHit <= 6)
                {
                    GameOps.ReportEvent("super_combo_short", new object[]{
                    "complete_super_combo" ,
                    false ,
                    "current_level" , gameStatus.savedProperties.currentLevel.ToString() ,
                    "zombie_hit" , (numberOfComboZombies + 1).ToString() ,
                    "coins_balance" , gameStatus.savedProperties.coins.ToString() ,
                    "last_played_day" , gameStatus.savedProperties.numberOfDay.ToString() ,
                    "total_coins_spent" , gameStatus.savedPropertiesSecond.coinsSpent.ToString() ,
                    "max_vehicle" , (gameStatus.savedProperties.carsUnlock + 1).ToString() });
                }
                else
                {
                    GameOps.ReportEvent("super_combo_long", new object[]{
                    "complete_super_combo" ,
                    false ,
                    "current_level" , gameStatus.savedProperties.currentLevel.ToString() ,
                    "zombie_hit" , (numberOfComboZombies + 1).ToString() ,
                    "coins_balance" , gameStatus.savedProperties.coins.ToString() ,
                    "last_played_day" , gameStatus.savedProperties.numberOfDay.ToString() ,
                    "total_coins_spent" , gameStatus.savedPropertiesSecond.coinsSpent.ToString() ,
                    "max_vehicle" , (gameStatus.savedProperties.carsUnlock + 1).ToString() });
                }
                ShowComboNotificationForSpecialCombo(false);
            }
        }
    }

    /// <summary>
    /// The half-second delay keeps both guards set, so a second exit event from the same zone is
    /// ignored.
    /// </summary>
    IEnumerator ResetSpecialComboVariable()
    {
        yield return new WaitForSeconds(0.5f);
        startSpecialCombo = false;
        endSpecialCombo = false;
    }





    /// <summary>
    /// Per-wheel bundle: the visual transform and collider are paired by name in InitializeCar,
    /// rotationValue accumulates spin degrees without wrapping, isOnAir is rewritten on each wheel
    /// pass, the animation is scrubbed by suspension travel, and the skidmark is switched on and
    /// off.
    /// </summary>
    [Serializable]
    protected class Wheel
    {
        public Transform transform;
        public WheelCollider collider;
        public float rotationValue;
        public bool isOnAir;
        public Animation animation;
        
        public ParticleSystem dustParticleSystem;
        public ParticleSystem dustParticleSystem1;
        public ParticleSystem dustParticleSystem2;
        public GameObject skidmark;
    }
}
