// Stand-in for UnityEngine.Events, UnityEngine.EventSystems and UnityEngine.UI: UnityEvent, the
// pointer handler interfaces, Button, Slider, Toggle with ToggleGroup, Image and Text. Only the
// members the game's scripts call.
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public abstract class UnityEventBase { }

    public class UnityEvent : UnityEventBase
    {
        readonly List<UnityAction> calls = new List<UnityAction>();
        public void AddListener(UnityAction call) => calls.Add(call);
        public void RemoveAllListeners() => calls.Clear();
        public void Invoke() { foreach (var call in calls.ToArray()) call(); }
    }

    public class UnityEvent<T0> : UnityEventBase
    {
        readonly List<UnityAction<T0>> calls = new List<UnityAction<T0>>();
        public void AddListener(UnityAction<T0> call) => calls.Add(call);
        public void RemoveAllListeners() => calls.Clear();
        public void Invoke(T0 arg0) { foreach (var call in calls.ToArray()) call(arg0); }
    }
}

namespace UnityEngine.EventSystems
{
    public interface IPointerEnterHandler { void OnPointerEnter(PointerEventData eventData); }
    public interface IPointerExitHandler { void OnPointerExit(PointerEventData eventData); }
    public interface IPointerDownHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IPointerClickHandler { void OnPointerClick(PointerEventData eventData); }
    public class PointerEventData { }
}

namespace UnityEngine.UI
{
    public struct Navigation
    {
        public enum Mode { None = 0, Horizontal = 1, Vertical = 2, Automatic = 3, Explicit = 4 }
        public Mode mode;
    }

    public class Selectable : MonoBehaviour
    {
        public Navigation navigation = new Navigation { mode = Navigation.Mode.Automatic };
    }

    public class Button : Selectable, IPointerClickHandler
    {
        public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
        /// <summary>
        /// Invokes onClick on every click, whereas Unity's Button ignores clicks while it is
        /// inactive or not interactable and takes only the left button.
        /// </summary>
        public void OnPointerClick(PointerEventData eventData) => onClick.Invoke();
    }

    public class Slider : Selectable
    {
        public class SliderEvent : UnityEvent<float> { }
        [SerializeField] float m_Value;
        public SliderEvent onValueChanged = new SliderEvent();
        /// <summary>Setting a new value fires onValueChanged.</summary>
        public float value
        {
            get => m_Value;
            // Stores any float, whereas Unity's Slider clamps to its min and max value, 0 to 1 by
            // default, and rounds when wholeNumbers is set.
            set { if (m_Value == value) return; m_Value = value; onValueChanged.Invoke(value); }
        }
        public override string Describe() => $"value {m_Value:F2}";
    }

    public class ToggleGroup : MonoBehaviour
    {
        internal readonly List<Toggle> toggles = new List<Toggle>();
        internal void NotifyToggleOn(Toggle on)
        {
            foreach (var t in toggles.ToArray())
                if (t != on && t && t.isOn) t.isOn = false;
        }
    }

    public class Toggle : Selectable, IPointerClickHandler
    {
        public class ToggleEvent : UnityEvent<bool> { }
        [SerializeField] bool m_IsOn;
        ToggleGroup m_Group;
        public ToggleEvent onValueChanged = new ToggleEvent();
        public ToggleGroup group
        {
            get => m_Group;
            set { m_Group?.toggles.Remove(this); m_Group = value; value?.toggles.Add(this); }
        }
        /// <summary>A change fires onValueChanged; turning it on turns the others in its group off first.</summary>
        public bool isOn
        {
            get => m_IsOn;
            set
            {
                if (m_IsOn == value) return;
                m_IsOn = value;
                if (value && m_Group) m_Group.NotifyToggleOn(this);
                onValueChanged.Invoke(value);
            }
        }
        /// <summary>A click flips it, but an "on" toggle in a group stays on.</summary>
        public void OnPointerClick(PointerEventData eventData)
        {
            // A click here never turns off an on toggle in a group, while Unity allows that when
            // the group's allowSwitchOff is set; Unity also ignores clicks on an inactive or
            // non-interactable toggle.
            if (!(m_IsOn && m_Group)) isOn = !m_IsOn;
        }
        public override string Describe() => $"isOn {m_IsOn}";
    }

    public class Graphic : MonoBehaviour { }

    public class Image : Graphic
    {
        public Sprite sprite;
        public override string Describe() => $"sprite {sprite?.name}";
    }

    public class Text : Graphic
    {
        public string text = "";
        public override string Describe() => $"text \"{text}\"";
    }
}
