/*
 * Popup that confirms a purchase or reward. Callers set the static prize and unlockedWorld before
 * loading it, and it builds its message from them.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;

public class BuyConfirmationPopup : GenericPopup {

    public static bool unlockedWorld = false;

    public Text infoText;
    public Text okLabel;

    public static string prize;

    public override void Start()
    {
        base.Start();

        StartCoroutine(Initialize());
    }

    private IEnumerator Initialize()
    {
        // Texts are filled only after the first frame ends, once the base Start has run.
        yield return new WaitForEndOfFrame();

        string infoString = string.Empty;

        // Either way the prize string replaces %X%; only the text key differs between an unlock
        // and a coin reward.
        if (unlockedWorld)
        {
            infoString = textManager.GetText("buyConfirmationUnlock");
            infoString = infoString.Replace("%X%", prize);
        }
        else
        {
            infoString = textManager.GetText("buyConfirmationCoins");
            infoString = infoString.Replace("%X%", prize);
        }

        infoText.text = infoString;
        okLabel.text = textManager.GetText("ok");
    }

    public override void PerformClickActions(GameObject button)
    {
        // The OK button and the ScriptsHolder name both close the popup.
        if (button.name == AllButtons.OkButton_BuyConfirmation.ToString()|| button.name == "ScriptsHolder") {
            ClosePopup();
        }
    }
}
