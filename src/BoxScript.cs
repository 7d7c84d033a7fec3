/*
 * Breakable box. Its direct children start with their colliders off. ActivatePhysics turns them
 * into loose physics parts and destroys the box destroyTime seconds later. Until then, Update
 * removes an intact box once the player's car has passed it by more than 10 units along z. The car
 * is found by name through a polling coroutine.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BoxScript : MonoBehaviour
{
    private GameObject playerGo;
    private GameStatus gameStatus;
    /// <summary>
    /// Direct children collected in Awake. DeactivatePhysics and ActivatePhysics switch every
    /// entry, so each child needs a Collider, and every child except the one named Trigger also
    /// needs a Rigidbody.
    /// </summary>
    private List<GameObject> objectForWork = new List<GameObject>();
    public float objectLife = 10f;
    public float massOfBox = 10f;
    public float massOfChild = 10f;
    public float destroyTime = 3f;
    /// <summary>
    /// Set by ActivatePhysics. Once it is true, Update no longer removes the box when the car
    /// passes it.
    /// </summary>
    bool boxCrash;

    void Awake()
    {
        boxCrash = false;
        gameObject.GetComponent<Rigidbody>().mass = massOfBox;
        objectForWork = new List<GameObject>();
        GetChildsWithComponent(transform);
        DeactivatePhysics(gameObject);
        gameStatus = GameManager.Instance.GetGameStatus();
        // The inspector values are used before this point only for the box's own mass. Afterwards
        // both are 1, so ActivatePhysics gives each part a mass of 1.
        massOfBox = 1;
        massOfChild = 1;
        StartCoroutine(InitializeBox());
    }

    IEnumerator InitializeBox()
    {
        // Looks up the car instance once per frame until it exists. Update does nothing while
        // playerGo is null.
        playerGo = GameObject.Find("MainCar" + gameStatus.savedProperties.currentCar + "(Clone)");
        while (playerGo == null)
        {
            playerGo = GameObject.Find("MainCar" + gameStatus.savedProperties.currentCar + "(Clone)");
            yield return null;
        }
    }

    public void GetChildsWithComponent(Transform currentParent)
    {
        foreach (Transform child in currentParent)
        {
            objectForWork.Add(child.gameObject);
        }
    }

    public void ActivatePhysics(GameObject container)
    {
        GameManager.Instance.GetSoundManager().AddFxSound(GameManager.mainSoundHolder, "BoxCrack", false);
        foreach (GameObject _obj in objectForWork)
        {
            if (_obj.name != "Trigger")
            {
                _obj.GetComponent<Collider>().enabled = true;
                _obj.GetComponent<Rigidbody>().isKinematic = false;
                _obj.GetComponent<Rigidbody>().mass = massOfChild;
                _obj.layer = LayerMask.NameToLayer("ZombieParts");
                // Parts tagged Kinematic get the collider and the layer but stay kinematic, so
                // they do not fall.
                if (_obj.tag == "Kinematic")
                {
                    _obj.GetComponent<Rigidbody>().isKinematic = true;
                }
                boxCrash = true;
            }
        }
        // RemoveCollider destroys the whole box, parts included, after destroyTime seconds (3 by
        // default).
        Invoke("RemoveCollider", destroyTime);
    }

    private void DeactivatePhysics(GameObject container)
    {
        foreach (GameObject _obj in objectForWork)
        {
            _obj.GetComponent<Collider>().enabled = false;
        }
    }


    private void RemoveCollider()
    {
        DestroyImmediate(gameObject);
    }

    void Update()
    {
        if (playerGo)
        {
            float distanceByZ = transform.position.z - playerGo.transform.position.z;
            // Example: a box at z 5 and a car at z 20 give -15, so the box is removed unless the
            // car is stopped or the box has already crashed.
            if (!LevelController.stopCar && distanceByZ < -10f && !boxCrash)
            {
                DestroyImmediate(gameObject);
            }
        }
    }
}
