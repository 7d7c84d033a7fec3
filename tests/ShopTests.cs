/*
 * Drives the garage's money and energy shop popups and the separate Shop scene through button
 * presses and engine steps. It then checks coins, flags and repair counts in the saved properties,
 * the products BillingStandIn reports as owned, and the labels on screen. Most tests start from
 * OpenGarage, imported statically from GarageTests, with 1000 coins and open a popup with
 * OpenShop. They set BillingStandIn.PayNextPurchase before a Press when the purchase should go
 * through. The Shop-scene tests instead use OpenShopScene, which registers BuildShop and a
 * confirmation popup before booting. The restore test keeps the save folder from Harness.NewWorld
 * so that each Harness.Restart reads what the previous start wrote.
 */
using System;
using System.Linq;
using Heyzap;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static GarageTests;

/// <summary>The garage's money and energy shops buying through the billing stand-in,
/// the Shop scene's free rewards, and purchases restored at start.</summary>
public class ShopTests
{
    /// <summary>
    /// These ids serve as billing product ids and as the GameObject names of the shop entries,
    /// which is how Press, PriceLabel and GameObject.Find reach an entry.
    /// </summary>
    const string Pack1 = "drivedierepeat.moneypack1", Pack2 = "drivedierepeat.moneypack2",
        X2 = "drivedierepeat.infinitedoublecoins", X4 = "drivedierepeat.infinitefourcoins",
        X6 = "drivedierepeat.infinitesixcoins", Repairs = "drivedierepeat.infiniterepairs";

    [Fact]
    public void MoneyPackShowsItsStorePrice_UnpaidGrantsNothing_PaidAddsCoinsAndIsConsumed()
    {
        GameManager game = OpenGarage(1000f);
        SavedProperties sp = game.GetGameStatus().savedProperties;
        OpenShop(AllButtons.ShopMoneyButton);

        // Of the three coin multipliers only X2 is listed at first: X4 and X6 have no GameObject
        // until the one before them is bought.
        Assert.Equal("USD 0.99", PriceLabel(Pack1));
        Assert.Equal("USD 1.99", PriceLabel(X2));
        Assert.Null(GameObject.Find(X4));
        Assert.Null(GameObject.Find(X6));

        // Without PayNextPurchase the press does not complete a purchase: coins stay at 1000,
        // Pack1 is not owned and the popup still takes input.
        Press(Pack1);
        Engine.Step();
        Assert.Equal(1000f, sp.coins);
        Assert.False(BillingStandIn.IsOwned(Pack1));
        Assert.True(GameObject.Find("ShopMoney_Popup").GetComponent<CanvasGroup>().interactable);

        BillingStandIn.PayNextPurchase = true;
        Press(Pack1);
        Engine.Run(0.1f);
        // 1000 + 25000 = 26000, so Pack1 is worth 25000 coins; it is not owned afterwards, so it
        // can be bought again, and the garage label shows the total through ConvertMoney followed
        // by " $".
        Assert.Equal(26000f, sp.coins);
        Assert.False(BillingStandIn.IsOwned(Pack1));
        Assert.Equal(GeneralFunctions.ConvertMoney(26000) + " $", Garage().totalMoneyLabel.text);
    }

    [Fact]
    public void MultiplierBoughtSetsItsFlagAndOffersTheNextOne()
    {
        GameManager game = OpenGarage(1000f);
        GameStatus status = game.GetGameStatus();
        OpenShop(AllButtons.ShopMoneyButton);

        BillingStandIn.PayNextPurchase = true;
        Press(X2);
        Engine.Run(0.1f);

        // A multiplier grants no coins (still 1000): it sets permanentCoins[0] to 1 and the saved
        // flag, stays owned, and its entry is replaced by X4 at its own price.
        Assert.Equal(1, status.permanentCoins[0]);
        Assert.True(status.savedProperties.hasBoughtDoubleCoinsInfinite);
        Assert.True(BillingStandIn.IsOwned(X2));
        Assert.Null(GameObject.Find(X2));
        Assert.Equal("USD 3.99", PriceLabel(X4));
        Assert.Equal(1000f, status.savedProperties.coins);
    }

