/*
 * Checks the save and the game config through whole boots. Harness.NewWorld gives an empty data
 * folder and Harness.Restart starts again on that folder, so whatever was saved must be read back.
 * The save lives in two PlayerPrefs records plus a JSON side file under persistentDataPath. The
 * config tests build a full config from the bundled file with every number set to 7, change single
 * values, feed it to GameConfig and check what reaches GameStatus and the energy manager.
 */
using System;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using System.Text.Json.Nodes;
using UnityEngine;
using Xunit;

/// <summary>The save across starts, and the game config (bundled file, save JSON, remote config).</summary>
public class SaveConfigTests
{
    /// <summary>
    /// The JSON side file that SaveGameStatus writes and that the first start fills from the
    /// bundled config.
    /// </summary>
    static string SaveJsonPath { get { return Path.Combine(Application.persistentDataPath, "DriveDieRepeat.json"); } }

    [Fact]
    public void SaveGameStatusWritesBothRecordsAndTheJsonAndANewStartLoadsThemBack()
    {
        // dir is kept so the restart below reuses this data folder.
        string dir = Harness.NewWorld();
        GameStatus status = Harness.Boot(3f).GetGameStatus();
        SavedProperties saved = status.savedProperties;
        // Fields are touched in all three stores: the main record, the second record and the
        // JSON-only arrays highDistance and permanentCoins.
        saved.coins = 4321;
        saved.levelsDone = 2;
        saved.currentLevel = 3;
        saved.currentCar = 1;
        saved.carsUnlock = 2;
        saved.currentEngine[1] = 3;
        saved.currentWeapon[1] = 2;
        saved.musicOn = false;
        saved.hasBoughtDoubleCoinsInfinite = true;
        status.savedPropertiesSecond.coinsSpent = 250;
        status.highDistance[2] = 875;
        status.permanentCoins[1] = 1;

        // One call writes both PlayerPrefs keys and the JSON file.
        status.SaveGameStatus();

        Assert.True(PlayerPrefs.HasKey("serializedData"));
        Assert.True(PlayerPrefs.HasKey("serializedDataSecond"));
        JsonNode json = JsonNode.Parse(File.ReadAllText(SaveJsonPath));
        Assert.Equal(875, (int)json["highDistance"][2]);
        Assert.Equal(1, (int)json["permanentCoins"][1]);

        // A start on defaults opens Level_1, so reaching TitleScreen here shows the saved progress
        // was loaded.
        status = Harness.Restart(dir, 3f).GetGameStatus();
        saved = status.savedProperties;
        Assert.Equal("TitleScreen", Application.loadedLevelName);
        Assert.Equal(4321f, saved.coins);
        Assert.Equal(2, saved.levelsDone);
        Assert.Equal(3, saved.currentLevel);
        Assert.Equal(1, saved.currentCar);
        Assert.Equal(2, saved.carsUnlock);
        Assert.Equal(3, saved.currentEngine[1]);
        Assert.Equal(2, saved.currentWeapon[1]);
        Assert.False(saved.musicOn);
        Assert.True(saved.hasBoughtDoubleCoinsInfinite);
        Assert.Equal(250f, status.savedPropertiesSecond.coinsSpent);
        // The JSON side file has the same version as the bundled one from the second start on.
        Assert.Equal(875, status.highDistance[2]);
        Assert.Equal(1, status.permanentCoins[1]);
    }

    [Theory]
    [InlineData("garbage")]
    [InlineData("disallowed type")]
    public void ASaveThatCannotBeReadStartsFromTheDefaults(string content)
    {
        Harness.NewWorld();
        // Default payload: plain ASCII text that is not a serialized stream at all.
        byte[] bytes = System.Text.Encoding.ASCII.GetBytes("not a saved game");
        if (content == "disallowed type")
        {
            // A well-formed stream of a type outside the loader's allow-list.
            var stream = new MemoryStream();
            new BinaryFormatter().Serialize(stream, new System.Collections.ArrayList { 1, 2 });
            bytes = stream.ToArray();
        }
        // Either payload is stored Base64-encoded under the main key, where the loader looks for
        // the save.
        PlayerPrefs.SetString("serializedData", Convert.ToBase64String(bytes));

        GameManager game = Harness.Boot(3f);

        // The bad record is dropped: coins match a fresh SavedProperties and the game opens
        // Level_1 as on a first start.
        Assert.Equal(new SavedProperties().coins, game.GetGameStatus().savedProperties.coins);
        Assert.Equal("Level_1", Application.loadedLevelName);
    }

