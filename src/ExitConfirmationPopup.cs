/*
 * Asks the player to confirm quitting. Start fills the three labels from localized text. A click
 * on the yes button quits the application, while the no button or a click reported as
 * ScriptsHolder closes the popup.
 */
using UnityEngine;
using UnityEngine.UI;


public class ExitConfirmationPopup : GenericPopup
{
    public Text infoText;
    public Text yesLabel;
    public Text noLabel;

    public override void Start()
    {
        base.Start();
        infoText.text = textManager.GetText("confirmExit");
        yesLabel.text = textManager.GetText("yes");
        noLabel.text = textManager.GetText("no");
    }

    public override void PerformClickActions(GameObject button)
    {
        if (button.name == AllButtons.Yes_ExitPopup.ToString())
        {
            Application.Quit();
        }

        // ScriptsHolder is handled like no, so a click reported under that name dismisses the
        // popup instead of quitting.
        if (button.name == AllButtons.No_ExitPopup.ToString() || button.name == "ScriptsHolder")
        {
            ClosePopup();
        }
    }
}
