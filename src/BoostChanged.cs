/*
 * Handler signature carrying a single float for the current boost value.
 */
using UnityEngine;

public delegate void BoostChanged(float currentBoost);
