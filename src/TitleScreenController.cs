/*
 * Runs the title screen. On start it makes sure the looping main music is playing once per
 * session, at zero volume when music is off. Each frame it refreshes two labels. Clicks open the
 * map, popups, achievements or Twitter and Facebook pages, and repeated taps on a hidden button
 * open the cheats popup.
 */
using UnityEngine;
using UnityEngine.UI;

public class TitleScreenController : GenericInterfaceController {
    public Text[] labels;

    private int numberOftapOnCheats;

    public override void Start()
    {
        base.Start();

        numberOftapOnCheats = 0;

        if (!gameStatus.savedProperties.musicOn)
        {
            // mainSoundOnScene keeps the loop from being added again each time the title scene
            // loads. The sound is still added when music is off, but its volume is set to 0.
            if(!GameManager.mainSoundOnScene)
            {
                GameManager.mainSoundOnScene = true;
                GameManager.Instance.GetSoundManager().AddLoopSound(GameManager.mainSoundHolder, GameManager.Instance.GetMainSound().name, false, true);
                GameManager.mainSoundHolder.GetComponent<AudioSource>().volume = 0;
            }
        }
        else
        {
            if(!GameManager.mainSoundOnScene)
            {
                GameManager.mainSoundOnScene = true;
                GameManager.Instance.GetSoundManager().AddLoopSound(GameManager.mainSoundHolder, GameManager.Instance.GetMainSound().name, true, true);
            }
        }
    }

    void Update()
    {
        // Labels are refilled every frame once the text manager exists, so the texts follow any
        // change there. labels needs at least two entries.
        if (textManager == null)
            return;

        labels[0].text = textManager.GetText("play");
        labels[1].text = textManager.GetText("achievements");
    }

    public override void PerformClickActions(GameObject button)
    {
        if (button.name == AllButtons.PlayButton_TitleScreen.ToString()){
            LoadNewScene(SceneNames.Map, true);
        }

        if (button.name == AllButtons.BackButton_TitleScreen.ToString()|| button.name == "ScriptsHolder") {
            LoadPopup(PopupNames.ExitConfirmation_Popup);
        }

        if (button.name == AllButtons.AchievementsButton_TitleScreen.ToString()){
            GameManager.Instance.GetAchievementManager().CheckAchievement();
        }

        if (button.name == AllButtons.SettingsButton_TitleScreen.ToString()){
            LoadPopup(PopupNames.Settings_Popup);
        }

        if (button.name == AllButtons.TwitterButton_TitleScreen.ToString()) {
            GeneralFunctions.GoToURL("https://mobile.twitter.com/examplestudio");
        }

        if (button.name == AllButtons.FacebookButton_TitleScreen.ToString()) {
            GeneralFunctions.GoToURL("https://www.facebook.com/ExampleStudio");
        }

        if (button.name == AllButtons.ActivateCheats_TitleScreen.ToString()){
            numberOftapOnCheats++;
            // The counter restarts at 0 only when Start runs, so the seventh tap and every tap
            // after it opens the popup.
            if (numberOftapOnCheats >= 7)
            {
                LoadPopup(PopupNames.Cheats_Popup);
            }
        }
    }
}
