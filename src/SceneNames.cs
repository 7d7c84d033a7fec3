using UnityEngine;

/// <summary>
/// Let me know what is the current scene!
/// </summary>
public enum SceneNames {Preloader, TitleScreen, LevelSelect, Junkyard, Shop, Game, Story, Map};
