/*
 * Holds the label, coin-count and price texts for one purchasable pack.
 */
using UnityEngine;
using UnityEngine.UI;

public class Pack : MonoBehaviour {
    public Text label;
    public Text coins;
    public Text price;
}
