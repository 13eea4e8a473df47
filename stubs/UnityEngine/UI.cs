// Stand-in for the parts of Unity's UI, events and drag handling that the scripts in src/ use,
// written from their calls; it is not Unity's code. Nothing is drawn: components hold what the
// player would see.
using System;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public class UnityEvent
    {
        UnityAction listeners;
        public void AddListener(UnityAction call) => listeners += call;
        public void Invoke() => listeners?.Invoke();
    }

    public class UnityEvent<T0>
    {
        UnityAction<T0> listeners;
        public void AddListener(UnityAction<T0> call) => listeners += call;
        public void Invoke(T0 arg0) => listeners?.Invoke(arg0);
    }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;

    public class Button : Behaviour
    {
        public UnityEvent onClick { get; } = new UnityEvent();
    }

    public class Slider : Behaviour
    {
        float current;
        public UnityEvent<float> onValueChanged { get; } = new UnityEvent<float>();

        /// <summary>Setting a new value tells the onValueChanged listeners.</summary>
        public float value
        {
            get => current;
            set
            {
                if (value == current)
                    return;
                current = value;
                onValueChanged.Invoke(value);
            }
        }
    }

    public class Image : Behaviour
    {
        public Sprite sprite { get; set; }
        public float fillAmount { get; set; } = 1;
    }

    public class Text : Behaviour
    {
        public string text { get; set; } = "";
    }

    public class CanvasScaler : Behaviour
    {
        public float matchWidthOrHeight { get; set; }
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
        public Vector2 position { get; set; }
        public Camera pressEventCamera { get; set; }
    }

    public interface IBeginDragHandler { void OnBeginDrag(PointerEventData eventData); }
    public interface IDragHandler { void OnDrag(PointerEventData eventData); }
    public interface IEndDragHandler { void OnEndDrag(PointerEventData eventData); }
}
