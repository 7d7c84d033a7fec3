/*
 * Contract for switching interfaces, scenes and popups with transitions; subscribers learn of the
 * transition midpoint, a finished interface load and a closed popup through three events, each
 * with a matching Trigger method.
 */
using UnityEngine;

public delegate void InterfaceWasLoaded (ScreenNames screen);
public delegate void PopupWasClosed (GameObject parent);

public interface ILoader
{
	event MiddleTransitionReached onMiddleTransitionReached;
	event InterfaceWasLoaded onInterfaceWasLoaded;
    event PopupWasClosed onPopupWasClosed;

    void TriggerMiddleTransitionReachedEvent();
    void TriggerInterfaceWasLoadedEvent(ScreenNames screen);
    void TriggerPopupWasClosedEvent(GameObject parent);

    void LoadNewInterface (ScreenNames screen, GameObject _interfaceToDestroy, bool autotransition, LoadingDirection direction, string graphicForLoad);
    /// <summary>
    /// Defaults to an automatic transition, the Default direction and the graphic named
    /// LoadingPrefab, a name that matches a LoadingGraphics member.
    /// </summary>
    void LoadNewScene(SceneNames scene, bool autoTransition = true, LoadingDirection direction = LoadingDirection.Default, string graphicForLoad = "LoadingPrefab");
    void LoadInterfaceInNewScene (SceneNames scene, ScreenNames screen, bool autotransition, LoadingDirection direction, string graphicForLoad);
    void LoadPopup(PopupNames popUp, GameObject lastInterface = null);
    void LoadPopupWithoutCanvas(PopupNames popUp, GameObject lastInterface, bool load);
}
