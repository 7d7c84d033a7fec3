/*
 * Spawns the first car on the title screen, then keeps moving the ground piece the car has left
 * behind to a spot ahead of the other one, so the car drives on without an end.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TitleScreenManager : MonoBehaviour 
{
    public Transform[] Cars;
    Transform Car;

    public Transform movableGround;
    public Transform currentGround;
    Transform Temp;

    GameStatus gameStatus;

    bool canBeMoved;
    bool moveIsAllowed;

    float newDistance;
    bool carReady;

	void Start () 
    {
        carReady = false;
        newDistance = 0;
        moveIsAllowed = true;
        StartCoroutine(InitializeCar());
	}

    IEnumerator InitializeCar()
    {
        gameStatus = GameManager.Instance.GetGameStatus();
        // Retries once per frame until GameManager returns a status; Update does nothing until
        // carReady is set at the end.
        while (gameStatus == null)
        {
            gameStatus = GameManager.Instance.GetGameStatus();
            yield return null;
        }

        GameObject carInstantiate = (GameObject)Instantiate(Cars[0].gameObject);
        carInstantiate.transform.position = new Vector3(0f,0f, 40f);
        carInstantiate.transform.eulerAngles = Vector3.zero;
        carInstantiate.name = "MainCar";
        Car = carInstantiate.transform;
        GenericCar.autoAccelerate = true;
        LevelController.carDead = false;
        carReady = true;
    }

    void Update()
    {
        if (carReady)
        {
            //change movable ground/current ground
            newDistance = currentGround.position.z - Car.position.z;
            // Once the car is more than 10 units past currentGround, the other piece moves 100
            // units ahead of it and the two swap roles. For example, ground at z 0 and the car at
            // z 10.5 gives -10.5, which sends movableGround to z 100.
            if (newDistance < -10)
            {
                canBeMoved = true;
            }

            if (canBeMoved && moveIsAllowed)
            {
                movableGround.transform.position = new Vector3(currentGround.transform.position.x, currentGround.transform.position.y, currentGround.transform.position.z + 100f);
                Temp = currentGround;
                currentGround = movableGround;
                movableGround = Temp;
                canBeMoved = false;
            }
        }

    }
}
