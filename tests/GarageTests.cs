/*
 * Drives the garage end to end. OpenGarage boots a fresh game, registers Level_1 and Junkyard
 * scenes built in code plus the garage's popup prefabs, then sets coins and tutorial flags on the
 * saved properties before loading Junkyard through the asset loader. BuildGarage creates each
 * object GarageController and the car handler take through their fields, and UpgradeButton gives
 * every upgrade its slots, price labels and BuyBG panel. Tests act only through Press, Navigate
 * and the Escape key, then read the controller's fields, the saved properties or objects found by
 * name. The helpers in the shared region are internal so the shop tests can reuse them.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

/// <summary>The garage: the "Junkyard" scene's objects GarageController looks up, built in
/// code, reached from a booted game through the loader as the map reaches it.</summary>
public class GarageTests
{
    /// <summary>
    /// Order sets the indices of upgradeButtons: 0 is Engine and 4 is Weapon, which the tests below
    /// read by position.
    /// </summary>
    static readonly string[] UpgradeNames = { "Engine", "Transmision", "Wheel", "ZombieKit", "Weapon", "Boost", "Fuel" };

    [Fact]
    public void BuyingAnUpgradeSpendsCoinsRaisesTheLevelAndSaves()
    {
        // 5000 coins: pressing Engine opens its BuyBG panel, and pressing that buys level 2 for
        // 750, leaving 4250 and showing the next price, 1600.
        GameManager game = OpenGarage(5000f);
        SavedProperties sp = game.GetGameStatus().savedProperties;
        GarageController garage = Garage();

        Press("Engine");
        // The first press only raises the BuyBG panel through its Animator bool; buying takes a
        // second press on BuyBG itself.
        Assert.True(garage.upgradeButtons[0].transform.Find("BuyBG").GetComponent<Animator>().GetBool("boolValue"));
        Press("Upgrades/PanelUpgrades/Engine/BuyBG");

        Assert.Equal(4250f, sp.coins);
        Assert.Equal(2, sp.currentEngine[0]);
        Assert.Equal(GeneralFunctions.ConvertMoney(1600) + " $", garage.upgradeButtons[0].transform.Find("TextMoney").GetComponent<Text>().text);
        Assert.Equal(GeneralFunctions.ConvertMoney(4250) + " $", garage.totalMoneyLabel.text);
        Assert.True(garage.upgradesEffect.activeSelf);

        // Restarting from the persistent data path shows the coins and level were saved, not only
        // held in memory.
        sp = Harness.Restart(Application.persistentDataPath).GetGameStatus().savedProperties;
        Assert.Equal(4250f, sp.coins);
        Assert.Equal(2, sp.currentEngine[0]);
    }

    [Fact]
    public void AWeaponBoughtOnOneCarArmsEveryCarAndShowsOnTheModels()
    {
        GameManager game = OpenGarage(5000f);
        SavedProperties sp = game.GetGameStatus().savedProperties;
        // GameObject.Find returns only active objects, so null means the weapon model is hidden
        // before the purchase.
        Assert.Null(GameObject.Find("CarHolder/Car0/Model/Weapon1"));

        Press("Weapon");
        Press("Upgrades/PanelUpgrades/Weapon/BuyBG");

        // The weapon costs 900 here (5000 to 4100) and sets the weapon level on every car, so the
        // models of cars 0 and 3 both show Weapon1.
        Assert.Equal(4100f, sp.coins);
        Assert.All(sp.currentWeapon, w => Assert.Equal(1, w));
        Assert.NotNull(GameObject.Find("CarHolder/Car0/Model/Weapon1"));
        Assert.NotNull(GameObject.Find("CarHolder/Car3/Model/Weapon1"));
    }

    [Fact]
    public void UpgradeButtonsShowTheNextPriceTheirSlotsAndMax()
    {
        // Engine at level 4 reads MAX and is not pressable; weapon at 2 with only 1000 coins shows
        // its next price, 1850, on the no-money background.
        OpenGarage(1000f, sp => { sp.currentEngine[0] = 4; sp.currentWeapon[0] = 2; });
        GarageController garage = Garage();
        Transform engine = garage.upgradeButtons[0].transform, weapon = garage.upgradeButtons[4].transform;

        Assert.Equal("MAX", engine.Find("TextMoney").GetComponent<Text>().text);
        Assert.False(engine.GetComponent<Button>().interactable);
        Assert.Equal(4, engine.Find("Slots").Cast<Transform>().Count(s => s.gameObject.activeSelf));

        Assert.Equal(GeneralFunctions.ConvertMoney(1850) + " $", weapon.Find("TextMoney").GetComponent<Text>().text);
        Assert.Same(garage.priceBGNoMoney, weapon.Find("PriceBg").GetComponent<Image>().sprite);
        // Six weapon slots are shown, and the first two are full for level 2.
        Assert.Equal(new[] { true, true, false, false, false, false },
            weapon.Find("Slots").Cast<Transform>().Where(s => s.gameObject.activeSelf).Select(s => s.GetComponent<Image>().sprite == garage.fullSlot));
    }

    [Fact]
    public void BrowsingShowsTheNextCarForSaleOnlyInOrderAndBackGoesToTheMap()
    {
        GameManager game = OpenGarage(20000f);
        GarageController garage = Garage();

        // Each step right moves the holder 20 units left. Car 1 at -20 is locked but shows its buy
        // button and its 10000 price, with the padlock hidden.
        Navigate(AllButtons.NavigateGarageRight);
        Assert.Equal(-20f, garage.carHolder.position.x);
        Assert.True(garage.lockImage.activeSelf);
        Assert.True(garage.lockImageBuyCarButton.activeSelf);
        Assert.False(garage.lockImageLacatImage.activeSelf);
        Assert.Equal(GeneralFunctions.ConvertMoney(10000) + "$", garage.carPriceText.text);

        // Car 2 is for sale only once car 1 is owned.
        Navigate(AllButtons.NavigateGarageRight);
        // Car 2 shows its padlock with no buy button, and the padlock does not take presses.
        Assert.False(garage.lockImageBuyCarButton.activeSelf);
        Assert.False(garage.lockImageLacatImage.GetComponent<Button>().interactable);

        Navigate(AllButtons.NavigateGarageLeft);
        Navigate(AllButtons.NavigateGarageLeft);
        Assert.Equal(0f, garage.carHolder.position.x);
        Assert.False(garage.lockImage.activeSelf);
        // Browsing alone leaves currentCar at 0.
        Assert.Equal(0, game.GetGameStatus().savedProperties.currentCar);

        // Escape from the garage goes back to the map scene.
        Input.PressKey(KeyCode.Escape);
        Engine.Run(2f);
        Assert.Equal("Map", Application.loadedLevelName);
    }

    [Fact]
    public void BuyingTheNextCarSpendsCoinsMakesItCurrentAndAsksForARatingOnce()
    {
        GameManager game = OpenGarage(20000f);
        SavedProperties sp = game.GetGameStatus().savedProperties;
        GarageController garage = Garage();

        Navigate(AllButtons.NavigateGarageRight);
        // Buying car 1 spends 10000 of 20000, sets its price to 0, makes it current and unlocks
        // it. The first purchase also sets rated and opens the rate popup.
        Press(AllButtons.BuyCar_Garage.ToString());

        Assert.Equal(10000f, sp.coins);
        Assert.Equal(0, sp.carPrices[1]);
        Assert.Equal(1, sp.currentCar);
        Assert.Equal(1, sp.carsUnlock);
        Assert.False(garage.lockImage.activeSelf);
        Assert.True(sp.rated);
        // Half a second lets the popup open before Yes is pressed; Yes shows the thank-you text,
        // and 1.6 seconds later the store page is opened.
        Engine.Run(0.5f);
        Press(AllButtons.Yes_Rate_Popup.ToString());
        Assert.Equal("THANK YOU!", GameObject.Find("Rate_Popup").GetComponent<RatePopup>().description.text);
        Engine.Run(1.6f);
        Assert.Contains("market://details?id=com.telnotix.ddr", Application.openedURLs);
        FinishCloseAnimation(PopupNames.Rate_Popup);

        // A second purchase, with enough coins, goes through but opens no rate popup, since rated
        // is already true.
        sp.coins = 100000f;
        Navigate(AllButtons.NavigateGarageRight);
        Press(AllButtons.BuyCar_Garage.ToString());
        Assert.Equal(0, sp.carPrices[2]);
        Assert.Null(GameObject.Find("Rate_Popup"));
    }

    [Fact]
    public void NotEnoughCoinsOpensTheNoMoneyPopupWhoseShopButtonLeadsToTheMoneyShop()
    {
        // 100 coins against the 750 Engine price: the popup names both amounts, no coins move, and
        // no upgrade name is kept.
        GameManager game = OpenGarage(100f);

        Press("Engine");
        // One more frame lets the popup come up from its prefab before it is found.
        Engine.Step();
        NoMoneyGaragePopup popup = GameObject.Find("NoMoneyGarage_Popup").GetComponent<NoMoneyGaragePopup>();
        Assert.Contains(GeneralFunctions.ConvertMoney(750) + " $", popup.labelText.text);
        Assert.Contains(GeneralFunctions.ConvertMoney(100) + " $", popup.labelText.text);
        Assert.Equal(100f, game.GetGameStatus().savedProperties.coins);
        Assert.Equal(string.Empty, GarageController.upgradeName);

        Engine.Run(0.5f);
        Press(AllButtons.Back_NoMoneyGarage_Popup.ToString());
        // Back starts the close, and the animation is played to its end so the popup removes
        // itself.
        FinishCloseAnimation(PopupNames.NoMoneyGarage_Popup);
        Assert.Null(GameObject.Find("NoMoneyGarage_Popup"));

        // The garage takes presses again, and the popup opens again.
        Press("Engine");
        Engine.Run(0.5f);
        // Shop closes this popup and opens the money shop in its place.
        Press(AllButtons.Shop_NoMoneyGarage_Popup.ToString());
        FinishCloseAnimation(PopupNames.NoMoneyGarage_Popup);
        Assert.Null(GameObject.Find("NoMoneyGarage_Popup"));
        Assert.NotNull(GameObject.Find("ShopMoney_Popup"));
    }

    [Fact]
    public void PlayNeedsARepair_WithoutOneTheEnergyShopOpens_WithOneTheLevelLoads()
    {
        GameManager game = OpenGarage(1000f);
        // With no repairs Play opens the energy shop and the scene stays Junkyard.
        SetEnergy(game, 0);

        Press(AllButtons.Play_Garage.ToString());
        Engine.Run(0.5f);
        Assert.NotNull(GameObject.Find("ShopEnergy_Popup"));
        Assert.Equal("Junkyard", Application.loadedLevelName);
        Press(AllButtons.Back_ShopEnergy_Popup.ToString());
        FinishCloseAnimation(PopupNames.ShopEnergy_Popup);

        // With three repairs Play loads Level_1 and takes one, leaving two.
        SetEnergy(game, 3);
        Press(AllButtons.Play_Garage.ToString());
        Engine.Run(2f);
        Assert.Equal("Level_1", Application.loadedLevelName);
        Assert.Equal(2, game.GetGameStatus().savedProperties.energyPointsOwned);
    }

    [Theory]
    [InlineData(600f, true)]
    [InlineData(400f, false)]
    public void UpgradeTutorialShowsWhileAffordableAndEndsWithTheFuelUpgrade(float coins, bool shown)
    {
        // The pointer shows only when the first fuel upgrade is affordable: 600 coins shows it,
        // 400 does not.
        GameManager game = OpenGarage(coins, sp => sp.isUpgradeTutorial = true);
        GarageController garage = Garage();
        Assert.Equal(shown, garage.tutorialUpgrade.activeSelf);

        // Only a fuel upgrade the player can pay ends it.
        Press("Fuel");
        // Pressing Fuel hides the pointer in both cases, but clears the saved flag only when the
        // player could pay.
        Assert.False(garage.tutorialUpgrade.activeSelf);
        Assert.Equal(!shown, game.GetGameStatus().savedProperties.isUpgradeTutorial);
    }

    [Theory]
    [InlineData(true, -20f)]
    [InlineData(false, 0f)]
    public void NewCarTutorialOffersTheNextCar_YesShowsIt_BackOnlyCloses(bool yes, float carHolderX)
    {
        // Opening the garage with the flag on shows the offer and clears the flag at once, so it
        // appears only once.
        GameManager game = OpenGarage(20000f, sp => sp.isBuyCarTutorial = true);
        Assert.NotNull(GameObject.Find("NewCarTutorial_Popup"));
        Assert.False(game.GetGameStatus().savedProperties.isBuyCarTutorial);

        // Yes closes the offer and slides to car 1 at -20; Escape only closes it, leaving car 0 at
        // 0.
        if (yes) Press(AllButtons.Yes_BuyCarUpgrades_Popup.ToString());
        else { Input.PressKey(KeyCode.Escape); Engine.Step(); }
        Engine.Run(1.2f);

        Assert.Null(GameObject.Find("NewCarTutorial_Popup"));
        Assert.Equal(carHolderX, Garage().carHolder.position.x);
        Assert.Equal("Junkyard", Application.loadedLevelName);
    }

    #region set-up

    /// <summary>Boots a first start (its level given a Canvas), sets the coins, turns the garage
    /// tutorials off unless the set-up turns them on, hands in the garage's popups and opens the
    /// garage through the loader.</summary>
    internal static GameManager OpenGarage(float coins, Action<SavedProperties> setup = null)
    {
        Harness.NewWorld();
        // The static open flag is cleared so no popup is recorded as open from an earlier test.
        NoMoneyGaragePopup.noMoneyPopupOpen = false;
        // Level_1 gets a Canvas so the Play tests can land there.
        Engine.AddScene("Level_1", () => Canvas());
        Engine.AddScene("Junkyard", BuildGarage);
        AddGaragePopups();
        GameManager game = Harness.Boot(1.5f);
        SavedProperties sp = game.GetGameStatus().savedProperties;
        sp.coins = coins;
        // Both tutorials are set off first and setup runs after, so only a test that asks for a
        // tutorial sees it.
        sp.isUpgradeTutorial = false;
        sp.isBuyCarTutorial = false;
        if (setup != null) setup(sp);
        game.GetAssetLoader().LoadNewScene(SceneNames.Junkyard);
        // The run lets the loader finish the scene change before the garage is read.
        Engine.Run(1.5f);
        return game;
    }

    internal static GarageController Garage()
    {
        // Looks up the active "Upgrades" object that BuildGarage creates.
        return GameObject.Find("Upgrades").GetComponent<GarageController>();
    }

    /// <summary>Sets the repairs through the energy manager, which keeps its own count.</summary>
    internal static void SetEnergy(GameManager game, int energy)
    {
        // Passes the difference, so the manager's count and the save end at the target: three
        // wanted with zero owned sends +3.
        game.GetEnergyManager().UpdateEnergy(energy - game.GetGameStatus().savedProperties.energyPointsOwned);
    }

    static void Navigate(AllButtons arrow)
    {
        Press(arrow.ToString());
        // The 1.1-second run lets the car holder finish its move before positions are read.
        Engine.Run(1.1f);
    }

    /// <summary>The objects GarageController and the car handler read: "Upgrades" with the upgrade
    /// panel, the car holder with six cars, the lock, arrows, labels and the garage's buttons.</summary>
    static void BuildGarage()
    {
        // The scene's Canvas comes first, for the loader and the popups to use.
        Canvas();
        var upgrades = new GameObject("Upgrades", typeof(RectTransform), typeof(CanvasGroup));
        GarageController garage = upgrades.AddComponent<GarageController>();

        garage.panelUpgrades = Harness.Child(upgrades, "PanelUpgrades");
        garage.upgradeButtons = UpgradeNames.Select(n => UpgradeButton(garage.panelUpgrades, n)).ToArray();
        // These arrays are only sized; their sprites stay null.
        garage.imagesForEngine = new Sprite[4];
        garage.imagesForTransmission = new Sprite[6];
        garage.imagesForWheel = new Sprite[40];
        garage.imagesForZombieKit = new Sprite[40];
        garage.imagesForWeapon = new Sprite[6];
        garage.imagesForBoost = new Sprite[6];
        garage.fullSlot = Resources.Load<Sprite>("Garage/FullSlot");
        garage.emptySlot = Resources.Load<Sprite>("Garage/EmptySlot");
        garage.priceBGMoney = Resources.Load<Sprite>("Garage/PriceMoney");
        garage.priceBGNoMoney = Resources.Load<Sprite>("Garage/PriceNoMoney");

        GameObject holder = new GameObject("CarHolder");
        garage.carHolder = holder.transform;
        garage.carHandler = holder.AddComponent<CarHandler>();
        // Six cars, each with a Model holding an UpgradeCar and a Weapon1 child, which the weapon
        // test finds by path.
        for (int i = 0; i < 6; i++)
        {
            GameObject model = Harness.Child(Harness.Child(holder, "Car" + i), "Model", typeof(UpgradeCar));
            Harness.Child(model, "Weapon1");
        }

        garage.lockImage = Harness.Child(upgrades, "Lock");
        Harness.Child(garage.lockImage, "LockBg");
        garage.lockImageLacatImage = Harness.Child(garage.lockImage, "Padlock", typeof(Button));
        garage.lockImageBuyCarButton = Button(garage.lockImage, AllButtons.BuyCar_Garage.ToString());
        garage.lockImageCarPrice = Harness.Child(garage.lockImage, "CarPrice", typeof(Text));
        garage.carPriceText = garage.lockImageCarPrice.GetComponent<Text>();
        garage.navigationArrowLeft = Harness.Child(upgrades, "ArrowLeft", typeof(Animator));
        garage.navigationArrowRight = Harness.Child(upgrades, "ArrowRight", typeof(Animator));
        garage.playLabel = Harness.Child(upgrades, "PlayLabel", typeof(Text)).GetComponent<Text>();
        garage.buyLabel = Harness.Child(upgrades, "BuyLabel", typeof(Text)).GetComponent<Text>();
        garage.totalMoneyLabel = Harness.Child(upgrades, "Money", typeof(Text)).GetComponent<Text>();
        garage.upgradesEffect = Harness.Child(upgrades, "UpgradesEffect");
        garage.tutorialUpgrade = Harness.Child(upgrades, "TutorialUpgrade");
        garage.tutorialNewCar = Harness.Child(upgrades, "TutorialNewCar");
        // Garage and banner buttons made with ButtonsEventTriggers, so presses reach the input
        // manager by name.
        foreach (AllButtons b in new[] { AllButtons.NavigateGarageLeft, AllButtons.NavigateGarageRight, AllButtons.Play_Garage,
                                         AllButtons.Back_Banner, AllButtons.ShopBtn_Banner, AllButtons.ShopMoneyButton, AllButtons.ShopEnergyButton })
            Button(upgrades, b.ToString());
    }

    /// <summary>An upgrade button as UpdateUpgrades reads it: ten slots, price texts, the BuyBG panel.</summary>
    static GameObject UpgradeButton(GameObject panel, string name)
    {
        GameObject b = Button(panel, name);
        b.AddComponent<Animator>();
        GameObject slots = Harness.Child(b, "Slots");
        for (int i = 0; i < 10; i++) Harness.Child(slots, "Slot" + i, typeof(Image));
        Harness.Child(b, "TextMoney", typeof(Text));
        Harness.Child(b, "PriceBg", typeof(Image));
        Harness.Child(b, "ImageBG", typeof(Image));
        // BuyBG has its own Animator, whose "boolValue" the first upgrade test reads.
        Button(b, AllButtons.BuyBG.ToString()).AddComponent<Animator>();
        return b;
    }

    /// <summary>The popups the garage opens, as prefabs with the fields and children each reads.</summary>
    static void AddGaragePopups()
    {
        NoMoneyGaragePopup noMoney = Popup<NoMoneyGaragePopup>(PopupNames.NoMoneyGarage_Popup,
            AllButtons.Back_NoMoneyGarage_Popup.ToString(), AllButtons.Shop_NoMoneyGarage_Popup.ToString());
        noMoney.labelText = Label(noMoney, "Label");
        noMoney.backBtnLabel = Label(noMoney, "BackLabel");
        noMoney.shopBtnLabel = Label(noMoney, "ShopLabel");
        AddPopup(noMoney);

        RatePopup rate = Popup<RatePopup>(PopupNames.Rate_Popup, AllButtons.Yes_Rate_Popup.ToString(), AllButtons.No_Rate_Popup.ToString());
        // Yes and No are found under Panel, where Popup placed the buttons.
        rate.yesButton = rate.transform.Find("Panel/" + AllButtons.Yes_Rate_Popup).gameObject;
        rate.noButton = rate.transform.Find("Panel/" + AllButtons.No_Rate_Popup).gameObject;
        rate.description = Label(rate, "Description");
        AddPopup(rate);

        AddPopup(Popup<NewCarTutorialPopup>(PopupNames.NewCarTutorial_Popup,
            AllButtons.Yes_BuyCarUpgrades_Popup.ToString(), AllButtons.No_BuyCarUpgrades_Popup.ToString()));

        ShopMoneyPopup money = Popup<ShopMoneyPopup>(PopupNames.ShopMoney_Popup, AllButtons.Back_ShopMoney_Popup.ToString());
        money.pack1Value = Label(money, "Pack1");
        money.pack2Value = Label(money, "Pack2");
        money.pack3Value = Label(money, "Pack3");
        money.pack4Value = Label(money, "Pack4");
        // Each pack and infinite offer becomes a store button under Panel, in this order.
        money.shopButtons = new[] { "moneypack1", "moneypack2", "moneypack3", "moneypack4", "infinitedoublecoins", "infinitefourcoins", "infinitesixcoins" }
            .Select(id => StoreButton(money, "drivedierepeat." + id)).ToArray();
        AddPopup(money);

        ShopEnergyPopup energy = Popup<ShopEnergyPopup>(PopupNames.ShopEnergy_Popup, AllButtons.Back_ShopEnergy_Popup.ToString());
        energy.titleText = Label(energy, "Title");
        energy.infiniteRepairsPrice = Label(energy, "InfiniteRepairsPrice");
        energy.shopButton = StoreButton(energy, "drivedierepeat.infiniterepairs");
        // FreeEnergy sits under Panel like the other buttons; the popup gets its Button component.
        energy.freeRepairButton = Button(energy.transform.Find("Panel").gameObject, "FreeEnergy").GetComponent<Button>();
        energy.numberOfKeyText = Label(energy, "NumberOfKey");
        energy.repairText = Label(energy, "Repair");
        AddPopup(energy);
    }

    /// <summary>A button named after a store product, its price in PriceBG's first child.</summary>
    static GameObject StoreButton(GenericPopup popup, string productId)
    {
        // Named by product id, with its price text at PriceBG/Price.
        GameObject b = Button(popup.transform.Find("Panel").gameObject, productId);
        Harness.Child(Harness.Child(b, "PriceBG"), "Price", typeof(Text));
        return b;
    }

    #endregion

    #region shared with the shop tests

    /// <summary>A popup prefab, built inactive: the root the loader parents to the Canvas, and an
    /// animated "Panel" (the first Animator the popups collect) holding the named buttons.</summary>
    internal static T Popup<T>(PopupNames name, params string[] buttons) where T : GenericPopup
    {
        var root = new GameObject(name.ToString(), typeof(RectTransform), typeof(CanvasGroup));
        // The prefab root stays inactive; the Panel's Animator is what open and close play on.
        root.SetActive(false);
        T popup = root.AddComponent<T>();
        GameObject panel = Harness.Child(root, "Panel", typeof(Animator));
        foreach (string b in buttons) Button(panel, b);
        return popup;
    }

    internal static Text Label(Component popup, string name)
    {
        return Harness.Child(popup.gameObject, name, typeof(Text)).GetComponent<Text>();
    }

    internal static void AddPopup(GenericPopup popup)
    {
        // Stored under "Popups/" plus the popup's name, so each is found by its PopupNames value.
        Engine.AddAsset("Popups/" + popup.name, popup.gameObject);
    }

    /// <summary>The popup's close animation reaching its end state, which the popup waits for.</summary>
    internal static void FinishCloseAnimation(PopupNames name)
    {
        // Jumps straight to ClosePopup; two frames follow so the popup can see the end state and
        // remove itself, as the null checks after it expect.
        GameObject.Find(name.ToString()).transform.Find("Panel").GetComponent<Animator>().Play("ClosePopup");
        Engine.Step();
        Engine.Step();
    }

    /// <summary>The scene's "Canvas" that the loader and the popups use.</summary>
    internal static GameObject Canvas()
    {
        return new GameObject("Canvas", typeof(RectTransform), typeof(Canvas), typeof(CanvasGroup));
    }

    /// <summary>An on-screen button passing its presses to the input manager.</summary>
    internal static GameObject Button(GameObject parent, string name)
    {
        // Button, Image and ButtonsEventTriggers together make a pressable object that reports to
        // the input manager.
        return Harness.Child(parent, name, typeof(Button), typeof(Image), typeof(ButtonsEventTriggers));
    }

    /// <summary>Presses the first active object of that name, as a finger would, and runs a frame.</summary>
    internal static void Press(string name)
    {
        GameObject go = GameObject.Find(name);
        // Find skips inactive objects, so a hidden button fails here with its name in the message.
        Assert.True(go != null, name + " not found");
        EventSystem.Press(go);
        Engine.Step();
    }

    #endregion
}
