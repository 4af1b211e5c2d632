// Stand-in of Unity UI (UnityEngine.UI, UnityEngine.EventSystems, UnityEngine.Events): the widgets
// keep their state (text, sprite, colour, value); a slider calls its listeners when its value changes.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Events
{
    public delegate void UnityAction<T0>(T0 arg0);

    public class UnityEvent<T0>
    {
        readonly List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();
        public void AddListener(UnityAction<T0> call) => listeners.Add(call);
        public void Invoke(T0 arg) { foreach (UnityAction<T0> l in listeners.ToList()) l(arg); }
    }
}

namespace UnityEngine.EventSystems
{
    public class UIBehaviour : MonoBehaviour { }

    public class EventSystem : UIBehaviour
    {
        /// <summary>
        /// This stub searches the scene for any EventSystem, while Unity's current comes from its
        /// list of enabled EventSystems.
        /// </summary>
        public static EventSystem current => Object.FindObjectOfType<EventSystem>();
        public GameObject currentSelectedGameObject { get; private set; }
        /// <summary>
        /// This stub only stores the object, while Unity also sends deselect and select events to
        /// the old and new selection.
        /// </summary>
        public void SetSelectedGameObject(GameObject selected) => currentSelectedGameObject = selected;
    }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;
    using UnityEngine.EventSystems;

    public class Graphic : UIBehaviour
    {
        public Color color = Color.white;
    }

    public class MaskableGraphic : Graphic { }

    public class Image : MaskableGraphic
    {
        public Sprite sprite;
    }

    public class RawImage : MaskableGraphic
    {
        public Texture texture;
    }

    public class Text : MaskableGraphic
    {
        public string text = "";
    }

    public struct SpriteState
    {
        public Sprite highlightedSprite { get; set; }
        public Sprite pressedSprite { get; set; }
    }

    public class Selectable : UIBehaviour
    {
        public enum Transition { ColorTint, SpriteSwap }
        public Transition transition = Transition.ColorTint;
        public SpriteState spriteState;

        public Image image => GetComponent<Image>();

        /// <summary>The nearest active selectable below this one, as automatic navigation finds it.</summary>
        public Selectable FindSelectableOnDown() =>
            Object.FindObjectsOfType<Selectable>().Where(s => s != this && s.transform.position.y < transform.position.y)
                  .OrderBy(s => Vector3.Distance(s.transform.position, transform.position)).FirstOrDefault();

        public virtual void Select() => EventSystem.current?.SetSelectedGameObject(gameObject);
    }

    public class Button : Selectable { }

    public class InputField : Selectable
    {
        public string text = "";
        public bool isFocused => EventSystem.current != null && EventSystem.current.currentSelectedGameObject == gameObject;
    }

    public class Slider : Selectable
    {
        public class SliderEvent : UnityEvent<float> { }
        public float minValue = 0f;
        public float maxValue = 1f;
        [SerializeField] float sliderValue;
        public SliderEvent onValueChanged { get; set; } = new SliderEvent();
        public float value
        {
            get => sliderValue;
            set
            {
                float v = Mathf.Clamp(value, minValue, maxValue);
                if (v == sliderValue) return;
                sliderValue = v;
                onValueChanged.Invoke(v);
            }
        }
    }

    public class Scrollbar : Selectable
    {
        public float size = 0.2f;
        /// <summary>
        /// In this stub value is a plain field, while Unity's setter clamps it to 0-1 and calls
        /// onValueChanged.
        /// </summary>
        public float value;
    }
}
