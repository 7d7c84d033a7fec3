/*
 * Shows the localized congratulations message after the game is completed. Its single button loads
 * the title screen scene, and clicks with any other name do nothing.
 */
using UnityEngine;
using UnityEngine.UI;

public class InGameGameCompletedPopUp : GenericPopup
{
    public Text menuLabel;
    public Text infoText;

    public override void Start()
    {
        base.Start();
        infoText.text = textManager.GetText("congratulations");
        menuLabel.text = textManager.GetText("continue");
    }

    public override void PerformClickActions(GameObject button)
    {
        if (button.name == AllButtons.MenuButton_GameCompletedPopup.ToString())
        {
            loader.LoadNewScene(SceneNames.TitleScreen);
        }
    }
}
