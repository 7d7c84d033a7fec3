/*
 * Shows the fire tutorial text fetched by the key fireTutorial. Its close button closes the popup,
 * clears GenericCar.tutorialTrigger and resumes the level through a countdown.
 */
using UnityEngine;
using UnityEngine.UI;

public class TutorialFirePopup : GenericPopup
{
    public Text infoText;

    public override void Start()
    {
        base.Start();
        infoText.text = textManager.GetText("fireTutorial");
    }

    public override void PerformClickActions(GameObject button)
    {
        if(button.name == AllButtons.CloseTutorialFire_Popup.ToString())
		{
			ClosePopup();
            GenericCar.tutorialTrigger = false;
            LevelController.Instance.ResumeGameWithCounter();
		}
    }
}
