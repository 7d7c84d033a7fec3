/*
 * Declares BulletChanged, a handler signature passing one float named currentLife.
 */
using UnityEngine;

public delegate void BulletChanged(float currentLife);
