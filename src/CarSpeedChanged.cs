/*
 * Handler signature carrying a single float for the car's current speed.
 */
using UnityEngine;

public delegate void CarSpeedChanged(float currentSpeed);