    [Fact]
    public void AnOlderSaveWithFewerCarsIsRescaledToTheCurrentCarsOnTheNextStart()
    {
        string dir = Harness.NewWorld();
        GameStatus status = Harness.Boot(3f).GetGameStatus();
        SavedProperties saved = status.savedProperties;
        // Arrays of five entries, one short of the six that the restart produces.
        saved.currentEngine = new[] { 1, 1, 2, 1, 1 };
        saved.currentTransmission = new[] { 1, 1, 1, 1, 1 };
        saved.currentWheel = new[] { 1, 1, 1, 1, 1 };
        saved.currentZombieKit = new[] { 0, 0, 0, 0, 0 };
        saved.currentFuel = new[] { 5, 0, 0, 0, 0 };
        // Only the second car has a weapon, at 3; after the restart it reads 4 and every other
        // car, the new sixth included, is raised to 1.
        saved.currentWeapon = new[] { 0, 3, 0, 0, 0 };
        saved.currentBoost = new[] { 0, 0, 0, 0, 0 };
        status.SaveGameStatus();

        // Rescaling happens on load: engine 2 becomes 3, each 1 stays 1, and the sixth car starts
        // at 1.
        saved = Harness.Restart(dir, 0.1f).GetGameStatus().savedProperties;

        // Levels are rescaled to each car's maximum (engine out of 4, fuel out of 10, weapon out of 5).
        Assert.Equal(new[] { 1, 1, 3, 1, 1, 1 }, saved.currentEngine);
        // Fuel 5 stays 5, zeros stay zero, and the added car gets 0.
        Assert.Equal(new[] { 5, 0, 0, 0, 0, 0 }, saved.currentFuel);
        // One car with a gun gives every car at least the first gun.
        Assert.Equal(new[] { 1, 4, 1, 1, 1, 1 }, saved.currentWeapon);
    }

    [Theory]
    [InlineData(0)]
    [InlineData(7)]
    public void TheFirstStartWritesTheBundledConfigAndAnotherVersionIsMergedIntoIt(int savedVersion)
    {
        Harness.NewWorld();
        if (savedVersion != 0)
        {
            // With a file of another version already on disk, the boot keeps its player values and
            // merges them into the bundled config; with savedVersion 0 there is no file and the
            // bundled one is written unchanged.
            File.WriteAllText(SaveJsonPath, "{\"version\":" + savedVersion + ",\"dayWithoutUpgrade\":3,\"pushNotificationId\":\"push-7\"," +
                "\"highDistance\":[0,480],\"permanentCoins\":[0,1,0],\"tutorialForVideorewardWasSeen\":true,\"numberOfVideoRewardPressed\":2}");
        }

        GameStatus status = Harness.Boot(3f).GetGameStatus();

        JsonNode json = JsonNode.Parse(File.ReadAllText(SaveJsonPath));
        // Either way the file on disk ends up at version 1.
        Assert.Equal(1, (int)json["version"]);
        if (savedVersion == 0)
        {
            // First start: an empty push id, ten zero distances, and the bundled shop section is
            // in the file.
            Assert.Equal("", status.pushNotificationId);
            Assert.Equal(new int[10], status.highDistance);
            Assert.NotNull(json["shop"]);
        }
        else
        {
            // Every player value from the version 7 file survives the merge, and highDistance[1]
            // is written back to disk.
            Assert.Equal("push-7", status.pushNotificationId);
            Assert.Equal(3, status.dayWithoutUpgrade);
            Assert.Equal(480, status.highDistance[1]);
            Assert.Equal(new[] { 0, 1, 0 }, status.permanentCoins);
            Assert.True(status.tutorialForVideorewardWasSeen);
            Assert.Equal(2, status.numberOfVideoRewardPressed);
            Assert.Equal(480, (int)json["highDistance"][1]);
        }
    }

    [Fact]
    public void ARemoteConfigAppliesPricesRewardsAndTimersAndRestartsTheEnergyManager()
    {
        string dir = Harness.NewWorld();
        GameManager game = Harness.Boot(3f);
        // Starts from a config that passes every check and changes single values at known paths.
        JsonNode config = ValidConfig();
        config["shop"] = new JsonArray(100, 200, 300, 400);
        // Config car and level numbers are 1-based while the arrays are 0-based: car3.engine[1]
        // lands at enginePrices[2,1], level2's regularZombie at regularZombieCoins[1], level1's
        // fourth box index at thirdSetOfBoxes[0,4].
        config["cars"]["car2"]["price"] = 5000;
        config["cars"]["car3"]["engine"][1] = 3333;
        config["moneyInLevels"]["level2"]["coins/Zombie"]["regularZombie"] = 55;
        config["moneyInLevels"]["level1"]["boxes"]["thirdSetOfBoxes"][4] = 999;
        config["rechargeEnergy"][0] = 20;
        config["energyReward"][0] = 3;
        config["keyReward"][0] = 2;
        config["rechargeVideoRewardForFreeEnergy"][0] = 4;
        config["rechargeVideoRewardForDoubleCoinsAndKeyBonus"][0] = 6;

        // The edited JSON is turned back into text and parsed into the game's own JSON type, which
        // is what ReadConfigFileJSON takes.
        game.GetGameConfig().ReadConfigFileJSON(Boomlagoon.JSON.JSONObject.Parse(config.ToJsonString()));

        GameStatus status = game.GetGameStatus();
        Assert.Equal(new[] { 100, 200, 300, 400 }, status.savedProperties.moneyPacksValues);
        // The first car is owned, so it stays free.
        Assert.Equal(new[] { 0, 5000, 7, 7, 7, 7 }, status.savedProperties.carPrices);
        Assert.Equal(3333, status.savedProperties.enginePrices[2, 1]);
        // Values not edited keep the 7 from ValidConfig, such as the sixth car's last fuel price.
        Assert.Equal(7, status.savedProperties.fuelPrices[5, 9]);
        Assert.Equal(55, status.regularZombieCoins[1]);
        Assert.Equal(999, status.thirdSetOfBoxes[0, 4]);
        Assert.Equal(7, status.percentFor3Zombies);
        Assert.Equal(7f, status.delayBetweenCombos);
        Assert.Equal(new[] { 7, 7, 7 }, status.videoRewardMoneyPercentage);
        SavedPropertiesSecond second = status.savedPropertiesSecond;
        // The five recharge and reward numbers land in the second record in the order
        // rechargeEnergy, energyReward, keyReward and the two video recharges.
        Assert.Equal(new[] { 20, 3, 2, 4, 6 }, new[] { second.minutesForRechargeEnergy, second.energyRewardForWatchVideo,
            second.keyRewardForWatchVideo, second.minutesForRechargeVideoRewardForFreeEnergy, second.minutesForRechargeVideoRewardForDoubleCoinsAndKeyBonus });
        // The energy manager's minutesPerEnergy reading 20 shows it restarted with the new
        // recharge time.
        Assert.Equal(20, Harness.Get<int>(game.GetEnergyManager(), "minutesPerEnergy"));

        // Applied values are saved for the next start.
        second = Harness.Restart(dir, 0f).GetGameStatus().savedPropertiesSecond;
        Assert.Equal(20, second.minutesForRechargeEnergy);
    }

