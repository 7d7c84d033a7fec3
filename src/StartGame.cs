/*
 * Chooses the first scene at launch. Shortly after Start, it loads the game scene on the first
 * run, clearing and saving the first-run flag, and loads the title screen on every later run.
 */
using UnityEngine;
using UnityEngine.SceneManagement;




public class StartGame : MonoBehaviour
{
	
	private GameStatus gameStatus;
    private ILoader assetsLoader;


	void Start()
	{
		gameStatus = GameManager.Instance.GetGameStatus ();
        assetsLoader = GameManager.Instance.GetAssetLoader();
		// Calls StartGameFunction by name after 0.1 seconds, so renaming that method breaks this
		// string.
		Invoke("StartGameFunction",0.1f);
	}
    void StartGameFunction()
    {
        print("EHEHEHHE");
        if (gameStatus.savedProperties.runGameFirstTime)
        {
			
            gameStatus.savedProperties.runGameFirstTime = false;
            // The flag is saved before loading, so the next launch goes to the title screen even
            // if this one ends during loading.
            gameStatus.SaveGameStatus(); 
            assetsLoader.LoadNewScene(SceneNames.Game, true, LoadingDirection.TopToBottom, LoadingGraphics.LoadingPrefab.ToString());

        	
        }
        else
        {
            assetsLoader.LoadNewScene(SceneNames.TitleScreen, true, LoadingDirection.TopToBottom, LoadingGraphics.LoadingPrefab.ToString());
        }
    }
}
