/*
 * Interface screens that ILoader loads and reports back to InterfaceWasLoaded handlers.
 */
using UnityEngine;

public enum ScreenNames
	{
		TitleScreen,
		LevelSelect,
		Banner,
        InGameInterface
	}