    [Theory]
    [InlineData("shop.1", 0)]
    [InlineData("cars.car3.engine.2", -5)]
    [InlineData("moneyInLevels.level4.coins/Zombie.bossZombie", -1)]
    [InlineData("moneyInLevels.level6.boxes.bigPrizeForThirdSetOfBoxes.0", -1)]
    [InlineData("rechargeEnergy.0", -15)]
    [InlineData("videoRewardPercentMoney.2", 0)]
    public void ARemoteConfigWithABadValueIsRefusedAndTheEnergyManagerStillStarts(string path, int value)
    {
        Harness.NewWorld();
        GameManager game = Harness.Boot(3f);
        GameStatus status = game.GetGameStatus();
        // 42 appears nowhere in the valid config, so seeing it afterwards shows the config was
        // refused.
        status.savedPropertiesSecond.minutesForRechargeEnergy = 42;
        // ToArray copies, so the later checks compare against the values from before the read.
        int[] packs = status.savedProperties.moneyPacksValues.ToArray();
        int[] zombieCoins = status.regularZombieCoins.ToArray();
        JsonNode config = ValidConfig();
        string[] keys = path.Split('.');
        // Walks every key but the last with Step, then sets the last one, using numeric keys as
        // array indexes: for "cars.car3.engine.2" the parent is the engine array and index 2 gets
        // -5.
        JsonNode parent = keys.Take(keys.Length - 1).Aggregate(config, Step);
        if (parent is JsonArray array) array[int.Parse(keys.Last())] = value; else parent[keys.Last()] = value;

        game.GetGameConfig().ReadConfigFileJSON(Boomlagoon.JSON.JSONObject.Parse(config.ToJsonString()));

        // One bad value refuses the whole config: packs and zombie coins keep their old values
        // even though the config set them all to 7.
        Assert.Equal(packs, status.savedProperties.moneyPacksValues);
        Assert.Equal(zombieCoins, status.regularZombieCoins);
        Assert.Equal(42, status.savedPropertiesSecond.minutesForRechargeEnergy);
        // The energy manager still starts, with the kept 42.
        Assert.Equal(42, Harness.Get<int>(game.GetEnergyManager(), "minutesPerEnergy"));
    }

    /// <summary>The bundled config's shape with every number set to 7: a config that passes every check.</summary>
    static JsonNode ValidConfig()
    {
        JsonNode config = JsonNode.Parse(Resources.Load<TextAsset>("TestFile/DriveDieRepeat").text);
        SetNumbers(config, 7);
        // SetNumbers also turned version into 7, so it is put back to 1.
        config["version"] = 1;
        return config;
    }

    static void SetNumbers(JsonNode node, int value)
    {
        // Children are copied to a list first so the assignments below do not change the
        // collection being enumerated.
        var children = node is JsonArray a ? a.Select((n, i) => (key: (object)i, n)).ToList()
            : ((JsonObject)node).Select(p => (key: (object)p.Key, n: p.Value)).ToList();
        foreach (var (key, child) in children)
        {
            // Only number values are replaced; strings and booleans stay as they are, and nested
            // objects and arrays are walked recursively.
            if (child is JsonValue v && v.GetValueKind() == System.Text.Json.JsonValueKind.Number)
            {
                if (key is int i) node[i] = value; else node[(string)key] = value;
            }
            else if (child is JsonObject || child is JsonArray) SetNumbers(child, value);
        }
    }

    static JsonNode Step(JsonNode node, string key)
    {
        // One path step: a numeric key indexes an array, any other key names an object property.
        return node is JsonArray a ? a[int.Parse(key)] : node[key];
    }
}
