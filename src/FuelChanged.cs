/*
 * Handler signature carrying a single float for the current fuel value.
 */
using UnityEngine;

public delegate void FuelChanged(float currentFuel);
