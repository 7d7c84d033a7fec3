using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Sits on an on-screen (UI) button and hands its presses to the input manager with this
/// GameObject, as a touch on a "Buttons" collider would: pointer down raises onButtonDown, which
/// screens and popups act on, and pointer up raises onButtonUp, which ends a held in-game button.
/// The event system skips disabled components, so a disabled trigger passes nothing, and a press
/// on a button made non-interactable is not handed on.
/// </summary>
public class ButtonsEventTriggers : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
	public void OnPointerDown(PointerEventData eventData)
	{
		Selectable selectable = GetComponent<Selectable>();
		if (selectable != null && !selectable.interactable) return;
		GameManager.Instance.GetInputManager().TriggerButtonDownEvent(gameObject);
	}

	public void OnPointerUp(PointerEventData eventData)
	{
		GameManager.Instance.GetInputManager().TriggerButtonUpEvent(gameObject);
	}
}
