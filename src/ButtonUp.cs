/*
 * Handler signature receiving the button's GameObject; IInput raises it through onButtonUp.
 */
using UnityEngine;

public delegate void ButtonUp(GameObject button);
