// Stand-in for Unity's UI (UnityEngine.UI), events (UnityEngine.Events) and event system
// (UnityEngine.EventSystems): data only, nothing drawn. Image.fillAmount is clamped to
// 0..1, Toggle.isOn fires onValueChanged only on a change, Slider.value fires on a change,
// Graphic.CrossFadeAlpha sets the alpha it fades to.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    [Serializable]
    public class UnityEvent
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();
        public void AddListener(UnityAction call) { listeners.Add(call); }
        public void RemoveAllListeners() { listeners.Clear(); }
        /// <summary>
        /// Only listeners added by code run; Unity's UnityEvent also runs persistent listeners set
        /// in the Inspector.
        /// </summary>
        public void Invoke() { foreach (var l in listeners.ToArray()) l(); }
    }

    [Serializable]
    public class UnityEvent<T0>
    {
        readonly List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();
        public void AddListener(UnityAction<T0> call) { listeners.Add(call); }
        public void RemoveAllListeners() { listeners.Clear(); }
        public void Invoke(T0 arg) { foreach (var l in listeners.ToArray()) l(arg); }
    }
}

namespace UnityEngine.EventSystems
{
    public class UIBehaviour : MonoBehaviour { }
}

namespace UnityEngine.UI
{
    public abstract class Graphic : EventSystems.UIBehaviour
    {
        public Color color = Color.white;
        /// <summary>
        /// Gives null when the object's transform is a plain Transform; in Unity a Graphic always
        /// sits on a RectTransform.
        /// </summary>
        public RectTransform rectTransform { get { return transform as RectTransform; } }
        /// <summary>The alpha the last CrossFadeAlpha fades to (applied at once).</summary>
        public float crossFadeAlpha = 1;
        /// <summary>
        /// The alpha is stored at once and duration and ignoreTimeScale are ignored; Unity fades
        /// the CanvasRenderer's alpha over the duration and leaves color unchanged.
        /// </summary>
        public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale) { crossFadeAlpha = alpha; }
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        [SerializeField] float m_FillAmount = 1;
        public float fillAmount { get { return m_FillAmount; } set { m_FillAmount = Mathf.Clamp01(value); } }
    }

    public class Button : EventSystems.UIBehaviour
    {
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
        [Serializable] public class ButtonClickedEvent : UnityEvent { }
        /// <summary>A tap: runs the click listeners when the button is on.</summary>
        public void Press() { if (isActiveAndEnabled) onClick.Invoke(); }
    }

    public class Toggle : EventSystems.UIBehaviour
    {
        public ToggleEvent onValueChanged = new ToggleEvent();
        [SerializeField] bool m_IsOn = true;
        public bool isOn
        {
            get { return m_IsOn; }
            set { if (m_IsOn == value) return; m_IsOn = value; onValueChanged.Invoke(value); }
        }
        [Serializable] public class ToggleEvent : UnityEvent<bool> { }
    }

    public class Slider : EventSystems.UIBehaviour
    {
        public SliderEvent onValueChanged = new SliderEvent();
        public float minValue = 0, maxValue = 1;
        [SerializeField] float m_Value;
        public float value
        {
            get { return m_Value; }
            set
            {
                float v = Mathf.Clamp(value, minValue, maxValue);
                if (m_Value == v) return;
                m_Value = v; onValueChanged.Invoke(v);
            }
        }
        [Serializable] public class SliderEvent : UnityEvent<float> { }
    }

    public class ScrollRect : EventSystems.UIBehaviour
    {
        public RectTransform content;
    }

    public class GridLayoutGroup : EventSystems.UIBehaviour
    {
        public RectOffset padding = new RectOffset();
        public Vector2 cellSize = new Vector2(100, 100);
        public Vector2 spacing;
    }
    public class Outline : EventSystems.UIBehaviour { }
}

namespace UnityEngine
{
    [Serializable]
    public class RectOffset
    {
        public int left, top;
    }
}
