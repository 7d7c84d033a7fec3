/*
 * Handler signature carrying a single float, the current fuel value.
 */
using UnityEngine;

public delegate void BonusFuelChanged(float currentFuel);
