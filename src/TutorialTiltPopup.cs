/*
 * Shows the tilt tutorial text fetched by the key tiltTutorial. Its close button closes the popup,
 * clears GenericCar.tutorialTrigger and resumes the level through a countdown.
 */
using UnityEngine;
using UnityEngine.UI;

public class TutorialTiltPopup : GenericPopup
{
    public Text infoText;
    public override void Start()
    {
        base.Start();
        infoText.text = textManager.GetText("tiltTutorial");
        
    }

    public override void PerformClickActions(GameObject button)
    {
        if(button.name == AllButtons.CloseTutorialTilt_Popup.ToString())
		{
			ClosePopup();
			GenericCar.tutorialTrigger = false;
            LevelController.Instance.ResumeGameWithCounter();
		}
    }
}
