/*
 * Declares CarProgressChanged, a handler signature passing one float named currentDistance.
 */
using UnityEngine;

public delegate void CarProgressChanged(float currentDistance);
