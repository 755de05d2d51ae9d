// Stand-in for Unity's UI (UnityEngine.UI and RectTransform): plain state holders that the host reads and presses.
using System;
using UnityEngine.Events;

namespace UnityEngine
{
    /// <summary>
    /// Empty in this stub: none of Unity's RectTransform layout members, such as anchors, pivot or
    /// sizeDelta.
    /// </summary>
    public class RectTransform : Transform
    {
    }

    [RequireComponent(typeof(RectTransform))]
    public class CanvasGroup : Behaviour
    {
        public float alpha = 1f;
        public bool interactable = true, blocksRaycasts = true;
    }
}

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Image : Graphic
    {
        public enum Type { Simple, Filled }
        public Sprite sprite;
        public Type type;
        float fill = 1f;
        public float fillAmount { get => fill; set => fill = Mathf.Clamp01(value); }
    }

    public class Outline : Behaviour
    {
        public Color effectColor = new Color(0, 0, 0, 0.5f);
    }

    [RequireComponent(typeof(RectTransform))]
    public class Selectable : Behaviour
    {
        public bool interactable = true;
    }

    public class Button : Selectable
    {
        [Serializable] public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }

    public class Slider : Selectable
    {
        [Serializable] public class SliderEvent : UnityEvent<float> { }
        public SliderEvent onValueChanged = new SliderEvent();
        /// <summary>
        /// Plain fields here, so changing the range does not re-clamp value, as Unity's properties
        /// do.
        /// </summary>
        public float minValue = 0f, maxValue = 1f;
        public bool wholeNumbers;
        float v;

        /// <summary>Setting the value clamps it and calls onValueChanged when it changes (as Unity does).</summary>
        public float value { get => v; set => Set(value, true); }

        void Set(float input, bool notify)
        {
            float n = Mathf.Clamp(input, Math.Min(minValue, maxValue), Math.Max(minValue, maxValue));
            if (wholeNumbers) n = Mathf.Round(n);
            if (n == v) return;
            v = n;
            if (notify) onValueChanged.Invoke(n);
        }
    }
}