    [Fact]
    public void InfiniteRepairsBoughtFillTheRepairsAndLevelsNoLongerCostOne()
    {
        GameManager game = OpenGarage(1000f);
        SavedProperties sp = game.GetGameStatus().savedProperties;
        // Repairs start at 2 so that the fill to 10 after the purchase is visible.
        SetEnergy(game, 2);
        OpenShop(AllButtons.ShopEnergyButton);
        Assert.Equal("USD 2.99", PriceLabel(Repairs));

        BillingStandIn.PayNextPurchase = true;
        Press(Repairs);
        Engine.Run(0.1f);
        Assert.True(sp.hasBoughtRepairsInfinite);
        Assert.Equal(10, sp.energyPointsOwned);

        // The popup is closed and reopened, waiting for the close animation in between, so the
        // entry is rebuilt from the owned state: its label reads "OWNED" and its button is off.
        Press(AllButtons.Back_ShopEnergy_Popup.ToString());
        FinishCloseAnimation(PopupNames.ShopEnergy_Popup);
        OpenShop(AllButtons.ShopEnergyButton);
        Assert.Equal("OWNED", PriceLabel(Repairs));
        Assert.False(GameObject.Find(Repairs).GetComponent<Button>().interactable);
        Press(AllButtons.Back_ShopEnergy_Popup.ToString());
        FinishCloseAnimation(PopupNames.ShopEnergy_Popup);

        // Starting Level_1 with infinite repairs leaves the count at 10 instead of taking one.
        Press(AllButtons.Play_Garage.ToString());
        Engine.Run(2f);
        Assert.Equal("Level_1", Application.loadedLevelName);
        Assert.Equal(10, sp.energyPointsOwned);
    }

    [Theory]
    [InlineData(true, 4)]
    [InlineData(false, 2)]
    public void FreeRepairsVideoPaysOnlyWhenWatchedToTheEnd(bool watchToEnd, int energyAfter)
    {
        GameManager game = OpenGarage(1000f);
        SetEnergy(game, 2);
        // The ad reports whether it played to the end; with true the count goes from 2 to 4, so
        // the video grants two repairs, and with false it stays at 2.
        HZIncentivizedAd.MakeAvailableForTest(watchToEnd);
        OpenShop(AllButtons.ShopEnergyButton);
        Assert.True(GameObject.Find("FreeEnergy").GetComponent<Button>().interactable);

        Press("FreeEnergy");
        Engine.Run(0.2f);

        Assert.Equal(energyAfter, game.GetGameStatus().savedProperties.energyPointsOwned);
    }

    [Fact]
    public void PurchasesOwnedAtTheStoreAreRestoredAtStart_PacksOnlyOnce()
    {
        // The folder returned here is passed to both restarts so they load this save.
        string dir = Harness.NewWorld();
        GameManager game = Harness.Boot(3f);
        GameStatus status = game.GetGameStatus();
        status.savedProperties.coins = 1000f;
        // A recharge is due at the next start: the restored repairs must stay at 10 all the same.
        SetEnergy(game, 4);
        PlayerPrefs.SetString(EnergyManager.energyFileName, DateTime.Now.AddHours(-1).ToBinary().ToString());

        // Four products are owned at the store before the restart; none of them was bought through
        // the shop in this game.
        BillingStandIn.AddOwned(X2);
        BillingStandIn.AddOwned(Repairs);
        BillingStandIn.AddOwned(Pack1);
        BillingStandIn.AddOwned(Pack2);
        status = Harness.Restart(dir).GetGameStatus();

        // 1000 + 25000 (Pack1) + 100000 (Pack2) = 126000; the two packs are consumed once
        // credited, while X2 and the repairs stay owned.
        Assert.Equal(126000f, status.savedProperties.coins);
        Assert.Equal(1, status.permanentCoins[0]);
        Assert.True(status.savedProperties.hasBoughtDoubleCoinsInfinite);
        Assert.True(status.savedProperties.hasBoughtRepairsInfinite);
        Assert.Equal(10, status.savedProperties.energyPointsOwned);
        Assert.False(BillingStandIn.IsOwned(Pack1));
        Assert.False(BillingStandIn.IsOwned(Pack2));
        Assert.True(BillingStandIn.IsOwned(X2));

        // A second start finds the packs no longer owned, so coins stay at 126000 and nothing is
        // credited twice.
        status = Harness.Restart(dir).GetGameStatus();
        Assert.Equal(126000f, status.savedProperties.coins);
        Assert.Equal(1, status.permanentCoins[0]);
    }

