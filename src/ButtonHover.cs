/*
 * Handler signature receiving the button's GameObject; IInput raises it through onButtonHover.
 */
using UnityEngine;

public delegate void ButtonHover(GameObject button);
