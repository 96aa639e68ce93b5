// Stand-in for Unity UI (UnityEngine.UI) and its event interfaces (UnityEngine.EventSystems). The host plays the
// EventSystem: it hands clicks, drags, drops and hovers to these handlers.
// Written from the game's calls, not from Unity's code.
using System;

namespace UnityEngine.UI
{
    using UnityEngine.EventSystems;

    public class Image : Behaviour
    {
        public Color color = Color.white;
        public bool raycastTarget = true;
    }

    public class Slider : Behaviour
    {
        [SerializeField] float max = 1, current;

        public float maxValue
        {
            get => max;
            set
            {
                max = value;
                this.value = current;
            }
        }

        public float value
        {
            get => current;
            // Clamps at 0 as the lower bound because this stub has no minValue, and it raises no
            // onValueChanged, unlike Unity's Slider.
            set => current = Math.Clamp(value, 0, max);
        }
    }

    public class Button : Behaviour, IPointerClickHandler
    {
        public ButtonClickedEvent onClick = new ButtonClickedEvent();

        /// <summary>
        /// Invokes the listeners even when the button is disabled, unlike Unity's Button, which
        /// ignores clicks unless it is active and interactable.
        /// </summary>
        public void OnPointerClick(PointerEventData eventData) => onClick.Invoke();

        public class ButtonClickedEvent
        {
            Action listeners;

            public void AddListener(Action call) => listeners += call;

            public void Invoke() => listeners?.Invoke();
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
        public GameObject pointerDrag;
    }

    public interface IBeginDragHandler
    {
        void OnBeginDrag(PointerEventData eventData);
    }

    public interface IDragHandler
    {
        void OnDrag(PointerEventData eventData);
    }

    public interface IEndDragHandler
    {
        void OnEndDrag(PointerEventData eventData);
    }

    public interface IDropHandler
    {
        void OnDrop(PointerEventData eventData);
    }

    public interface IPointerEnterHandler
    {
        void OnPointerEnter(PointerEventData eventData);
    }

    public interface IPointerExitHandler
    {
        void OnPointerExit(PointerEventData eventData);
    }

    public interface IPointerClickHandler
    {
        void OnPointerClick(PointerEventData eventData);
    }
}