    [Fact]
    public void TheGarageBannerOpensTheShopSceneAndItsBackReturnsToTheGarage()
    {
        OpenGarage(1000f);
        // The Shop scene is registered before the banner is pressed so loading it builds
        // BuildShop's screen.
        Engine.AddScene("Shop", BuildShop);

        Press(AllButtons.ShopBtn_Banner.ToString());
        Engine.Run(1.5f);
        Assert.Equal("Shop", Application.loadedLevelName);

        Press(AllButtons.Back_Banner.ToString());
        Engine.Run(1.5f);
        // Back from the Shop scene leads to "Junkyard", the scene the garage runs in.
        Assert.Equal("Junkyard", Application.loadedLevelName);
    }

    [Fact]
    public void ShopSceneFreeRewardsFollowAndLikeArePaidOnce()
    {
        // Each reward opens its page, adds 300 coins and shows a confirmation with the amount:
        // 1000, then 1300, 1600 and 1900 after follow, like and tweet.
        GameManager game = OpenShopScene();
        SavedProperties sp = game.GetGameStatus().savedProperties;
        sp.coins = 1000f;

        PressFree(ShopController.FreeStuff.follow);
        Assert.Contains(GameManager.aplicationTwitterPage, Application.openedURLs);
        Assert.Equal(1300f, sp.coins);
        Assert.True(sp.followed);
        Assert.Contains("300", GameObject.Find("BuyConfirmationPopup").GetComponent<BuyConfirmationPopup>().infoText.text);
        Confirm();
        // Confirm closes the popup, so no popup is left to hide the next reward's one.
        Assert.Null(GameObject.Find("BuyConfirmationPopup"));

        PressFree(ShopController.FreeStuff.like);
        Assert.Contains(GameManager.aplicationFacebookPage, Application.openedURLs);
        Assert.Equal(1600f, sp.coins);
        Confirm();

        PressFree(ShopController.FreeStuff.tweet);
        Assert.Contains(GameManager.aplicationTweetURL, Application.openedURLs);
        Assert.Equal(1900f, sp.coins);
        Confirm();

        // Once followed and liked, pressing those buttons again pays nothing and shows no popup,
        // so coins stay at 1900.
        PressFree(ShopController.FreeStuff.follow);
        PressFree(ShopController.FreeStuff.like);
        Assert.Equal(1900f, sp.coins);
        Assert.Null(GameObject.Find("BuyConfirmationPopup"));
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void ShopSceneFacebookSharePaysOnceThenWaitsTwelveHours(bool shared)
    {
        SavedProperties sp = OpenShopScene().GetGameStatus().savedProperties;
        sp.coins = 1000f;
        // PlayerSharesForTest makes the coming share succeed; without it the share pays nothing.
        if (shared) Facebook.Unity.FB.PlayerSharesForTest();

        PressFree(ShopController.FreeStuff.fbShare);
        Assert.Equal(shared ? 1300f : 1000f, sp.coins);
        if (shared) Confirm();

        PressFree(ShopController.FreeStuff.fbShare);
        Assert.Equal(shared ? 1300f : 1000f, sp.coins);
        // After a paid share a second press pays nothing and the waiting label tells the 12-hour
        // wait; without a share the label stays empty.
        Assert.Equal(shared ? "You can share again in 12 hours." : "", FacebookPost.waitingTime.text);
    }

    #region set-up

    /// <summary>Waits for the confirmation popup to take input, presses OK and lets it slide out.</summary>
    static void Confirm()
    {
        Engine.Run(0.5f);
        Press(AllButtons.OkButton_BuyConfirmation.ToString());
        Engine.Run(0.5f);
    }

    static void OpenShop(AllButtons shopButton)
    {
        Press(shopButton.ToString());
        Engine.Run(0.5f);
    }

    static string PriceLabel(string productId)
    {
        // The price text sits at PriceBG/Price under the entry named by the product id; if the
        // entry is missing, GameObject.Find returns null and this line throws.
        return GameObject.Find(productId).transform.Find("PriceBG/Price").GetComponent<Text>().text;
    }

    static void PressFree(ShopController.FreeStuff action)
    {
        // Free buttons are named "Free" plus the enum's integer value, the names BuildShop gives
        // them, so the enum's order decides which button is pressed.
        UnityEngine.EventSystems.EventSystem.Press(GameObject.Find("Free" + (int)action));
        Engine.Step();
    }

    /// <summary>Boots, then loads the Shop scene through the loader: the screen with ShopController,
    /// InApps, OtherFreeStuff, its back button and one Free button per FreeStuff value whose onClick
    /// calls its action (as the scene's buttons do), and the Facebook button with its waiting label.</summary>
    static GameManager OpenShopScene()
    {
        Harness.NewWorld();
        Engine.AddScene("Level_1", () => Canvas());
        Engine.AddScene("Shop", BuildShop);
        // The confirmation popup with its Info and Ok labels is added before the boot, so the
        // rewards have a popup to show and Confirm has an OK button to press.
        BuyConfirmationPopup confirmation = Popup<BuyConfirmationPopup>(PopupNames.BuyConfirmationPopup, AllButtons.OkButton_BuyConfirmation.ToString());
        confirmation.infoText = Label(confirmation, "Info");
        confirmation.okLabel = Label(confirmation, "Ok");
        AddPopup(confirmation);
        GameManager game = Harness.Boot(3f);
        // The Shop scene is loaded through the asset loader, and the 2 seconds let the load finish
        // before the test goes on.
        game.GetAssetLoader().LoadNewScene(SceneNames.Shop);
        Engine.Run(2f);
        return game;
    }

    internal static void BuildShop()
    {
        Canvas();
        // The screen carries the CanvasGroup and InApps next to the controllers added below.
        var screen = new GameObject("Shop", typeof(RectTransform), typeof(CanvasGroup), typeof(InApps));
        GarageTests.Button(screen, AllButtons.Back_Banner.ToString());
        OtherFreeStuff other = screen.AddComponent<OtherFreeStuff>();
        ShopController shop = screen.AddComponent<ShopController>();
        shop.restore = Label(screen.transform, "Restore");
        shop.ads = Label(screen.transform, "Ads");
        other.waitingTime = Label(screen.transform, "WaitingTime");
        // Five Free buttons, indexes 0 to 4, each with a Label and a Coins text for the controller
        // to fill.
        shop.freeStuff = Enumerable.Range(0, 5).Select(i =>
        {
            Free free = GarageTests.Button(screen, "Free" + i).AddComponent<Free>();
            free.label = Label(free, "Label");
            free.coins = Label(free, "Coins");
            return free;
        }).ToArray();

        GameObject facebook = new GameObject("Facebook", typeof(FacebookPost));
        // The Facebook object's "Waiting Time" text child starts inactive.
        Harness.Child(facebook, "Waiting Time", typeof(Text)).SetActive(false);
        // Listeners go to buttons 0 to 3 in this order (share, like, tweet, follow), which must
        // match the FreeStuff values PressFree turns into button names.
        Action[] actions = { FacebookPost.PostIt, other.LikeUs, other.TweetIt, other.FollowUs };
        for (int i = 0; i < actions.Length; i++) shop.freeStuff[i].GetComponent<Button>().onClick.AddListener(actions[i]);
    }

    #endregion
}
