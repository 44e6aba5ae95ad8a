// Stand-in for Unity's UI (Unity is not available here): Canvas, CanvasGroup, RectOffset and
// RectTransformUtility in UnityEngine, and UnityEngine.UI's graphics (Image), selectables (Button, Toggle
// with ToggleGroup, Slider), ScrollRect, CanvasScaler and the layout components, which keep their values.
// The host acts as a user through Button.Press, Toggle.Click, Slider.Drag (and EventSystem.Click).
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public enum RenderMode { ScreenSpaceOverlay, WorldSpace = 2 }

    [RequireComponent(typeof(RectTransform))]
    public class Canvas : Behaviour
    {
        public int sortingOrder;
        public RenderMode renderMode;
    }

    public class CanvasGroup : Behaviour
    {
        public bool interactable = true;
    }

    [Serializable]
    public class RectOffset
    {
        public int left, right, top, bottom;
    }

    public static class RectTransformUtility
    {
        /// <summary>The screen point in rect's local space (rect's plane seen through cam; null cam: an overlay canvas).</summary>
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            float z = rect.position.z;
            Vector3 world = cam == null
                ? new Vector3(screenPoint.x, screenPoint.y, z)
                : cam.ScreenToWorldPoint(new Vector3(screenPoint.x, screenPoint.y, z - cam.transform.position.z));
            Vector3 local = rect.InverseTransformPoint(world);
            localPoint = new Vector2(local.x, local.y);
            return true;
        }

        public static bool RectangleContainsScreenPoint(RectTransform rect, Vector2 screenPoint, Camera cam)
        {
            if (!ScreenPointToLocalPointInRectangle(rect, screenPoint, cam, out Vector2 p)) return false;
            Rect r = rect.rect;
            return p.x >= r.xMin && p.x < r.xMax && p.y >= r.yMin && p.y < r.yMax;
        }
    }
}

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public abstract class Graphic : UIBehaviour
    {
        [SerializeField] Color m_Color = Color.white;
        public virtual Color color { get => m_Color; set => m_Color = value; }
        public RectTransform rectTransform => transform as RectTransform;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
    }

    [RequireComponent(typeof(RectTransform))]
    public class Selectable : UIBehaviour
    {
        [SerializeField] bool m_Interactable = true;
        public bool interactable { get => m_Interactable; set => m_Interactable = value; }

        /// <summary>interactable, and no enabled CanvasGroup above (or on) it forbids interaction.</summary>
        public virtual bool IsInteractable()
        {
            if (!m_Interactable) return false;
            for (Transform t = transform; t != null; t = t.parent)
            {
                CanvasGroup g = t.GetComponent<CanvasGroup>();
                if (g != null && g.enabled && !g.interactable) return false;
            }
            return true;
        }

        /// <summary>What a user can use: active, enabled and interactable.</summary>
        protected bool Usable => IsActive() && IsInteractable();
    }

    public class Button : Selectable, IPointerClickHandler
    {
        [Serializable] public class ButtonClickedEvent : UnityEvent { }

        public ButtonClickedEvent onClick = new ButtonClickedEvent();

        /// <summary>Host: a user's click; onClick runs only on an active, enabled, interactable button.</summary>
        public void Press()
        {
            if (Usable) onClick.Invoke();
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            if (eventData.button == PointerEventData.InputButton.Left) Press();
        }
    }

    public class Toggle : Selectable, IPointerClickHandler
    {
        [Serializable] public class ToggleEvent : UnityEvent<bool> { }

        public ToggleEvent onValueChanged = new ToggleEvent();
        [SerializeField] bool m_IsOn;
        [SerializeField] ToggleGroup m_Group;

        /// <summary>Setting fires onValueChanged on a change; turning on turns the group's others off. Turning off the
        /// last 'on' toggle of a group without switch-off keeps it on and fires onValueChanged(true) again, as Unity does.</summary>
        public bool isOn { get => m_IsOn; set => Set(value); }

        public ToggleGroup group
        {
            get => m_Group;
            set
            {
                m_Group = value;
                if (value != null && m_IsOn && IsActive()) value.TurnOthersOff(this);
            }
        }

        void Set(bool value)
        {
            if (m_IsOn == value) return;
            bool grouped = m_Group != null && m_Group.isActiveAndEnabled && IsActive();
            // A group without switch-off keeps its last toggle on (and says so again).
            if (!value && grouped && !m_Group.allowSwitchOff && !m_Group.AnyOtherOn(this)) value = true;
            m_IsOn = value;
            if (value && grouped) m_Group.TurnOthersOff(this);
            onValueChanged.Invoke(m_IsOn);
        }

        /// <summary>Host: a user's click flips isOn (an 'on' toggle in a group without switch-off stays on, firing again).</summary>
        public void Click()
        {
            if (Usable) isOn = !isOn;
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            if (eventData.button == PointerEventData.InputButton.Left) Click();
        }
    }

    public class ToggleGroup : UIBehaviour
    {
        [SerializeField] bool m_AllowSwitchOff;
        public bool allowSwitchOff { get => m_AllowSwitchOff; set => m_AllowSwitchOff = value; }

        // The members are the active toggles that name this group.
        List<Toggle> Members() => FindObjectsOfType<Toggle>().Where(t => t.group == this && t.IsActive()).ToList();

        internal bool AnyOtherOn(Toggle toggle) => Members().Any(t => t != toggle && t.isOn);

        internal void TurnOthersOff(Toggle toggle)
        {
            foreach (Toggle t in Members())
                if (t != toggle && t.isOn) t.isOn = false;
        }

        protected virtual void OnEnable() => EnsureValidState();
        protected virtual void Start() => EnsureValidState();

        // Without switch-off one toggle must be on; at most one is on.
        void EnsureValidState()
        {
            List<Toggle> members = Members();
            if (!allowSwitchOff && members.Count > 0 && !members.Any(t => t.isOn)) members[0].isOn = true;
            foreach (Toggle t in members.Where(t => t.isOn).Skip(1).ToList()) t.isOn = false;
        }
    }

    public class Slider : Selectable
    {
        [Serializable] public class SliderEvent : UnityEvent<float> { }

        public SliderEvent onValueChanged = new SliderEvent();
        [SerializeField] float m_MinValue;
        [SerializeField] float m_MaxValue = 1f;
        [SerializeField] bool m_WholeNumbers;
        [SerializeField] float m_Value;

        public float minValue { get => m_MinValue; set { if (m_MinValue == value) return; m_MinValue = value; Set(m_Value); } }
        public float maxValue { get => m_MaxValue; set { if (m_MaxValue == value) return; m_MaxValue = value; Set(m_Value); } }
        public bool wholeNumbers { get => m_WholeNumbers; set { if (m_WholeNumbers == value) return; m_WholeNumbers = value; Set(m_Value); } }

        /// <summary>Clamped to min..max (rounded with wholeNumbers); onValueChanged fires only on a change.</summary>
        public float value { get => m_Value; set => Set(value); }

        void Set(float input)
        {
            float v = Mathf.Clamp(input, m_MinValue, m_MaxValue);
            if (m_WholeNumbers) v = (float)Math.Round(v);
            if (v == m_Value) return;
            m_Value = v;
            onValueChanged.Invoke(v);
        }

        /// <summary>Host: a user's drag to v: pointer down on the slider, the value, pointer up (release).</summary>
        public void Drag(float v)
        {
            if (!Usable) return;
            var data = new PointerEventData(EventSystem.current) { position = new Vector2(Input.mousePosition.x, Input.mousePosition.y) };
            EventSystem.Send<IPointerDownHandler>(gameObject, h => h.OnPointerDown(data));
            value = v;
            EventSystem.Send<IPointerUpHandler>(gameObject, h => h.OnPointerUp(data));
        }
    }

    public class ScrollRect : UIBehaviour
    {
        public RectTransform content;
    }

    public class CanvasScaler : UIBehaviour
    {
        public float matchWidthOrHeight;
    }

    public abstract class LayoutGroup : UIBehaviour
    {
        public RectOffset padding = new RectOffset();
    }

    public abstract class HorizontalOrVerticalLayoutGroup : LayoutGroup
    {
        public float spacing;
    }

    public class HorizontalLayoutGroup : HorizontalOrVerticalLayoutGroup { }
    public class VerticalLayoutGroup : HorizontalOrVerticalLayoutGroup { }

    public class LayoutElement : UIBehaviour
    {
        public float minHeight = -1f;
    }
}
