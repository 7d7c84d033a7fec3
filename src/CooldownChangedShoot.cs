/*
 * Handler signature carrying a single float for the current shooting cooldown.
 */
using UnityEngine;

public delegate void CooldownChangedShoot(float currentCooldown);
