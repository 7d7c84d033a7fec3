/*
 * Checks the repair (energy) rules end to end by booting the game through Harness, changing the
 * saved state, and restarting against the same save folder. SecondStartSave prepares a save with a
 * chosen repair count and a last-saved clock, which the recharge tests then restart from.
 * BuildSlots wires the slot display in code after boot. FullSlots counts full sprites from the
 * first slot, and Seconds parses the mm:ss clock text the manager reports. The video test sets the
 * cooldown minutes directly on the second save block and advances time in half-second steps.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Repairs (energy) recharging on wall-clock time, spent per level, shown in slots; video cooldowns.</summary>
public class EnergyTests
{
    /// <summary>
    /// Worked example for the first case: 47 minutes at 15 minutes per point gives 3 points (45
    /// minutes) on top of 3 owned, so 6, and the 2 spare minutes leave 13:00 until the next point.
    /// The second case would reach 43 but is held at 10.
    /// </summary>
    [Theory]
    [InlineData(3, 47, 6, 13 * 60)]   // three intervals of 15 min pass; the 2 min left over count towards the next
    [InlineData(3, 600, 10, 15 * 60)] // ten hours fill the repairs up to 10 and no more
    public void RepairsRechargeOnePointPerIntervalAcrossARestartUpToTen(int owned, int minutesAway, int expected, int clockSeconds)
    {
        // The clock is saved minutesAway in the past, so the restart below sees that much time as
        // having passed.
        string dir = SecondStartSave(owned, minutesAway);
        string clock = null;
        // The handler goes on before the restart so it catches the clock text sent during boot;
        // the finally block takes it off the static event so later tests do not write into this
        // closure.
        EnergyManager.ClockUpdated onClock = c => clock = c;
        EnergyManager.onClockUpdated += onClock;
        try
        {
            // One second of running lets the offline recharge apply; the clock check below needs
            // at least one update to have been sent, or Seconds fails on null.
            GameStatus status = Harness.Restart(dir, 1f).GetGameStatus();

            Assert.Equal(expected, status.savedProperties.energyPointsOwned);
            // A second restart with no run time must read the same count, so the recharge was
            // saved and is not added a second time.
            Assert.Equal(expected, Harness.Restart(dir, 0f).GetGameStatus().savedProperties.energyPointsOwned);
            // The time to the next point, as minutes:seconds; at 10 points the clock just starts over.
            if (expected < 10) Assert.InRange(Seconds(clock), clockSeconds - 5, clockSeconds);
        }
        finally { EnergyManager.onClockUpdated -= onClock; }
    }

    /// <summary>
    /// With five repairs, starting a level leaves four, or still five when the save has infinite
    /// repairs.
    /// </summary>
    [Theory]
    [InlineData(false, 4)]
    [InlineData(true, 5)]
    public void StartingALevelSpendsARepairUnlessInfiniteRepairsWereBought(bool infinite, int expected)
    {
        string dir = SecondStartSave(5, 0, s => s.savedProperties.hasBoughtRepairsInfinite = infinite);
        GameManager game = Harness.Restart(dir, 0f);
        // The title scene gets a Canvas with a CanvasGroup, and three seconds pass before the
        // level is requested.
        Engine.AddScene("TitleScreen", () => new GameObject("Canvas", typeof(Canvas), typeof(CanvasGroup)));
        Engine.Run(3f);

        game.GetAssetLoader().LoadNewScene(SceneNames.Game);
        Engine.Run(2f);

        // Loading SceneNames.Game lands in Level_1, and the repair is taken on the way there.
        Assert.Equal("Level_1", Application.loadedLevelName);
        Assert.Equal(expected, game.GetGameStatus().savedProperties.energyPointsOwned);
    }

    [Fact]
    public void TheSlotsShowTheRepairsAndTheClockUntilFullOrInfinite()
    {
        // Six repairs with the clock saved just now: six full slots, the label counting down from
        // a full 15-minute interval, and the infinite sign hidden.
        GameManager game = Harness.Restart(SecondStartSave(6, 0), 1f);
        EnergyManager energy = game.GetEnergyManager();
        var full = new Sprite();
        var empty = new Sprite();
        EnergyManagerInterface ui = BuildSlots(full, empty);
        Text label = ui.timeWaitLabel;
        Image infinite = ui.infiniteRepairImage;

        Assert.Equal(6, FullSlots(ui, full));
        Assert.True(label.gameObject.activeSelf);
        Assert.InRange(Seconds(label.text), 15 * 60 - 5, 15 * 60);
        Assert.False(infinite.gameObject.activeSelf);

        // The label is blanked after spending one, so the one-second run must write it anew; a
        // leftover text from before would otherwise pass the range check.
        energy.UpdateEnergy(-1);
        label.text = "";
        Engine.Run(1f);
        Assert.Equal(5, FullSlots(ui, full));
        Assert.InRange(Seconds(label.text), 15 * 60 - 5, 15 * 60);

        // Five plus seven would be 12 but is held at 10; at full the label is hidden. No frame
        // runs before the checks, so the display updates as soon as the count changes.
        energy.UpdateEnergy(7);
        Assert.Equal(10, FullSlots(ui, full));
        Assert.False(label.gameObject.activeSelf);

        energy.UpdateEnergy(-1);
        label.text = "";
        Engine.Run(1f);
        Assert.True(label.gameObject.activeSelf);
        // After dropping from full the next point may already be partly earned, so only the whole
        // 0 to 15 minute range is checked.
        Assert.InRange(Seconds(label.text), 0, 15 * 60);

        // The flag is set straight on the saved properties, so the display is told to repaint
        // through the static trigger.
        game.GetGameStatus().savedProperties.hasBoughtRepairsInfinite = true;
        EnergyManagerInterface.TriggerUpdateImageEvent();
        Assert.True(infinite.gameObject.activeSelf);
        // The display is destroyed and one frame run so it does not stay in the scene.
        UnityEngine.Object.Destroy(ui.gameObject);
        Engine.Step();
    }

    [Fact]
    public void EachRewardedVideoWaitsForItsOwnCooldownAfterUse()
    {
        Harness.NewWorld();
        GameManager game = Harness.Boot(3f);
        SavedPropertiesSecond second = game.GetGameStatus().savedPropertiesSecond;
        // Energy video gets a 1-minute cooldown; double coins and key bonus share the 2-minute
        // setting.
        second.minutesForRechargeVideoRewardForFreeEnergy = 1;
        second.minutesForRechargeVideoRewardForDoubleCoinsAndKeyBonus = 2;
        EnergyManager energy = game.GetEnergyManager();
        // Initialised again after the minutes change; with no video used yet, all three are
        // available.
        energy.InitializeEnergyManager();
        Assert.True(energy.IsVideoForEnergyAvailable() && energy.IsVideoForDoubleCoinsAvailable() && energy.IsVideoForKeyBonusAvailable());

        energy.ResetCounterForEnergy();
        energy.ResetCounterForDoubleCoins();
        Assert.False(energy.IsVideoForEnergyAvailable());
        Assert.False(energy.IsVideoForDoubleCoinsAvailable());
        Assert.True(energy.IsVideoForKeyBonusAvailable());

        // Double coins and energy started at time zero and key bonus starts now too. 61 seconds
        // passes the 1-minute energy cooldown but neither 2-minute one.
        energy.ResetCounterForKeyBonus();
        Engine.Run(61f, 0.5f);
        Assert.True(energy.IsVideoForEnergyAvailable());
        Assert.False(energy.IsVideoForDoubleCoinsAvailable() || energy.IsVideoForKeyBonusAvailable());

        // At 121 seconds in total both 2-minute cooldowns, started together, have run out.
        Engine.Run(60f, 0.5f);
        Assert.True(energy.IsVideoForDoubleCoinsAvailable() && energy.IsVideoForKeyBonusAvailable());
    }

    /// <summary>A save folder after a first start, with the given repairs and their clock last saved minutesAway ago.</summary>
    static string SecondStartSave(int owned, int minutesAway, Action<GameStatus> change = null)
    {
        string dir = Harness.NewWorld();
        GameStatus status = Harness.Boot(3f).GetGameStatus();
        status.savedProperties.energyPointsOwned = owned;
        if (change != null) change(status);
        status.SaveGameStatus();
        // The key holds DateTime.ToBinary as decimal text, written after SaveGameStatus;
        // minutesAway 0 means saved just now.
        PlayerPrefs.SetString(EnergyManager.energyFileName, DateTime.Now.AddMinutes(-minutesAway).ToBinary().ToString());
        return dir;
    }

    /// <summary>The repairs display as a screen holds it: ten slot images, the clock label and the infinite sign.</summary>
    static EnergyManagerInterface BuildSlots(Sprite full, Sprite empty)
    {
        var root = new GameObject("EnergyHolder");
        // The root stays inactive while fields are wired and is switched on last, so the component
        // starts with ten slots, the label and both sprites already set.
        root.SetActive(false);
        EnergyManagerInterface ui = root.AddComponent<EnergyManagerInterface>();
        ui.timeWaitLabel = Harness.Child(root, "TimeWait", typeof(Text)).GetComponent<Text>();
        ui.infiniteRepairImage = Harness.Child(root, "Infinite", typeof(Image)).GetComponent<Image>();
        ui.energySlotsHolder = Harness.Child(root, "Slots").transform;
        for (int i = 0; i < 10; i++) Harness.Child(ui.energySlotsHolder.gameObject, "Slot" + i, typeof(Image));
        ui.fullSlotImage = full;
        ui.emptySlotImage = empty;
        root.SetActive(true);
        return ui;
    }

    static int FullSlots(EnergyManagerInterface ui, Sprite full)
    {
        Transform slots = ui.energySlotsHolder;
        // Counts the run of full sprites from the first slot, then checks that none after it is
        // full, so a gap fails. Five full then five empty gives 5.
        int count = Enumerable.Range(0, slots.childCount).TakeWhile(i => slots.GetChild(i).GetComponent<Image>().sprite == full).Count();
        Assert.True(Enumerable.Range(count, slots.childCount - count).All(i => slots.GetChild(i).GetComponent<Image>().sprite != full));
        return count;
    }

    static int Seconds(string clock)
    {
        // Both parts must be two digits; "13:00" gives 13 * 60 + 0 = 780.
        Assert.Matches(@"^\d\d:\d\d$", clock);
        return int.Parse(clock.Substring(0, 2)) * 60 + int.Parse(clock.Substring(3));
    }
}
