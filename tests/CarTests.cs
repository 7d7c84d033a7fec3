/*
 * Tests car upgrade stats and turret aiming by playing a level through Level, with a callback that
 * tunes the GameStatus before the car is played, then advancing time with Engine.Run and reading
 * or setting private car fields by name through Harness. Cars 2 to 4 have no prefab of their own
 * here, so Drive builds one per test with Rewire. It copies the car prefab, swaps in the car's
 * script and registers the copy as a new asset.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

public class CarTests
{
    [Fact]
    public void MainCar1StatsGrowWithEveryUpgradeLevel()
    {
        Level.Play(gs =>
        {
            gs.maxUpgradeForEngine[0] = gs.maxUpgradeForTransmission[0] = 4;
            gs.maxUpgradeForWeapon[0] = 6;
            gs.savedProperties.currentWeapon[0] = 2;
        });
        MainCar1 car = Level.Car.GetComponent<MainCar1>();
        WheelCarProperties engine = Harness.Get<WheelCarProperties>(car, "engine");

        // Expected values are the base plus a share of the range per upgrade step. The engine
        // gives 10 + 7.5 = 17.5 torque and 20 + 2.25 + 1.125 = 23.375 top speed. At weapon level 2
        // of 6, the cool-down is 1 + 2.5/6·2 ≈ 1.833 and the reload 15 − 5/6·2 ≈ 13.333 seconds,
        // each checked to three decimals.
        Assert.Equal(10 + 30f / 4, engine.engineTorque, 3);
        Assert.Equal(20 + 9f / 4 + 4.5f / 4, engine.maxSpeed, 3);
        Assert.Equal(1 + 2.5f / 6 * 2, Harness.Get<float>(car, "coolDownMax"), 3);
        Assert.Equal(15 - 5f / 6 * 2, Harness.Get<float>(car, "reloadTimeMax"), 3);
    }

    [Fact]
    public void MainCar5RefillsItsEmptiedGunOnlyUpToItsMaximum()
    {
        Level.Play(gs => { gs.maxUpgradeForWeapon[4] = 8; gs.savedProperties.currentWeapon[4] = 1; }, 4);
        MainCar5 car = Level.Car.GetComponent<MainCar5>();

        // Holding fire 0.3 s longer than the full cool-down empties the gun.
        Level.Tap("FireButton_InGameInterface", Harness.Get<float>(car, "coolDownMax") + 0.3f);
        Assert.True(Harness.Get<float>(car, "coolDown") <= 0);

        // Running 1.5 s past the reload time must bring coolDown back to exactly coolDownMax, not
        // above it.
        Engine.Run(Harness.Get<float>(car, "reloadTimeMax") + 1.5f, 0.1f);
        Assert.Equal(Harness.Get<float>(car, "coolDownMax"), Harness.Get<float>(car, "coolDown"));
    }

    /// <summary>
    /// Per car, the local axis the turret base turns on and the angle that axis reads when aiming
    /// straight ahead; car 1 turns on z and reads 180 there.
    /// </summary>
    [Theory]
    [InlineData(1, 'z', 180f)]
    [InlineData(2, 'x', 0f)]
    [InlineData(3, 'y', 0f)]
    [InlineData(4, 'y', 0f)]
    [InlineData(5, 'y', 0f)]
    public void TheTurretTurnsToATargetStraightAheadOfACarThatSteered(int number, char axis, float ahead)
    {
        WheelCar car = Drive(number);
        // The car needs forward speed to turn while the left button is held; it gets about 20 to
        // 35 degrees of heading to the left.
        car.GetComponent<Rigidbody>().velocity = new Vector3(0, 0, 2);
        EventSystem.PointerDown(GameObject.Find("LeftButton_InGameInterface"));
        Engine.Run(1.5f);
        car.GetComponent<Rigidbody>().velocity = Vector3.zero; // still steering, it keeps its heading
        Assert.InRange(Angle(car.transform.eulerAngles.y), -35f, -20f);

        // The target goes 20 units along the car's new forward direction. A turret that ignored
        // the car's yaw would aim about 20 to 35 degrees off.
        GameObject.Find("Slim0").transform.position = car.transform.position + car.transform.forward * 20;
        Engine.Run(1f);
        Vector3 turret = Harness.Get<GameObject>(car, "turretBaseZ").transform.localEulerAngles;
        // Angle wraps the difference, so 359.5 against an expected 0 counts as within one degree.
        Assert.InRange(Angle((axis == 'x' ? turret.x : axis == 'y' ? turret.y : turret.z) - ahead), -1f, 1f);
    }

    [Theory]
    [InlineData(1, 0f, 48f, 16.32f)]
    [InlineData(3, -30f, 10f, 17.32f)]
    public void TheArmFollowsATargetInItsRangeAndGoesHomeWhenTheTargetRisesPastIt(int number, float carPitch, float armAngle, float height)
    {
        WheelCar car = Drive(number);
        Transform arm = Harness.Get<GameObject>(car, "turretArmX").transform, zombie = GameObject.Find("Slim0").transform;
        // Car 1's arm pitches on its local y axis, the others on x.
        Func<float> angle = () => Angle(number == 1 ? arm.localEulerAngles.y : arm.localEulerAngles.x);
        zombie.position = new Vector3(0, 10, 10);
        Engine.Run(1f);
        Assert.InRange(angle() - armAngle, -1f, 1f);

        car.transform.rotation = Quaternion.Euler(carPitch, 0, 0); // on a slope: the target stays in sight
        // For car 3, a target 17.32 up and 10 ahead is 60 degrees above the horizon, 30 degrees
        // above the nose of a car pitched up by 30. The arm must return to 0 rather than keep
        // following.
        zombie.position = new Vector3(0, height, 10);
        Engine.Run(1f);
        Assert.InRange(angle(), -1f, 1f);
    }

    [Theory]
    [InlineData(4, -20f)]
    [InlineData(5, -25f)]
    public void TheArmStopsAtItsUpperLimitForATargetHighAbove(int number, float limit)
    {
        WheelCar car = Drive(number);
        // At 10 up and 10 ahead the target is 45 degrees above the horizon. That is beyond each
        // car's upper limit, negative x being upward, so the arm must stop at the limit.
        GameObject.Find("Slim0").transform.position = new Vector3(0, 10, 10);
        Engine.Run(1f);
        Assert.InRange(Angle(Harness.Get<GameObject>(car, "turretArmX").transform.localEulerAngles.x - limit), -1f, 1f);
    }

    [Theory]
    [InlineData(4)]
    [InlineData(5)]
    public void WithNoTargetTheTurretStaysInTheRestPoseOfTheModel(int number)
    {
        // The callback edits the prefab the level then plays, giving the model a rest pose of 20
        // degrees of base yaw and 10 of arm pitch that the script must keep.
        WheelCar car = Drive(number, prefab =>
        {
            prefab.transform.Find("TurretBase").localEulerAngles = new Vector3(0, 20, 0);
            prefab.transform.Find("TurretBase/TurretArm").localEulerAngles = new Vector3(10, 0, 0);
        });
        Assert.Equal(20f, Harness.Get<GameObject>(car, "turretBaseZ").transform.localEulerAngles.y, 1);
        Assert.Equal(10f, Harness.Get<GameObject>(car, "turretArmX").transform.localEulerAngles.x, 1);
    }

    /// <summary>Plays the level in car 1 to 5 with its gun fitted. Level's car prefab carries MainCar1's
    /// script (MainCar5's for the fifth car), so cars 2 to 4 get their own script here, on a copy of
    /// that prefab, wired to its turret and to new parts named after their fields.</summary>
    static WheelCar Drive(int number, Action<GameObject> build = null)
    {
        // Car numbers are 1-based, but weapon slots and prefab names are 0-based, so car 1 loads
        // Cars/MainCar0.
        int index = number - 1;
        Level.Play(gs =>
        {
            gs.savedProperties.currentWeapon[index] = 1;
            var prefab = (GameObject)Resources.Load("Cars/MainCar" + index);
            if (number == 2) prefab = Rewire<MainCar2>(prefab, new[] { "muzzleFlashLeft", "muzzleFlashCenter", "muzzleFlashRight", "turretGunCenter" }, "ShellOuterLeft", "ShellOuterCenter", "ShellOuterRight");
            if (number == 3) prefab = Rewire<MainCar3>(prefab, new[] { "muzzleFlashMiniGunRight", "muzzleFlashMiniGunLeft" }, "shellOuterRight", "shellOuterLeft", "forwardAngrenaj", "backAngrenaj");
            if (number == 4) prefab = Rewire<MainCar4>(prefab, new[] { "muzzleFlashLeft", "muzzleFlashCenter", "muzzleFlashRight", "turretGunCenter" }, "ShellOuterLeft", "ShellOuterCenter", "ShellOuterRight");
            build?.Invoke(prefab);
        }, index);
        return Level.Car.GetComponent<WheelCar>();
    }

    static GameObject Rewire<T>(GameObject prefab, string[] parts, params string[] points) where T : WheelCar
    {
        // Deactivating the prefab makes the copy start inactive too, as Unity's Instantiate does,
        // so no script on it runs before the swap and wiring are done.
        prefab.SetActive(false);
        var copy = UnityEngine.Object.Instantiate(prefab);
        // Instantiate adds "(Clone)" to the name, and the asset path at the end is built from it.
        copy.name = prefab.name;
        WheelCar old = copy.GetComponent<WheelCar>();
        T car = copy.AddComponent<T>();
        car.GearRatio = old.GearRatio;
        car.linecastObject = old.linecastObject;
        car.partycleSystemBoost = old.partycleSystemBoost;
        // Removed at once so that GetComponent<WheelCar> in Drive finds only the new script.
        UnityEngine.Object.DestroyImmediate(old);
        GameObject turret = copy.transform.Find("TurretBase").gameObject, arm = turret.transform.Find("TurretArm").gameObject;
        Harness.Set(car, "turretBaseZ", turret);
        Harness.Set(car, "turretArmX", arm);
        // Parts are wired as GameObjects and points as Transforms, each looked up under the arm by
        // its field name.
        foreach (string part in parts) Harness.Set(car, part, Harness.Child(arm, part));
        foreach (string point in points) Harness.Set(car, point, Harness.Child(arm, point).transform);
        // The copy is registered under the same path Drive loads from, so the level plays the
        // rewired car.
        Engine.AddAsset("Cars/" + prefab.name, copy);
        return copy;
    }

    /// <summary>An angle in degrees as -180..180.</summary>
    static float Angle(float degrees)
    {
        // C#'s % keeps the sign, so 350 becomes −10, −190 becomes 170, and −180 becomes 180.
        degrees %= 360f;
        return degrees > 180f ? degrees - 360f : degrees <= -180f ? degrees + 360f : degrees;
    }
}
