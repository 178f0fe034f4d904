// Stand-in for the Unity engine's UI and event system (not the engine): widgets keep what they show.
using System;
using System.Collections.Generic;

namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public Sprite sprite;
        public float fillAmount = 1;
    }

    public class Text : Behaviour
    {
        public string text = "";
    }

    public class Slider : Behaviour
    {
        public class SliderEvent
        {
            internal readonly List<Action<float>> listeners = new List<Action<float>>();
            public void AddListener(Action<float> listener) => listeners.Add(listener);
        }

        float slider_value;
        public float maxValue = 1;
        public SliderEvent onValueChanged = new SliderEvent();

        /// <summary>Kept within 0 and maxValue; a change runs the listeners.</summary>
        public float value
        {
            get => slider_value;
            set
            {
                // The lower bound is always 0 here; Unity clamps to minValue.
                float clamped = Mathf.Clamp(value, 0, maxValue);
                if (clamped == slider_value) return;
                slider_value = clamped;
                foreach (var listener in onValueChanged.listeners.ToArray()) listener(clamped);
            }
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
        public Vector2 position;
    }

    public interface IPointerDownHandler
    {
        void OnPointerDown(PointerEventData eventData);
    }

    public interface IDragHandler
    {
        void OnDrag(PointerEventData eventData);
    }
}
