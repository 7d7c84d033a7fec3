/*
 * Styles an upgrade button by comparing its index with the current upgrade level: equal means
 * clickable, lower means owned, higher means unavailable. Only the clickable state is
 * interactable, and each state sets its own sprite and the color of the first child's text.
 */
using UnityEngine;
using UnityEngine.UI;

public class ThreeStateUpgradeButon : MonoBehaviour 
{
    public Sprite clickable;
    public Sprite unavalable;
    public Sprite owned;
    Button button;
    public enum States{Clickable,Unavailable,Owned}
    /// <summary>
    /// Dark green text for the clickable state, (35, 84, 0) on a 0 to 255 scale; the other states
    /// use white.
    /// </summary>
    public static Color textColor = new Color(35f/255f, 84f/255f, 0);
    /// <summary>
    /// Example: with currentUpgrade 2, button 1 is Owned, button 2 Clickable and button 3
    /// Unavailable. The first child must carry a Text component.
    /// </summary>
    public void Initialize(int currentButton, int currentUpgrade)
    {
        States botonState = States.Clickable;
        if(currentButton == currentUpgrade)
        {
            botonState = States.Clickable;
        }
        else if(currentButton < currentUpgrade)
        {
            botonState = States.Owned;
        }
        else
        {
            botonState = States.Unavailable;
        }
        button = GetComponent<Button>();
        button.interactable = botonState == States.Clickable ? true : false;
        switch(botonState)
        {
            case States.Owned:
                {
                    transform.GetChild(0).GetComponent<Text>().color = Color.white;
                    GetComponent<Button>().image.sprite = owned;
                }
                break;
            case States.Unavailable:
                {
                    transform.GetChild(0).GetComponent<Text>().color = Color.white;
                    GetComponent<Button>().image.sprite = unavalable;
                }
                break;
            case States.Clickable:
                {
                    transform.GetChild(0).GetComponent<Text>().color = textColor;
                    GetComponent<Button>().image.sprite = clickable;
                }
            break;
        }

    }

}
