/*
 * Asks the player to rate the game. After the first frame it collects the active child Animators
 * and plays them forward. Any click hides both buttons and shows a thank-you text; yes or no also
 * mark the game as rated. About 1.5 seconds later it opens the store page if yes was pressed and
 * starts closing. Update destroys the popup once the first animator reaches its ClosePopup state.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;

public class RatePopup : GenericPopup
{
    public GameObject yesButton;
    public GameObject noButton;
    public Text description;
    /// <summary>
    /// Read by ExecuteCommand to decide whether to open the store page.
    /// </summary>
    bool yesWasPress;
    /// <summary>
    /// Set only after the animator list is filled, so Update does not read the list earlier.
    /// </summary>
    bool initDone;
    List<Animator> objectForWork = new List<Animator>();
    // Use this for initialization
    public override void Start()
    {
        base.Start();
        StartCoroutine(Initialize());
    }

    IEnumerator Initialize()
    {
        yield return new WaitForEndOfFrame();
        objectForWork = new List<Animator>();
        GetChildsWithComponent(transform);
        PlayForwardAnim();
        initDone = true;
    }

    public void GetChildsWithComponent(Transform currentParent)
    {
        foreach (Transform selectedTransform in currentParent)
        {
            if (selectedTransform.gameObject.activeInHierarchy)
            {
                Animator anim = selectedTransform.GetComponent<Animator>();
                if (anim != null)
                {
                    objectForWork.Add(anim);
                }

                if (selectedTransform.childCount > 0)
                {
                    GetChildsWithComponent(selectedTransform);
                }
            }
        }
    }

    private void PlayForwardAnim()
    {
        for (int i = 0; i < objectForWork.Count; i++)
        {
            print(objectForWork[i].gameObject.name);
            objectForWork[i].SetBool("PlayAnimForward", true);
        }
    }

    private void PlaybackwardAnim()
    {
        for (int i = 0; i < objectForWork.Count; i++)
        {

            objectForWork[i].SetBool("PlayAnimForward", false);
        }
    }

    public override void DestroyPopup()
    {
        base.DestroyPopup();
    }

    public override void ClosePopup()
    {
        timeForTween = 0.01f;
        postionOfMove = 0f;
        isAnimationOnClose = true;

        PlaybackwardAnim();
        base.ClosePopup();
    }

    void Update()
    {
        if (initDone)
        {
            if (objectForWork[0].GetCurrentAnimatorStateInfo(0).IsName("ClosePopup"))
            {
                DestroyPopup();
            }
        }
    }

    /// <summary>
    /// Hiding both buttons stops further clicks from scheduling a second ExecuteCommand.
    /// </summary>
    void ChangeTextInThankyou()
    {
        yesButton.SetActive(false);
        noButton.SetActive(false);
        description.text = "THANK YOU!";
        // Invoke calls ExecuteCommand by its name after 1.5 seconds, so the thank-you text stays
        // visible until then; renaming the method would stop the call without an error.
        Invoke("ExecuteCommand", 1.5f);
    }

    void ExecuteCommand()
    {
        if (yesWasPress)
        {
            // Opens the store listing through GeneralFunctions before the popup starts closing.
            GeneralFunctions.GoToURL("market://details?id=com.telnotix.ddr");
        }
        ClosePopup();
    }

    public override void PerformClickActions(GameObject button)
    {
        if (button.name == AllButtons.Yes_Rate_Popup.ToString())
        {
            yesWasPress = true;
            // Both yes and no store rated as true and save at once.
            GameManager.Instance.GetGameStatus().savedProperties.rated = true;
            GameManager.Instance.GetGameStatus().SaveGameStatus();
        }

        if (button.name == AllButtons.No_Rate_Popup.ToString())
        {
            GameManager.Instance.GetGameStatus().savedProperties.rated = true;
            GameManager.Instance.GetGameStatus().SaveGameStatus();
        }

        // Runs for any clicked name, so other clicks also show the thank-you and close, without
        // saving.
        ChangeTextInThankyou();
    }
}
