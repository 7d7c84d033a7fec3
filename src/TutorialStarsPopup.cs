/*
 * Shows the stars tutorial text and a localized ok label. Its close button closes the popup,
 * clears GenericCar.tutorialTrigger and resumes the level through a countdown.
 */
using UnityEngine;
using UnityEngine.UI;

public class TutorialStarsPopup : GenericPopup
{
    public Text infoText;
    public Text okLabel;

    public override void Start()
    {
        base.Start();
        infoText.text = textManager.GetText("starsTutorial");
        okLabel.text = textManager.GetText("ok");
        
    }

    public override void PerformClickActions(GameObject button)
    {
        if(button.name == AllButtons.CloseTutorialStars_Popup.ToString())
		{
			ClosePopup();
			GenericCar.tutorialTrigger = false;
            LevelController.Instance.ResumeGameWithCounter();
		}
    }
}
