// Stand-in for UnityEngine.EventSystems (Unity is not available here): the pointer handler interfaces,
// PointerEventData, UIBehaviour and EventSystem. EventSystem hit-tests the UI under Input.mousePosition
// (Graphics under an enabled Canvas, topmost first) and, as Unity's input module does each frame, sends
// enter / exit, down / up / click and drag to the handlers; the host may also send events directly.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.UI;

namespace UnityEngine.EventSystems
{
    /// <summary>
    /// Imitates Unity's UI events: each frame the first enabled EventSystem finds the topmost
    /// Graphic under the mouse, cached per frame and position, then sends enter and exit along its
    /// parent chain, down, up and click to the nearest handler up the hierarchy, and drag while a
    /// button is held; hosts may call Click and Send directly.
    /// </summary>
    public interface IEventSystemHandler { }
    public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter(PointerEventData eventData); }
    public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData eventData); }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
    public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }

    public class PointerEventData
    {
        public enum InputButton { Left = 0, Right = 1, Middle = 2 }

        public Vector2 position;
        public InputButton button;

        /// <summary>
        /// The eventSystem argument is ignored in this stub, unlike Unity, which stores it in the
        /// event data.
        /// </summary>
        public PointerEventData(EventSystem eventSystem) { }
    }

    public abstract class UIBehaviour : MonoBehaviour
    {
        public virtual bool IsActive() => isActiveAndEnabled;
    }

    public class EventSystem : UIBehaviour
    {
        static readonly List<EventSystem> systems = new List<EventSystem>();
        public static EventSystem current => systems.Count > 0 ? systems[0] : null;

        List<GameObject> hovered = new List<GameObject>();
        readonly GameObject[] pressed = new GameObject[3];
        readonly GameObject[] dragging = new GameObject[3];
        Vector2 lastPosition;
        int cachedFrame = -1;
        Vector2 cachedPosition;
        GameObject cachedHit;

        protected virtual void OnEnable() { if (!systems.Contains(this)) systems.Add(this); }
        protected virtual void OnDisable() => systems.Remove(this);

        /// <summary>True when the mouse is over a UI element that takes raycasts.</summary>
        public bool IsPointerOverGameObject() => PointerTarget() != null;

        GameObject PointerTarget()
        {
            Vector2 pos = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
            if (cachedFrame != Time.frameCount || cachedPosition.x != pos.x || cachedPosition.y != pos.y)
            {
                cachedHit = Raycast(pos);
                cachedFrame = Time.frameCount;
                cachedPosition = pos;
            }
            return cachedHit;
        }

        protected virtual void Update()
        {
            if (current != this) return;
            Vector2 pos = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
            GameObject hit = PointerTarget();

            var chain = new List<GameObject>();
            for (Transform t = hit != null ? hit.transform : null; t != null; t = t.parent) chain.Add(t.gameObject);
            foreach (GameObject old in hovered)
                if (old != null && !chain.Contains(old)) Send<IPointerExitHandler>(old, h => h.OnPointerExit(Data(pos, 0)));
            foreach (GameObject now in chain)
                if (!hovered.Contains(now)) Send<IPointerEnterHandler>(now, h => h.OnPointerEnter(Data(pos, 0)));
            hovered = chain;

            bool moved = pos.x != lastPosition.x || pos.y != lastPosition.y;
            for (int b = 0; b < 3; b++)
            {
                // Drag is sent on any mouse movement while the button is held, with no threshold
                // and no begin-drag step, unlike Unity's input module, which waits until the
                // pointer passes the pixel drag threshold.
                if (Input.GetMouseButtonDown(b) && hit != null)
                {
                    pressed[b] = Press(hit, Data(pos, b));
                    dragging[b] = HandlerOf<IDragHandler>(hit);
                }
                else if (Input.GetMouseButton(b) && moved && dragging[b] != null)
                    Send<IDragHandler>(dragging[b], h => h.OnDrag(Data(pos, b)));
                if (Input.GetMouseButtonUp(b))
                {
                    if (pressed[b] != null) Release(pressed[b], hit, Data(pos, b));
                    pressed[b] = dragging[b] = null;
                }
            }
            lastPosition = pos;
        }

        static PointerEventData Data(Vector2 pos, int button)
            => new PointerEventData(current) { position = pos, button = (PointerEventData.InputButton)button };

        // Down goes to the first object up the hierarchy that handles it (else the click handler); returns it.
        static GameObject Press(GameObject hit, PointerEventData data)
        {
            GameObject down = HandlerOf<IPointerDownHandler>(hit);
            if (down != null) Send<IPointerDownHandler>(down, h => h.OnPointerDown(data));
            return down ?? HandlerOf<IPointerClickHandler>(hit);
        }

        // Up goes to the pressed object; a click follows when the release is over that same click handler.
        static void Release(GameObject pressedObject, GameObject hit, PointerEventData data)
        {
            Send<IPointerUpHandler>(pressedObject, h => h.OnPointerUp(data));
            if (hit != null && HandlerOf<IPointerClickHandler>(hit) == pressedObject)
                Send<IPointerClickHandler>(pressedObject, h => h.OnPointerClick(data));
        }

        /// <summary>Host: a left click on target (down, up, click, bubbling up the hierarchy) at the mouse position.</summary>
        public static void Click(GameObject target)
        {
            var data = new PointerEventData(current) { position = new Vector2(Input.mousePosition.x, Input.mousePosition.y) };
            GameObject p = Press(target, data);
            if (p != null) Release(p, target, data);
        }

        /// <summary>Host: sends an event to every enabled handler of type T on target (as Unity's ExecuteEvents). True if any got it.</summary>
        public static bool Send<T>(GameObject target, Action<T> call) where T : IEventSystemHandler
        {
            if (target == null) return false;
            bool any = false;
            foreach (Component c in target.GetComponents<Component>())
            {
                if (!(c is T handler) || (c is Behaviour b && !b.isActiveAndEnabled)) continue;
                // A handler that throws stops the remaining handlers and reaches the caller here,
                // unlike Unity's ExecuteEvents, which catches and logs the exception.
                call(handler);
                any = true;
            }
            return any;
        }

        static GameObject HandlerOf<T>(GameObject go) where T : IEventSystemHandler
        {
            for (Transform t = go.transform; t != null; t = t.parent)
                if (t.gameObject.GetComponents<Component>().Any(c => c is T && !(c is Behaviour b && !b.isActiveAndEnabled)))
                    return t.gameObject;
            return null;
        }

        // The topmost Graphic under the screen point: overlay canvases above camera ones,
        // then the higher sortingOrder, then the later object in the hierarchy.
        internal static GameObject Raycast(Vector2 screen)
        {
            Graphic best = null;
            (int, int) bestKey = default;
            List<int> bestPath = null;
            foreach (Graphic g in Object.FindObjectsOfType<Graphic>())
            {
                if (g.rectTransform == null) continue;
                Canvas nearest = null, root = null;
                bool blocked = false;
                for (Transform t = g.transform; t != null && !blocked; t = t.parent)
                {
                    Canvas c = t.GetComponent<Canvas>();
                    if (c != null) { if (!c.enabled) blocked = true; nearest ??= c; root = c; }
                }
                if (blocked || root == null) continue;
                bool overlay = root.renderMode == RenderMode.ScreenSpaceOverlay;
                Camera cam = overlay ? null : Camera.main;
                if (!overlay && cam == null) continue;
                // Neither raycastTarget nor a GraphicRaycaster on the canvas is checked here,
                // unlike Unity, where only raycast targets under a GraphicRaycaster are hit.
                if (!RectTransformUtility.RectangleContainsScreenPoint(g.rectTransform, screen, cam)) continue;
                var key = (overlay ? 1 : 0, nearest.sortingOrder);
                List<int> path = HierarchyPath(g.transform);
                if (best == null || key.CompareTo(bestKey) > 0 || (key.CompareTo(bestKey) == 0 && Compare(path, bestPath) > 0))
                {
                    best = g; bestKey = key; bestPath = path;
                }
            }
            return best != null ? best.gameObject : null;
        }

        static List<int> HierarchyPath(Transform t)
        {
            var path = new List<int>();
            for (; t.parent != null; t = t.parent) path.Insert(0, t.GetSiblingIndex());
            path.Insert(0, EngineHost.RootObjects().ToList().IndexOf(t.gameObject));
            return path;
        }

        static int Compare(List<int> a, List<int> b)
        {
            for (int i = 0; i < Math.Min(a.Count, b.Count); i++)
                if (a[i] != b[i]) return a[i].CompareTo(b[i]);
            return a.Count.CompareTo(b.Count);
        }
    }
}
