/*
 * Runs the garage screen, where the player browses cars, buys them and buys per-car upgrades with
 * coins kept in the shared saved state. Start and the Initialize coroutine prepare ads, tutorials,
 * arrows and the upgrade panel; after that PerformClickActions takes every button click. Buying an
 * upgrade takes two clicks: an upgrade button checks the price and opens its buy overlay while
 * remembering the upgrade in the static upgradeName, then the overlay's BuyBG click pays through
 * AddAnUpgrade. Browsing slides carHolder 20 units per car, and the navigate flag blocks further
 * browsing until the tween calls NavigateDone. Any car whose carPrices entry is 0 or less counts
 * as owned.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using Heyzap;

public class GarageController : GenericInterfaceController {

	/// <summary>
	/// Resets the static flags first, because static fields keep their values when the scene is
	/// loaded again. Initialize runs only up to its first yield here, so the rest of it runs after
	/// actualCar and the ad listeners below are set.
	/// </summary>
	public override void Start () {
        upgradeAdded = false;
        noMoneyShow = false;
        upgradePopupShow = false;
        upgradeName = string.Empty;
		navigate = false;
		base.Start();
		StartCoroutine(Initialize());
        // actualCar is the car shown on screen, while savedProperties.currentCar is the owned car
        // selected for play; the two differ while the player looks at a locked car.
        actualCar = savedProperties.currentCar;
        if (actualCar <= savedProperties.carsUnlock) {
            lockImage.SetActive(false);
        } else {
            lockImage.SetActive(false);
        }
        // Registers a listener for interstitial display events that does nothing with them.
        HZInterstitialAd.AdDisplayListener hzi = (adState, adTag) =>
        {
        };
        HZInterstitialAd.SetDisplayListener(hzi);
        // Clears GameManager.videoRewardFetch on any display event of the rewarded video, whatever
        // its state.
        HZIncentivizedAd.AdDisplayListener hzv = (adState, adTag) =>
        {
            DebugMessages.Write("ADAUG LISTENERI VIDEO    " + adState + "        " + adTag);
            GameManager.videoRewardFetch = false;
        };
        HZIncentivizedAd.SetDisplayListener(hzv);
        HeyzapAds.NetworkCallbackListener n = (network, callback) =>
        {
            DebugMessages.Write("RETEA GARAJ: " + network + "          " + callback);
        };
        HeyzapAds.SetNetworkCallbackListener(n);
        // Starts loading both ad types so they may be ready to show later from this screen.
        HZIncentivizedAd.Fetch();
        HZInterstitialAd.Fetch();

        // Counts each time the garage opens; AddAnUpgrade sets it back to 0, and it is sent with
        // every upgrade and buy-car event.
        gameStatus.dayWithoutUpgrade++;
    }

    /// <summary>
    /// S-a atins un milestone, cum ar fi RATE US
    /// </summary>
    private void ShowRatePopup()
    {
        LoadPopup(PopupNames.Rate_Popup);
    }

	/// <summary>
	/// Does the setup that needs the scene built: tutorials, labels, the car position, the panel
	/// animation, the arrows and the upgrade buttons for the selected car, and then possibly the
	/// new-car tutorial popup.
	/// </summary>
	IEnumerator Initialize () {
		// Waiting one frame lets the other objects in the scene finish their own Start before the
		// saved state and the tween manager are read.
		yield return new WaitForEndOfFrame();
        tutorialUpgradeBool = gameStatus.savedProperties.isUpgradeTutorial;
        tutorialBuyCarBool = gameStatus.savedProperties.isBuyCarTutorial;
        tween = GameManager.Instance.GetTweenAnimationManager();
        // The upgrade tutorial stays visible only while its saved flag is set and the player holds
        // at least 500 coins.
        if (!tutorialUpgradeBool || savedProperties.coins < 500f)
        {
            tutorialUpgrade.SetActive(false);
        }
		InitializeLabels();
		MoveCars();
		UpdateNavigationBar();
		StartCoroutine(PanelUpgradeAnimationsForward());
        // The arrows follow the car's position: the last car shows only the left arrow, car 0 only
        // the right one, and any middle car both. The out flags record the hidden arrow so that
        // navigation can bring it back later.
        if (actualCar == gameStatus.totalCar - 1)
        {
            LeftArrowAnimIn();
            rightArrowOut = true;
        }
        else if (actualCar == 0)
        {
            RightArrowAnimIn();
            leftArrowOut = true;
        }
        else
        {
            LeftArrowAnimIn();
            RightArrowAnimIn();
        }
        // Both calls use the saved current car, which equals actualCar at this point because Start
        // copied it.
        UpdateUpgradesButtons(savedProperties.currentCar);
        ChangeUpgradeImages(savedProperties.currentCar);

        if (tutorialBuyCarBool)
        {
            // carPrices[1] is the price of the second car, so the new-car tutorial popup appears
            // only once the player can pay for that car.
            if (savedProperties.coins >= gameStatus.savedProperties.carPrices[1])
            {
                // Waits until the loading curtain has enabled the garage, so the popup's LoadPopup
                // disables it and the back key reaches only the popup.
                while (!viewIsEnabled) yield return null;
                //Arata popup ca a cumparat masina 2 si poate accesa sa o cumpere
                LoadPopup(PopupNames.NewCarTutorial_Popup);
                // The chained assignment clears the local flag and the saved flag together, and
                // the save writes it so the popup is never shown again.
                tutorialBuyCarBool = gameStatus.savedProperties.isBuyCarTutorial = false;
                gameStatus.SaveGameStatus();
                showRate = false;
            }
            else tutorialNewCar.SetActive(false);
        }
        else tutorialNewCar.SetActive(false);
	}

	#region Zombie Icons Navigation
	/// <summary>
	/// Each of the four arrow methods records whether its arrow is hidden and drives the
	/// "boolValue" parameter of the arrow's Animator, true to show it and false to hide it.
	/// </summary>
	void LeftArrowAnimIn() {
		leftArrowOut = false;
		navigationArrowLeft.GetComponent<Animator>().SetBool("boolValue",true);
	}
	
	void LeftArrowAnimOut() {
		leftArrowOut = true;
		navigationArrowLeft.GetComponent<Animator>().SetBool("boolValue",false);
	}
	
	void RightArrowAnimIn() {
		rightArrowOut = false;
		navigationArrowRight.GetComponent<Animator>().SetBool("boolValue",true);
	}
	
	void RightArrowAnimOut() {
		rightArrowOut = true;
		navigationArrowRight.GetComponent<Animator>().SetBool("boolValue",false);
	}
	#endregion
	#region Upgrades Animation
	/// <summary>
	/// Switches each child of the upgrade panel into its shown state one after another, 0.03 s
	/// apart, and skips the child named "BGTutorialJunkyard". It does not make the buttons
	/// interactable; UpdateUpgrades does that.
	/// </summary>
	IEnumerator PanelUpgradeAnimationsForward () {
		for(int i = 0; i < panelUpgrades.transform.childCount; i++) {
			if(panelUpgrades.transform.GetChild(i).gameObject.name != "BGTutorialJunkyard")
			{
				panelUpgrades.transform.GetChild(i).GetComponent<Animator>().SetBool("boolValue",true);
				yield return new WaitForSeconds(0.03f);
			}
		}
	}
	
	/// <summary>
	/// Hides the panel children the same way but 0.01 s apart, and also turns off their Button so a
	/// locked car's upgrades cannot be clicked while the panel is hidden.
	/// </summary>
	IEnumerator PanelUpgradeAnimationsBackward () {
		for(int i = 0; i < panelUpgrades.transform.childCount; i++) {
            if (panelUpgrades.transform.GetChild(i).gameObject.name != "BGTutorialJunkyard")
            {
                panelUpgrades.transform.GetChild(i).GetComponent<Animator>().SetBool("boolValue", false);
                panelUpgrades.transform.GetChild(i).GetComponent<Button>().interactable = false;
                yield return new WaitForSeconds(0.01f);
            }
		}
	}
	#endregion

	#region Upgrades functions
  
    /// <summary>
    /// Picks the icon of each upgrade button from the car's saved levels, finding each button by
    /// its name rather than by its index in upgradeButtons.
    /// </summary>
    void ChangeUpgradeImages(int car)
    {
        Image img;
        // The wheel sprite list holds one block per car, so the offset of this car's block is the
        // sum of the wheel maxima of all cars before it. For example, with maxUpgradeForWheels {3,
        // 4, ...} and car 2, WheelStart is 7.
        int WheelStart = 0;

        for (int i = 0; i < car; i++)
        {
            WheelStart += gameStatus.maxUpgradeForWheels[i];
        }

        //change de sprite from list
       
            for (int f = 0; f < upgradeButtons.Length; f++)
            {
                // Level 0 and level 1 both use the first sprite of the block, and level n uses
                // entry n-1. Continuing the example, car 2 at wheel level 2 gets
                // imagesForWheel[8].
                if (upgradeButtons[f].name.Contains("Wheel"))
                {
                    img = upgradeButtons[f].transform.FindChild("ImageBG").GetComponent<Image>();

                    if (savedProperties.currentWheel[car] - 1 < 0) img.sprite = imagesForWheel[WheelStart];
                    else img.sprite = imagesForWheel[WheelStart + savedProperties.currentWheel[car] - 1];
                }

                if (upgradeButtons[f].name.Contains("ZombieKit"))
                {
                    img = upgradeButtons[f].transform.FindChild("ImageBG").GetComponent<Image>();

                    // The zombie kit icons use the same WheelStart offset, which is built from the
                    // wheel maxima.
                    if (savedProperties.currentZombieKit[car] - 1 < 0) img.sprite = imagesForZombieKit[WheelStart];
                    else img.sprite = imagesForZombieKit[WheelStart + savedProperties.currentZombieKit[car] - 1];
                }

                if (upgradeButtons[f].name.Contains("Engine"))
                {
                    img = upgradeButtons[f].transform.FindChild("ImageBG").GetComponent<Image>();

                    // Engine and transmission icons are shared by all cars and capped at index 3:
                    // level 0 or 1 uses sprite 0, levels 2 to 4 use sprite level-1, and level 6
                    // uses sprite 3.
                    if (savedProperties.currentEngine[car] - 1 < 0) img.sprite = imagesForEngine[0];

                    else if (savedProperties.currentEngine[car] - 1 <= 3)
                        img.sprite = imagesForEngine[savedProperties.currentEngine[car] - 1];
                    else
                        img.sprite = imagesForEngine[3];
                }

                if (upgradeButtons[f].name.Contains("Transmision"))
                {
                    img = upgradeButtons[f].transform.FindChild("ImageBG").GetComponent<Image>();

                    if (savedProperties.currentTransmission[car] - 1 < 0) img.sprite = imagesForTransmission[0];
                    else if (savedProperties.currentTransmission[car] - 1 <= 3)
                        img.sprite = imagesForTransmission[savedProperties.currentTransmission[car] - 1];
                    else
                        img.sprite = imagesForTransmission[3];
                }

                if (upgradeButtons[f].name.Contains("Weapon"))
                {
                    img = upgradeButtons[f].transform.FindChild("ImageBG").GetComponent<Image>();

                    // Weapon and boost icons depend only on the car and not on the level bought.
                    img.sprite = imagesForWeapon[car];
                    
                }

                if (upgradeButtons[f].name.Contains("Boost"))
                {
                    img = upgradeButtons[f].transform.FindChild("ImageBG").GetComponent<Image>();

                    img.sprite = imagesForBoost[car];
                }
            }
        
    }

	/// <summary>
	/// Shows the coin total formatted by GeneralFunctions.ConvertMoney; it runs again after each
	/// purchase so the bar reflects the new balance.
	/// </summary>
	public void UpdateNavigationBar () {
        totalMoneyLabel.text = GeneralFunctions.ConvertMoney(gameStatus.savedProperties.coins) + " $"; 
	}

	/// <summary>
	/// Refreshes the upgrade buttons at upgradeButtons indices 0 to 4 and 6 for the given car, each
	/// using its own price table, its saved level and that car's maximum level.
	/// </summary>
	void  UpdateUpgradesButtons (int car) {
        UpdateUpgrades(upgradeButtons[0], gameStatus.savedProperties.enginePrices, savedProperties.currentEngine[car], car, gameStatus.maxUpgradeForEngine[car]);
        UpdateUpgrades(upgradeButtons[1], gameStatus.savedProperties.transmissionPrices, savedProperties.currentTransmission[car], car, gameStatus.maxUpgradeForTransmission[car]);
        UpdateUpgrades(upgradeButtons[2], gameStatus.savedProperties.wheelPrices, savedProperties.currentWheel[car], car, gameStatus.maxUpgradeForWheels[car]);
       	UpdateUpgrades(upgradeButtons[3], gameStatus.savedProperties.zombieKitPrices, savedProperties.currentZombieKit[car], car, gameStatus.maxUpgradeForZombieKit[car]);
       	UpdateUpgrades(upgradeButtons[4], gameStatus.savedProperties.weaponPrices, savedProperties.currentWeapon[car], car, gameStatus.maxUpgradeForWeapon[car]);
       	UpdateUpgrades(upgradeButtons[6], gameStatus.savedProperties.fuelPrices, savedProperties.currentFuel[car], car, gameStatus.maxUpgradeForFuel[car]);
	}

	/// <summary>
	/// Sets up one upgrade button: how many level slots it shows, the price of the next level or
	/// "MAX", whether the player can pay, and which slots are filled.
	/// </summary>
	void UpdateUpgrades (GameObject button, int [,] prices, int upgrade, int car, int totalUpgrades) {
		Transform slotHolder = button.transform.FindChild("Slots").transform;
        Text moneyText = button.transform.FindChild("TextMoney").GetComponent<Text>();
		// Only the first totalUpgrades slots are shown, so a car with 4 engine levels hides its
		// fifth and later slots.
		for(int i = 0; i < slotHolder.childCount; i++) {
			if(i < totalUpgrades) {
				slotHolder.GetChild(i).gameObject.SetActive(true);
			}
			else { 
				slotHolder.GetChild(i).gameObject.SetActive(false);
			}
		}
		// While a level is left to buy, prices[car, upgrade] is the price of the next one, because
		// the saved level also serves as the column index. For example, level 2 shows prices[car,
		// 2].
		if(totalUpgrades > upgrade) {
            moneyText.text = GeneralFunctions.ConvertMoney(prices[car, upgrade]) + " $"; 
			button.GetComponent<Button>().interactable = true;
			Image imageBG = button.transform.FindChild("PriceBg").GetComponent<Image>();
			// When the player cannot pay, the price background switches to the no-money sprite and
			// the buy overlay closes and stops reacting. The main button still works, so a click
			// can open the no-money popup through CheckMoney.
			if(prices[car, upgrade] > gameStatus.savedProperties.coins) {
				imageBG.sprite = priceBGNoMoney;
                button.transform.FindChild("BuyBG").GetComponent<Button>().interactable = false;
				button.transform.FindChild("BuyBG").GetComponent<Animator>().SetBool("boolValue",false);
			}	
			else imageBG.sprite = priceBGMoney;
			button.transform.FindChild("PriceBg").GetComponent<Image>().color = new Color32(255,255,255,255); 
		}
		else {
			// At the maximum level the button and its overlay are disabled and the price area
			// turns orange with the text "MAX".
			button.transform.FindChild("BuyBG").GetComponent<Button>().interactable = false;
			button.transform.FindChild("BuyBG").GetComponent<Animator>().SetBool("boolValue",false);
			moneyText.text = "MAX";
			button.transform.FindChild("PriceBg").GetComponent<Image>().color = new Color32(255,142,0,255); 
			button.GetComponent<Button>().interactable = false;
		}
		// A slot is filled when its number is below the level bought. With upgrade 2, slots
		// numbered 0 and 1 are filled and slot 2 and those after it are empty.
		for(int i = 0; i < totalUpgrades; i++) {
			// The slot number comes from the last character of the child's name, so every slot
			// name must end in a single digit or int.Parse throws.
			int upg = int.Parse(slotHolder.GetChild(i).name.Substring(slotHolder.GetChild(i).name.Length - 1)); 
			if(upg + 1 <= upgrade) {
				slotHolder.GetChild(i).GetComponent<Image>().sprite = fullSlot;
			}
			else {
				slotHolder.GetChild(i).GetComponent<Image>().sprite = emptySlot;
			}
		}
	}

    /// <summary>
    /// Counts how many times an ad could have been shown and shows an interstitial only once that
    /// count reaches a threshold drawn at random; the counter is saved whether or not an ad plays.
    /// </summary>
    void ShowInterstitial()
    {
        savedProperties.showAdsNumber++;
        gameStatus.SaveGameStatus();
        // The int overload of Random.Range excludes its upper bound, hence the +1. For example, a
        // minimum of 3 and a maximum of 5 gives a threshold of 3, 4 or 5.
        int randomShowInterstitial = UnityEngine.Random.Range(gameStatus.minRestartsToShowInterstitial, gameStatus.maxRestartsToShowInterstitial + 1);
        // The counter goes back to 0 only when an ad is actually shown, so an unavailable ad lets
        // the count keep growing until one is ready.
        if (HZInterstitialAd.IsAvailable() && randomShowInterstitial <= savedProperties.showAdsNumber)
        {
            savedProperties.showAdsNumber = 0;
            gameStatus.SaveGameStatus();
            HZInterstitialAd.Show();
        }
        else
        {
        }
    }

    /// <summary>
    /// Opens the buy overlay over the pressed upgrade button.
    /// </summary>
    void OpenBuyButton(Transform buttonPress)
    {
        //open buy BG for upgrade character in scroll view
        buttonPress.FindChild("BuyBG").GetComponent<Animator>().SetBool("boolValue", true);
        // Turning off the main button while its overlay is open means the next click on that spot
        // can only reach BuyBG.
        buttonPress.gameObject.GetComponent<Button>().interactable = false;
        buttonPress.FindChild("BuyBG").GetComponent<Button>().interactable = true;
    }

    /// <summary>
    /// Closes the buy overlay on every upgrade button and then rebuilds the buttons for the
    /// selected car, which sets interactable again on the upgrade buttons UpdateUpgradesButtons
    /// covers.
    /// </summary>
    void CloseBuyButton()
    {
        for (int i = 0; i < upgradeButtons.Length; i++)
        {
            upgradeButtons[i].transform.FindChild("BuyBG").GetComponent<Animator>().SetBool("boolValue", false);
            upgradeButtons[i].transform.FindChild("BuyBG").GetComponent<Button>().interactable = false;
            UpdateUpgradesButtons(savedProperties.currentCar);
        }
    }
	
	private float[] multiplierPrices = new float[5] {1.0f, 5.2f, 5.8f, 0f, 0f};

    private bool showRate = true;
	#endregion
	/// <summary>
	/// Dispatches every click on the garage screen by the name of the clicked object. The branches
	/// are separate ifs, so one name could match more than one of them, and most paths end in a
	/// save of the game status.
	/// </summary>
	public override void PerformClickActions (GameObject button) {
		// Upgrade functions
        if (button.name.StartsWith("Engine"))
        {
            // The price is read from the car's current level, which is the index of the next level
            // to buy; when the player cannot pay, CheckMoney opens the no-money popup and the
            // click stops here.
            if (!CheckMoney(gameStatus.savedProperties.enginePrices[savedProperties.currentCar, savedProperties.currentEngine[savedProperties.currentCar]]))
                return;
            // Closing every overlay before opening this one keeps at most one buy overlay open at
            // a time.
            CloseBuyButton();
            OpenBuyButton(button.transform);
            upgradeName = "Engine";
        }

        if (button.name.StartsWith("Transmision"))
        {
            if (!CheckMoney(gameStatus.savedProperties.transmissionPrices[savedProperties.currentCar, savedProperties.currentTransmission[savedProperties.currentCar]]))
                return;
            CloseBuyButton();
            OpenBuyButton(button.transform);
            upgradeName = "Transmision";
        }

        
        if (button.name.StartsWith("Wheel"))
        {
            if (!CheckMoney(gameStatus.savedProperties.wheelPrices[savedProperties.currentCar, savedProperties.currentWheel[savedProperties.currentCar]]))
                return;
            CloseBuyButton();
            OpenBuyButton(button.transform);
            upgradeName = "Wheel";
        }

        if (button.name.StartsWith("ZombieKit"))
        {
            if (!CheckMoney(gameStatus.savedProperties.zombieKitPrices[savedProperties.currentCar, savedProperties.currentZombieKit[savedProperties.currentCar]]))
                return;
            CloseBuyButton();
            OpenBuyButton(button.transform);
            upgradeName = "ZombieKit";
        }

        if (button.name.StartsWith("Weapon"))
        {
            if (!CheckMoney(gameStatus.savedProperties.weaponPrices[savedProperties.currentCar, savedProperties.currentWeapon[savedProperties.currentCar]]))
                return;
            CloseBuyButton();
            OpenBuyButton(button.transform);
            upgradeName = "Weapon";

        }

        if (button.name.StartsWith("Boost"))
        {
            if (!CheckMoney(gameStatus.savedProperties.boostPrices[savedProperties.currentCar, savedProperties.currentBoost[savedProperties.currentCar]]))
                return;
            CloseBuyButton();
            OpenBuyButton(button.transform);
            upgradeName = "Boost";
        }

        if (button.name.StartsWith("Fuel"))
        {
            
            if (!CheckMoney(gameStatus.savedProperties.fuelPrices[savedProperties.currentCar, savedProperties.currentFuel[savedProperties.currentCar]]))
                return;
            CloseBuyButton();
            OpenBuyButton(button.transform);
            upgradeName = "Fuel";
            // Opening the fuel buy overlay ends the upgrade tutorial; the cleared saved flag is
            // written by the save at the end of this method.
            if (tutorialUpgradeBool)
            {
                tutorialUpgrade.SetActive(false);
                tutorialUpgradeBool = gameStatus.savedProperties.isUpgradeTutorial = false;
            }

        }

        // Confirms the purchase chosen by the last upgrade button click. upgradeName is empty
        // after Start or after browsing to another car, so a confirm then buys nothing.
        if (button.name == AllButtons.BuyBG.ToString())
        {
            if (upgradeName == "Engine")
            {
                // The event is sent before AddAnUpgrade, so it carries the level being bought
                // (current level + 1), its price and the balance before payment, whether or not
                // the payment then succeeds.
                GameOps.ReportEvent("upgrade", "current_car", (gameStatus.savedProperties.currentCar + 1).ToString(), "upgrade_type", "engine", "upgrade_level", (savedProperties.currentEngine[savedProperties.currentCar] + 1).ToString(), "upgrade_price", gameStatus.savedProperties.enginePrices[savedProperties.currentCar, savedProperties.currentEngine[savedProperties.currentCar]].ToString(), "coins_balance", gameStatus.savedProperties.coins.ToString(), "last_played_day", gameStatus.savedProperties.numberOfDay.ToString(), "total_coins_spent", gameStatus.savedPropertiesSecond.coinsSpent.ToString(), "max_vehicle", (gameStatus.savedProperties.carsUnlock + 1).ToString(), "days_without_upgrades", gameStatus.dayWithoutUpgrade.ToString());
                AddAnUpgrade(gameStatus.savedProperties.enginePrices, ref savedProperties.currentEngine[savedProperties.currentCar]);
            }
            if (upgradeName == "Transmision")
            {
                GameOps.ReportEvent("upgrade", "current_car", (gameStatus.savedProperties.currentCar + 1).ToString(), "upgrade_type", "transmission", "upgrade_level", (savedProperties.currentTransmission[savedProperties.currentCar] + 1).ToString(), "upgrade_price", gameStatus.savedProperties.transmissionPrices[savedProperties.currentCar, savedProperties.currentTransmission[savedProperties.currentCar]].ToString(), "coins_balance", gameStatus.savedProperties.coins.ToString(), "last_played_day", gameStatus.savedProperties.numberOfDay.ToString(), "total_coins_spent", gameStatus.savedPropertiesSecond.coinsSpent.ToString(), "max_vehicle", (gameStatus.savedProperties.carsUnlock + 1).ToString(), "days_without_upgrades", gameStatus.dayWithoutUpgrade.ToString());
                AddAnUpgrade(gameStatus.savedProperties.transmissionPrices, ref savedProperties.currentTransmission[savedProperties.currentCar]);
            }
            if (upgradeName == "Wheel")
            {
                GameOps.ReportEvent("upgrade", "current_car", (gameStatus.savedProperties.currentCar + 1).ToString(), "upgrade_type", "wheels", "upgrade_level", (savedProperties.currentWheel[savedProperties.currentCar] + 1).ToString(), "upgrade_price", gameStatus.savedProperties.wheelPrices[savedProperties.currentCar, savedProperties.currentWheel[savedProperties.currentCar]].ToString(), "coins_balance", gameStatus.savedProperties.coins.ToString(), "last_played_day", gameStatus.savedProperties.numberOfDay.ToString(), "total_coins_spent", gameStatus.savedPropertiesSecond.coinsSpent.ToString(), "max_vehicle", (gameStatus.savedProperties.carsUnlock + 1).ToString(), "days_without_upgrades", gameStatus.dayWithoutUpgrade.ToString());
                AddAnUpgrade(gameStatus.savedProperties.wheelPrices, ref savedProperties.currentWheel[savedProperties.currentCar]);
            }
            if (upgradeName == "ZombieKit")
            {
                GameOps.ReportEvent("upgrade", "current_car", (gameStatus.savedProperties.currentCar + 1).ToString(), "upgrade_type", "zombieKit", "upgrade_level", (savedProperties.currentZombieKit[savedProperties.currentCar] + 1).ToString(), "upgrade_price", gameStatus.savedProperties.zombieKitPrices[savedProperties.currentCar, savedProperties.currentZombieKit[savedProperties.currentCar]].ToString(), "coins_balance", gameStatus.savedProperties.coins.ToString(), "last_played_day", gameStatus.savedProperties.numberOfDay.ToString(), "total_coins_spent", gameStatus.savedPropertiesSecond.coinsSpent.ToString(), "max_vehicle", (gameStatus.savedProperties.carsUnlock + 1).ToString(), "days_without_upgrades", gameStatus.dayWithoutUpgrade.ToString());
                AddAnUpgrade(gameStatus.savedProperties.zombieKitPrices, ref savedProperties.currentZombieKit[savedProperties.currentCar]);
            }
            if (upgradeName == "Weapon")
            {
                // A weapon purchase can give a weapon to other cars as well, so it has extra steps
                // and saves again on its own.
                bool gotWeapon = false;
                GameOps.ReportEvent("upgrade", "current_car", (gameStatus.savedProperties.currentCar + 1).ToString(), "upgrade_type", "weapon", "upgrade_level", (savedProperties.currentWeapon[savedProperties.currentCar] + 1).ToString(), "upgrade_price", gameStatus.savedProperties.weaponPrices[savedProperties.currentCar, savedProperties.currentWeapon[savedProperties.currentCar]].ToString(), "coins_balance", gameStatus.savedProperties.coins.ToString(), "last_played_day", gameStatus.savedProperties.numberOfDay.ToString(), "total_coins_spent", gameStatus.savedPropertiesSecond.coinsSpent.ToString(), "max_vehicle", (gameStatus.savedProperties.carsUnlock + 1).ToString(), "days_without_upgrades", gameStatus.dayWithoutUpgrade.ToString());
                AddAnUpgrade(gameStatus.savedProperties.weaponPrices, ref savedProperties.currentWeapon[savedProperties.currentCar]);
                // If any car has a weapon level above 0, every car at level 0 is raised to 1 and
                // gets its upgrades applied on its model. A successful purchase always leaves the
                // current car at level 1 or more, so it always triggers this.
                for (int i = 0; i < gameStatus.totalCar; i++)
                    if (savedProperties.currentWeapon[i] > 0) gotWeapon = true;
               
                if (gotWeapon)//Detecteaza al 2-lea upgrade la arma pe o masina si ii seteaza la 1 toate celelalte 
                {
                    for (int i = 0; i < gameStatus.totalCar; i++)
                    {
                        if (savedProperties.currentWeapon[i] < 1)
                        {
                            savedProperties.currentWeapon[i] = 1;
                            carHandler.ActivateCurrentUpgrades(i);
                        }
                    }
                }
                gameStatus.SaveGameStatus();
            
            }
            if (upgradeName == "Boost")
            {
                AddAnUpgrade(gameStatus.savedProperties.boostPrices, ref savedProperties.currentBoost[savedProperties.currentCar]);
            }
            if (upgradeName == "Fuel")
            {
                GameOps.ReportEvent("upgrade", "current_car", (gameStatus.savedProperties.currentCar + 1).ToString(), "upgrade_type", "fuel", "upgrade_level", (savedProperties.currentFuel[savedProperties.currentCar] + 1).ToString(), "upgrade_price", gameStatus.savedProperties.fuelPrices[savedProperties.currentCar, savedProperties.currentFuel[savedProperties.currentCar]].ToString(), "coins_balance", gameStatus.savedProperties.coins.ToString(), "last_played_day", gameStatus.savedProperties.numberOfDay.ToString(), "total_coins_spent", gameStatus.savedPropertiesSecond.coinsSpent.ToString(), "max_vehicle", (gameStatus.savedProperties.carsUnlock + 1).ToString(), "days_without_upgrades", gameStatus.dayWithoutUpgrade.ToString());
                AddAnUpgrade(gameStatus.savedProperties.fuelPrices, ref savedProperties.currentFuel[savedProperties.currentCar]);
            }
            // Plays the upgrade effect when a level was bought and always applies the current
            // car's upgrades to its model.
            RefreshUpgradesOnCar();

        }

        if (button.name == AllButtons.Play_Garage.ToString())
        {

            // With no energy left, the energy shop popup opens and the method returns before the
            // save at the end.
            if (savedProperties.energyPointsOwned <= 0)
            {
                loader.LoadPopup(PopupNames.ShopEnergy_Popup, gameObject);
                return;
            }
            DebugMessages.Write("CATE ZILE AU TRECUT FARA UPGRADEEEEE: " + gameStatus.dayWithoutUpgrade);
            GameManager.Instance.GetSoundManager().FadeOutLoop();
            LoadNewScene(SceneNames.Game, true, LoadingDirection.TopToBottom, LoadingGraphics.LoadingPrefab.ToString());
        }

        // Navigation functions
        if (button.name == AllButtons.NavigateGarageLeft.ToString() &&
            !navigate)
        {
            // Clearing upgradeName means a buy overlay chosen for the previous car can no longer
            // charge for the car now shown.
            upgradeName = string.Empty;
            // The holder sits at x = -20 times the car index, so an x below 0 means a car exists
            // to the left.
            if (carHolder.position.x < 0)
            {
                CloseBuyButton();
                actualCar--;
                if (actualCar == 0)
                {
                    LeftArrowAnimOut();
                }
                else if (rightArrowOut)
                {
                    RightArrowAnimIn();
                }
                // An owned car becomes the selected car at once, and its upgrade panel, its model
                // and its icons are refreshed.
                if (gameStatus.savedProperties.carPrices[actualCar] <= 0)
                {
                    lockImage.SetActive(false);
                    StartCoroutine(PanelUpgradeAnimationsForward());
                    savedProperties.currentCar = actualCar;
                    UpdateUpgradesButtons(actualCar);
                    GameObject pressCar = GameObject.Find("Car" + savedProperties.currentCar.ToString());
                    pressCar.transform.GetChild(0).GetComponent<UpgradeCar>().RefreshUpgrades(savedProperties.currentCar);
                    ChangeUpgradeImages(savedProperties.currentCar);
                }
                else
                {
                    StartCoroutine(PanelUpgradeAnimationsBackward());
                    // For a car not yet owned the lock screen has four states, chosen by whether
                    // the player can pay for it and whether the car before it (carPrices[actualCar
                    // - 1]) is owned. Previous car owned but not enough coins: the padlock stays
                    // active and the buy button and price are shown. Previous car not owned: the
                    // padlock is shown but inactive and the buy button and price are hidden, so
                    // cars are bought in order. Enough coins with the previous car owned: the
                    // padlock is hidden and buying is offered.
                    if (gameStatus.savedProperties.carPrices[actualCar] > gameStatus.savedProperties.coins && gameStatus.savedProperties.carPrices[actualCar - 1] <= 0)
                    {
                        lockImage.SetActive(true);
                        lockImageLacatImage.SetActive(true);
                        lockImageLacatImage.GetComponent<Button>().interactable = true;
                        lockImageBuyCarButton.SetActive(true);
                        lockImageCarPrice.SetActive(true);
                    }
                        
                    else if (gameStatus.savedProperties.carPrices[actualCar] > gameStatus.savedProperties.coins && gameStatus.savedProperties.carPrices[actualCar-1] > 0)
                    {
                        lockImage.SetActive(true);
                        lockImageLacatImage.SetActive(true);
                        lockImageLacatImage.GetComponent<Button>().interactable = false;
                        lockImageBuyCarButton.SetActive(false);
                        lockImageCarPrice.SetActive(false);
                    }
                        
                    else if (gameStatus.savedProperties.carPrices[actualCar] <= gameStatus.savedProperties.coins && gameStatus.savedProperties.carPrices[actualCar - 1] <= 0)
                    {
                        lockImage.SetActive(true);
                        lockImageLacatImage.SetActive(false);
                        lockImageLacatImage.GetComponent<Button>().interactable = true;
                        lockImageBuyCarButton.SetActive(true);
                        lockImageCarPrice.SetActive(true);
                    }
                        
                    else
                    {
                        lockImage.SetActive(true);
                        lockImageLacatImage.SetActive(true);
                        lockImageLacatImage.GetComponent<Button>().interactable = false;
                        lockImageBuyCarButton.SetActive(false);
                        lockImageCarPrice.SetActive(false);
                    }
                    // The new-car tutorial hint is hidden unless its tutorial is still running.
                    if(!tutorialBuyCarBool)
                        tutorialNewCar.SetActive(false);
                    Debug.Log(gameStatus.savedProperties.carPrices[actualCar]);
                    carPriceText.text = GeneralFunctions.ConvertMoney(gameStatus.savedProperties.carPrices[actualCar]) + "$";
                }
                // The flag stays set until the one-second tween calls NavigateDone, and the arrow
                // checks skip clicks until then. Each step moves the holder 20 units in local
                // space.
                navigate = true;
                tween.MakeTween(MoveTween.MoveTo, carHolder.gameObject, carHolder.localPosition.x + 20, 0,
                                0, 1f, iTween.EaseType.easeOutCubic, true, "NavigateDone", this.gameObject, 0, string.Empty,
                                true);
            }
        }

        if (button.name == AllButtons.NavigateGarageRight.ToString() &&
            !navigate)
        {
            
            upgradeName = string.Empty;
            // The rightmost car sits at x = -(totalCar - 1) * 20. For example, with 5 cars the
            // holder cannot move right once x reaches -80.
            if (carHolder.position.x > -(gameStatus.totalCar - 1) * 20)
            {
                CloseBuyButton();
                actualCar++;
                // Moving right mirrors moving left: the right arrow hides on the last car, and the
                // left arrow comes back if it was hidden.
                if (actualCar == gameStatus.totalCar - 1)
                {
                    RightArrowAnimOut();
                }
                else if (leftArrowOut)
                {
                    LeftArrowAnimIn();
                }

                // Same handling as the left move: an owned car is selected, while a car not yet
                // owned shows one of the four lock states below.
                if (gameStatus.savedProperties.carPrices[actualCar] <= 0)
                {
                    lockImage.SetActive(false);
                    StartCoroutine(PanelUpgradeAnimationsForward());
                    savedProperties.currentCar = actualCar;
                    UpdateUpgradesButtons(actualCar);
                    GameObject pressCar = GameObject.Find("Car" + savedProperties.currentCar.ToString());
                    pressCar.transform.GetChild(0).GetComponent<UpgradeCar>().RefreshUpgrades(savedProperties.currentCar);
                    ChangeUpgradeImages(savedProperties.currentCar);
                }
                else
                {
                    StartCoroutine(PanelUpgradeAnimationsBackward());
                    if (gameStatus.savedProperties.carPrices[actualCar] > gameStatus.savedProperties.coins && gameStatus.savedProperties.carPrices[actualCar - 1] <= 0)
                    {
                        lockImage.SetActive(true);
                        lockImageLacatImage.SetActive(true);
                        lockImageLacatImage.GetComponent<Button>().interactable = true;
                        lockImageBuyCarButton.SetActive(true);
                        lockImageCarPrice.SetActive(true);
                    }

                    else if (gameStatus.savedProperties.carPrices[actualCar] > gameStatus.savedProperties.coins && gameStatus.savedProperties.carPrices[actualCar - 1] > 0)
                    {
                        lockImage.SetActive(true);
                        lockImageLacatImage.SetActive(true);
                        lockImageLacatImage.GetComponent<Button>().interactable = false;
                        lockImageBuyCarButton.SetActive(false);
                        lockImageCarPrice.SetActive(false);
                    }

                    else if (gameStatus.savedProperties.carPrices[actualCar] <= gameStatus.savedProperties.coins && gameStatus.savedProperties.carPrices[actualCar - 1] <= 0)
                    {
                        lockImage.SetActive(true);
                        lockImageLacatImage.SetActive(false);
                        lockImageLacatImage.GetComponent<Button>().interactable = true;
                        lockImageBuyCarButton.SetActive(true);
                        lockImageCarPrice.SetActive(true);
                    }

                    else
                    {
                        lockImage.SetActive(true);
                        lockImageLacatImage.SetActive(true);
                        lockImageLacatImage.GetComponent<Button>().interactable = false;
                        lockImageBuyCarButton.SetActive(false);
                        lockImageCarPrice.SetActive(false);
                    }
                    if (!tutorialBuyCarBool)
                        tutorialNewCar.SetActive(false);
                    carPriceText.text = GeneralFunctions.ConvertMoney(gameStatus.savedProperties.carPrices[actualCar]) + "$";
                }
                // Starts the right slide and blocks further browsing until NavigateDone runs.
                navigate = true;
                tween.MakeTween(MoveTween.MoveTo, carHolder.gameObject, carHolder.localPosition.x - 20, 0,
                                0, 1f, iTween.EaseType.easeOutCubic, true, "NavigateDone", this.gameObject, 0, string.Empty,
                                true);
            }


        }
        
        // Other functions
        if (button.name == AllButtons.Back_Banner.ToString() || button.name == "ScriptsHolder")
        {
            // An object named "ScriptsHolder" takes the same path as the back banner and returns
            // to the map scene.
            LoadNewScene(SceneNames.Map, true, LoadingDirection.BottomToTop, LoadingGraphics.LoadingPrefab.ToString());
        }

        if (button.name == AllButtons.ShopBtn_Banner.ToString())
        {
            LoadNewScene(SceneNames.Shop);
        }

        if (button.name == AllButtons.BuyCar_Garage.ToString())
        {
            // BuyCar checks the price itself and does nothing when the player cannot pay.
            BuyCar(actualCar);
            if(tutorialBuyCarBool)
            {
                // Buying car 1 sets carPrices[1] to 0, so the coins check then always holds and
                // the tutorial flag is cleared.
                tutorialNewCar.SetActive(false);
                if(savedProperties.coins >= gameStatus.savedProperties.carPrices[1])
                     tutorialBuyCarBool = gameStatus.savedProperties.isBuyCarTutorial = false;
            }
        }


        if (button.name == AllButtons.ShopMoneyButton.ToString()) {
			LoadPopup(PopupNames.ShopMoney_Popup);
		}

        if (button.name == AllButtons.ShopEnergyButton.ToString())
        {
            LoadPopup(PopupNames.ShopEnergy_Popup);
        }

        // Saves after every click that reaches here, including clicks that matched no branch.
        gameStatus.SaveGameStatus();
	}

    /// <summary>
    /// Moves one car to the right without a click. It runs the same arrow and holder steps as the
    /// right arrow, but for a locked car it only toggles the second child of lockImage by whether
    /// the player can pay, and it neither clears upgradeName nor checks navigate.
    /// </summary>
    public void ShowNewCar()
    {
        if (carHolder.position.x > -(gameStatus.totalCar - 1) * 20)
        {
            actualCar++;
            if (actualCar == gameStatus.totalCar - 1)
            {
                RightArrowAnimOut();
            }
            else if (leftArrowOut)
            {
                LeftArrowAnimIn();
            }

            if (gameStatus.savedProperties.carPrices[actualCar] <= 0)
            {
                lockImage.SetActive(false);
                UpdateUpgradesButtons(actualCar);
                StartCoroutine(PanelUpgradeAnimationsForward());
                savedProperties.currentCar = actualCar;
                GameObject pressCar = GameObject.Find("Car" + savedProperties.currentCar.ToString());
                pressCar.transform.GetChild(0).GetComponent<UpgradeCar>().RefreshUpgrades(savedProperties.currentCar);
                ChangeUpgradeImages(savedProperties.currentCar);
            }
            else
            {
                StartCoroutine(PanelUpgradeAnimationsBackward());
                if (gameStatus.savedProperties.carPrices[actualCar] > gameStatus.savedProperties.coins)
                {
                    lockImage.SetActive(true);
                    lockImage.transform.GetChild(1).gameObject.SetActive(true);
                }

                else
                {
                    lockImage.SetActive(true);
                    lockImage.transform.GetChild(1).gameObject.SetActive(false);
                }
                carPriceText.text = GeneralFunctions.ConvertMoney(gameStatus.savedProperties.carPrices[actualCar]) + "$";
            }
            navigate = true;
            tween.MakeTween(MoveTween.MoveTo, carHolder.gameObject, carHolder.localPosition.x - 20, 0,
                                0, 1f, iTween.EaseType.easeOutCubic, true, "NavigateDone", this.gameObject, 0, string.Empty,
                                true);
        }
    }
    
	/// <summary>
	/// Places the holder on the saved car at start: car 3 moves it 60 units left in 0.5 s. There is
	/// no callback, so navigate is not touched.
	/// </summary>
	private void MoveCars () {
		tween.MakeTween(MoveTween.MoveTo, carHolder.gameObject, 
                        carHolder.localPosition.x - 20 * savedProperties.currentCar, 
                        0, 0, 0.5f, iTween.EaseType.easeOutCubic, true, string.Empty, 
                        this.gameObject, 0, string.Empty,
                        true);
	}
	
	/// <summary>
	/// The tween calls this when a slide finishes, which lets the arrows react to clicks again.
	/// </summary>
	void NavigateDone () {
		navigate = false;
	}
	
	void InitializeLabels () {
		playLabel.text = textManager.GetText(TextIds.play.ToString());
		buyLabel.text = textManager.GetText(TextIds.buy.ToString());
	}
	
	/// <summary>
	/// The order matters: UpdateUpgradesButtons reads indices 0 to 4 and 6 as engine, transmission,
	/// wheel, zombie kit, weapon and fuel, while other code finds buttons by name.
	/// </summary>
	public GameObject [] upgradeButtons;
	public CarHandler carHandler;

	public GameObject panelUpgrades;
    public Sprite[] imagesForEngine;
    public Sprite[] imagesForTransmission;
    public Sprite[] imagesForWheel;
    public Sprite[] imagesForZombieKit;
    public Sprite[] imagesForWeapon;
    public Sprite[] imagesForBoost;

    private ITweenAnimation tween;
    public Transform carHolder;
	/// <summary>
	/// True while a slide tween is running; the arrow branches ignore clicks while it is set.
	/// </summary>
	private bool navigate;
	
	private int actualCar;
	
	public GameObject lockImage;
	public Text playLabel;
	
	public Text totalMoneyLabel;

    public Sprite fullSlot;
    public Sprite emptySlot;
    public Sprite priceBGMoney;
    public Sprite priceBGNoMoney;

    public Text carPriceText;
    public Text buyLabel;
    
	/// <summary>
	/// Pays for a car, marks it owned by setting its price to 0, selects it, and rebuilds the
	/// garage UI around it. If the player cannot pay, CheckMoney opens the no-money popup and
	/// nothing changes.
	/// </summary>
	public void BuyCar (int carNumber) {
        int price = gameStatus.savedProperties.carPrices[carNumber];
        if (!CheckMoney(price))
            return;
        savedProperties.coins -= price;
        gameStatus.savedPropertiesSecond.coinsSpent += price;
        // carsUnlock goes up by one for each purchase, and the event reports it plus one as the
        // highest vehicle.
        this.savedProperties.carsUnlock++;
        this.savedProperties.currentCar = carNumber;
        gameStatus.savedProperties.carPrices[carNumber] = 0;

        GameOps.ReportEvent("buy_car", "car_number", (carNumber + 1).ToString(), "car_price", price.ToString(), "coins_balance", gameStatus.savedProperties.coins.ToString(), "last_played_day", gameStatus.savedProperties.numberOfDay.ToString(), "total_coins_spent", gameStatus.savedPropertiesSecond.coinsSpent.ToString(), "max_vehicle", (gameStatus.savedProperties.carsUnlock + 1).ToString());

		gameStatus.SaveGameStatus();
		lockImage.SetActive(false);
		StartCoroutine(PanelUpgradeAnimationsForward());
		UpdateUpgradesButtons(savedProperties.currentCar);
		UpdateNavigationBar();
        ChangeUpgradeImages(carNumber);
        
        // The first car bought while the saved rated flag is unset opens the rate popup, and the
        // flag is saved so the popup never opens again.
        if (!gameStatus.savedProperties.rated)
        {
            ShowRatePopup();
            gameStatus.savedProperties.rated = true;
            gameStatus.SaveGameStatus();
        }
	}
    /// <summary>
    /// Static, so the values are shared by every instance and outlive a scene reload, which is why
    /// Start clears them. CheckMoney sets noMoneyShow when it opens the no-money popup.
    /// </summary>
    public static bool noMoneyShow;
    public static bool upgradePopupShow;

    /// <summary>
    /// Buys the next level of one upgrade for the selected car. The ref parameter is the element of
    /// the saved level array itself, so the increment changes the saved state directly. For
    /// example, currentEngine[2] goes from 1 to 2 after paying enginePrices[2, 1].
    /// </summary>
    public void AddAnUpgrade(int[,] prices, ref int upgrade)
    { // Pass the array that contain prices and the upgrade you buy
        // The price is taken as a float because the coin balance and CheckMoney work in floats.
        float price = prices[savedProperties.currentCar, upgrade];
        if (!CheckMoney(price))
            return;
        savedProperties.coins-= price;
        gameStatus.savedPropertiesSecond.coinsSpent += price;
        upgrade = upgrade + 1;
        upgradeAdded = true;
        // Any purchase resets the days-without-upgrade counter that Start increments.
        gameStatus.dayWithoutUpgrade = 0;
        gameStatus.SaveGameStatus();
        UpdateNavigationBar();
        UpdateUpgradesButtons(savedProperties.currentCar);
        ChangeUpgradeImages(savedProperties.currentCar);
    }

    void UpgradeEffectDissapear()
    {
        upgradesEffect.SetActive(false);
    }

    /// <summary>
    /// Holds the upgrade picked by the last upgrade button click until BuyBG confirms it; browsing
    /// and Start clear it. Being static, it outlives the scene.
    /// </summary>
    public static string upgradeName = null;
    public static bool upgradeAdded;
    public UnityEngine.GameObject navigationArrowLeft;
    public UnityEngine.GameObject navigationArrowRight;
    /// <summary>
    /// True while the matching arrow is hidden, so navigation plays the show animation only for an
    /// arrow that is actually hidden.
    /// </summary>
    private bool leftArrowOut;
    private bool rightArrowOut;

    public GameObject upgradesEffect;

	/// <summary>
	/// Plays the sound and shows the upgrade effect for 1.5 s only after a successful purchase,
	/// then clears the flag and applies the saved upgrades to the selected car's model.
	/// </summary>
	public void  RefreshUpgradesOnCar () {   
        if (upgradeAdded)
        {
            GameManager.Instance.GetSoundManager().AddFxSound(GameManager.mainSoundHolder, "interfata/UpgradeDone", false);
            upgradesEffect.SetActive(true);
            Invoke("UpgradeEffectDissapear", 1.5f);
        }
        upgradeAdded = false;
        carHandler.ActivateCurrentUpgrades(savedProperties.currentCar);
    }

    /// <summary>
    /// Returns whether the player can pay the price; this is the only check made before a car or
    /// upgrade is charged.
    /// </summary>
    bool CheckMoney(float price)
    {
        if (savedProperties.coins < price)
        {
            // The missing price is passed to the no-money popup as an int, so a price of 1499.7
            // shows as 1499.
            NoMoneyGaragePopup.price = (int)price;

            // The popup's own open flag prevents a second copy from loading on repeated clicks.
            if (!NoMoneyGaragePopup.noMoneyPopupOpen)
            {
                LoadPopup(PopupNames.NoMoneyGarage_Popup);
                noMoneyShow = true;
            }
            return false;
        }
        // A successful check plays the upgrade sound itself, so the sound plays on both steps of
        // an upgrade purchase.
        GameManager.Instance.GetSoundManager().AddFxSound(GameManager.mainSoundHolder, "interfata/UpgradeDone", false);
        return true;
    }

    public bool buyCarInOrder;

    public GameObject lockImageBuyCarButton;
    public GameObject lockImageLacatImage;
    public GameObject lockImageCarPrice;
    public GameObject tutorialUpgrade;

    /// <summary>
    /// Local copies of the saved tutorial flags, filled in Initialize; clearing one of them also
    /// clears the saved flag.
    /// </summary>
    private bool tutorialUpgradeBool = false, tutorialBuyCarBool = false;
    public GameObject tutorialNewCar;
}
