/*
 * Handler signature that passes one float, named currentTime, to subscribers.
 */
using UnityEngine;

public delegate void BonusDoubleCoinChanged(float currentTime);
