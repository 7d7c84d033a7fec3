/*
 * Keeps pools of reusable blood, money, bullet, shell and sparkle objects so gameplay can reuse
 * inactive instances instead of instantiating each time. Awake publishes the instance through the
 * static current field. Start fills each pool with deactivated copies parented under its holder.
 * Each Get method hands back the first inactive object, or, when willGrow is set, a new one
 * appended to its list. Get calls work only after Start has run, because the lists are created
 * there. Until something activates a returned object, the next Get call hands back the same one.
 */
using UnityEngine;
using System.Collections.Generic;

public class PoolingScript : MonoBehaviour {

	/// <summary>
	/// Set in Awake so other scripts reach the pool without a reference; a second instance in the
	/// scene would overwrite it.
	/// </summary>
	public static PoolingScript current;

	public GameObject[] bloodPrefab;
	public GameObject[] moneyPrefab;
	public GameObject[] bloodRhinoBossPrefab;
	public GameObject bulletPrefab;
	public GameObject shellPrefab;
	public GameObject sparkleHitObstaclePrefab;
	public GameObject sparkleShootSpecialZombiePrefab;

	public Transform moneyHolder,bloodHolder,bulletHolder,shellHolder,sparkleHitObstacleHolder,sparkleShootSpecialZombieHolder;
	private List<GameObject> bloodObjects;
	private List<GameObject> moneyObjects;
	private List<GameObject> bulletObjects;
	private List<GameObject> shellObjects;
	private List<GameObject> sparkleHitObstacleObjects;
	private List<GameObject> sparkleShootSpecialZombieObjects;
	private List<GameObject> bloodRhinoBossObjects;
	/// <summary>
	/// Starting pool sizes: objectAmount for blood and for money, bulletsAndShellAmount for bullets
	/// and for shells.
	/// </summary>
	public int objectAmount = 20,bulletsAndShellAmount = 80;
	/// <summary>
	/// When false, a Get call with every pooled object active returns null, so callers must handle
	/// null.
	/// </summary>
	public bool willGrow = true;
	// Use this for initialization
	void Awake(){
		current = this;
	}
	void Start () {
		bloodObjects = new List<GameObject> ();
		moneyObjects = new List<GameObject> ();
		bulletObjects = new List<GameObject> ();
		shellObjects = new List<GameObject> ();
		bloodRhinoBossObjects = new List<GameObject> ();
		sparkleHitObstacleObjects = new List<GameObject> ();
		sparkleShootSpecialZombieObjects = new List<GameObject> ();
		// The rhino boss blood pool starts at a fixed three objects and shares bloodHolder with
		// regular blood.
		for (int i = 0; i < 3; i++) {
			// Random.Range with int bounds excludes the upper bound, so the index stays inside the
			// array; an empty prefab array makes the lookup throw.
			GameObject bloodRhinoBoss = (GameObject)Instantiate (bloodRhinoBossPrefab [Random.Range(0,bloodRhinoBossPrefab.Length)]);
			bloodRhinoBoss.transform.SetParent (bloodHolder);
			// Deactivating makes the object count as free for the Get scans.
			bloodRhinoBoss.SetActive (false);
			bloodRhinoBossObjects.Add (bloodRhinoBoss);
		}
		// With the defaults this makes 20 blood and 20 money objects, each from a randomly chosen
		// prefab.
		for (int i = 0; i < objectAmount; i++) {
			GameObject blood = (GameObject)Instantiate (bloodPrefab [Random.Range(0,bloodPrefab.Length)]);
			blood.transform.SetParent (bloodHolder);
			blood.SetActive (false);
			bloodObjects.Add (blood);

			GameObject money = (GameObject)Instantiate(moneyPrefab[Random.Range(0,moneyPrefab.Length)]);
			money.transform.SetParent (moneyHolder);
			money.SetActive (false);
			moneyObjects.Add (money);
		}
		// With the defaults this makes 80 bullets and 80 shells from one prefab each.
		for (int i = 0; i < bulletsAndShellAmount; i++) {
			GameObject bullet = (GameObject)Instantiate (bulletPrefab);
			bullet.transform.SetParent (bulletHolder);
			bullet.SetActive (false);
			bulletObjects.Add (bullet);

			GameObject shell = (GameObject)Instantiate (shellPrefab);
			shell.transform.SetParent (shellHolder);
			shell.SetActive (false);
			shellObjects.Add (shell);
		}
		// Both sparkle pools use a fixed count of 20, independent of objectAmount.
		for (int i = 0; i < 20; i++) {
			GameObject sparkleHitObstacle = (GameObject)Instantiate (sparkleHitObstaclePrefab);
			sparkleHitObstacle.transform.SetParent (sparkleHitObstacleHolder);
			sparkleHitObstacle.SetActive (false);
			sparkleHitObstacleObjects.Add (sparkleHitObstacle);

			GameObject sparkleShootSpecialZombie = (GameObject)Instantiate (sparkleShootSpecialZombiePrefab);
			sparkleShootSpecialZombie.transform.SetParent (sparkleShootSpecialZombieHolder);
			sparkleShootSpecialZombie.SetActive (false);
			sparkleShootSpecialZombieObjects.Add (sparkleShootSpecialZombie);
		}
	}

