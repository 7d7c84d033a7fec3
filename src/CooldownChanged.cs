/*
 * Declares CooldownChangedReload, a handler signature passing a single float cooldown value.
 */
using UnityEngine;

public delegate void CooldownChangedReload(float cooldown);
