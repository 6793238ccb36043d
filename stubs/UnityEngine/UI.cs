// Stand-in for Unity's UI (UnityEngine.UI), events (UnityEngine.Events) and event system
// (UnityEngine.EventSystems): the members the scripts call, and the pointer events the player's
// tap and drag commands deliver as a touch screen would.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.UI;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public class UnityEvent
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();
        public void AddListener(UnityAction call) { listeners.Add(call); }
        public void RemoveListener(UnityAction call) { listeners.Remove(call); }
        public void RemoveAllListeners() { listeners.Clear(); }
        public void Invoke() { foreach (UnityAction call in listeners.ToList()) call(); }
    }

    public class UnityEvent<T0>
    {
        readonly List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();
        public void AddListener(UnityAction<T0> call) { listeners.Add(call); }
        public void RemoveListener(UnityAction<T0> call) { listeners.Remove(call); }
        public void Invoke(T0 arg) { foreach (UnityAction<T0> call in listeners.ToList()) call(arg); }
    }
}

namespace UnityEngine
{
    public class CanvasGroup : Behaviour
    {
        public float alpha = 1f;
        public bool interactable = true, blocksRaycasts = true;
    }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
        public bool raycastTarget = true;
        /// <summary>Width and height of the graphic's rect around its position (a RectTransform's size in Unity).</summary>
        public Vector2 rectSize;
        /// <summary>
        /// The rect is centred on the transform's position and ignores pivot, rotation and scale,
        /// which Unity's RectTransform hit test takes into account.
        /// </summary>
        internal bool Holds(Vector2 point)
        {
            Vector3 center = transform.position;
            return Math.Abs(point.x - center.x) <= rectSize.x / 2 && Math.Abs(point.y - center.y) <= rectSize.y / 2;
        }
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        public float fillAmount = 1f;
    }

    public class Text : Graphic { public string text = ""; }

    public class Button : Behaviour
    {
        public class ButtonClickedEvent : Events.UnityEvent { }
        public bool interactable = true;
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }

    public class Slider : Behaviour
    {
        public float minValue, maxValue = 1f;
        float current;
        /// <summary>
        /// Setting value only clamps it. Unity's Slider also fires onValueChanged when the value
        /// changes, and this stub has no such event.
        /// </summary>
        public float value { get { return current; } set { current = Mathf.Clamp(value, minValue, maxValue); } }
    }

    public class Dropdown : Behaviour
    {
        public class OptionData { public string text; public OptionData(string text) { this.text = text; } }
        public class DropdownEvent : Events.UnityEvent<int> { }
        public List<OptionData> options = new List<OptionData>();
        public DropdownEvent onValueChanged = new DropdownEvent();
        int selected;
        public int value
        {
            get { return selected; }
            set { if (selected == value) return; selected = value; onValueChanged.Invoke(value); }
        }
        public void ClearOptions() { options.Clear(); }
        public void AddOptions(List<string> texts) { options.AddRange(texts.Select(t => new OptionData(t))); }
    }

}

namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler { }
    public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData eventData); }
    public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
    public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData eventData); }
    public interface IDropHandler : IEventSystemHandler { void OnDrop(PointerEventData eventData); }
    public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter(PointerEventData eventData); }
    public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData eventData); }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }

    public class BaseEventData { public BaseEventData(EventSystem eventSystem) { } }
    public class PointerEventData : BaseEventData
    {
        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
        public Vector2 position;
        public GameObject pointerDrag;
        public bool dragging;
    }

    public struct RaycastResult { public GameObject gameObject; }

    public class EventSystem : MonoBehaviour
    {
        static EventSystem system;
        /// <summary>
        /// Creates a lasting EventSystem on first use, whereas in Unity current is null until an
        /// EventSystem exists in a scene.
        /// </summary>
        public static EventSystem current
        {
            get
            {
                if (system == null)
                {
                    var holder = new GameObject("EventSystem");
                    DontDestroyOnLoad(holder);
                    system = holder.AddComponent<EventSystem>();
                }
                return system;
            }
        }

        /// <summary>UI graphics with raycastTarget whose rect holds the point, unless a CanvasGroup above lets raycasts through; the latest made first.</summary>
        public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults)
        {
            // Hits are ordered by creation, newest first, not by Unity's canvas sorting and draw
            // depth.
            foreach (Graphic g in Engine.AllComponents().OfType<Graphic>().Reverse())
                if (g.enabled && g.raycastTarget && g.gameObject.activeInHierarchy && g.Holds(eventData.position) && Blocks(g.transform))
                    raycastResults.Add(new RaycastResult { gameObject = g.gameObject });
        }
        static bool Blocks(Transform t)
        {
            for (; t != null; t = t.parent)
            {
                CanvasGroup group = t.GetComponent<CanvasGroup>();
                if (group != null && group.enabled && !group.blocksRaycasts) return false;
            }
            return true;
        }

        /// <summary>Sends a pointer event to the first object up from target that handles it, as Unity's ExecuteEvents does.</summary>
        public static bool Execute<T>(GameObject target, Action<T> send) where T : IEventSystemHandler
        {
            for (Transform t = target == null ? null : target.transform; t != null; t = t.parent)
            {
                T[] handlers = t.gameObject.GetComponents<T>().Where(h => !(h is Behaviour b) || b.enabled).ToArray();
                if (handlers.Length == 0) continue;
                foreach (T h in handlers) send(h);
                return true;
            }
            return false;
        }
    }
}
