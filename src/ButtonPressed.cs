/*
 * Handler signature receiving the button's GameObject; IInput raises it through onButtonPressed.
 */
using UnityEngine;

public delegate void ButtonPressed(GameObject button);
