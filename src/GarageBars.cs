/*
 * Holds health and shield bar images and saves game status on start.
 */
using UnityEngine;
using UnityEngine.UI;

public class GarageBars : MonoBehaviour {

	public Image healthBar,shieldBar;
	public virtual void Start () {
		GameManager.Instance.GetGameStatus().SaveGameStatus();
	}
}
