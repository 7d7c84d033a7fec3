/*
 * Parameterless handler signature; unlike BoostChanged, subscribers receive no boost value.
 */
using UnityEngine;

public delegate void BoostChangedReloaded();
