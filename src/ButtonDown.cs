/*
 * Handler signature receiving the button's GameObject; IInput raises it through onButtonDown.
 */
using UnityEngine;

public delegate void ButtonDown(GameObject button);
