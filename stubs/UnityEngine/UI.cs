// Stand-in for the game engine's UI widgets (UnityEngine.UI), events (UnityEngine.Events) and event
// triggers (UnityEngine.EventSystems): widgets keep the values the scripts give them, and buttons and
// triggers hold events the player program invokes for a tap.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public delegate void UnityAction<T0>(T0 arg0);

    public abstract class UnityEventBase
    {
        protected readonly List<Delegate> listeners = new List<Delegate>();

        public void RemoveAllListeners()
        {
            listeners.Clear();
        }
    }

    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call)
        {
            listeners.Add(call);
        }

        public void Invoke()
        {
            foreach (UnityAction call in listeners.ToArray())
                Engine.guard(() => call());
        }
    }

    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call)
        {
            listeners.Add(call);
        }

        public void Invoke(T0 arg0)
        {
            foreach (UnityAction<T0> call in listeners.ToArray())
                Engine.guard(() => call(arg0));
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class BaseEventData
    {
    }

    public class EventTrigger : MonoBehaviour, UI.Cloned
    {
        public class TriggerEvent : UnityEvent<BaseEventData>
        {
        }

        /// <summary>
        /// An entry holds only its callback, whereas an Entry in Unity also has an eventID naming
        /// the pointer event it answers.
        /// </summary>
        public class Entry
        {
            public TriggerEvent callback = new TriggerEvent();
        }

        // A trigger of the scene holds one entry: the click on its object.
        public List<Entry> delegates = new List<Entry> { new Entry() };

        void UI.Cloned.afterClone()
        {
            delegates = delegates.ConvertAll(e => new Entry());
        }
    }
}

namespace UnityEngine.UI
{
    // Widgets whose events belong to one object and are not shared with its copies.
    internal interface Cloned
    {
        void afterClone();
    }

    public class Graphic : Behaviour
    {
        public virtual Color color { get; set; } = Color.white;
    }

    public class Text : Graphic
    {
        public virtual string text { get; set; } = string.Empty;
        public TextAnchor alignment { get; set; }
    }

    public class Image : Graphic
    {
        public Sprite sprite { get; set; }
        public float fillAmount { get; set; } = 1f;
    }

    public class RawImage : Graphic
    {
    }

    public class Selectable : Behaviour
    {
        public bool interactable { get; set; } = true;
    }

    public class Button : Selectable, Cloned
    {
        public class ButtonClickedEvent : UnityEvent
        {
        }

        public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();

        void Cloned.afterClone()
        {
            onClick = new ButtonClickedEvent();
        }
    }

    public class InputField : Selectable
    {
        public string text { get; set; } = string.Empty;
    }

    public class Toggle : Selectable
    {
        public bool isOn { get; set; }
    }

    public class Slider : Selectable
    {
        /// <summary>
        /// The value is kept as given, whereas Unity's Slider clamps it to its minValue to maxValue
        /// range, 0 to 1 by default, and raises onValueChanged when it changes.
        /// </summary>
        public virtual float value { get; set; }
    }

    public class ScrollRect : Behaviour
    {
        public Vector2 normalizedPosition { get; set; }

        public float verticalNormalizedPosition
        {
            get { return normalizedPosition.y; }
            set { normalizedPosition = new Vector2(normalizedPosition.x, value); }
        }
    }

    public class CanvasScaler : Behaviour
    {
    }

    public class GraphicRaycaster : Behaviour
    {
    }

    public class Shadow : Behaviour
    {
    }

    public class Outline : Shadow
    {
    }
}
