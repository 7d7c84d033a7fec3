/*
 * Confirms a refill. The static amount, which the caller sets before Start, replaces %X% in the
 * localized confirmRfill text, coloured green. Any click closes the popup.
 */
using UnityEngine;
using UnityEngine.UI;

public class RefillPopup : GenericPopup
{
    public Text infoText;
    public Text yesLabel;
    public Text noLabel;
    public static int amount;
    
    public override void Start()
    {
        base.Start();
        string refillString = textManager.GetText("confirmRfill");
        refillString = refillString.Replace("%X%", GeneralFunctions.ColoredText(amount, "green"));
        infoText.text = refillString;
        yesLabel.text = textManager.GetText("yes");
        noLabel.text = textManager.GetText("no");
    }

    public override void PerformClickActions(GameObject button)
    {
        if (button.name == AllButtons.Yes_RefillPopup.ToString())
        {
            
        }
        ClosePopup();
    }
}
