/*
 * Energy shop popup offering an infinite-repairs in-app purchase and free energy for watching a
 * rewarded video. Start enables the shop button only when in-app purchasing is initialized and
 * shows the matching product's price, or OWNED once it is bought. After the first frame, it
 * collects the active child Animators, plays them forward, registers the rewarded-ad listener and
 * sets the free button. A purchase click subscribes to the purchase result events, starts the
 * purchase and disables the popup; the handlers remove themselves and enable it again. Closing
 * plays the animators backward, and Update destroys the popup when the first one reaches its
 * ClosePopup state.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using Heyzap;
using GameOpsExtras;


public class ShopEnergyPopup : GenericPopup
{
    public Text titleText;
    public Text infiniteRepairsPrice;
    public GameObject shopButton;
    public Button freeRepairButton;

    /// <summary>
    /// Fetched in Initialize; the ad listener and the purchase-success handler both use it.
    /// </summary>
    EnergyManager energyManager;

    public Text numberOfKeyText;

    public Text repairText;

    /// <summary>
    /// Active Animators under this popup; element 0 signals when the close animation has finished.
    /// </summary>
    List<Animator> objectForWork = new List<Animator>();

    public override void Start()
    {
        // Set before base.Start; the loop below can disable the button again when the purchase is
        // already owned.
        shopButton.GetComponent<Button>().interactable = GameManager.inAppsInitialized;
        base.Start();
        StartCoroutine(Initialize());
        for (int i = 0; i < GameManager.productInfoList.Count; i++)
        {
            // Matches by the shop button's object name, so that name must equal the product id.
            if (shopButton.name == GameManager.productInfoList[i].id)
            {
                if (!gameStatus.savedProperties.hasBoughtRepairsInfinite)
                {
                    DebugMessages.Write("ENERGY PRICE: " + GameManager.productInfoList[i].price);
                    shopButton.transform.FindChild("PriceBG").GetChild(0).GetComponent<Text>().text = GameManager.productInfoList[i].curency + " " + GameManager.productInfoList[i].price;
                }
                else
                {
                    shopButton.transform.FindChild("PriceBG").GetChild(0).GetComponent<Text>().text = "OWNED";
                    shopButton.transform.GetComponent<Button>().interactable = false;
                }
            }
        }
        // For example, a reward of 3 shows "3 FREE" and REPAIRS; a reward of 1 or less uses the
        // singular.
        numberOfKeyText.text = gameStatus.savedPropertiesSecond.energyRewardForWatchVideo.ToString() + " FREE";
        if (gameStatus.savedPropertiesSecond.energyRewardForWatchVideo <= 1)
        {
            repairText.text = "REPAIR";
        }
        else
        {
            repairText.text = "REPAIRS";
        }
    }

    public void GetChildsWithComponent(Transform currentParent)
    {
        foreach (Transform selectedTransform in currentParent)
        {
            if (selectedTransform.gameObject.activeInHierarchy)
            {
                Animator anim = selectedTransform.GetComponent<Animator>();
                if (anim != null)
                {
                    objectForWork.Add(anim);
                }

                if (selectedTransform.childCount > 0)
                {
                    GetChildsWithComponent(selectedTransform);
                }
            }
        }
    }

    private void PlayForwardAnim()
    {
        for (int i = 0; i < objectForWork.Count; i++)
        {
            objectForWork[i].SetBool("PlayAnimForward", true);
        }
    }

    private void PlaybackwardAnim()
    {
        for (int i = 0; i < objectForWork.Count; i++)
        {

            objectForWork[i].SetBool("PlayAnimForward", false);
        }
    }

    public override void DestroyPopup()
    {
        base.DestroyPopup();
        // Removing a handler that is not attached has no effect, so repeating this in the result
        // handlers and OnDestroy causes no problem.
        EventManager.IAPMakePurchaseSucceededEvent -= OnPurchaseSucceedRepairs;
        EventManager.IAPMakePurchaseFailureEvent -= OnPurchaseFailRepairs;
    }

    public override void ClosePopup()
    {
        timeForTween = 0.01f;
        postionOfMove = 0f;
        isAnimationOnClose = true;

        PlaybackwardAnim();
        base.ClosePopup();
    }

    IEnumerator Initialize()
    {
        yield return new WaitForEndOfFrame();
        energyManager = GameManager.Instance.GetEnergyManager();
        objectForWork = new List<Animator>();
        GetChildsWithComponent(transform);
        PlayForwardAnim();

        // Both result states reset the energy counter and refresh the free button, but only a
        // completed view grants the reward.
        HZIncentivizedAd.SetDisplayListener ((string adState, string adTag) => {
            DebugMessages.Write("INCENTIVIZED ENERGY SHOP: " + adState);
            if (adState == "incentivized_result_complete")
            {
                // The check uses the balance before the reward; at 10 or more points, nothing is
                // added.
                if (gameStatus.savedProperties.energyPointsOwned < 10)
                {
                    energyManager.UpdateEnergy(gameStatus.savedPropertiesSecond.energyRewardForWatchVideo);
                }
                GameManager.Instance.GetEnergyManager().ResetCounterForEnergy();
                UpdateFreeRepairButton();

                // The analytics event records the reward size, that the video was fully watched,
                // the balances, and max_vehicle as carsUnlock plus one.
                GameOps.ReportEvent("incentivized_video_ad_watched", "place", "energy_store", "present_type", "energy", "type_amount", gameStatus.savedPropertiesSecond.energyRewardForWatchVideo.ToString(), "is_fully_watched", "true", "coins_balance", gameStatus.savedProperties.coins.ToString(),
                                    "last_played_day", gameStatus.savedProperties.numberOfDay.ToString(), "total_coins_spent", gameStatus.savedPropertiesSecond.coinsSpent.ToString(), "max_vehicle", (gameStatus.savedProperties.carsUnlock + 1).ToString());
            }
            if (adState == "incentivized_result_incomplete")
            {
                GameManager.Instance.GetEnergyManager().ResetCounterForEnergy();
                UpdateFreeRepairButton();

                GameOps.ReportEvent("incentivized_video_ad_watched", "place", "energy_store", "present_type", "energy", "type_amount", gameStatus.savedPropertiesSecond.energyRewardForWatchVideo.ToString(), "is_fully_watched", "false", "coins_balance", gameStatus.savedProperties.coins.ToString(),
                                    "last_played_day", gameStatus.savedProperties.numberOfDay.ToString(), "total_coins_spent", gameStatus.savedPropertiesSecond.coinsSpent.ToString(), "max_vehicle", (gameStatus.savedProperties.carsUnlock + 1).ToString());
            }
        });

        // The first state also requires that infinite repairs are not owned, a check that
        // UpdateFreeRepairButton does not repeat.
        if (HZIncentivizedAd.IsAvailable() && gameStatus.savedProperties.energyPointsOwned < 10 && !gameStatus.savedProperties.hasBoughtRepairsInfinite && GameManager.Instance.GetEnergyManager().IsVideoForEnergyAvailable())
        {
            freeRepairButton.interactable = true;
        }
        else
        {
            freeRepairButton.interactable = false;
        }
    }

    private void UpdateFreeRepairButton()
    {
        // Rechecked after each ad result: fewer than 10 points, and the energy manager still
        // allows a video.
        if (gameStatus.savedProperties.energyPointsOwned < 10 && GameManager.Instance.GetEnergyManager().IsVideoForEnergyAvailable())
        {
            freeRepairButton.interactable = true;
        }
        else
        {
            freeRepairButton.interactable = false;
        }
    }

    void Update()
    {
        if (objectForWork.Count > 0 && objectForWork[0].GetCurrentAnimatorStateInfo(0).IsName("ClosePopup"))
        {
            DestroyPopup();
        }
    }

    public override void PerformClickActions(GameObject button)
    {
        if (button.name == AllButtons.Back_ShopEnergy_Popup.ToString() || button.name == "ScriptsHolder")
        {
            ClosePopup();
        }
        // The button name is also the product id passed to MakePurchase.
        if (button.name == "drivedierepeat.infiniterepairs")
        {
            // Subscribed just before the purchase starts, so only this purchase's result is
            // handled.
            EventManager.IAPMakePurchaseSucceededEvent += OnPurchaseSucceedRepairs;
            EventManager.IAPMakePurchaseFailureEvent += OnPurchaseFailRepairs;

            GameOpsExtras.InAppPurchase.MakePurchase(button.name);
            GameOps.ReportEvent("shop_action", "action_type", "Infinite Repairs", "action_value", 1, "current_level", gameStatus.savedProperties.currentLevel.ToString(), "coins_balance", gameStatus.savedProperties.coins.ToString(),
                            "last_played_day", gameStatus.savedProperties.numberOfDay.ToString(), "total_coins_spent", gameStatus.savedPropertiesSecond.coinsSpent.ToString(), "max_vehicle", (gameStatus.savedProperties.carsUnlock + 1).ToString());

            // The popup stays disabled until a success or failure handler calls EnablePopup.
            DisablePopup();
        }
        if (button.name == "FreeEnergy")
        {
            HZIncentivizedAd.Show();
            // Lowers the interstitial counter that InGameMenuPopup compares against, by 2 and not
            // below 0; for example, 1 becomes 0 and 5 becomes 3.
            if (gameStatus.savedProperties.showAdsNumber - 2 < 0)
            {
                gameStatus.savedProperties.showAdsNumber = 0;
            }
            else
            {
                gameStatus.savedProperties.showAdsNumber -= 2;
            }
            GameOps.ReportEvent("incentivized_video_ad_set", "place", "energy_store", "present_type", "energy", "type_amount", gameStatus.savedPropertiesSecond.energyRewardForWatchVideo.ToString(), "coins_balance", gameStatus.savedProperties.coins.ToString(),
                                "last_played_day", gameStatus.savedProperties.numberOfDay.ToString(), "total_coins_spent", gameStatus.savedPropertiesSecond.coinsSpent.ToString(), "max_vehicle", (gameStatus.savedProperties.carsUnlock + 1).ToString());
        }
    }

    private void OnPurchaseSucceedRepairs(string obj)
    {
        // Both subscriptions are removed first, so a result is handled once.
        EventManager.IAPMakePurchaseSucceededEvent -= OnPurchaseSucceedRepairs;
        EventManager.IAPMakePurchaseFailureEvent -= OnPurchaseFailRepairs;

        DebugMessages.Write("PURCHASE SUCCESS REPAIRS");
        // Marks the purchase, enables the popup again and saves, then grants 10 energy and asks
        // the energy interface to refresh its image.
        savedProperties.hasBoughtRepairsInfinite = true;
        GameOps.ReportEvent("shop_success", "action_type", "Infinite Repairs", "action_value", 1, "current_level", gameStatus.savedProperties.currentLevel.ToString(), "coins_balance", gameStatus.savedProperties.coins.ToString(),
                            "last_played_day", gameStatus.savedProperties.numberOfDay.ToString(), "total_coins_spent", gameStatus.savedPropertiesSecond.coinsSpent.ToString(), "max_vehicle", (gameStatus.savedProperties.carsUnlock + 1).ToString());
        EnablePopup();
        gameStatus.SaveGameStatus();
        energyManager.UpdateEnergy(10);
        EnergyManagerInterface.TriggerUpdateImageEvent();
    }

    private void OnPurchaseFailRepairs(string obj)
    {
        // Only unsubscribes and enables the popup again; no saved state changes.
        EventManager.IAPMakePurchaseSucceededEvent -= OnPurchaseSucceedRepairs;
        EventManager.IAPMakePurchaseFailureEvent -= OnPurchaseFailRepairs;

        DebugMessages.Write("PURCHASE FAIL");
        EnablePopup();
    }

    public override void OnDestroy()
    {
        // Removes the handlers so the static events do not call into a destroyed popup while a
        // purchase is pending.
        base.OnDestroy();
        EventManager.IAPMakePurchaseSucceededEvent -= OnPurchaseSucceedRepairs;
        EventManager.IAPMakePurchaseFailureEvent -= OnPurchaseFailRepairs;
    }
}
