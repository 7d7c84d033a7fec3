/*
 * Runs an in-app purchase shop popup. After one frame it waits for a GarageController on the
 * Upgrades object, collects every Animator under active children and plays them forward, enables
 * the shop buttons only if in-apps are initialized, and fills the pack amount and price labels. A
 * click on a pack stores that pack's data in fields, reports a shop_action event, subscribes to
 * the purchase success and failure events, starts the purchase and disables the popup. Either
 * result unsubscribes, clears amPusEventuri and re-enables the popup; success also grants the
 * reward, saves, and refreshes the navigation bar and the prices. Closing plays the animators
 * backward, and Update destroys the popup once the first animator reaches ClosePopup.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;


public class ShopMoneyPopup : GenericPopup
{

    /// <summary>
    /// Coin amounts of the four money packs, filled in Initialize from
    /// savedProperties.moneyPacksValues[0] to [3].
    /// </summary>
    public Text pack1Value, pack2Value, pack3Value, pack4Value;

    /// <summary>
    /// Purchase context written by PerformClickActions and read by OnPurchaseSucceed when the store
    /// answers: coins to add, the pack index reported to analytics, the pack kind, and the product
    /// id to consume. productId and packValue are set only by the money pack branches, which are
    /// the only ones that read them.
    /// </summary>
    private int packValue;
    private int packNumber;
    private string packName;
    private string productId;

    /// <summary>
    /// Each button's GameObject name must equal a store product id, because UpdateInterface matches
    /// names against GameManager.productInfoList and PerformClickActions dispatches on the same
    /// names.
    /// </summary>
    public GameObject[] shopButtons;

    /// <summary>
    /// Animators found under this popup. Initialize refills the list, the forward and backward
    /// helpers drive every entry with one bool, and Update watches only element 0.
    /// </summary>
    List<UnityEngine.Animator> objectForWork = new List<UnityEngine.Animator>();

    private GarageController garageController;
    /// <summary>
    /// True from subscribing to the purchase events until a result handler removes them, so
    /// OnDestroy knows whether handlers are still attached.
    /// </summary>
    bool amPusEventuri = false;
    public override void Start()
    {
        base.Start();
        // Setup runs as a coroutine because it waits a frame and may keep waiting for the
        // GarageController.
        StartCoroutine(Initialize());
    }

    /// <summary>
    /// Depth-first walk that appends each Animator found on active children and on their
    /// descendants. An inactive child is skipped together with its whole subtree, and the parent
    /// itself is never checked. The list is not cleared here, so callers reset it first.
    /// </summary>
    public void GetChildsWithComponent(Transform currentParent)
    {
        foreach (Transform child in currentParent)
        {
            if (child.gameObject.activeInHierarchy == true)
            {
                UnityEngine.Animator anim = child.GetComponent<UnityEngine.Animator>();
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

    /// <summary>
    /// Clears PlayAnimForward on every collected Animator. ClosePopup calls this so the animators
    /// can move toward the ClosePopup state that Update watches for.
    /// </summary>
    void PlaybackwardAnim()
    {
        for (int i = 0; i < objectForWork.Count; i++)
        {
            objectForWork[i].SetBool("PlayAnimForward", false);
        }
    }

    /// <summary>
    /// Also removes the purchase handlers, so a store answer that arrives after the popup is gone
    /// does not reach this instance.
    /// </summary>
    public override void DestroyPopup()
    {
        base.DestroyPopup();
        GameOpsExtras.EventManager.IAPMakePurchaseSucceededEvent -= OnPurchaseSucceed;
        GameOpsExtras.EventManager.IAPMakePurchaseFailureEvent -= OnPurchaseFail;
    }

    public override void ClosePopup()
    {
		// Sets base popup fields before base.ClosePopup reads them: a very short tween time, a
		// move position of zero, and a flag that marks the close as animated.
		timeForTween = 0.01f;
        postionOfMove = 0; 
		isAnimationOnClose = true;
        PlaybackwardAnim();
        base.ClosePopup();
    }

    IEnumerator Initialize()
    {
        // Waits until the end of the first frame so the scene's other objects have started before
        // the lookup.
        yield return new WaitForEndOfFrame();
        amPusEventuri = false;
        garageController = GameObject.Find("Upgrades").GetComponent<GarageController>();
        // Polls once per frame until the Upgrades object carries a GarageController.
        while(garageController == null)
        {
            garageController = GameObject.Find("Upgrades").GetComponent<GarageController>();
            yield return null;
        }

        // A fresh list keeps a repeated Initialize from collecting the same animators twice.
        this.objectForWork = new List<UnityEngine.Animator>();
        GetChildsWithComponent(this.transform);
        PlayForwardAnim();

        for (int i = 0; i < shopButtons.Length; i++)
        {
            // Buttons stay non-interactable if in-app purchasing is not initialized.
            // UpdateInterface may later disable the six-coins button but never re-enables a
            // button.
            shopButtons[i].GetComponent<Button>().interactable = GameManager.inAppsInitialized;
        }

        pack1Value.text = GeneralFunctions.ConvertMoney(savedProperties.moneyPacksValues[0]) + " $";
        pack2Value.text = GeneralFunctions.ConvertMoney(savedProperties.moneyPacksValues[1]) + " $";
        pack3Value.text = GeneralFunctions.ConvertMoney(savedProperties.moneyPacksValues[2]) + " $";
        pack4Value.text = GeneralFunctions.ConvertMoney(savedProperties.moneyPacksValues[3]) + " $";
        
        UpdateInterface();
    }

    /// <summary>
    /// Pairs each shop button with the product of the same id and writes currency plus price into
    /// the first child of its PriceBG child. The multiplier buttons form a chain: x2 shows until it
    /// is owned, x4 shows only after x2 is owned and until x4 is, and x6 shows after x4 until
    /// bought, then stays visible as OWNED and non-interactable. A button with no matching product
    /// keeps its current state and label.
    /// </summary>
    void UpdateInterface()
    {
        for(int i = 0; i < shopButtons.Length; i++)
        {
            for(int j = 0; j < GameManager.productInfoList.Count; j++)
            {
                if(shopButtons[i].name == GameManager.productInfoList[j].id)
                {
                    if (shopButtons[i].name == "drivedierepeat.infinitedoublecoins")
                    {
                        DebugMessages.Write("X2 COINS PRICE: " + GameManager.productInfoList[j].price);
                        if (gameStatus.permanentCoins[0] != 1)
                        {
                            shopButtons[i].SetActive(true);
                            shopButtons[i].transform.FindChild("PriceBG").transform.GetChild(0).GetComponent<Text>().text = GameManager.productInfoList[j].curency + " " + GameManager.productInfoList[j].price;
                        }
                        else
                        {
                            shopButtons[i].SetActive(false);
                        }
                    }
                    else if (shopButtons[i].name == "drivedierepeat.infinitefourcoins")
                    {
                        DebugMessages.Write("X4 COINS PRICE: " + GameManager.productInfoList[j].price);
                        if (gameStatus.permanentCoins[1] != 1 && gameStatus.permanentCoins[0] == 1)
                        {
                            shopButtons[i].SetActive(true);
                            shopButtons[i].transform.FindChild("PriceBG").transform.GetChild(0).GetComponent<Text>().text = GameManager.productInfoList[j].curency + " " + GameManager.productInfoList[j].price;
                        }
                        else
                        {
                            shopButtons[i].SetActive(false);
                        }
                    }
                    else if (shopButtons[i].name == "drivedierepeat.infinitesixcoins")
                    {
                        DebugMessages.Write("X6 COINS PRICE: " + GameManager.productInfoList[j].price);
                        // Example: with permanentCoins {1,0,0}, x2 is hidden, x4 shows its price,
                        // and x6 is hidden because x4 is not owned yet.
                        if (gameStatus.permanentCoins[2] != 1 && gameStatus.permanentCoins[1] == 1)
                        {
                            shopButtons[i].SetActive(true);
                            shopButtons[i].transform.FindChild("PriceBG").transform.GetChild(0).GetComponent<Text>().text = GameManager.productInfoList[j].curency + " " + GameManager.productInfoList[j].price;
                        }
                        else if (gameStatus.permanentCoins[2] == 1)
                        {
                            shopButtons[i].transform.FindChild("PriceBG").transform.GetChild(0).GetComponent<Text>().text = "OWNED";
                            shopButtons[i].GetComponent<Button>().interactable = false;

                        }
                        else
                        {
                            shopButtons[i].SetActive(false);
                        }
                    }
                    else
                    {
                        // Any other matched button, such as a money pack, always shows its price
                        // and is never hidden here.
                        DebugMessages.Write("MONEY PACK PRICE: " + GameManager.productInfoList[j].price);
                        shopButtons[i].transform.FindChild("PriceBG").transform.GetChild(0).GetComponent<Text>().text = GameManager.productInfoList[j].curency + " " + GameManager.productInfoList[j].price;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Destroys the popup once layer 0 of the first collected animator is in the ClosePopup state.
    /// If no animators were collected, this never happens.
    /// </summary>
    private void Update()
    {
        if(objectForWork.Count > 0 && objectForWork[0].GetCurrentAnimatorStateInfo(0).IsName("ClosePopup"))
        {
            DestroyPopup();
        }
    }
    
	public override void PerformClickActions(GameObject button)
	{
		// The back button or a click on ScriptsHolder closes the popup. Execution then continues
		// into the pack checks, which match none of these names.
		if (button.name == AllButtons.Back_ShopMoney_Popup.ToString() || button.name == "ScriptsHolder")
		{
			ClosePopup();
		}

        // Each money pack branch stores amount, name and index for OnPurchaseSucceed and reports
        // shop_action with player stats (max_vehicle is carsUnlock + 1). It then sets
        // amPusEventuri, subscribes the handlers, starts the purchase, and disables the popup
        // until a handler calls EnablePopup.
        if (button.name == "drivedierepeat.moneypack1")
        {
            productId = button.name;
            packValue = savedProperties.moneyPacksValues[0];
            packName = "Money Pack";
            packNumber = 1;
            GameOps.ReportEvent("shop_action", new object[] { "action_type", packName, "action_value", packNumber.ToString(), "current_level", gameStatus.savedProperties.currentLevel.ToString(), "coins_balance", gameStatus.savedProperties.coins.ToString(), "last_played_day", gameStatus.savedProperties.numberOfDay.ToString(), "total_coins_spent", gameStatus.savedPropertiesSecond.coinsSpent.ToString(), "max_vehicle", (gameStatus.savedProperties.carsUnlock + 1).ToString()});
            amPusEventuri = true;
            GameOpsExtras.EventManager.IAPMakePurchaseSucceededEvent += OnPurchaseSucceed;
            GameOpsExtras.EventManager.IAPMakePurchaseFailureEvent += OnPurchaseFail;
            // Handlers are subscribed before MakePurchase, so a result raised during the call is
            // still caught.
            GameOpsExtras.InAppPurchase.MakePurchase(button.name);
            DisablePopup();

        }
        if (button.name == "drivedierepeat.moneypack2")
        {
            amPusEventuri = true;
            productId = button.name;
            packValue = savedProperties.moneyPacksValues[1];
            packName = "Money Pack";
            packNumber = 2;
            GameOps.ReportEvent("shop_action", new object[] { "action_type", packName, "action_value", packNumber.ToString(), "current_level", gameStatus.savedProperties.currentLevel.ToString(), "coins_balance", gameStatus.savedProperties.coins.ToString(), "last_played_day", gameStatus.savedProperties.numberOfDay.ToString(), "total_coins_spent", gameStatus.savedPropertiesSecond.coinsSpent.ToString(), "max_vehicle", (gameStatus.savedProperties.carsUnlock + 1).ToString()});
            GameOpsExtras.EventManager.IAPMakePurchaseSucceededEvent += OnPurchaseSucceed;
            GameOpsExtras.EventManager.IAPMakePurchaseFailureEvent += OnPurchaseFail;
            GameOpsExtras.InAppPurchase.MakePurchase(button.name);
            DisablePopup();

        }
        if (button.name == "drivedierepeat.moneypack3")
        {
            productId = button.name;
            packValue = savedProperties.moneyPacksValues[2];
            packName = "Money Pack";
            packNumber = 3;
            GameOps.ReportEvent("shop_action", new object[] { "action_type", packName, "action_value", packNumber.ToString(), "current_level", gameStatus.savedProperties.currentLevel.ToString(), "coins_balance", gameStatus.savedProperties.coins.ToString(), "last_played_day", gameStatus.savedProperties.numberOfDay.ToString(), "total_coins_spent", gameStatus.savedPropertiesSecond.coinsSpent.ToString(), "max_vehicle", (gameStatus.savedProperties.carsUnlock + 1).ToString() });
            amPusEventuri = true;
            GameOpsExtras.EventManager.IAPMakePurchaseSucceededEvent += OnPurchaseSucceed;
            GameOpsExtras.EventManager.IAPMakePurchaseFailureEvent += OnPurchaseFail;
            GameOpsExtras.InAppPurchase.MakePurchase(button.name);
            DisablePopup();
        }
        if (button.name == "drivedierepeat.moneypack4")
        {
            productId = button.name;
            packValue = savedProperties.moneyPacksValues[3];
            packName = "Money Pack";
            packNumber = 4;
            GameOps.ReportEvent("shop_action", new object[] { "action_type", packName, "action_value", packNumber.ToString(), "current_level", gameStatus.savedProperties.currentLevel.ToString(), "coins_balance", gameStatus.savedProperties.coins.ToString(), "last_played_day", gameStatus.savedProperties.numberOfDay.ToString(), "total_coins_spent", gameStatus.savedPropertiesSecond.coinsSpent.ToString(), "max_vehicle", (gameStatus.savedProperties.carsUnlock + 1).ToString() });
            amPusEventuri = true;
            GameOpsExtras.EventManager.IAPMakePurchaseSucceededEvent += OnPurchaseSucceed;
            GameOpsExtras.EventManager.IAPMakePurchaseFailureEvent += OnPurchaseFail;
            GameOpsExtras.InAppPurchase.MakePurchase(button.name);
            DisablePopup();
        }
        // Multiplier branches leave packValue and productId unchanged. packName alone selects the
        // grant in OnPurchaseSucceed, and packNumber 1, 2 and 3 stand for x2, x4 and x6.
        if(button.name == "drivedierepeat.infinitedoublecoins")
        {
            packName = "x2 Coins Pack";
            packNumber = 1;
            GameOps.ReportEvent("shop_action", new object[] { "action_type", packName, "action_value", packNumber.ToString(), "current_level", gameStatus.savedProperties.currentLevel.ToString(), "coins_balance", gameStatus.savedProperties.coins.ToString(), "last_played_day", gameStatus.savedProperties.numberOfDay.ToString(), "total_coins_spent", gameStatus.savedPropertiesSecond.coinsSpent.ToString(), "max_vehicle", (gameStatus.savedProperties.carsUnlock + 1).ToString() });
            amPusEventuri = true;
            GameOpsExtras.EventManager.IAPMakePurchaseSucceededEvent += OnPurchaseSucceed;
            GameOpsExtras.EventManager.IAPMakePurchaseFailureEvent += OnPurchaseFail;
            GameOpsExtras.InAppPurchase.MakePurchase(button.name);
            DisablePopup();
        }
        if (button.name == "drivedierepeat.infinitefourcoins")
        {
            packName = "x4 Coins Pack";
            packNumber = 2;
            GameOps.ReportEvent("shop_action", new object[] { "action_type", packName, "action_value", packNumber.ToString(), "current_level", gameStatus.savedProperties.currentLevel.ToString(), "coins_balance", gameStatus.savedProperties.coins.ToString(), "last_played_day", gameStatus.savedProperties.numberOfDay.ToString(), "total_coins_spent", gameStatus.savedPropertiesSecond.coinsSpent.ToString(), "max_vehicle", (gameStatus.savedProperties.carsUnlock + 1).ToString() });
            amPusEventuri = true;
            GameOpsExtras.EventManager.IAPMakePurchaseSucceededEvent += OnPurchaseSucceed;
            GameOpsExtras.EventManager.IAPMakePurchaseFailureEvent += OnPurchaseFail;
            GameOpsExtras.InAppPurchase.MakePurchase(button.name);
            DisablePopup();
        }
        if (button.name == "drivedierepeat.infinitesixcoins")
        {
            packName = "x6 Coins Pack";
            packNumber = 3;
            GameOps.ReportEvent("shop_action", new object[] { "action_type", packName, "action_value", packNumber.ToString(), "current_level", gameStatus.savedProperties.currentLevel.ToString(), "coins_balance", gameStatus.savedProperties.coins.ToString(), "last_played_day", gameStatus.savedProperties.numberOfDay.ToString(), "total_coins_spent", gameStatus.savedPropertiesSecond.coinsSpent.ToString(), "max_vehicle", (gameStatus.savedProperties.carsUnlock + 1).ToString() });
            amPusEventuri = true;
            GameOpsExtras.EventManager.IAPMakePurchaseSucceededEvent += OnPurchaseSucceed;
            GameOpsExtras.EventManager.IAPMakePurchaseFailureEvent += OnPurchaseFail;
            GameOpsExtras.InAppPurchase.MakePurchase(button.name);
            DisablePopup();
        }
	}

    /// <summary>
    /// Removes both handlers first, so only this one purchase is answered. A substring of packName
    /// picks the grant: Money adds packValue coins and consumes productId so the pack can be bought
    /// again, while x2, x4 and x6 set permanentCoins[0], [1] or [2] to 1 and set
    /// hasBoughtDoubleCoinsInfinite.
    /// </summary>
    private void OnPurchaseSucceed(string obj)
    {
        GameOpsExtras.EventManager.IAPMakePurchaseSucceededEvent -= OnPurchaseSucceed;
        GameOpsExtras.EventManager.IAPMakePurchaseFailureEvent -= OnPurchaseFail;
        amPusEventuri = false;
        // Example: for pack 3 with moneyPacksValues[2] of 1000 and a balance of 250, coins become
        // 1250, and shop_success, reported after the grant, shows a balance of 1250.
        if (packName.Contains("Money"))
        {
            DebugMessages.Write("PURCHASE SUCCESS MONEY");
            savedProperties.coins += packValue;
            GameOpsExtras.InAppPurchase.ConsumePurchase(productId);
        }
        else if (packName.Contains("x2"))
        {
            DebugMessages.Write("PURCHASE SUCCESS x2 COINS");
            gameStatus.permanentCoins[0] = 1;
            savedProperties.hasBoughtDoubleCoinsInfinite = true;
        }
        else if (packName.Contains("x4"))
        {
            DebugMessages.Write("PURCHASE SUCCESS x4 COINS");
            gameStatus.permanentCoins[1] = 1;
            savedProperties.hasBoughtDoubleCoinsInfinite = true;
        }
        else if (packName.Contains("x6"))
        {
            gameStatus.permanentCoins[2] = 1;
            DebugMessages.Write("PURCHASE SUCCESS x6 COINS");
            savedProperties.hasBoughtDoubleCoinsInfinite = true;
        }

        GameOps.ReportEvent("shop_success", new object[] { "action_type", packName, "action_value", packNumber.ToString(), "current_level", gameStatus.savedProperties.currentLevel.ToString(), "coins_balance", gameStatus.savedProperties.coins.ToString(), "last_played_day", gameStatus.savedProperties.numberOfDay.ToString(), "total_coins_spent", gameStatus.savedPropertiesSecond.coinsSpent.ToString(), "max_vehicle", (gameStatus.savedProperties.carsUnlock + 1).ToString() });
        EnablePopup();

        // Saves before refreshing the UI. UpdateInterface then hides or relabels the multiplier
        // buttons from the updated permanentCoins.
        gameStatus.SaveGameStatus();
        garageController.UpdateNavigationBar();
        UpdateInterface();

    }
    /// <summary>
    /// Grants nothing: it removes the handlers, logs the store's message and re-enables the popup.
    /// </summary>
    private void OnPurchaseFail(string obj)
    {
        GameOpsExtras.EventManager.IAPMakePurchaseSucceededEvent -= OnPurchaseSucceed;
        GameOpsExtras.EventManager.IAPMakePurchaseFailureEvent -= OnPurchaseFail;
        amPusEventuri = false;
        DebugMessages.Write("PURCHASE FAIL    " + obj);
        EnablePopup();
    }

    /// <summary>
    /// Removes the handlers only if a purchase is still pending, which covers a popup destroyed
    /// between starting a purchase and getting its result.
    /// </summary>
    public override void OnDestroy()
    {
        base.OnDestroy();
        if (amPusEventuri)
        {
            GameOpsExtras.EventManager.IAPMakePurchaseSucceededEvent -= OnPurchaseSucceed;
            GameOpsExtras.EventManager.IAPMakePurchaseFailureEvent -= OnPurchaseFail;
        }
    }

}
