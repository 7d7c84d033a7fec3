/*
 * Shows a car's bought upgrades by reading its saved weapon, zombie kit, wheel and boost levels,
 * then switching each matching descendant part on or off by the digit that ends its name. Parts
 * change only once RefreshUpgrades is called with a car index.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class UpgradeCar : MonoBehaviour {
    private int weapon;
    private int zombieKit;
    private int wheel;
    private int boost;
    GameStatus gameStatus;

    // Use this for initialization
    void Start() {
        StartCoroutine(Initialize());
    }

    IEnumerator Initialize() {
        yield return new WaitForEndOfFrame();
    }

    /// <summary>
    /// The car index must be in range for all four saved arrays.
    /// </summary>
    public void RefreshUpgrades(int car) {
        gameStatus = GameManager.Instance.GetGameStatus();
        weapon = gameStatus.savedProperties.currentWeapon[car];
        zombieKit = gameStatus.savedProperties.currentZombieKit[car];
        wheel = gameStatus.savedProperties.currentWheel[car];
        boost = gameStatus.savedProperties.currentBoost[car];
        ActivateCurrentUpgrades(transform);
    }

    void ActivateCurrentUpgrades(Transform currentParent) {
        foreach (Transform child in currentParent) {
            if (child.name.Contains("Weapon")) {
                // Only the last character is parsed, so names must end in a digit; with weapon 2,
                // Weapon1 and Weapon2 show and Weapon3 hides.
                int lastInt = int.Parse(child.name.Substring(child.name.Length - 1));
                child.gameObject.SetActive(lastInt <= weapon);
            }
            if (child.name.Contains("Zombie")) {
                int lastInt = int.Parse(child.name.Substring(child.name.Length - 1));
                child.gameObject.SetActive(lastInt <= zombieKit);
            }
            if (child.name.Contains("Wheel_")) {
                int lastInt = int.Parse(child.name.Substring(child.name.Length - 1));
                // Only the wheel whose digit equals the level stays active.
                child.gameObject.SetActive(lastInt == wheel);
            }
            if (child.name.Contains("Boost")) {
                int lastInt = int.Parse(child.name.Substring(child.name.Length - 1));
                child.gameObject.SetActive(lastInt <= boost);
            }
            // Recursion reaches nested parts at any depth.
            if (child.childCount > 0)
                ActivateCurrentUpgrades(child);
        }
    }
}
