/*
 * Names loading graphics; LoadingPrefab matches ILoader.LoadNewScene's default graphic string.
 */
using UnityEngine;

public enum LoadingGraphics
{
	LoadingPrefab,
	LoadingPrefabTest
}
