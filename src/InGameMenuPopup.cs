/*
 * Pause menu during a level that lets the player go to the junkyard, resume or restart. Start
 * fills the localized labels and disables restart when no energy points remain. Going to the
 * junkyard or restarting fades the music, counts a day, may show an interstitial ad and then loads
 * the chosen scene. Resume closes the popup and waits for the loader's popup-closed event before
 * resuming the level. Every click ends by saving the game status.
 */
using UnityEngine;
using UnityEngine.UI;
using Heyzap;

public class InGameMenuPopup : GenericPopup
{
    public Button restartButton;
    public Text restartLabel;
    public Text resumeLabel;
    public Text menuLabel;

    /// <summary>
    /// Scene picked by the clicked button; AdFinished reads it, so it must be set before
    /// ShowInterstitial is called.
    /// </summary>
    private SceneNames nextScene;

    public override void Start()
    {
        base.Start();
        menuLabel.text = textManager.GetText(TextIds.junkyard.ToString());
        resumeLabel.text = textManager.GetText(TextIds.resume.ToString());
        // With 3 energy points, for example, the label is the restart text followed by " (3)".
        restartLabel.text = textManager.GetText(TextIds.restart.ToString()) + " (" + savedProperties.energyPointsOwned + ")";
        restartButton.interactable = savedProperties.energyPointsOwned > 0 ? true : false;

        TriggerEvent.TriggerObjectDestroyEvent();
    }

    public override void PerformClickActions(GameObject button)
    {
        if (button.name == AllButtons.Menu_PausePopUp.ToString())
        {
            GameManager.Instance.GetSoundManager().FadeOutLoop();
            nextScene = SceneNames.Junkyard;
            ShowInterstitial();
            gameStatus.savedProperties.numberOfDay += 1;
        }

        if (button.name == AllButtons.Resume_PausePopUp.ToString() || button.name == "ScriptsHolder")
        {
            ClosePopup();
            // Subscribed right after closing; ResumeGameEvent removes itself, so the level resumes
            // once per close.
            loader.onPopupWasClosed += ResumeGameEvent;
        }

        if (button.name == AllButtons.Restart_PausePopUp.ToString())
        {
            GameManager.Instance.GetSoundManager().FadeOutLoop();
            nextScene = SceneNames.Game;
            ShowInterstitial();
            gameStatus.savedProperties.numberOfDay += 1;
        }
        gameStatus.SaveGameStatus();
    }

    private void ShowInterstitial()
    {
        savedProperties.showAdsNumber++;
        gameStatus.SaveGameStatus();
        // Random.Range with int bounds excludes the upper bound, hence the +1. For example, min 2
        // and max 4 draws 2, 3 or 4, and an ad shows once the counter reaches the draw, after
        // which the counter restarts at 0.
        int minRandom = UnityEngine.Random.Range(gameStatus.minRestartsToShowInterstitial, gameStatus.maxRestartsToShowInterstitial + 1);
        if (HZInterstitialAd.IsAvailable() && minRandom <= savedProperties.showAdsNumber)
        {
            savedProperties.showAdsNumber = 0;
            gameStatus.SaveGameStatus();
            HZInterstitialAd.Show();
        }

        // Called as soon as the Show call returns, whether or not an ad was shown, so the next
        // scene starts loading at once.
        AdFinished("user hasBoughtSomething");
    }

    private void AdFinished(string response)
    {
        // Only the junkyard path re-adds the main loop sound, which both the menu and restart
        // clicks faded out.
        if (nextScene == SceneNames.Junkyard)
        {
            AddSound();
        }

        loader.LoadNewScene(nextScene);
    }

    private void AddSound()
    {
        if (savedProperties.musicOn)
        {
            GameManager.Instance.GetSoundManager().AddLoopSound(GameManager.mainSoundHolder, GameManager.Instance.GetMainSound().name);
        }
        else
        {
            // With music off the loop is still added, but with the extra false argument.
            GameManager.Instance.GetSoundManager().AddLoopSound(GameManager.mainSoundHolder, GameManager.Instance.GetMainSound().name, false);
        }
    }

    private void ResumeGameEvent(GameObject obj)
    {
        // Unsubscribes first so a later popup close does not resume the level again.
        loader.onPopupWasClosed -= ResumeGameEvent;
        LevelController.Instance.ResumeGameWithCounter();
    }
}
