/*
 * Names four directions plus fire and secondFire inputs, in that order.
 */
using UnityEngine;

public enum Keys {up,down,left,right,fire,secondFire};
