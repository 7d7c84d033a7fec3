/*
 * Builds Level_1 in code and runs the level's real scripts against it, driving them the way the
 * game would be driven. Play registers the prefabs as assets and a scene builder for Level_1, then
 * boots the game; the builder sets the status defaults on the first load only, and rebuilds the
 * scene on every load. The tests then act through pointer events, tilt, SendMessage to triggers
 * and colliders, and direct teleports. They assert on LevelController's static fields, the saved
 * properties, Time.timeScale and objects found by name, so the names given in Build and Interface
 * are part of what the tests depend on.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Level_1 built in code: just the objects LevelController, InGameInterfaceController, the cars,
/// the zombies and the end-level popup look up, and the prefabs they load. Shared by the level,
/// end-level and car tests.
/// </summary>
internal static class Level
{
    /// <summary>
    /// Positions along z. With distanceCoins[0] at 1 and regularZombieCoins[0] at 20, the finish
    /// test expects FinishZ plus one zombie: 500 + 20 = 520 coins.
    /// </summary>
    public const float FinishZ = 500f, CheckpointZ = 200f;

    /// <summary>A first start, which loads Level_1 at once, into the level built here. tune changes
    /// the game status as the scene is built (after the bundled config was read).</summary>
    public static GameManager Play(Action<GameStatus> tune = null, int car = 0, float seconds = 3f)
    {
        // NewWorld comes first, so the assets and the scene callback registered next are the ones
        // Boot starts with.
        Harness.NewWorld();
        Prefabs(car);
        // Captured by the closure below. Level_1 loads again on a restart, and on that load the
        // defaults and tune are skipped, so values changed during play (energy, day) survive the
        // reload.
        bool first = true;
        Engine.AddScene("Level_1", () =>
        {
            GameStatus gs = GameManager.Instance.GetGameStatus();
            if (first)
            {
                Defaults(gs, car);
                tune?.Invoke(gs);
                first = false;
            }
            // Build runs on every load, outside the first-load guard, so a restarted level gets a
            // new set of objects.
            Build();
        });
        // The tests begin acting only after Boot returns, which lets the scene and the level
        // scripts settle for the given seconds (3 by default).
        return Harness.Boot(seconds);
    }

    public static GameStatus Status { get { return GameManager.Instance.GetGameStatus(); } }
    /// <summary>
    /// The prefab is registered as "Cars/MainCar" + car, and Prefab names it after the last path
    /// segment. The placed copy carries Unity's "(Clone)" suffix, so car 0 is found as
    /// "MainCar0(Clone)". GameObject.Find returns null if that car is inactive or missing.
    /// </summary>
    public static GameObject Car { get { return GameObject.Find("MainCar" + Status.savedProperties.currentCar + "(Clone)"); } }
    /// <summary>
    /// Fetched anew on every read, so each assertion sees the input state at the moment it is read.
    /// </summary>
    public static UserInput Input { get { return LevelController.Instance.GetPlayerInputController().GetInput(); } }

    /// <summary>An on-screen button pressed and let go as a finger would (EventSystem → ButtonsEventTriggers).</summary>
    public static void Tap(string button, float hold = 0f)
    {
        // GameObject.Find only sees active objects, so the button must be showing at the time of
        // the tap.
        GameObject b = GameObject.Find(button);
        EventSystem.PointerDown(b);
        // One step between down and the hold, so the press is handled even when hold is 0. The
        // step after the release lets the release be handled before the caller asserts.
        Engine.Step();
        Engine.Run(hold);
        EventSystem.PointerUp(b);
        Engine.Step();
    }

    /// <summary>A 3D button of the end popup, hit as the input manager reports it.</summary>
    public static void Hit(GameObject button)
    {
        // The end popup's buttons are 3D colliders with no UI event triggers, so the hit goes
        // straight to the input manager instead of through EventSystem.
        GameManager.Instance.GetInputManager().TriggerButtonDownEvent(button);
        Engine.Step();
    }

    /// <summary>The car enters (or leaves) a trigger, as the physics engine would report it.</summary>
    public static void Touch(GameObject other, string message = "OnTriggerEnter")
    {
        // Passes other's Collider. An object without one sends null.
        Car.SendMessage(message, other.GetComponent<Collider>());
        Engine.Step();
    }

    /// <summary>The car runs into a zombie.</summary>
    public static void Ram(GameObject zombie)
    {
        // Does not step the engine. Callers run the engine afterwards, and several rams can land
        // in the same frame, as the combo test does with three.
        Car.SendMessage("OnCollisionEnter", new Collision { collider = zombie.GetComponent<Collider>() });
    }

    public static void DriveTo(float z)
    {
        // Teleports the car without stepping through the distance between. The failed-run test
        // pays on the z given here.
        Car.transform.position = new Vector3(0, 0, z);
        Engine.Step();
    }

    static void Defaults(GameStatus gs, int car)
    {
        // Turns off the tutorials, marks the intro as seen and zeroes the coins, so a plain Play
        // starts driving at once and coin assertions count from 0. Tests that need the tutorial
        // turn the flags back on in tune, which runs after this.
        SavedProperties sp = gs.savedProperties;
        sp.currentCar = car;
        sp.isTutorial = sp.isGunTutorial = false;
        sp.introInLevel[0] = true;
        sp.coins = 0;
        // The [0] entries are the ones the tests check for Level_1 (see highDistance[0] in the
        // tests).
        gs.regularZombieCoins[0] = 20;
        gs.distanceCoins[0] = 1;
        gs.specialComboShortCoins[0] = 200;
        gs.bonusForHighScore = 10;
        // The replay case of the failed-run test expects half the distance, for example 150 gives
        // 75.
        gs.moneyPenaltyPercent = 50;
        // Three kills at 20 make 60, and 20% of that is the 12 bonus. The combo notification shows
        // the sum: "3xCombo = 72$".
        gs.percentFor3Zombies = 20;
        gs.videoRewardMoneyPercentage = new[] { 40, 50, 60 };
        gs.savedPropertiesSecond.keyRewardForWatchVideo = 1;
        gs.savedPropertiesSecond.minutesForRechargeVideoRewardForDoubleCoinsAndKeyBonus = 0;
        // Row 0 becomes 10, 20, 30, 40, 50.
        for (int i = 0; i < 5; i++) gs.firstSetOfBoxes[0, i] = 10 * (i + 1);
        for (int i = 0; i < 3; i++) gs.bigPrizeForFirstSetOfBoxes[0, i] = 1000;
    }

    #region the scene

    static GameObject Add(GameObject parent, string name, params Type[] components)
    {
        return Harness.Child(parent, name, components);
    }

    /// <summary>
    /// T comes first in the component list, then more. The T component of the new child is
    /// returned, for example Add&lt;Text&gt;(ui, "ComboNumber") gives the Text.
    /// </summary>
    static T Add<T>(GameObject parent, string name, params Type[] more) where T : Component
    {
        return Add(parent, name, new[] { typeof(T) }.Concat(more).ToArray()).GetComponent<T>();
    }

    /// <summary>
    /// Tagged "Zombi" and placed at (0, 0, z). kind adds the zombie script after the Animator, the
    /// Rigidbody and the BoxCollider.
    /// </summary>
    static GameObject Zombie(GameObject group, string name, Type kind, float z)
    {
        GameObject zombie = Add(group, name, typeof(Animator), typeof(Rigidbody), typeof(BoxCollider), kind);
        zombie.tag = "Zombi";
        zombie.transform.position = new Vector3(0, 0, z);
        return zombie;
    }

    static void Build()
    {
        GameObject camera = Add(null, "Main Camera", typeof(Camera), typeof(Animator));
        Add(camera, "SpeedParticles", typeof(ParticleSystem));
        Add(null, "SpecialZombiesForIntro");
        Add(null, "FireButtonHolder", typeof(Animator));
        // Text sits two levels below ComboNotification. The combo test reaches it through
        // GetComponentInChildren.
        Add<Text>(Add(Add(null, "ComboNotification", typeof(Animator)), "Banner"), "Text");
        var superCombo = Add<BonusComboNotification>(null, "BonusComboNotification", typeof(Animator));
        superCombo.textCombo = Add<Text>(superCombo.gameObject, "Text");
        superCombo.objectWithColor = new[] { Add<Image>(superCombo.gameObject, "Frame") };

        GameObject canvas = Add(null, "Canvas", typeof(RectTransform), typeof(Canvas), typeof(CanvasGroup));
        GameObject outOfFuel = Add(canvas, "OutOfFuelPrefab", typeof(Animator));
        GameObject banner = Add(outOfFuel, "Banner");
        Add(banner, "OutOfFuelText", typeof(Text));
        Add(banner, "OutOfFuelImage");
        // Starts inactive. GameObject.Find only finds active objects, so the failed-run test can
        // read OutOfFuelText only once the level has shown the banner.
        outOfFuel.SetActive(false);
        Interface(canvas);

        // The Finish, Cliff and tutorial colliders differ only by name, tag and position. Touch
        // hands them to the car as triggers.
        GameObject finish = Add(null, "Finish", typeof(BoxCollider));
        finish.tag = "Finish";
        finish.transform.position = new Vector3(0, 0, FinishZ);
        GameObject death = Add(null, "Cliff", typeof(BoxCollider));
        death.tag = "Death";
        foreach (string tutorial in new[] { "TutorialFire", "TutorialTilt" })
            Add(null, tutorial, typeof(BoxCollider)).tag = "Tutorial";

        GameObject holder = Add(null, "LevelScriptsHolder");
        // In Unity, components added to an inactive object do not Awake until it is activated.
        // LevelController therefore wakes only at the end of Build, after every field below has
        // been set and its children exist.
        holder.SetActive(false);
        LevelController level = holder.AddComponent<LevelController>();
        level.startPosition = Add(holder, "Start").transform;
        GameObject checkpoints = Add(holder, "Checkpoints");
        GameObject checkpoint = Add(checkpoints, "Checkpoint1");
        checkpoint.transform.position = new Vector3(0, 0, CheckpointZ);
        // Touching the gate twice still leaves numberOfKey at 1 in the finish test.
        Add(checkpoint, "Gate", typeof(BoxCollider)).tag = "Checkpoint";
        Add<KeyRotationIdle>(checkpoint, "Cheie").keyEffect = Asset("KeyEffect");
        level.CheckpointHolder = checkpoints.transform;
        GameObject zombies = Add(holder, "Zombies");
        GameObject slim = Add(zombies, "Slim");
        // Three slim zombies at z 60, 61 and 62, named Slim0 to Slim2 for GameObject.Find.
        for (int i = 0; i < 3; i++) Zombie(slim, "Slim" + i, typeof(ZombieSlim), 60 + i);
        GameObject zone = Add(zombies, "ComboZombieZone_1", typeof(BoxCollider));
        zone.tag = "ComboZombie";
        // The combo zombies sit inside the zone's collider at z 100 to 102, and each gets a
        // ZombieNumber TextMesh child.
        for (int i = 0; i < 3; i++) Add(Zombie(zone, "Combo" + i, typeof(ZombieCombo), 100 + i), "ZombieNumber", typeof(TextMesh));
        level.zombieHolder = zombies.transform;
        // The TriggerData goes on the parent and the BoxCollider with the TriggerEvent on the
        // child Barrel, at z 80. The gun test removes it with a bullet.
        GameObject prop = Add(Add(null, "Barrels++", typeof(TriggerData)), "Barrel", typeof(BoxCollider), typeof(TriggerEvent));
        prop.transform.position = new Vector3(0, 0, 80);
        holder.SetActive(true);
    }

    static void Interface(GameObject canvas)
    {
        GameObject ui = Add(canvas, "InGameInterface", typeof(RectTransform), typeof(CanvasGroup));
        var c = ui.AddComponent<InGameInterfaceController>();
        // Each button is named after its AllButtons value, which is how Tap and the tests find
        // "LeftButton_InGameInterface" and the rest.
        Func<AllButtons, Button> button = b => Add<Button>(ui, b.ToString(), typeof(RectTransform), typeof(Image), typeof(ButtonsEventTriggers), typeof(Animator));
        c.interfaceButtons = new[] { AllButtons.UpButton_InGameInterface, AllButtons.DownButton_InGameInterface, AllButtons.LeftButton_InGameInterface,
            AllButtons.RightButton_InGameInterface, AllButtons.FireButton_InGameInterface, AllButtons.BoostButton_InGameInterface,
            AllButtons.PauseButton_InGameInterface }.Select(button).ToArray();
        // Indexes into the order of the array above: 4 is Fire and 5 is Boost. Reordering that
        // list changes which buttons these point to.
        c.fireButton = c.interfaceButtons[4].gameObject;
        c.boostButton = c.interfaceButtons[5].gameObject;
        // Created but not stored on the controller. The tutorial test reaches them by name through
        // Tap.
        foreach (AllButtons close in new[] { AllButtons.CloseTutorialController, AllButtons.CloseTutorialFuel, AllButtons.CloseTutorialProgressBar, AllButtons.CloseTutorialGun })
            button(close);
        c.fuelBar = Add<RectTransform>(ui, "FuelBar");
        c.fuelBarColor = Add<Image>(ui, "FuelBarColor");
        c.fuelIndicatorColor = Add<Image>(ui, "FuelIndicator");
        c.fuelBGColor = Add<Image>(ui, "FuelBG");
        c.fuelBgAnimation = Add<Animator>(ui, "FuelBGAnimation");
        c.boostIndicator = Add<Image>(ui, "BoostIndicator");
        c.shootIndicator = Add<Image>(ui, "ShootIndicator");
        c.carProgress = Add<RectTransform>(ui, "CarProgress");
        c.carProgressLastDay = Add<RectTransform>(ui, "CarProgressLastDay");
        c.checkpointObjectHolder = Add(ui, "CheckpointMarkers").transform;
        Add(c.checkpointObjectHolder.gameObject, "Marker1", typeof(RectTransform));
        c.bonusFuelIndicator = Add(ui, "BonusFuelIndicator");
        c.bonusFuel = Add<Image>(c.bonusFuelIndicator, "Fill");
        c.bonusDoubleCoinIndicator = Add(ui, "BonusDoubleCoinIndicator");
        c.bonusDoubleCoin = Add<Image>(c.bonusDoubleCoinIndicator, "Fill");
        // Three blood images, Blood0 to Blood2.
        c.bloodOnScreenObjects = Enumerable.Range(0, 3).Select(i => Add<Image>(ui, "Blood" + i)).ToArray();
        c.tutorialAnimator = Add<Animator>(ui, "Tutorials");
        // Add returns the inner child, and .transform.parent steps back up to the holder. The
        // holder is what gets stored, with its animated child inside it.
        c.controlTutorialHolder = Add(Add(ui, "ControlTutorial"), "Hand", typeof(Animator)).transform.parent;
        c.fuelTutorialHolder = Add(Add(ui, "FuelTutorial"), "Arrow", typeof(Animator)).transform.parent;
        c.progressTutorialHolder = Add(Add(ui, "ProgressTutorial"), "Arrow", typeof(Animator)).transform.parent;
        c.gunTutorialHolder = Add(Add(ui, "GunTutorial"), "Arrow", typeof(Animator)).transform.parent;
        c.comboBonusHolderAnimator = Add<Animator>(ui, "ComboBonusHolder");
        c.comboBonusBackground = Add<RectTransform>(ui, "ComboBonusBackground");
        c.specialComboZombieHeadEmptyHolder = Add(ui, "EmptyHeads").transform;
        c.specialComboZombieHeadFullHolder = Add(ui, "FullHeads").transform;
        // Six heads each under the empty holder and the full holder, with matching names Head0 to
        // Head5.
        for (int i = 0; i < 6; i++)
        {
            Add(c.specialComboZombieHeadEmptyHolder.gameObject, "Head" + i, typeof(Animator));
            Add(c.specialComboZombieHeadFullHolder.gameObject, "Head" + i, typeof(Animator));
        }
        c.specialComboNumberText = Add<Text>(ui, "ComboNumber");
        // Taken from the fire button, which was built with an Animator by the button helper.
        c.fireButtonAnimator = c.fireButton.GetComponent<Animator>();
    }

    #endregion

    #region prefabs

    /// <summary>A prefab handed to Resources; built inactive so its scripts stay asleep.</summary>
    static GameObject Prefab(string path, Action<GameObject> build, params Type[] components)
    {
        // A RectTransform can only be given when the GameObject is constructed, where it replaces
        // the Transform. Every other type is added afterwards. The name is the last path segment,
        // so "Popups/Pause_Popup" gives "Pause_Popup".
        var g = components.Contains(typeof(RectTransform)) ? new GameObject(path.Split('/').Last(), typeof(RectTransform)) : new GameObject(path.Split('/').Last());
        // Deactivated before any component is added, so no script on the prefab itself runs Awake
        // or OnEnable.
        g.SetActive(false);
        foreach (Type t in components.Where(t => t != typeof(RectTransform))) g.AddComponent(t);
        build(g);
        Engine.AddAsset(path, g);
        return g;
    }

    static GameObject Asset(string name, params Type[] components)
    {
        // Registered under "Test/" with no children, for fields that need only some prefab object.
        return Prefab("Test/" + name, g => { }, components);
    }

    static void Prefabs(int car)
    {
        // Untyped loads of missing art give a blank GameObject, so the music clips are handed in.
        Engine.AddAsset("Sounds/Music_InGame", new AudioClip());
        Engine.AddAsset("Sounds/Music_MainMenu", new AudioClip());
        // Car 4 gets MainCar5 and every other index gets MainCar1. CarPrefab runs after these are
        // added and reads WheelCar from them.
        Prefab("Cars/MainCar" + car, CarPrefab, typeof(Rigidbody), typeof(BoxCollider), typeof(UpgradeCar), car == 4 ? typeof(MainCar5) : typeof(MainCar1));
        Prefab("Pooling/PoolingObject", Pool, typeof(PoolingScript));
        Prefab("Popups/Pause_Popup", Pause, typeof(RectTransform), typeof(CanvasGroup), typeof(InGameMenuPopup));
        // The lambda binds the close button's enum, so each tutorial popup gets its own close
        // button from the shared builder.
        Prefab("Popups/TutorialFire_Popup", p => TutorialPopup(p, AllButtons.CloseTutorialFire_Popup), typeof(RectTransform), typeof(CanvasGroup), typeof(TutorialFirePopup));
        Prefab("Popups/TutorialTilt_Popup", p => TutorialPopup(p, AllButtons.CloseTutorialTilt_Popup), typeof(RectTransform), typeof(CanvasGroup), typeof(TutorialTiltPopup));
        Prefab("Popups/EndLevel_Popup", EndPopup, typeof(EndLevelPopUp));
        // Both prize prefabs get the same Icon and Amount children.
        foreach (string prize in new[] { "PrizePrefabNew", "PrizePrefabNewLoose" })
            Prefab(prize, p => { Add(p, "Icon", typeof(SpriteRenderer)); Add(p, "Amount", typeof(TextMesh)); });
    }

    static void CarPrefab(GameObject car)
    {
        // Tagged "Player". The four loop passes give each of FL, FR, RL and RR a tyre, a wheel
        // collider, a skid parent and an animated suspension.
        car.tag = "Player";
        Add(car, "CenterOfMass");
        GameObject wheels = Add(car, "Wheels"), colliders = Add(car, "WheelColliders"), skids = Add(car, "SkidmarksParent");
        foreach (string w in new[] { "FL", "FR", "RL", "RR" })
        {
            Add(wheels, "Tyre" + w);
            Add(colliders, "Collider" + w, typeof(WheelCollider));
            Add(skids, "Skid" + w);
            Add(car, "Suspention" + w, typeof(Animation));
        }
        var wheelCar = car.GetComponent<WheelCar>();
        wheelCar.GearRatio = new[] { 2f, 1.5f, 1f };
        wheelCar.linecastObject = Add(car, "Linecast").transform;
        // An empty array rather than null, so nothing is set up for boost particles.
        wheelCar.partycleSystemBoost = new GameObject[0];
        GameObject turret = Add(car, "TurretBase"), arm = Add(turret, "TurretArm");
        // Harness.Set assigns by field name. Renaming one of these fields breaks only the string
        // here, not the compile.
        Harness.Set(wheelCar, "turretBaseZ", turret);
        Harness.Set(wheelCar, "turretArmX", arm);
        Harness.Set(wheelCar, "turretGunRight", Add(arm, "GunRight"));
        Harness.Set(wheelCar, "turretGunLeft", Add(arm, "GunLeft"));
        Harness.Set(wheelCar, "muzzleFlashMiniGun1", Add(arm, "FlashRight"));
        Harness.Set(wheelCar, "muzzleFlashMiniGun2", Add(arm, "FlashLeft"));
        Harness.Set(wheelCar, "ShellOuterRight", Add(arm, "ShellsRight").transform);
        Harness.Set(wheelCar, "ShellOuterLeft", Add(arm, "ShellsLeft").transform);
    }

    static void Pool(GameObject pool)
    {
        var p = pool.GetComponent<PoolingScript>();
        // Both blood fields share a single array holding the one "Test/Blood" asset.
        p.bloodPrefab = p.bloodRhinoBossPrefab = new[] { Asset("Blood") };
        GameObject money = Asset("Money");
        Add(money, "Text", typeof(TextMesh), typeof(MeshRenderer));
        p.moneyPrefab = new[] { money };
        p.bulletPrefab = Asset("Bullet", typeof(Bullet), typeof(BoxCollider));
        // The gun test expects one bullet to remove a zombie and the barrel, with damage 100.
        p.bulletPrefab.GetComponent<Bullet>().damage = 100;
        p.shellPrefab = Asset("Shell");
        p.sparkleHitObstaclePrefab = Asset("Sparkle");
        p.sparkleShootSpecialZombiePrefab = Asset("ComboSparkle");
        p.moneyHolder = Add(pool, "Money").transform;
        p.bloodHolder = Add(pool, "Blood").transform;
        p.bulletHolder = Add(pool, "Bullets").transform;
        p.shellHolder = Add(pool, "Shells").transform;
        p.sparkleHitObstacleHolder = Add(pool, "Sparkles").transform;
        p.sparkleShootSpecialZombieHolder = Add(pool, "ComboSparkles").transform;
        // Pool sizes read by PoolingScript. The gun test asserts only that at least two bullets
        // are flying after a 0.2 s hold.
        p.objectAmount = 4;
        p.bulletsAndShellAmount = 8;
    }

    static void Pause(GameObject popup)
    {
        var p = popup.GetComponent<InGameMenuPopup>();
        // Only the restart button is stored. Resume and Menu are reached by name through Tap.
        p.restartButton = Add<Button>(popup, AllButtons.Restart_PausePopUp.ToString(), typeof(ButtonsEventTriggers));
        Add(popup, AllButtons.Resume_PausePopUp.ToString(), typeof(Button), typeof(ButtonsEventTriggers));
        Add(popup, AllButtons.Menu_PausePopUp.ToString(), typeof(Button), typeof(ButtonsEventTriggers));
        p.restartLabel = Add<Text>(popup, "RestartLabel");
        p.resumeLabel = Add<Text>(popup, "ResumeLabel");
        p.menuLabel = Add<Text>(popup, "MenuLabel");
    }

    static void TutorialPopup(GameObject popup, AllButtons close)
    {
        Add(popup, close.ToString(), typeof(Button), typeof(ButtonsEventTriggers));
        // GetComponent<GenericPopup> finds the tutorial popup component that Prefabs added.
        Harness.Set(popup.GetComponent<GenericPopup>(), "infoText", Add<Text>(popup, "Info"));
    }

    /// <summary>
    /// Three boxes, Box1 to Box3, each with a lid, a body holding LightInBox, a shadow and a glow.
    /// </summary>
    static GameObject Boxes(GameObject parent, string name)
    {
        GameObject holder = Add(parent, name);
        for (int i = 1; i <= 3; i++)
        {
            GameObject box = Add(holder, "Box" + i, typeof(BoxCollider), typeof(BoxWithPrize));
            Add(box, "Lid", typeof(Animator), typeof(MeshRenderer));
            Add(Add(box, "Body", typeof(Animator), typeof(MeshRenderer)), "LightInBox");
            Add(box, "Shadow");
            Add(box, "Glow");
        }
        return holder;
    }

    static void EndPopup(GameObject popup)
    {
        var p = popup.GetComponent<EndLevelPopUp>();
        Func<string, TextMesh> text = n => Add<TextMesh>(popup, n);
        Func<string, Animator> animator = n => Add<Animator>(popup, n);
        // Returns the bar holder, whose child Fill carries the SpriteRenderer.
        Func<string, Transform> bar = n => Add(Add(popup, n), "Fill", typeof(SpriteRenderer)).transform.parent;
        Add(popup, "PerspectiveCamera", typeof(Camera));
        p.buttonsLabels = new[] { text("RetryLabel"), text("UpgradesLabel"), text("LevelSelectLabel") };
        p.goodJobText = text("GoodJob");
        p.dayText = text("Day");
        p.distanceText = text("Distance");
        p.distanceProgressText = text("DistancePercent");
        p.distanceTotalText = text("DistanceTotal");
        p.distanceProgressBar = bar("DistanceBar");
        p.distanceArrowProgress = Add(popup, "DistanceArrow").transform;
        p.zombieText = text("Zombies");
        p.zombieProgressText = text("ZombiesPercent");
        p.zombiesKilledText = text("ZombiesKilled");
        p.zombiesTotalText = text("ZombiesTotal");
        p.zombieProgressBar = bar("ZombieBar");
        p.zombieArrowProgress = Add(popup, "ZombieArrow").transform;
        p.moneyText = text("Money");
        p.moneyProgressText = text("MoneyPercent");
        p.moneyMadeText = text("MoneyMade");
        p.moneyTotalText = text("MoneyTotal");
        p.moneyProgressBar = bar("MoneyBar");
        p.moneyArrowProgress = Add(popup, "MoneyArrow").transform;
        p.numberOfKeys = text("Keys");
        p.prizeSpriteArray = Enumerable.Range(0, 4).Select(i => new Sprite()).ToArray();
        // One box holder is built unparented and registered as "Test/BoxHolder". A second one with
        // the same name is built inside boxInterface.
        p.boxHolderPrefab = Boxes(null, "BoxHolder");
        Engine.AddAsset("Test/BoxHolder", p.boxHolderPrefab);
        p.objectForHide = new[] { Add(Add(popup, "Results", typeof(Animator)), "Bars") };
        p.bgInterfaceAlpha = Add(popup, "Backdrop", typeof(SpriteRenderer));
        p.retryButton = Add(popup, "RetryButton", typeof(BoxCollider));
        p.levelSelectButton = Add(popup, AllButtons.LevelSelect_EndLevelPopup.ToString(), typeof(BoxCollider));
        p.junkyardButton = Add(popup, AllButtons.JunkyardButton_EndLevelPopup.ToString(), typeof(BoxCollider));
        p.boxInterface = Add(popup, "BoxInterface");
        Boxes(p.boxInterface, "BoxHolder");
        p.closeButton = Add(p.boxInterface, AllButtons.CloseButton_EndLevelPopup.ToString(), typeof(BoxCollider));
        p.bonusText = text("Bonus");
        p.selectedBosEffectHolder = Add(popup, "BoxEffects").transform;
        for (int i = 0; i < 3; i++) Add(p.selectedBosEffectHolder.gameObject, "Effect" + i, typeof(Animator));
        p.bonusDoubleCoinHolder = Add(popup, "DoubleCoinsVideo", typeof(Animator));
        Add(p.bonusDoubleCoinHolder, AllButtons.WatchVideoButtonForDoubleCoins.ToString(), typeof(BoxCollider));
        p.bonusKeyHolder = Add(p.boxInterface, "KeyVideo");
        Add(p.bonusKeyHolder, AllButtons.WatchVideoButtonForKey.ToString(), typeof(BoxCollider));
        // Named X2, X4 and X6: i = 0, 1, 2 gives 2·i + 2.
        p.doubleCoinsImage = Enumerable.Range(0, 3).Select(i => Add(popup, "X" + (2 * i + 2))).ToArray();
        p.distanceBonusAnimation = animator("DistanceBonus");
        p.comboBonusAnimation = animator("ComboBonus");
        p.moneyBonusAnimation = animator("MoneyBonus");
        p.tutorialMoneyBonusAnimation = animator("VideoTutorial");
        p.distanceBonusMoneyText = text("DistanceBonusMoney");
        p.comboZombieText = text("ComboZombies");
        p.bonusMoneyText = text("BonusMoney");
        p.percentVideoRewardHolder = Add(popup, "VideoPercents").transform;
        // Three steps, Step0 to Step2, each with a Percent text. That matches the three
        // videoRewardMoneyPercentage entries from Defaults.
        for (int i = 0; i < 3; i++) Add(Add(p.percentVideoRewardHolder.gameObject, "Step" + i, typeof(SpriteRenderer)), "Percent", typeof(TextMesh));
    }

    #endregion
}

public class LevelTests
{
    [Fact]
    public void ButtonsAndTiltDriveTheCarThroughThePlayerInput()
    {
        Level.Play();
        GameObject car = Level.Car;
        // Gives the car forward speed, so steering shows up as a change in x.
        car.GetComponent<Rigidbody>().velocity = new Vector3(0, 0, 20);

        // Held down, with no tap, across half a second of running. Both the input flag and the
        // sideways drift are read while the button is down.
        EventSystem.PointerDown(GameObject.Find("LeftButton_InGameInterface"));
        Engine.Run(0.5f);
        Assert.True(Level.Input.left);
        float x = car.transform.position.x;
        Assert.True(x < -0.5f, "x " + x);

        EventSystem.PointerUp(GameObject.Find("LeftButton_InGameInterface"));
        Engine.Step();
        Assert.False(Level.Input.left);

        // A tilt of 0.1 leaves right unset and 0.5 sets it, so the level's tilt threshold lies
        // between the two.
        UnityEngine.Input.acceleration = new Vector3(0.1f, 0, 0);
        Engine.Step();
        Assert.False(Level.Input.right);
        UnityEngine.Input.acceleration = new Vector3(0.5f, 0, 0);
        Engine.Run(1f);
        Assert.True(Level.Input.right);
        Assert.True(car.transform.position.x > x, "x " + car.transform.position.x);
    }

    [Fact]
    public void TheGunFiresBulletsThatKillZombiesForCoinsAndBreakProps()
    {
        // Log gathers what is logged while the level boots with weapon 1 fitted. Any logged
        // exception fails the test.
        Assert.DoesNotContain("Exception", Harness.Log(() => Level.Play(gs => gs.savedProperties.currentWeapon[0] = 1)));
        GameObject zombie = GameObject.Find("Slim0"), barrel = GameObject.Find("Barrel");

        Level.Tap("FireButton_InGameInterface", 0.2f);
        Assert.True(GameObject.Find("ShootIndicator").GetComponent<Image>().fillAmount < 1f);
        Bullet[] flying = UnityEngine.Object.FindObjectsOfType<Bullet>();
        Assert.True(flying.Length >= 2, "bullets " + flying.Length);
        // The bullets get their trigger messages directly, one at the zombie and one at the
        // barrel.
        flying[0].SendMessage("OnTriggerEnter", zombie.GetComponent<Collider>());
        flying[1].SendMessage("OnTriggerEnter", barrel.GetComponent<Collider>());
        Engine.Step();

        Assert.True(zombie == null);
        Assert.True(barrel == null);
        // One kill pays regularZombieCoins[0], which is 20.
        Assert.Equal(20, LevelController.coinsFromZombies);
        Assert.Equal(1, LevelController.numberOfZombiesHit);
        // The spent bullet is deactivated and kept. FindObjectsOfType returns only active objects,
        // so after a second none remain.
        Assert.False(flying[0].gameObject.activeSelf);
        Engine.Run(1f);
        Assert.Empty(UnityEngine.Object.FindObjectsOfType<Bullet>());
    }

    [Fact]
    public void ReachingTheFinishPaysDistanceAndKillsAndOpensTheNextLevel()
    {
        GameManager game = Level.Play();
        Level.Ram(GameObject.Find("Slim0"));
        Level.DriveTo(Level.CheckpointZ);
        Level.Touch(GameObject.Find("Gate"));
        // A second touch of the same gate must not add another key.
        Level.Touch(GameObject.Find("Gate"));
        Assert.Equal(1, LevelController.numberOfKey);

        Level.DriveTo(Level.FinishZ);
        Level.Touch(GameObject.Find("Finish"));
        // Touching the cliff after finishing must leave the finish results below as they are.
        Level.Touch(GameObject.Find("Cliff"));

        SavedProperties saved = game.GetGameStatus().savedProperties;
        Assert.True(LevelController.levelComplete);
        // 500 distance at 1 coin each, plus the 20 from the rammed zombie.
        Assert.Equal(Level.FinishZ + 20, saved.coins);
        Assert.Equal(2, saved.currentLevel);
        Assert.Equal(1, saved.levelsDone);
        // After a finish, no distance record is kept for the level.
        Assert.Equal(-1, game.GetGameStatus().highDistance[0]);
        Assert.Null(GameObject.Find("InGameInterface"));
        Assert.True(UnityEngine.Object.FindObjectOfType<EndLevelPopUp>() != null);
    }

    [Theory]
    [InlineData("fuel", 90, false)]
    [InlineData("death", 150, false)]
    [InlineData("blocked", 150, false)]
    [InlineData("death", 150, true)]
    public void AFailedRunPaysItsDistanceWithARecordBonusAndOpensTheEndPopup(string end, float z, bool replay)
    {
        // A replay of a finished level pays the penalty share and has no record to beat.
        GameManager game = Level.Play(gs => { if (replay) { gs.savedProperties.levelsDone = 1; gs.highDistance[0] = -1; } });
        // Read before the run, since a failed run must add exactly one day.
        int day = game.GetGameStatus().savedProperties.numberOfDay;
        Level.DriveTo(z);
        if (end == "death") Level.Touch(GameObject.Find("Cliff"));
        // A fuel run lasts 21 s and a blocked run 13 s, long enough for that end to happen. A
        // death ends after half a second.
        Engine.Run(end == "fuel" ? 21f : end == "blocked" ? 13f : 0.5f, 0.1f);

        SavedProperties saved = game.GetGameStatus().savedProperties;
        Assert.True(LevelController.paused);
        // Fuel at 90 gives 90 + 9 = 99. Death or blocked at 150 gives 150 + 15 = 165. A replay
        // gives 150 / 2 = 75.
        Assert.Equal(replay ? z / 2 : z + (int)z / 10, saved.coins);
        // A first try records the distance as an int. A replay keeps the -1 set in tune.
        Assert.Equal(replay ? -1 : (int)z, game.GetGameStatus().highDistance[0]);
        Assert.Equal(day + 1, saved.numberOfDay);
        Assert.Equal(1, saved.currentLevel);
        // Only a blocked car shows "YOU DIED". The other ends leave the text empty.
        Assert.Equal(end == "blocked" ? "YOU DIED" : "", GameObject.Find("OutOfFuelText").GetComponent<Text>().text);
        // Four more seconds pass before the end popup replaces the in-game interface.
        Engine.Run(4f);
        Assert.Null(GameObject.Find("InGameInterface"));
        Assert.True(UnityEngine.Object.FindObjectOfType<EndLevelPopUp>() != null);
        // The popup shows this level's money formatted by ConvertMoney.
        Assert.Equal(GeneralFunctions.ConvertMoney(LevelController.moneyPerLevel), GameObject.Find("MoneyMade").GetComponent<TextMesh>().text);
    }

    [Fact]
    public void CombosAndASuperComboPayWhatTheyShowAndKeepItWhenDoubleCoinsRunOut()
    {
        // Double coins last 8 s, which runs out during the 5 s wait further down.
        Level.Play(gs => gs.savedProperties.bonusDoubleCoins = 8);
        for (int i = 0; i < 3; i++) Level.Ram(GameObject.Find("Slim" + i));
        Engine.Run(1f);
        // 20% of the three kills' 3 × 20 = 60.
        Assert.Equal(12, LevelController.bonusCoinsFromZombies);
        // The kills plus their bonus: 60 + 12 = 72.
        Assert.Equal("3xCombo = 72$", GameObject.Find("ComboNotification").GetComponentInChildren<Text>().text);

        Engine.Run(2f);
        GameObject zone = GameObject.Find("ComboZombieZone_1");
        // The super combo counts only between entering and leaving the zone, so all three combo
        // rams happen in between.
        Level.Touch(zone);
        for (int i = 0; i < 3; i++) Level.Ram(GameObject.Find("Combo" + i));
        Level.Touch(zone, "OnTriggerExit");
        // specialComboShortCoins[0] is 200 for a full set of combo zombies.
        Assert.Equal(12 + 200, LevelController.bonusCoinsFromZombies);
        Assert.Contains("200$", GameObject.Find("BonusComboNotification").GetComponent<BonusComboNotification>().textCombo.text);

        // When the double coins run out, the kills so far are paid again on top of the combos.
        Engine.Run(5f);
        // Six kills (three slim and three combo) at 20 each.
        Assert.Equal(6 * 20, LevelController.coinsFromZombies);
        Assert.Equal(12 + 200 + 6 * 20, LevelController.bonusCoinsFromZombies);
    }

    [Fact]
    public void TheBoostButtonFiresTheChargedNitroOnce()
    {
        // Boost level 1 is fitted. Ten seconds of running charge it before the tap.
        Level.Play(gs => gs.savedProperties.currentBoost[0] = 1);
        Engine.Run(10f, 0.1f);
        Rigidbody body = Level.Car.GetComponent<Rigidbody>();
        body.velocity = new Vector3(0, 0, 10);

        Level.Tap("BoostButton_InGameInterface");
        Engine.Run(0.2f);

        GameObject boost = GameObject.Find("BoostButton_InGameInterface");
        // After firing, both the event triggers and the Button are switched off, so the boost can
        // be fired only once.
        Assert.False(boost.GetComponent<ButtonsEventTriggers>().enabled);
        Assert.False(boost.GetComponent<Button>().interactable);
        // From 10 to over 20 within 0.2 s of the tap.
        Assert.True(body.velocity.z > 20, "speed " + body.velocity.z);
    }

    [Fact]
    public void PauseStopsTheGameAndTheControlsUntilResume()
    {
        Level.Play();
        // Held with no release, so any later loss of up comes from the pause and not from a
        // pointer up.
        EventSystem.PointerDown(GameObject.Find("UpButton_InGameInterface"));
        Assert.True(Level.Input.up);
        Level.Tap("PauseButton_InGameInterface");
        Engine.Run(0.5f);
        Assert.Equal(0f, Time.timeScale);
        Assert.True(LevelController.paused);
        // The pause clears the held input, and new presses while paused are ignored.
        Assert.False(Level.Input.up);
        EventSystem.PointerDown(GameObject.Find("UpButton_InGameInterface"));
        Assert.False(Level.Input.up);

        Level.Tap("Resume_PausePopUp");
        Engine.Run(0.5f);
        Assert.Null(GameObject.Find("Pause_Popup"));
        Assert.Equal(1f, Time.timeScale);
        Assert.False(LevelController.paused);
        // After resuming, a new press registers again.
        EventSystem.PointerDown(GameObject.Find("UpButton_InGameInterface"));
        Assert.True(Level.Input.up);
    }

    [Theory]
    [InlineData("Restart_PausePopUp", "Level_1", 1)]
    [InlineData("Menu_PausePopUp", "Junkyard", 0)]
    public void PauseMenuLeavesForANewDayAfterTheDueInterstitial(string button, string scene, int repair)
    {
        // Three shown-ads counts make an interstitial due, and one is made available, so leaving
        // shows it and resets the count.
        GameManager game = Level.Play(gs => gs.savedProperties.showAdsNumber = 3);
        Heyzap.HZInterstitialAd.MakeAvailableForTest();
        SavedProperties saved = game.GetGameStatus().savedProperties;
        int day = saved.numberOfDay, energy = saved.energyPointsOwned;
        // Kept so its destruction can be checked. A destroyed Unity object compares equal to null.
        LevelController level = LevelController.Instance;
        Level.Tap("PauseButton_InGameInterface");
        Engine.Run(0.5f);

        Level.Tap(button);
        Engine.Run(3f);

        Assert.Equal(scene, Application.loadedLevelName);
        Assert.True(level == null);
        // A restart costs one energy point. Going to the menu costs none.
        Assert.Equal(energy - repair, saved.energyPointsOwned);
        Assert.Equal(day + 1, saved.numberOfDay);
        Assert.Equal(0, saved.showAdsNumber);
        Assert.False(Heyzap.HZInterstitialAd.IsAvailable());
    }

    [Fact]
    public void RestartWithNoRepairsLeftDoesNothing()
    {
        GameManager game = Level.Play();
        SavedProperties saved = game.GetGameStatus().savedProperties;
        // UpdateEnergy with the negated amount drains the energy to 0 before the restart is tried.
        game.GetEnergyManager().UpdateEnergy(-saved.energyPointsOwned);
        LevelController level = LevelController.Instance;
        Level.Tap("PauseButton_InGameInterface");
        Engine.Run(0.5f);

        Level.Tap("Restart_PausePopUp");
        Engine.Run(3f);

        // With no energy, the level stays and the pause popup stays open.
        Assert.True(level != null);
        Assert.True(GameObject.Find("Pause_Popup") != null);
        Assert.Equal(0, saved.energyPointsOwned);
    }

    [Theory]
    [InlineData(0, "firstTutorial", "CloseTutorialController CloseTutorialFuel CloseTutorialProgressBar")]
    [InlineData(1, "secondTutorial", "CloseTutorialGun")]
    public void AfterTheIntroTheTutorialHoldsTheCarUntilItsLastPanelIsClosed(int weapon, string panel, string closes)
    {
        // Tutorials on and intro not yet seen. The weapon picks the panel: 0 shows the first
        // tutorial, 1 the gun tutorial.
        GameManager game = Level.Play(gs =>
        {
            gs.savedProperties.isTutorial = gs.savedProperties.isGunTutorial = true;
            gs.savedProperties.introInLevel[0] = false;
            gs.savedProperties.currentWeapon[0] = weapon;
        });
        // The intro ends when the camera's FinishAnimation plays. After that the tutorial should
        // hold the car.
        GameObject.Find("Main Camera").GetComponent<Animator>().Play("FinishAnimation");
        Engine.Run(1.5f);
        Animator tutorial = GameObject.Find("Tutorials").GetComponent<Animator>();
        // Read by field name from the level. Fuel left is measured while the car is held, then
        // compared once the tutorial is closed.
        TimeManager fuel = Harness.Get<TimeManager>(LevelController.Instance, "timeManager");
        float left = fuel.GetFloatTime();
        Assert.True(tutorial.GetBool(panel));
        Assert.True(Level.Car.GetComponent<Rigidbody>().isKinematic);
        Assert.False(GameObject.Find("UpButton_InGameInterface").GetComponent<Button>().interactable);
        // The intro is marked as seen as soon as it ends.
        Assert.True(game.GetGameStatus().savedProperties.introInLevel[0]);

        // Taps each close button in the given order. Only after the last one is the car released.
        foreach (string close in closes.Split(' ')) Level.Tap(close);
        Engine.Run(1f);

        Assert.False(game.GetGameStatus().savedProperties.isTutorial);
        Assert.False(Level.Car.GetComponent<Rigidbody>().isKinematic);
        Assert.True(GenericCar.autoAccelerate);
        Assert.True(GameObject.Find("UpButton_InGameInterface").GetComponent<Button>().interactable);
        // Fuel starts counting down only after the tutorial is closed.
        Assert.True(fuel.GetFloatTime() < left);
    }

    [Fact]
    public void APropRunsItsEffectsOnTimeWhenTwoOfItsTriggersFireAndClearsItsOwnParticle()
    {
        Level.Play();
        GameObject wreck = new GameObject("Wreck");
        // Kept inactive while the TriggerData and the two TriggerEvents are added, so they wake
        // with the smoke settings already in place.
        wreck.SetActive(false);
        GameObject fire = Harness.Child(null, "Fire");
        GameObject embers = Harness.Child(fire, "Embers");
        // Smoke is placed in fire after a 1 s delay and removed 0.5 s later. At 0.7 s there is
        // none, at 1.2 s it is there, and by 2.2 s it is gone.
        wreck.AddComponent<TriggerData>().listOfSettings.Add(new TriggerStruct { Type = TriggerStruct.TriggerType.SystemParticle,
            ParticleSystem = new GameObject("Smoke"), Container = fire, DelayTime = 1f, DestroyTime = 0.5f });
        GameObject[] triggers = { Harness.Child(wreck, "Left", typeof(BoxCollider), typeof(TriggerEvent)), Harness.Child(wreck, "Right", typeof(BoxCollider), typeof(TriggerEvent)) };
        wreck.SetActive(true);
        Engine.Step();

        // Both triggers of the prop fire in the same frame, one after the other.
        foreach (GameObject trigger in triggers) trigger.SendMessage("OnTriggerEnter", Level.Car.GetComponent<Collider>());
        Engine.Run(0.7f);
        Assert.Null(fire.transform.Find("Smoke(Clone)"));
        Engine.Run(0.5f);
        Assert.NotNull(fire.transform.Find("Smoke(Clone)"));

        Engine.Run(1f);
        Assert.Null(fire.transform.Find("Smoke(Clone)"));
        // Only the spawned smoke clone is removed. Embers, already inside fire, remains.
        Assert.True(embers != null);
    }

    [Theory]
    [InlineData("TutorialFire", "TutorialFire_Popup", "CloseTutorialFire_Popup")]
    [InlineData("TutorialTilt", "TutorialTilt_Popup", "CloseTutorialTilt_Popup")]
    public void ATutorialTriggerShowsItsPopupWithTheGamePaused(string trigger, string popup, string close)
    {
        Level.Play();
        // Touching a tutorial trigger opens its popup and pauses the game until the popup's close
        // button is tapped.
        Level.Touch(GameObject.Find(trigger));
        Engine.Run(0.5f);
        Assert.NotNull(GameObject.Find(popup));
        Assert.Equal(0f, Time.timeScale);
        Assert.True(LevelController.paused);

        Level.Tap(close);
        Engine.Run(0.5f);
        Assert.Null(GameObject.Find(popup));
        Assert.Equal(1f, Time.timeScale);
        Assert.False(LevelController.paused);
        // Closing the popup also clears the car's tutorial trigger flag.
        Assert.False(GenericCar.tutorialTrigger);
    }
}
