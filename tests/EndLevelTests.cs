using UnityEngine;
using Xunit;

public class EndLevelTests
{
    static EndLevelPopUp Popup { get { return Object.FindObjectOfType<EndLevelPopUp>(); } }
    static GameObject Box(int i) { return Harness.Get<Transform>(Popup, "boxHolder").FindChild("Box" + i).gameObject; }

    /// <summary>Finishes Level_1 with the checkpoint's key and waits for the results.</summary>
    static GameManager FinishWithAKey(System.Action<GameStatus> tune = null)
    {
        GameManager game = Level.Play(tune);
        Level.Ram(GameObject.Find("Slim0"));
        Level.DriveTo(Level.CheckpointZ);
        Level.Touch(GameObject.Find("Gate"));
        Level.DriveTo(Level.FinishZ);
        Level.Touch(GameObject.Find("Finish"));
        Engine.Run(4f);
        return game;
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void AKeyOpensAPrizeBoxThatPaysItsPrizeThenTheMapFollowsTheDueInterstitial(bool bigPrizeBox)
    {
        GameManager game = FinishWithAKey(gs => gs.savedProperties.showAdsNumber = 3);
        Heyzap.HZInterstitialAd.MakeAvailableForTest();
        SavedProperties saved = game.GetGameStatus().savedProperties;
        Assert.Equal("100%", GameObject.Find("DistancePercent").GetComponent<TextMesh>().text);
        Assert.Equal("6%", GameObject.Find("ZombiesPercent").GetComponent<TextMesh>().text);
        Assert.Equal("X1", GameObject.Find("Keys").GetComponent<TextMesh>().text);

        Level.Hit(GameObject.Find("LevelSelect_EndLevelPopup"));
        int big = Harness.Get<int>(Popup, "bigPrizeNumber"), box = bigPrizeBox ? big : big % 3 + 1;
        float prize = Harness.Get<float[]>(Popup, "prizesForBox")[box - 1];
        Level.Hit(Box(box));
        Engine.Run(1f);

        if (bigPrizeBox) Assert.Equal(1000, prize); else Assert.InRange(prize, 10, 50);
        Assert.Equal(Level.FinishZ + 20 + prize, saved.coins);
        Assert.Equal("X0", GameObject.Find("Keys").GetComponent<TextMesh>().text);
        Engine.Run(4f);
        Assert.Equal("Map", Application.loadedLevelName);
        Assert.Equal(0, saved.showAdsNumber);
        Assert.False(Heyzap.HZInterstitialAd.IsAvailable());
    }

    /// <summary>Falls off the cliff at 150 with the double-coins video available, and waits for its offer.</summary>
    static GameManager FailWithTheDoubleCoinsOffer(System.Action<GameStatus> tune = null)
    {
        GameManager game = Level.Play(tune);
        Heyzap.HZIncentivizedAd.MakeAvailableForTest(true);
        Level.DriveTo(150);
        Level.Touch(GameObject.Find("Cliff"));
        Engine.Run(5f);
        Assert.True(GameObject.Find("DoubleCoinsVideo").GetComponent<Animator>().GetBool("watchVideoIn"));
        return game;
    }

    [Fact]
    public void TheDoubleCoinsVideoAfterAFailedRunPaysItsShareThenTheJunkyardKeepsTheDistance()
    {
        GameManager game = FailWithTheDoubleCoinsOffer();
        SavedProperties saved = game.GetGameStatus().savedProperties;
        Assert.Equal(150 + 15, saved.coins);
        Assert.Equal("40%", GameObject.Find("VideoPercents").GetComponentInChildren<TextMesh>().text);

        Level.Hit(GameObject.Find("WatchVideoButtonForDoubleCoins"));
        Engine.Run(0.5f);
        Assert.Equal(150 + 15 + 60, saved.coins);
        Assert.Equal(1, game.GetGameStatus().numberOfVideoRewardPressed);

        Level.Hit(GameObject.Find("JunkyardButton_EndLevelPopup"));
        Engine.Run(3f);
        Assert.Equal("Junkyard", Application.loadedLevelName);
        Assert.Equal(150, saved.distanceLastDay);
    }

    [Fact]
    public void ADoubleCoinsOfferLeftUnwatchedKeepsTheStepEarlierVideosReached()
    {
        GameManager game = FailWithTheDoubleCoinsOffer(gs => gs.numberOfVideoRewardPressed = 1);

        Level.Hit(GameObject.Find("JunkyardButton_EndLevelPopup"));
        Engine.Run(3f);
        Assert.Equal("Junkyard", Application.loadedLevelName);
        Assert.Equal(1, game.GetGameStatus().numberOfVideoRewardPressed);
    }

    /// <summary>Finishes with a key after the given visits without the key offer, and opens the only box.</summary>
    static GameManager OpenTheOnlyBox(int visitsWithoutKeyOffer, bool watchToEnd)
    {
        // An even visit count leaves the double-coins video out, so the key video can be offered.
        GameManager game = FinishWithAKey(gs => { gs.savedProperties.showVideoAdsForDoubleCoinNumber = 1; gs.savedProperties.showVideoAdsForNewKeyNumber = visitsWithoutKeyOffer; });
        Heyzap.HZIncentivizedAd.MakeAvailableForTest(watchToEnd);
        Level.Hit(GameObject.Find("LevelSelect_EndLevelPopup"));
        Level.Hit(Box(1));
        return game;
    }

    /// <summary>Opens the only box after two visits without the offer, so it returns, then takes
    /// the extra-key video.</summary>
    static SavedProperties OfferTheKeyVideo(bool watchToEnd)
    {
        GameManager game = OpenTheOnlyBox(2, watchToEnd);
        Engine.Run(2.5f);
        Level.Hit(GameObject.Find("WatchVideoButtonForKey"));
        Engine.Run(0.5f);
        return game.GetGameStatus().savedProperties;
    }

    [Fact]
    public void TheWatchedKeyVideoGivesAKeyForANewSetOfBoxes()
    {
        SavedProperties saved = OfferTheKeyVideo(true);
        float coins = saved.coins;
        Assert.Equal(1, LevelController.numberOfKey);

        Level.Hit(Box(2));
        Engine.Run(1f);
        Assert.Equal(0, LevelController.numberOfKey);
        Assert.Equal(coins + Harness.Get<float[]>(Popup, "prizesForBox")[1], saved.coins);
    }

    [Fact]
    public void TheKeyVideoIsNotOfferedOnTheSecondVisitAfterAnOffer()
    {
        GameManager game = OpenTheOnlyBox(1, true);
        Engine.Run(4f);
        Assert.Equal(2, game.GetGameStatus().savedProperties.showVideoAdsForNewKeyNumber);
        Assert.Equal("Map", Application.loadedLevelName);
    }

    [Fact]
    public void AKeyVideoLeftUnfinishedLeavesThePopupUsable()
    {
        OfferTheKeyVideo(false);
        Assert.Equal(0, LevelController.numberOfKey);

        Level.Hit(GameObject.Find("CloseButton_EndLevelPopup"));
        Engine.Run(3f);
        Assert.Equal("Map", Application.loadedLevelName);
    }
}
