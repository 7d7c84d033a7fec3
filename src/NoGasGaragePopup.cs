/*
 * Shows the localized noGas message with ok and refill labels, all filled once the first frame has
 * ended. The ok button or a ScriptsHolder click closes it, and no other button is handled.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class NoGasGaragePopup : GenericPopup
{
    public Text infoText;
    public Text okLabel;
    public Text refill;

    // Use this for initialization
    public override void Start()
    {
        base.Start();
        StartCoroutine(Initialize());
    }

    IEnumerator Initialize()
    {
        yield return new WaitForEndOfFrame();
        infoText.text = textManager.GetText("noGas");
        okLabel.text = textManager.GetText("ok");
        refill.text = textManager.GetText("refill");
    }

    public override void PerformClickActions(GameObject button)
    {
        if (button.name == AllButtons.OkButton_NoGasGarage_Popup.ToString() || button.name == "ScriptsHolder")
        {
            ClosePopup();
        }
    }
}
