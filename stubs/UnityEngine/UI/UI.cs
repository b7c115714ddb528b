// Stand-in for Unity's engine, so these scripts run outside Unity; not Unity's code.
using System;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text;
    }

    public class Button : Component
    {
        public UnityEvent onClick = new UnityEvent();
    }

    /// <summary>
    /// Keeps its value within minValue and maxValue, rounded when wholeNumbers is set, and tells
    /// its listeners when the value changes.
    /// </summary>
    public class Slider : Component
    {
        public float minValue;
        public float maxValue = 1.0f;
        public bool wholeNumbers;
        public UnityEvent<float> onValueChanged = new UnityEvent<float>();

        private float Value;

        public float value
        {
            get { return Value; }
            set
            {
                float newValue = Math.Clamp(value, minValue, maxValue);
                if (wholeNumbers)
                {
                    newValue = (float)Math.Round(newValue);
                }
                if (newValue == Value)
                {
                    return;
                }
                Value = newValue;
                onValueChanged.Invoke(Value);
            }
        }
    }

    public class Dropdown : Component
    {
        public UnityEvent<int> onValueChanged = new UnityEvent<int>();

        private int Value;

        public int value
        {
            get { return Value; }
            set
            {
                if (value == Value)
                {
                    return;
                }
                Value = value;
                onValueChanged.Invoke(Value);
            }
        }
    }
}
