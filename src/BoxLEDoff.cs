/*
 * Handler signature passing one GameObject, parameter named obiect, to subscribers.
 */
using UnityEngine;

public delegate void BoxLEDOff(GameObject obiect);
