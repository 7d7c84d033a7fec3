/*
 * Handler signature passing a Vector2 screen position; IInput raises it through onScreenTouch.
 */
using UnityEngine;

public delegate void ScreenTouch(Vector2 position);
