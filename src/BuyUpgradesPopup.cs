/*
 * Drives a garage popup for one car upgrade category, chosen by the static
 * GarageController.upgradeName. Start launches Initialize, which waits a frame and locates the
 * GarageController. It then fills in prices, lock icons and slot sprites for the current car from
 * savedProperties, activates the matching panel, gathers the active Animators under the popup and
 * sets them to play forward. Clicks go through PerformClickActions, which reports analytics
 * events, hands slot-based upgrades to GarageController.AddAnUpgrade and redraws the panel.
 * Closing sets the animators backward, and Update destroys the popup once the first animator
 * reaches the ClosePopup state.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class BuyUpgradesPopup : GenericPopup
{
    /// <summary>
    /// Panels indexed by category as used below: 0 Engine, 1 Transmision, 2 Wheel, 3 ZombieKit, 4
    /// Weapon, 5 Boost, 6 Fuel. Indices 0 to 3 are tiered panels with one button per level; 4 to 6
    /// are slot panels with a single buy button.
    /// </summary>
    public GameObject[] upgradesObj;
    /// <summary>
    /// Animators found under the popup by GetChildsWithComponent; all of them get the same
    /// PlayAnimForward flag, and only element 0 is polled in Update.
    /// </summary>
    List<Animator> objectForWork = new List<Animator>();
    GarageController garageController;
    public Sprite fullSlot;
    public Sprite emptySlot;
    int buttonPress = 0;
    /// <summary>
    /// Buy button of the slot panel, cached each time UpdateUpgradesWithSlots runs.
    /// </summary>
    Button buyButton;
    /// <summary>
    /// Wheel and ZombieKit sprites are stored three per car, read as 3 * car + slot; Weapon and
    /// Boost sprites are one per car, read by car index.
    /// </summary>
    public Sprite[] imagesForWheel;
    public Sprite[] imagesForZombieKit;
    public Sprite[] imagesForWeapon;
    public Sprite[] imagesForBoost;
    public Sprite lockImage;
    /// <summary>
    /// Lock sprites for the next purchasable tier: lockImageMoney when coins cover the price,
    /// lockImageNoMoney otherwise; lockImage marks tiers beyond the next one.
    /// </summary>
    public Sprite lockImageMoney;
    public Sprite lockImageNoMoney;

    public override void Start()
    {
        // The list is recreated here so each Start begins with no Animators collected.
        objectForWork = new List<Animator>();
        base.Start();
        StartCoroutine(Initialize());
    }

    /// <summary>
    /// Depth-first walk that adds the Animator of every child active in the hierarchy. An inactive
    /// child is skipped together with its whole subtree, so this must run after the chosen panel is
    /// activated. Calling it again without clearing the list adds duplicate entries.
    /// </summary>
    public void GetChildsWithComponent(Transform currentParent)
    {
        foreach (Transform child in currentParent)
        {
            if (child.gameObject.activeInHierarchy)
            {
                Animator anim = child.GetComponent<Animator>();
                if (anim != null)
                {
                    objectForWork.Add(anim);
                }

                if (child.childCount > 0)
                {
                    GetChildsWithComponent(child);
                }
            }
        }
    }

    void PlayForwardAnim()
    {
        for (int i = 0; i < objectForWork.Count; i++)
        {
            objectForWork[i].SetBool("PlayAnimForward", true);
        }
    }

    void PlaybackwardAnim()
    {
        for (int i = 0; i < objectForWork.Count; i++)
        {
            objectForWork[i].SetBool("PlayAnimForward", false);
        }
    }

    void Update()
    {
        // Polls the base layer (index 0) of the first collected Animator each frame; nothing
        // happens until Initialize has filled the list. When that Animator reports a state named
        // ClosePopup, the popup is destroyed and the garage redraws the car's upgrades.
        if (objectForWork.Count > 0 && objectForWork[0].GetCurrentAnimatorStateInfo(0).IsName("ClosePopup"))
        {
            DestroyPopup();
            garageController.RefreshUpgradesOnCar();
        }
    }

    public override void DestroyPopup()
    {
        base.DestroyPopup();
    }
    
    public override void ClosePopup()
    {
        // The base tween values are set before base.ClosePopup runs, and the animators are turned
        // backward so Update can detect the ClosePopup state and finish the teardown.
        timeForTween = 0.01f;
        postionOfMove = 0;
        isAnimationOnClose = true;
        PlaybackwardAnim();
        base.ClosePopup();
    }

    IEnumerator Initialize()
    {
        // Waiting until the end of the first frame lets the rest of the scene finish its own setup
        // before the Upgrades object is searched for.
        yield return new WaitForEndOfFrame();
        garageController = GameObject.Find("Upgrades").GetComponent<GarageController>();
        // Retries once per frame until a GarageController is found on the Upgrades object.
        while(garageController == null)
        {
            garageController = GameObject.Find("Upgrades").GetComponent<GarageController>();
            yield return null;
        }
        // Prices and lock states are written before the panel is shown, so the first visible frame
        // already has current data.
        UpdateUpgradesButtons(savedProperties.currentCar, GarageController.upgradeName);
        if (GarageController.upgradeName == "Engine")
        {
            upgradesObj[0].SetActive(true);
        }
        if (GarageController.upgradeName == "Transmision")
        {
            upgradesObj[1].SetActive(true);
        }
        if(GarageController.upgradeName == "Wheel")
        {
            // Only the Wheel, ZombieKit, Weapon and Boost panels swap in car-specific icons; the
            // Engine, Transmision and Fuel panels keep the sprites they already have.
            ChangeUpgradesImages(savedProperties.currentCar, "Wheel", upgradesObj[2].transform);
            upgradesObj[2].SetActive(true);
        }
        if (GarageController.upgradeName == "ZombieKit")
        {
            ChangeUpgradesImages(savedProperties.currentCar, "ZombieKit", upgradesObj[3].transform); 
            upgradesObj[3].SetActive(true);
        }
        if (GarageController.upgradeName == "Weapon")
        {
            ChangeUpgradesImages(savedProperties.currentCar, "Weapon", upgradesObj[4].transform);
            upgradesObj[4].SetActive(true);
        }
        if (GarageController.upgradeName == "Boost")
        {
            ChangeUpgradesImages(savedProperties.currentCar, "Boost", upgradesObj[5].transform);
            upgradesObj[5].SetActive(true);
        }
        if (GarageController.upgradeName == "Fuel")
        {
            upgradesObj[6].SetActive(true);
        }
        // Collection runs after SetActive, because the walk ignores inactive objects and would
        // miss the Animators of the panel just shown.
        GetChildsWithComponent(transform);
        PlayForwardAnim();
    }

    /// <summary>
    /// Sets per-car icons on the chosen panel. For Wheel, car 2 slot 1 reads imagesForWheel[3 * 2 +
    /// 1] = imagesForWheel[7]. A car needs three consecutive entries per slot list, and more than
    /// three slot children would read into the next car's sprites.
    /// </summary>
    void ChangeUpgradesImages(int car, string upgradeOpen, Transform parent)
    {
        if(upgradeOpen == "Wheel")
        {
            Transform slotsWithImage = parent.FindChild("Slots").transform;
            for (int i = 0; i < slotsWithImage.childCount; i++)
            {
                Image icon = slotsWithImage.GetChild(i).FindChild("Icon").GetComponent<Image>();
                icon.sprite = imagesForWheel[3 * car + i];
            }
        }
        if (upgradeOpen == "ZombieKit")
        {
            Transform slotsWithImage = parent.FindChild("Slots").transform;
            for (int i = 0; i < slotsWithImage.childCount; i++)
            {
                Image icon = slotsWithImage.GetChild(i).FindChild("Icon").GetComponent<Image>();
                icon.sprite = imagesForZombieKit[3 * car + i];
            }
        }
        if (upgradeOpen == "Weapon")
        {
            // Weapon and Boost panels have a single Icon child directly under the panel, so one
            // sprite per car is enough.
            Image icon = parent.transform.FindChild("Icon").GetComponent<Image>();
            icon.sprite = imagesForWeapon[car];
        }
        if (upgradeOpen == "Boost")
        {
            Image icon = parent.transform.FindChild("Icon").GetComponent<Image>();
            icon.sprite = imagesForBoost[car];
        }
    }

    /// <summary>
    /// Dispatches on the category name. The first four categories use the tiered layout and the
    /// last three use the slot layout, each reading the car's current level from savedProperties
    /// and the category's price table indexed [car, level].
    /// </summary>
    void UpdateUpgradesButtons(int car, string buttonName)
    {
        
        if (buttonName == "Engine")
        {
            UpdateUpgradesWithoutSlots(upgradesObj[0], gameStatus.savedProperties.enginePrices, savedProperties.currentEngine[car], car);
        }
        if (buttonName == "Transmision")
        {
            UpdateUpgradesWithoutSlots(upgradesObj[1], gameStatus.savedProperties.transmissionPrices, savedProperties.currentTransmission[car], car);
        }
        if (buttonName == "Wheel")
        {
            UpdateUpgradesWithoutSlots(upgradesObj[2], gameStatus.savedProperties.wheelPrices, savedProperties.currentWheel[car], car);
        }
        if (buttonName == "ZombieKit")
        {
            UpdateUpgradesWithoutSlots(upgradesObj[3], gameStatus.savedProperties.zombieKitPrices, savedProperties.currentZombieKit[car], car);
        }
        if (buttonName == "Weapon")
        {
            UpdateUpgradesWithSlots(upgradesObj[4], gameStatus.savedProperties.weaponPrices, savedProperties.currentWeapon[car], car);
        }
        if (buttonName == "Boost")
        {
            UpdateUpgradesWithSlots(upgradesObj[5], gameStatus.savedProperties.boostPrices, savedProperties.currentBoost[car], car);
        }
        if (buttonName == "Fuel")
        {
            UpdateUpgradesWithSlots(upgradesObj[6], gameStatus.savedProperties.fuelPrices, savedProperties.currentFuel[car], car);
        }
        
    }

    /// <summary>
    /// Redraws a tiered panel where each child of Slots is a level button and upgrade is the number
    /// of levels already owned. With upgrade = 1, slot 0 shows the installed text and is disabled,
    /// slot 1 shows its price with a money or no-money lock, and slot 2 shows its price with the
    /// plain lock.
    /// </summary>
    void UpdateUpgradesWithoutSlots(GameObject button, int[,] prices, int upgrade, int car)
    {
        Transform slotsWithoutImage = button.transform.FindChild("Slots").transform;
        for (int i = 0; i < slotsWithoutImage.childCount; i++)
        {
            Text priceText = slotsWithoutImage.GetChild(i).transform.FindChild("Price").GetComponent<Text>();
            // The lock overlay is taken as the first child of each slot's Icon; its sprite tells
            // the player whether the level can be afforded.
            GameObject lockIcon = slotsWithoutImage.GetChild(i).transform.FindChild("Icon").transform.GetChild(0).gameObject;
            Image iconImageBuy = lockIcon.GetComponent<Image>();
            if (i == upgrade)
            {
                priceText.text = GeneralFunctions.ConvertMoney(prices[car, i]) + " $";
                slotsWithoutImage.GetChild(i).GetComponent<Button>().interactable = true;
                // Affordability compares this level's price for this car against the coin total;
                // equal amounts count as affordable.
                if (prices[car, i] > gameStatus.savedProperties.coins)
                {
                    iconImageBuy.sprite = lockImageNoMoney;
                }
                else
                {
                    iconImageBuy.sprite = lockImageMoney;
                }
                lockIcon.SetActive(true);
            }
            else if (i > upgrade)
            {
                priceText.text = GeneralFunctions.ConvertMoney(prices[car, i]) + " $";
                slotsWithoutImage.GetChild(i).GetComponent<Button>().interactable = true;
                iconImageBuy.sprite = lockImage;
                lockIcon.SetActive(true);
            }
            else if (i < upgrade)
            {
                // Levels below the current one are owned, so the price is replaced by localized
                // text and the button is disabled to block rebuying.
                priceText.text = textManager.GetText(TextIds.installed.ToString());
                slotsWithoutImage.GetChild(i).GetComponent<Button>().interactable = false;
                lockIcon.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Redraws a slot panel where upgrade is the number of slots filled. While upgrade is below the
    /// slot count, the price of level upgrade is shown and Buy is enabled; once they are equal,
    /// localized max text is shown and Buy is disabled, so prices[car, upgrade] is never read past
    /// the last slot.
    /// </summary>
    void UpdateUpgradesWithSlots(GameObject button, int[,] prices, int upgrade, int car)
    {
        Transform slotsWithImage = button.transform.FindChild("Slots").transform;
        Text priceText = button.transform.FindChild("TextMoney").GetComponent<Text>();
        buyButton = button.transform.FindChild("Buy_BuyUpgrades_Popup").GetComponent<Button>();
        if (slotsWithImage.childCount > upgrade)
        {
            priceText.text = GeneralFunctions.ConvertMoney(prices[car, upgrade]) + " $";
            buyButton.GetComponent<Button>().interactable = true;
        }
        else
        {
            priceText.text = textManager.GetText(TextIds.max.ToString());
            buyButton.GetComponent<Button>().interactable = false;
        }
        
        for (int i = 0; i < slotsWithImage.childCount; i++)
        {
            // Each slot's number is the last character of its name parsed as an integer, so slot
            // names must end in a single digit and hierarchy order does not matter. A name ending
            // in a non-digit makes Int32.Parse throw.
            int nr = Int32.Parse(slotsWithImage.GetChild(i).name.Substring(slotsWithImage.GetChild(i).name.Length - 1));
            // A slot is full when its number is below the level: with upgrade = 2, slots ending in
            // 0 and 1 are full and the slot ending in 2 is empty.
            if (nr + 1 <= upgrade)
            {
                slotsWithImage.GetChild(i).GetComponent<Image>().sprite = fullSlot;
            }
            else
            {
                slotsWithImage.GetChild(i).GetComponent<Image>().sprite = emptySlot;
            }
        }
    }

    public override void PerformClickActions(GameObject button)
    {
        // Each tier button reports an upgrade event with a 1-based car number and that tier's
        // price, then redraws the panel. This branch changes no saved level itself; it only
        // reports and redraws from savedProperties.
        if (button.name == AllButtons.Buy_Upgrade1.ToString())
        {
            if (GarageController.upgradeName == "Engine")
            {
                GameOps.ReportEvent("upgrade",
                    new object[] { "current_car", gameStatus.savedProperties.currentCar + 1,
                    "upgrade_type", "engine",
                    "upgrade_level", "1",
                    "upgrade_price", gameStatus.savedProperties.enginePrices[savedProperties.currentCar, 0] });
            }
            if (GarageController.upgradeName == "Transmision")
            {
                GameOps.ReportEvent("upgrade",
                    new object[] { "current_car", gameStatus.savedProperties.currentCar + 1,
                    "upgrade_type", "transmission",
                    "upgrade_level", "1",
                    "upgrade_price", gameStatus.savedProperties.transmissionPrices[savedProperties.currentCar, 0] });
            }
            if (GarageController.upgradeName == "Wheel")
            {
                GameOps.ReportEvent("upgrade",
                    new object[] { "current_car", gameStatus.savedProperties.currentCar + 1,
                    "upgrade_type", "wheels",
                    "upgrade_level", "1",
                    "upgrade_price", gameStatus.savedProperties.wheelPrices[savedProperties.currentCar, 0] });
            }
            if (GarageController.upgradeName == "ZombieKit")
            {
                GameOps.ReportEvent("upgrade",
                    new object[] { "current_car", gameStatus.savedProperties.currentCar + 1,
                    "upgrade_type", "zombieKit",
                    "upgrade_level", "1",
                    "upgrade_price", gameStatus.savedProperties.zombieKitPrices[savedProperties.currentCar, 0] });
            }
            UpdateUpgradesButtons(savedProperties.currentCar, GarageController.upgradeName);
        }
        if (button.name == AllButtons.Buy_Upgrade2.ToString())
        {
            // Levels 2 and 3 are reported only when the car currently owns exactly the tier before
            // them (1 or 2). Level 1 is reported without any level check.
            if (GarageController.upgradeName == "Engine" && savedProperties.currentEngine[savedProperties.currentCar] == 1)
            {
                GameOps.ReportEvent("upgrade",
                    new object[] { "current_car", gameStatus.savedProperties.currentCar + 1,
                    "upgrade_type", "engine",
                    "upgrade_level", "2",
                    "upgrade_price", gameStatus.savedProperties.enginePrices[savedProperties.currentCar, 1] });
            }
            if (GarageController.upgradeName == "Transmision" && savedProperties.currentTransmission[savedProperties.currentCar] == 1)
            {
                GameOps.ReportEvent("upgrade",
                    new object[] { "current_car", gameStatus.savedProperties.currentCar + 1,
                    "upgrade_type", "transmission",
                    "upgrade_level", "2",
                    "upgrade_price", gameStatus.savedProperties.transmissionPrices[savedProperties.currentCar, 1] });
            }
            if (GarageController.upgradeName == "Wheel" && savedProperties.currentWheel[savedProperties.currentCar] == 1)
            {
                GameOps.ReportEvent("upgrade",
                    new object[] { "current_car", gameStatus.savedProperties.currentCar + 1,
                    "upgrade_type", "wheels",
                    "upgrade_level", "2",
                    "upgrade_price", gameStatus.savedProperties.wheelPrices[savedProperties.currentCar, 1] });
            }
            if (GarageController.upgradeName == "ZombieKit" && savedProperties.currentZombieKit[savedProperties.currentCar] == 1)
            {
                GameOps.ReportEvent("upgrade",
                    new object[] { "current_car", gameStatus.savedProperties.currentCar + 1,
                    "upgrade_type", "zombieKit",
                    "upgrade_level", "2",
                    "upgrade_price", gameStatus.savedProperties.zombieKitPrices[savedProperties.currentCar, 1] });
            }
            UpdateUpgradesButtons(savedProperties.currentCar, GarageController.upgradeName);
        }
        if (button.name == AllButtons.Buy_Upgrade3.ToString())
        {
            if (GarageController.upgradeName == "Engine" && savedProperties.currentEngine[savedProperties.currentCar] == 2)
            {
                GameOps.ReportEvent("upgrade",
                    new object[] { "current_car", gameStatus.savedProperties.currentCar + 1,
                    "upgrade_type", "engine",
                    "upgrade_level", "3",
                    "upgrade_price", gameStatus.savedProperties.enginePrices[savedProperties.currentCar, 2] });
            }
            if (GarageController.upgradeName == "Transmision" && savedProperties.currentTransmission[savedProperties.currentCar] == 2)
            {
                GameOps.ReportEvent("upgrade",
                    new object[] { "current_car", gameStatus.savedProperties.currentCar + 1,
                    "upgrade_type", "transmission",
                    "upgrade_level", "3",
                    "upgrade_price", gameStatus.savedProperties.transmissionPrices[savedProperties.currentCar, 2] });
            }
            if (GarageController.upgradeName == "Wheel" && savedProperties.currentWheel[savedProperties.currentCar] == 2)
            {
                GameOps.ReportEvent("upgrade",
                    new object[] { "current_car", gameStatus.savedProperties.currentCar + 1,
                    "upgrade_type", "wheels",
                    "upgrade_level", "3",
                    "upgrade_price", gameStatus.savedProperties.wheelPrices[savedProperties.currentCar, 2] });
            }
            if (GarageController.upgradeName == "ZombieKit" && savedProperties.currentZombieKit[savedProperties.currentCar] == 2)
            {
                GameOps.ReportEvent("upgrade",
                    new object[] { "current_car", gameStatus.savedProperties.currentCar + 1,
                    "upgrade_type", "zombieKit",
                    "upgrade_level", "3",
                    "upgrade_price", gameStatus.savedProperties.zombieKitPrices[savedProperties.currentCar, 2] });
            }
            UpdateUpgradesButtons(savedProperties.currentCar, GarageController.upgradeName);
        }
        // The single buy button serves the slot categories. The event is reported before
        // AddAnUpgrade runs, so its level and price describe the level being bought, read from the
        // current count.
        if (button.name == AllButtons.Buy_BuyUpgrades_Popup.ToString())
        {
            if (GarageController.upgradeName == "Weapon")
            {
                GameOps.ReportEvent("upgrade",
                    new object[] { "current_car", gameStatus.savedProperties.currentCar + 1,
                    "upgrade_type", "weapon",
                    "upgrade_level", savedProperties.currentWeapon[savedProperties.currentCar] + 1,
                    "upgrade_price", gameStatus.savedProperties.weaponPrices[savedProperties.currentCar, savedProperties.currentWeapon[savedProperties.currentCar]] });
                // The car's level entry is passed by ref so AddAnUpgrade can write the new level
                // straight into savedProperties; the redraw below then reads that value.
                garageController.AddAnUpgrade(gameStatus.savedProperties.weaponPrices, ref savedProperties.currentWeapon[savedProperties.currentCar]);
            }
            if (GarageController.upgradeName == "Boost")
            {
                // Boost goes straight to AddAnUpgrade with no analytics event.
                garageController.AddAnUpgrade(gameStatus.savedProperties.boostPrices, ref savedProperties.currentBoost[savedProperties.currentCar]);
            }
            if (GarageController.upgradeName == "Fuel")
            {
                // Logs the car number, price and target level to the console before the fuel event
                // is reported.
                print("Curent CAR   " + (gameStatus.savedProperties.currentCar + 1));
                print("PRICE UPGRADE   " + gameStatus.savedProperties.fuelPrices[savedProperties.currentCar, savedProperties.currentFuel[savedProperties.currentCar]]);
                print("NUMBER UPGRADE   " + (savedProperties.currentFuel[savedProperties.currentCar] + 1));
                GameOps.ReportEvent("upgrade",
                    new object[] { "current_car", gameStatus.savedProperties.currentCar + 1,
                    "upgrade_type", "fuel",
                    "upgrade_level", savedProperties.currentFuel[savedProperties.currentCar] + 1,
                    "upgrade_price", gameStatus.savedProperties.fuelPrices[savedProperties.currentCar, savedProperties.currentFuel[savedProperties.currentCar]] });
                garageController.AddAnUpgrade(gameStatus.savedProperties.fuelPrices, ref savedProperties.currentFuel[savedProperties.currentCar]);
            }
            // Redrawing after the purchase updates the price or max text, the slot sprites and the
            // Buy button's state.
            UpdateUpgradesButtons(savedProperties.currentCar, GarageController.upgradeName);
        }
        // The back button, or a click whose button name is ScriptsHolder, closes the popup through
        // the animated path.
        if (button.name == AllButtons.Back_BuyUpgrades_Popup.ToString() || button.name == "ScriptsHolder")
        {
            ClosePopup();
        }
        
    }
}
