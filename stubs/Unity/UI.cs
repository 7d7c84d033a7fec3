// Stand-in for Unity's UI widgets (UnityEngine.UI) and its event system (UnityEngine.EventSystems):
// widgets are plain data holders; a host or a test presses an object through EventSystem.
using System.Collections.Generic;
using System.Linq;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color { get; set; } = Color.white;
        public CanvasRenderer canvasRenderer { get { return GetComponent<CanvasRenderer>() ?? gameObject.AddComponent<CanvasRenderer>(); } }
        /// <summary>Fades the renderer's alpha; with no renderer the end value is set at once.</summary>
        public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale) { canvasRenderer.SetAlpha(alpha); }
    }
    public class MaskableGraphic : Graphic { }

    public class Text : MaskableGraphic
    {
        public string text { get; set; } = "";
    }

    public class Image : MaskableGraphic
    {
        public Sprite sprite { get; set; }
        float fill = 1f;
        public float fillAmount { get { return fill; } set { fill = Mathf.Clamp01(value); } }
    }

    public class Selectable : Behaviour
    {
        public bool interactable { get; set; } = true;
        public Graphic targetGraphic { get; set; }
        public Image image { get { return targetGraphic as Image ?? GetComponent<Image>(); } set { targetGraphic = value; } }
    }

    public class Button : Selectable, IPointerClickHandler
    {
        public class ButtonClickedEvent
        {
            readonly List<System.Action> calls = new List<System.Action>();
            public void AddListener(System.Action call) { calls.Add(call); }
            public void Invoke() { foreach (System.Action c in calls.ToList()) c(); }
        }
        public ButtonClickedEvent onClick { get; } = new ButtonClickedEvent();
        public void OnPointerClick(PointerEventData eventData) { if (interactable) onClick.Invoke(); }
    }
}

namespace UnityEngine.EventSystems
{
    public class BaseEventData { }
    public class PointerEventData : BaseEventData
    {
        public GameObject pointerPress { get; set; }
    }
    public interface IEventSystemHandler { }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }

    /// <summary>Delivers a press on an object to its enabled handlers, as a touch on the screen would.</summary>
    public class EventSystem : Behaviour
    {
        /// <summary>Pointer down, up and click on the object (when it is active).</summary>
        public static void Press(GameObject target)
        {
            PointerDown(target);
            PointerUp(target);
            Send<IPointerClickHandler>(target, h => h.OnPointerClick(Data(target)));
        }
        public static void PointerDown(GameObject target) { Send<IPointerDownHandler>(target, h => h.OnPointerDown(Data(target))); }
        public static void PointerUp(GameObject target) { Send<IPointerUpHandler>(target, h => h.OnPointerUp(Data(target))); }

        static PointerEventData Data(GameObject target) { return new PointerEventData { pointerPress = target }; }

        static void Send<T>(GameObject target, System.Action<T> call) where T : class
        {
            if (target == null || !target.activeInHierarchy) return;
            foreach (T h in target.GetComponents<T>())
                if (!(h is Behaviour b) || b.enabled) call(h);
        }
    }
}
