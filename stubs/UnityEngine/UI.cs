// Stand-in for the Unity engine's UI package (UnityEngine.UI) and its events.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public class UnityEvent<T0>
    {
        List<Action<T0>> m_listeners = new List<Action<T0>>();

        public void AddListener(Action<T0> call)
        {
            m_listeners.Add(call);
        }

        public void Invoke(T0 arg0)
        {
            foreach (Action<T0> call in m_listeners.ToArray())
            {
                call(arg0);
            }
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = string.Empty;
        public Color color = new Color(1, 1, 1, 1);
    }

    public class Image : Behaviour
    {
        public Sprite sprite;
        public Color color = new Color(1, 1, 1, 1);
    }

    public class Button : Behaviour
    {
        public bool interactable = true;
    }

    // Setting the value keeps it within min and max and tells the listeners of a change.
    public class Slider : Behaviour
    {
        public class SliderEvent : Events.UnityEvent<float>
        {
        }

        public SliderEvent onValueChanged = new SliderEvent();
        public float minValue;
        public float maxValue = 1f;
        float m_value;

        public float value
        {
            get { return m_value; }
            set
            {
                float v = Math.Clamp(value, minValue, Math.Max(minValue, maxValue));
                if (v != m_value)
                {
                    m_value = v;
                    onValueChanged.Invoke(v);
                }
            }
        }
    }

    public class Dropdown : Behaviour
    {
        public class DropdownEvent : Events.UnityEvent<int>
        {
        }

        public DropdownEvent onValueChanged = new DropdownEvent();
        int m_value;

        /// <summary>
        /// Unity's Dropdown clamps a new value to the index range of its options and skips the
        /// change when it has none. This stub keeps any int and raises onValueChanged on each
        /// change.
        /// </summary>
        public int value
        {
            get { return m_value; }
            set
            {
                if (value != m_value)
                {
                    m_value = value;
                    onValueChanged.Invoke(value);
                }
            }
        }
    }
}
