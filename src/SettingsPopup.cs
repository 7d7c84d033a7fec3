/*
 * Settings screen that toggles sound, quality, music and vibration, cycles the language and opens
 * a reset confirmation. Each click changes the shared saved properties. UpdateLabels then rereads
 * them, rewrites all six labels and saves the game status. Reset subscribes to the loader's
 * popup-closed event so the labels refresh after the confirmation popup closes, since that popup
 * can replace the saved data.
 */
using UnityEngine;
using UnityEngine.UI;

public class SettingsPopup : GenericPopup
{
    /// <summary>
    /// Fixed order: 0 quality, 1 music, 2 sound, 3 language, 4 reset, 5 vibration; the array needs
    /// at least six entries.
    /// </summary>
    public Text[] labels;

    public override void Start()
    {
        base.Start();
        UpdateLabels();
    }

    public override void PerformClickActions(GameObject button)
    {
        if (button.name == AllButtons.SoundButton_SettingsPopup.ToString())
        {
            if (savedProperties.soundOn)
            {
                savedProperties.soundOn = false;
            }
            else
            {
                savedProperties.soundOn = true;
            }
        }

        if (button.name == AllButtons.QualityButton_SettingsPopup.ToString())
        {
            if (savedProperties.qualityHigh)
            {
                savedProperties.qualityHigh = false;
            }
            else
            {
                savedProperties.qualityHigh = true;
            }
            // Set on every quality toggle and never cleared here.
            savedProperties.qualityOverwritten = true;
        }

        if (button.name == AllButtons.MusicButton_SettingsPopup.ToString())
        {
            if (savedProperties.musicOn)
            {
                savedProperties.musicOn = false;
                // Unlike sound and vibration, which only flip a flag, music also fades the running
                // loop out or in at once.
                GameManager.Instance.GetSoundManager().FadeOutLoop();
            }
            else
            {
                savedProperties.musicOn = true;
                GameManager.Instance.GetSoundManager().FadeInLoop();
            }
        }

        if (button.name == AllButtons.VibrationButton_SettingsPopup.ToString())
        {
            if (savedProperties.vibrationOn)
            {
                savedProperties.vibrationOn = false;
            }
            else
            {
                savedProperties.vibrationOn = true;
            }
        }

        if (button.name == AllButtons.LanguageButton_SettingsPopup.ToString())
        {
            // Steps to the next enum value. After the last named language the value has no name,
            // so ToString returns digits, TryParse succeeds and the language wraps to EN.
            TextManager.currentLanguage = TextManager.currentLanguage + 1;
            int temp = 0;
            bool result = int.TryParse(TextManager.currentLanguage.ToString(), out temp);
            if (result)
            {
                TextManager.currentLanguage = SuportedLanguages.EN;
            }
            //API level 15 is Android 4.0.3 NOT supports Arabic
            if (DeviceChecking.getAPIFromString(SystemInfo.operatingSystem) <= 14 && TextManager.currentLanguage == SuportedLanguages.AR)
            {
                TextManager.currentLanguage = SuportedLanguages.EN;
            }
            // Stored in the saved properties so UpdateLabels saves the choice.
            savedProperties.lang = TextManager.currentLanguage;
        }
        // Runs for every click, before reset and close are handled, so the labels refresh and the
        // game is saved even for those clicks.
        UpdateLabels();

        if (button.name == AllButtons.ResetButton_SettingsPopup.ToString())
        {
            // Subscribed before the confirmation loads; ResetButtons removes itself after one
            // close.
            loader.onPopupWasClosed += ResetButtons;
            loader.LoadPopup(PopupNames.ResetConfirmation_Popup, gameObject);
        }

        if (button.name == AllButtons.CloseButton_SettingsPopup.ToString() || button.name == "ScriptsHolder")
        {
            ClosePopup();
        }
    }

    void ResetButtons(GameObject go)
    {
        loader.onPopupWasClosed -= ResetButtons;
        UpdateLabels();
    }

    void UpdateLabels()
    {
        // Fetched again from the game status, because a reset may replace the SavedProperties
        // object and the cached reference would still point at the old one.
        savedProperties = GameManager.Instance.GetGameStatus().savedProperties;
        bool quality = savedProperties.qualityHigh;
        string labelText = quality ? textManager.GetText("qualityH") : textManager.GetText("qualityL");
        labels[0].text = labelText;

        bool music = savedProperties.musicOn;
        labelText = music ? textManager.GetText("musicOn") : textManager.GetText("musicOff");
        labels[1].text = labelText;

        bool sound = savedProperties.soundOn;
        labelText = sound ? textManager.GetText("soundOn") : textManager.GetText("soundOff");
        labels[2].text = labelText;
        labels[3].text = textManager.GetText("language") + " " + TextManager.currentLanguage.ToString();
        labels[4].text = textManager.GetText("reset");

        bool vibration = savedProperties.vibrationOn;
        labelText = vibration ? textManager.GetText("vibrationOn") : textManager.GetText("vibrationOff");
        labels[5].text = labelText;

        // Every label refresh also saves the game status, which is how each toggle gets saved.
        GameManager.Instance.GetGameStatus().SaveGameStatus();
    }


}
