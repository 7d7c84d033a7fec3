/*
 * Runs the mission map. On start it raises the static completed and current level counters to the
 * saved values, then sets each mission child's animator to done, starting or just-completed. A
 * level completion flagged by LevelController plays once, after which its flags are cleared.
 * Clicks go back to the title, or save a chosen level and load the junkyard scene.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;


public class MapController : GenericInterfaceController {

    public Transform missionHolder;

    public Text playLabel;

    /// <summary>
    /// Static so they outlive scene reloads; Start only ever raises them, never lowers them.
    /// </summary>
    public static int levelComplete;
    public static int levelCurrent = 1;

    private bool startNewMission;
	
    public override void Start()
    {
        base.Start();

        if (gameStatus.savedProperties.levelsDone > levelComplete)
        {
            levelComplete = gameStatus.savedProperties.levelsDone;
        }

        if (gameStatus.savedProperties.currentLevel > levelCurrent)
        {
            levelCurrent = gameStatus.savedProperties.currentLevel;
        }

        startNewMission = false;

        playLabel.text = textManager.GetText(TextIds.junkyard.ToString());

        // Child i is mission i+1, so the children must be ordered by level.
        for (int i = 0; i < missionHolder.childCount; i++)
        {
            if ((i + 1) < levelCurrent)
            {
                missionHolder.GetChild(i).GetComponent<Animator>().SetBool("missionDone", true);
            }
            // Example: after finishing level 2 with current level 3, child 1 plays its done
            // animation and child 2 starts after 3 seconds. startNewMission is already true when i
            // reaches 2, so the one-second start is skipped.
            if ((i + 1) == levelCurrent && !startNewMission)
            {
                StartCoroutine(StartNewMission(missionHolder.GetChild(i), 1f));
            }

            if (LevelController.levelComplete && LevelController.levelCompleteNew && (i+1) == levelComplete)
            {
                // Clearing both flags makes the completion animation play only on the first map
                // load after the level.
                LevelController.levelCompleteNew = false;
                LevelController.levelComplete = false;

                startNewMission = true;

                StartCoroutine(MissionDone(missionHolder.GetChild(i)));
                // After the last child there is no next mission to start.
                if ((i+1) < missionHolder.childCount)
                    StartCoroutine(StartNewMission(missionHolder.GetChild(i+1), 3f));
            }
        }
    }

    private IEnumerator MissionDone(Transform mission)
    {
        mission.GetComponent<Animator>().SetBool("missionActive", true);

        yield return new WaitForSeconds(1f);
        
        mission.GetComponent<Animator>().SetBool("missionDoneAnimation", true);
    }

    private IEnumerator StartNewMission(Transform mission, float seconds)
    {
        yield return new WaitForSeconds(seconds);

        mission.GetComponent<Animator>().SetBool("startNewMission", true);
    }

    public override void PerformClickActions(GameObject button)
    {
        if (button.name == AllButtons.Back_ButtonMap.ToString()|| button.name == "ScriptsHolder")
        {
            LoadNewScene(SceneNames.TitleScreen, true);
        }

        if (button.name == AllButtons.Play_ButtonMap.ToString())
        {
            LoadNewScene(SceneNames.Junkyard, true);
        }

        if (button.name == AllButtons.Finish.ToString()) {
            // The level is read from a single character at index 7 of the parent's name, so only a
            // one-digit level can be chosen this way.
            gameStatus.savedProperties.currentLevel = int.Parse(button.transform.parent.name.Substring(7, 1));
            gameStatus.savedProperties.distanceLastDay = 0f;
            gameStatus.SaveGameStatus();
            LoadNewScene(SceneNames.Junkyard, true);
        }

        if (button.name == "StartMision") {
            gameStatus.savedProperties.currentLevel = int.Parse(button.transform.parent.name.Substring(7, 1));
            gameStatus.savedProperties.distanceLastDay = 0f;
            gameStatus.SaveGameStatus();
            LoadNewScene(SceneNames.Junkyard, true);
        }

        if(button.name == AllButtons.Play_Level4.ToString())
        {
            // Unlike Finish and StartMision, this path leaves distanceLastDay unchanged.
            gameStatus.savedProperties.currentLevel = 4;
            gameStatus.SaveGameStatus();
            LoadNewScene(SceneNames.Junkyard, true);
        }
    }
}
