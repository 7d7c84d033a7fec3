/*
 * Exposes a combo text and an image array for scene wiring.
 */
using UnityEngine;
using UnityEngine.UI;
public class BonusComboNotification : MonoBehaviour {
	public Text textCombo;
	public Image[] objectWithColor;
}
