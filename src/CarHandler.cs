/*
 * After waiting until the end of the first frame, it treats each child slot's first child as a
 * car, turns off its animations and physics, hides its rider, and refreshes its upgrades with the
 * slot index.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CarHandler : MonoBehaviour {

	private int carNumber;
	private UpgradeCar upgrades;

	void Start () {
		StartCoroutine (Initialize ());
	}

	private IEnumerator Initialize()
	{
		yield return new WaitForEndOfFrame ();
		InitializeCar ();
	}
		
	private void InitializeCar () {
		for (int i = 0; i < transform.childCount; i++) {
			GameObject CarGO = null;
			// The slot named "platforma" is skipped, but i still counts it, so upgrade indices
			// follow raw child order.
			if (transform.GetChild (i).GetChild (0).gameObject != null && transform.GetChild(i).gameObject.name != "platforma") {
				CarGO = transform.GetChild (i).GetChild (0).gameObject;
			}
			if (CarGO != null) {
				Animation[] anim = CarGO.GetComponentsInChildren<Animation>();
				// Rider hiding and Rigidbody freezing run once per Animation found, and not at all
				// when the car has none.
				foreach ( Animation animation in anim ) {
					animation.enabled = false;
					Transform trans = CarGO.transform.FindChild("rider");
					if (trans != null){
						trans.gameObject.SetActive(false);
					}
					CarGO.transform.GetComponent<Rigidbody>().isKinematic  = true;
					CarGO.transform.GetComponent<Rigidbody>().useGravity = false;
					CarGO.transform.GetComponent<Rigidbody>().detectCollisions = false;
				}
				CarGO.GetComponent<UpgradeCar>().RefreshUpgrades(i);
			}
		}
	}

	/// <summary>
	/// currentCar is a child index of this transform, numbered the same way InitializeCar numbers
	/// slots.
	/// </summary>
	public void ActivateCurrentUpgrades(int currentCar) {
		transform.GetChild (currentCar).GetChild (0).GetComponent<UpgradeCar>().RefreshUpgrades(currentCar);
	}
}
