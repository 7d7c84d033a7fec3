/*
 * Fills a banner's shop, refill and title labels once the game manager is reachable, then keeps
 * the coin label matched to the saved coin count. Setup runs in a coroutine and ends by setting a
 * flag that gates the per-step refresh.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class BannerController : MonoBehaviour
{
	
	public GameObject shopButton;

	public GameObject refillButton;

	public Text moneyLabel;

	public Text screenTitle;

	public Text shopLabel;

	public Text refillLabel;

	IMultilanguage textManager;

	SavedProperties savedProperties;

	bool instantiated = false;

	void Start() {
		StartCoroutine(Instantiate());

	}
	
	/// <summary>
	/// The text manager and saved properties are only read after this wait, and FixedUpdate returns
	/// early until instantiated is set, so it never reads savedProperties before it is assigned.
	/// </summary>
	IEnumerator Instantiate() {
		yield return new WaitForEndOfFrame();
		
		textManager = GameManager.Instance.GetTextmanager();
		savedProperties = GameManager.Instance.GetGameStatus().savedProperties;
		
		shopLabel.text = textManager.GetText("shop");
		refillLabel.text = textManager.GetText("refill");
		
		if (Application.loadedLevelName == SceneNames.Shop.ToString())
		{
			shopButton.SetActive(false);
		}
		
		// The title key is the scene name plus "_Scene"; a scene named Garage looks up
		// "Garage_Scene".
		screenTitle.text = textManager.GetText(Application.loadedLevelName + "_Scene");
		
		instantiated = true;
	}

	public void FixedUpdate()
	{
		if(!instantiated) return;

		moneyLabel.text = savedProperties.coins.ToString();

	}
}