	/// <summary>
	/// Linear scan that returns the first object not active in the hierarchy, so an object under an
	/// inactive parent also counts as free.
	/// </summary>
	public GameObject GetBloodObject(){
		for (int i = 0; i < bloodObjects.Count; i++) {
			if (!bloodObjects[i].activeInHierarchy) {
				return bloodObjects[i];
			}
		}
		// Example: with 20 blood objects all active, the 21st call instantiates one, the list
		// grows to 21, and later scans include it. The grown object is not deactivated, so it
		// keeps the prefab's active state.
		if (willGrow) {
			GameObject blood = (GameObject)Instantiate(bloodPrefab[Random.Range(0,bloodPrefab.Length)]);
			blood.transform.SetParent(bloodHolder);
			bloodObjects.Add(blood);	
			return blood;
		}
		return null;
	}

	/// <summary>
	/// Same scan-then-grow pattern over the rhino boss list; grown objects also go under
	/// bloodHolder.
	/// </summary>
	public GameObject GetBloodRhinoBossObject(){
		for (int i = 0; i < bloodRhinoBossObjects.Count; i++) {
			if (!bloodRhinoBossObjects[i].activeInHierarchy) {
				return bloodRhinoBossObjects[i];
			}
		}
		if (willGrow) {
			GameObject bloodRhinoBoss = (GameObject)Instantiate (bloodRhinoBossPrefab [Random.Range(0,bloodRhinoBossPrefab.Length)]);
			bloodRhinoBoss.transform.SetParent(bloodHolder);
			bloodRhinoBossObjects.Add(bloodRhinoBoss);	
			return bloodRhinoBoss;
		}
		return null;
	}
	
	/// <summary>
	/// Draws from the money pool built in Start and grows with a random money prefab.
	/// </summary>
	public GameObject GetTextMoneyObject(){
		for (int i = 0; i < moneyObjects.Count; i++) {
			if (!moneyObjects[i].activeInHierarchy) {
				return moneyObjects[i];
			}
		}
		if (willGrow) {
			GameObject money = (GameObject)Instantiate(moneyPrefab[Random.Range(0,moneyPrefab.Length)]);
			money.transform.SetParent(moneyHolder);
			moneyObjects.Add(money);
			return money;
		}
		return null;
	}

	/// <summary>
	/// Bullets, shells and sparkles each come from a single prefab, so growing needs no random
	/// pick.
	/// </summary>
	public GameObject GetBulletObject(){
		for (int i = 0; i < bulletObjects.Count; i++) {
			if (!bulletObjects[i].activeInHierarchy) {
				return bulletObjects[i];
			}
		}
		if (willGrow) {
			GameObject bullet = (GameObject)Instantiate(bulletPrefab);
			bullet.transform.SetParent(bulletHolder);
			bulletObjects.Add(bullet);
			return bullet;
		}
		return null;
	}

	public GameObject GetShellObject(){
		for (int i = 0; i < shellObjects.Count; i++) {
			if (!shellObjects[i].activeInHierarchy) {
				return shellObjects[i];
			}
		}
		if (willGrow) {
			GameObject shell = (GameObject)Instantiate(shellPrefab);
			shell.transform.SetParent(shellHolder);
			shellObjects.Add(shell);
			return shell;
		}
		return null;
	}

	public GameObject GetSparkleHitObstacleObject(){
		for (int i = 0; i < sparkleHitObstacleObjects.Count; i++) {
			if (!sparkleHitObstacleObjects[i].activeInHierarchy) {
				return sparkleHitObstacleObjects[i];
			}
		}
		if (willGrow) {
			GameObject sparkleHitObstacle = (GameObject)Instantiate(sparkleHitObstaclePrefab);
			sparkleHitObstacle.transform.SetParent(sparkleHitObstacleHolder);
			sparkleHitObstacleObjects.Add(sparkleHitObstacle);
			return sparkleHitObstacle;
		}
		return null;
	}

	public GameObject GetSparkleShootSpecialZombieObject(){
		for (int i = 0; i < sparkleShootSpecialZombieObjects.Count; i++) {
			if (!sparkleShootSpecialZombieObjects[i].activeInHierarchy) {
				return sparkleShootSpecialZombieObjects[i];
			}
		}
		if (willGrow) {
			GameObject sparkleShootSpecialZombie = (GameObject)Instantiate(sparkleShootSpecialZombiePrefab);
			sparkleShootSpecialZombie.transform.SetParent(sparkleShootSpecialZombieHolder);
			sparkleShootSpecialZombieObjects.Add(sparkleShootSpecialZombie);
			return sparkleShootSpecialZombie;
		}
		return null;
	}
}
