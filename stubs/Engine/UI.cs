// Stand-in for UnityEngine.UI, UnityEngine.Events and UnityEngine.EventSystems: plain components whose events call their listeners.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events {
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public abstract class UnityEventBase { }

    public class UnityEvent : UnityEventBase {
        readonly List<UnityAction> listeners = new List<UnityAction>();
        public void AddListener(UnityAction call) => listeners.Add(call);
        public void Invoke() {
            foreach (var l in listeners.ToArray())
                l();
        }
    }

    public class UnityEvent<T0> : UnityEventBase {
        readonly List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();
        public void AddListener(UnityAction<T0> call) => listeners.Add(call);
        public void Invoke(T0 arg0) {
            foreach (var l in listeners.ToArray())
                l(arg0);
        }
    }
}

namespace UnityEngine.EventSystems {
    public class EventSystem : MonoBehaviour { }
    public class PointerEventData {
        /// <summary>
        /// The event system argument is dropped in this stub, while Unity's PointerEventData keeps
        /// it.
        /// </summary>
        public PointerEventData(EventSystem eventSystem) { }
    }
    public interface IPointerEnterHandler { void OnPointerEnter(PointerEventData eventData); }
    public interface IPointerExitHandler { void OnPointerExit(PointerEventData eventData); }
}

namespace UnityEngine.UI {
    using UnityEngine.Events;

    public class Image : MonoBehaviour {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
    }

    public class Button : MonoBehaviour {
        public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();
    }

    public class Toggle : MonoBehaviour {
        public class ToggleEvent : UnityEvent<bool> { }
        public ToggleEvent onValueChanged { get; set; } = new ToggleEvent();
        bool on;
        public bool isOn {
            get => on;
            set {
                if (on == value)
                    return;
                on = value;
                onValueChanged.Invoke(value);
            }
        }
    }

    public class Slider : MonoBehaviour {
        public class SliderEvent : UnityEvent<float> { }
        public SliderEvent onValueChanged { get; set; } = new SliderEvent();
        /// <summary>
        /// Changing either bound here leaves the stored value alone, while Unity's Slider re-clamps
        /// the value and may fire onValueChanged.
        /// </summary>
        public float minValue { get; set; }
        public float maxValue { get; set; } = 1f;
        float current;
        public float value {
            get => current;
            set {
                float v = Mathf.Clamp(value, minValue, maxValue);
                if (current == v)
                    return;
                current = v;
                onValueChanged.Invoke(v);
            }
        }
    }
}
