/*
 * Story screen: on start it fills the continue and story labels from the text manager, and the
 * continue button loads the level select scene.
 */
using UnityEngine;
using UnityEngine.UI;

public class StoryController : GenericInterfaceController {

    public Text continueLabel;
    public Text storyLabel;

    public override void Start()
    {
        base.Start();

        IMultilanguage txtManager = GameManager.Instance.GetTextmanager();

        continueLabel.text = txtManager.GetText("continue");
        storyLabel.text = txtManager.GetText("story");
    }

    public override void PerformClickActions(GameObject button)
    {
        if (button.name == AllButtons.ContinueButton_StoryScreen.ToString()) {
            LoadNewScene(SceneNames.LevelSelect, true);
        }
    }
}
