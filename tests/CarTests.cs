using UnityEngine;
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

        Level.Tap("FireButton_InGameInterface", Harness.Get<float>(car, "coolDownMax") + 0.3f);
        Assert.True(Harness.Get<float>(car, "coolDown") <= 0);

        Engine.Run(Harness.Get<float>(car, "reloadTimeMax") + 1.5f, 0.1f);
        Assert.Equal(Harness.Get<float>(car, "coolDownMax"), Harness.Get<float>(car, "coolDown"));
    }
}
