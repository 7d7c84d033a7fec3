/*
 * Handler signature passing a PopupNames value to each subscriber.
 */
using UnityEngine;

public delegate void NextTutorial(PopupNames popup);
