/*
 * Confirms wiping saved progress. A yes click deletes every PlayerPrefs key, loads freshly
 * constructed save data, restores the sound, music and purchase flags captured beforehand, and
 * saves. Any click then closes the popup.
 */
using UnityEngine;
using UnityEngine.UI;

public class ResetConfirmationPopup : GenericPopup
{
    public Text infoText;
    public Text yesLabel;
    public Text noLabel;

    public override void Start()
    {
        base.Start();
        infoText.text = textManager.GetText("confirmReset");
        yesLabel.text = textManager.GetText("yes");
        noLabel.text = textManager.GetText("no");
    }

    public override void PerformClickActions(GameObject button)
    {
        if (button.name == AllButtons.Yes_ResetPopup.ToString())
        {
            // Captured before the wipe, since DeleteAll and the new default objects would
            // otherwise drop these three values.
            bool soundOn = GameManager.Instance.GetGameStatus().savedProperties.soundOn;
            bool musicOn = GameManager.Instance.GetGameStatus().savedProperties.musicOn;
            bool hasBoughtSomething = GameManager.Instance.GetGameStatus().savedProperties.hasBoughtSomething;
            PlayerPrefs.DeleteAll();
            // Replaces the in-memory status with newly constructed objects, so later reads do not
            // see the old progress.
            GameManager.Instance.GetGameStatus().LoadGameStatus(new SavedProperties(), new SavedPropertiesSecond());
            GameManager.Instance.GetGameStatus().savedProperties.soundOn = soundOn;
            GameManager.Instance.GetGameStatus().savedProperties.musicOn = musicOn;
            GameManager.Instance.GetGameStatus().savedProperties.hasBoughtSomething = hasBoughtSomething;
            GameManager.Instance.GetGameStatus().SaveGameStatus();
        }
        ClosePopup();
    }
}
