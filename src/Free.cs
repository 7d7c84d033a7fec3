/*
 * Holds the label and coin-count texts of one free-action button.
 */
using UnityEngine;
using UnityEngine.UI;

public class Free : MonoBehaviour {
    public Text label;
    public Text coins;
}
