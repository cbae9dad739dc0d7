// Stand-in for Unity's UI controls (UnityEngine.UI) and events (UnityEngine.Events), as plain state: Text.text,
// Image.fillAmount, Slider.value within min/max, Toggle.isOn with its event (or without, SetIsOnWithoutNotify), Button, InputField, Dropdown.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public class UnityEvent
    {
        readonly List<Action> listeners = new List<Action>();

        public void AddListener(Action call) { listeners.Add(call); }
        public void RemoveAllListeners() { listeners.Clear(); }

        public void Invoke()
        {
            foreach (Action a in listeners.ToArray())
            {
                a();
            }
        }
    }

    public class UnityEvent<T>
    {
        readonly List<Action<T>> listeners = new List<Action<T>>();

        public void AddListener(Action<T> call) { listeners.Add(call); }
        public void RemoveAllListeners() { listeners.Clear(); }

        public void Invoke(T value)
        {
            foreach (Action<T> a in listeners.ToArray())
            {
                a(value);
            }
        }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;

        public RectTransform rectTransform
        {
            get { return (RectTransform)transform; }
        }
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        /// <summary>
        /// This is a plain field, so no clamping happens, unlike Unity, which clamps fillAmount to
        /// between 0 and 1.
        /// </summary>
        public float fillAmount = 1f;
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Selectable : Behaviour
    {
        public bool interactable = true;
    }

    public class Button : Selectable
    {
        public UnityEvent onClick = new UnityEvent();
    }

    public class Slider : Selectable
    {
        float current;
        public float minValue;
        public float maxValue = 1f;
        public UnityEvent<float> onValueChanged = new UnityEvent<float>();

        /// <summary>Kept within min and max; a change fires onValueChanged.</summary>
        public float value
        {
            get { return Mathf.Clamp(current, minValue, maxValue); }
            set
            {
                float v = Mathf.Clamp(value, minValue, maxValue);
                if (v != current)
                {
                    current = v;
                    onValueChanged.Invoke(v);
                }
            }
        }
    }

    public class Toggle : Selectable
    {
        bool on;
        public UnityEvent<bool> onValueChanged = new UnityEvent<bool>();

        /// <summary>A change fires onValueChanged.</summary>
        public bool isOn
        {
            get { return on; }
            set
            {
                if (value != on)
                {
                    on = value;
                    onValueChanged.Invoke(value);
                }
            }
        }

        /// <summary>Sets the state without firing onValueChanged.</summary>
        public void SetIsOnWithoutNotify(bool value)
        {
            on = value;
        }
    }

    public class InputField : Selectable
    {
        public string text = "";
    }

    public class Dropdown : Selectable
    {
        /// <summary>
        /// This is a plain field that fires no event, whereas Unity's Dropdown raises
        /// onValueChanged when value changes.
        /// </summary>
        public int value;
    }
}
