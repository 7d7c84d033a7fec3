/*
 * Spins the object around its own up axis by a random 0.1 to 0.4 degrees every frame.
 */
using System;
using UnityEngine;

public class BoxRotationIdle : MonoBehaviour
{
    private float speedRotation;


    private void Start()
    {
        speedRotation = UnityEngine.Random.Range(0.1f, 0.4f);
    }

    private void Update()
    {
        transform.Rotate(Vector3.up, speedRotation);
    }
}
