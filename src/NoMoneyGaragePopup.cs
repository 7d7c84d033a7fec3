/*
 * Garage popup telling the player that a price exceeds their coins. Callers set the static price
 * before it opens. After the first frame it builds the message, collects every active child
 * Animator and sets them playing forward. Closing flips those animators back, and Update destroys
 * the popup once the first animator reaches its ClosePopup state. If the close came from the shop
 * button, Update then opens the money shop.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;

public class NoMoneyGaragePopup : GenericPopup {
    /// <summary>
    /// Shown in red in the message; it is static and is read in Initialize, so callers assign it
    /// before opening the popup.
    /// </summary>
    public static int price;
    public Text labelText;
    public Text backBtnLabel;
    public Text shopBtnLabel;
    /// <summary>
    /// Set true in Start and set false after every handled click.
    /// </summary>
    public static bool noMoneyPopupOpen;
    /// <summary>
    /// Remembers a shop click so Update opens the money shop only after the close animation has
    /// finished.
    /// </summary>
    bool shopPress;
    /// <summary>
    /// Active Animators under this popup in depth-first order; element 0 decides when the close
    /// animation is done.
    /// </summary>
    List<Animator> objectForWork = new List<Animator>();

    public override void Start()
    {
        objectForWork = new List<Animator>();
        base.Start();
        shopPress = false;
        noMoneyPopupOpen = true;
        StartCoroutine(Initialize());
    }

    /// <summary>
    /// Walks active children only, so inactive subtrees and their animators are skipped; the root
    /// transform itself is not checked.
    /// </summary>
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

    void PlaybackwardAnim()
    {
        for (int i = 0; i < objectForWork.Count; i++)
        {
            objectForWork[i].SetBool("PlayAnimForward", false);
        }
    }

    public override void SetPositionOfPopup()
    {
        rectTransform.localPosition = new Vector3(0, 0, 0);
    }
    
    public override void ClosePopup()
    {
        // Sets the base tween time to 0.01 with no movement and flags the close as animated before
        // the animators run backward.
        timeForTween = 0.01f;
        postionOfMove = 0f;
        isAnimationOnClose = true;

        PlaybackwardAnim();
        base.ClosePopup();
    }

    void Update()
    {

        // The count check keeps Update from indexing before Initialize has filled the list.
        if (objectForWork.Count > 0 && objectForWork[0].GetCurrentAnimatorStateInfo(0).IsName("ClosePopup"))
        {
            DestroyPopup();
            if (shopPress)
            {
                // Cleared before loading so the shop popup opens once.
                shopPress = false;
                loader.LoadPopup(PopupNames.ShopMoney_Popup);
            }
        }
    }

    public override void DestroyPopup()
    {
        base.DestroyPopup();
    }

    IEnumerator Initialize()
    {
        yield return new WaitForEndOfFrame();
        string noMoneytext = textManager.GetText("noMoney");
        string priceString = GeneralFunctions.ColoredText(GeneralFunctions.ConvertMoney(price) + " $", "red");
        // %X% becomes the converted price plus " $" in red, and %Y% becomes the player's converted
        // coins plus " $" in yellow.
        noMoneytext = noMoneytext.Replace("%X%", priceString);
        string moneyString = GeneralFunctions.ConvertMoney(GameManager.Instance.GetGameStatus().savedProperties.coins) + " $";
        moneyString = GeneralFunctions.ColoredText(moneyString, "yellow");
        noMoneytext = noMoneytext.Replace("%Y%", moneyString);
        labelText.text = noMoneytext;
        backBtnLabel.text = textManager.GetText("back");
        shopBtnLabel.text = textManager.GetText("shop");
        // Animators are gathered only now, after the first frame, so Update finds an empty list
        // until then.
        GetChildsWithComponent(transform);
        PlayForwardAnim();
    }

    public override void PerformClickActions(GameObject button)
    {
        if (button.name == AllButtons.Back_NoMoneyGarage_Popup.ToString() || button.name == "ScriptsHolder")
        {
            ClosePopup();
        }

        if (button.name == AllButtons.Shop_NoMoneyGarage_Popup.ToString())
        {
            shopPress = true;
            ClosePopup();
            try
            {
                // Also closes the upgrade purchase popup if an object named BuyUpgrades_Popup
                // exists; the empty catch swallows the exception when it is absent.
                GameObject.Find("BuyUpgrades_Popup").GetComponent<BuyUpgradesPopup>().ClosePopup();
            }
            catch {}
        }
        // Runs for every click, including names that match neither button.
        noMoneyPopupOpen = false;
    }
}
