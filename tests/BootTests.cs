using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class BootTests
{
    [Fact]
    public void FirstStartLoadsTheFirstLevelBehindTheCurtainAndSpendsEnergy()
    {
        Harness.NewWorld();
        GameManager game = Harness.Boot(0f);
        var loaded = new List<ScreenNames>();
        game.GetAssetLoader().onInterfaceWasLoaded += s => loaded.Add(s);
        game.GetGameStatus().savedProperties.energyPointsOwned = 5;
        var energy = new List<int>();
        EnergyManager.onEnergyUpdated += e => energy.Add(e);

        Engine.Run(3f);

        Assert.Equal("Level_1", Application.loadedLevelName);
        // StartFromAnotherScene raises it once at 0.1 s; the curtain raises it again when the level is in.
        Assert.Equal(2, loaded.Count);
        // The level start spends a point; a first start then recharges from last year's time.
        Assert.Equal(4, energy[0]);
        Assert.False(game.GetGameStatus().savedProperties.runGameFirstTime);
    }

    [Fact]
    public void TheSceneCameraIsTheFirstCameraThatIsNotTheGuiCamera()
    {
        Harness.NewWorld();
        Harness.Boot(0f);
        Camera sceneCamera = new GameObject("Main Camera", typeof(Camera)).GetComponent<Camera>();

        Assert.Same(sceneCamera, CameraManager.GetSceneCamera());
    }
}
