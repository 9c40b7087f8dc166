// Stand-in for the Unity engine's UI (UnityEngine.UI): the widgets keep their state only; nothing
// is drawn, and a button is pressed by invoking its onClick.
using System;
using System.Collections.Generic;

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
        public int fontSize = 14;
    }

    public class Selectable : Behaviour
    {
        public bool interactable = true;
    }

    public class Button : Selectable
    {
        public ButtonClickedEvent onClick = new ButtonClickedEvent();

        public class ButtonClickedEvent
        {
            private readonly List<Action> m_Listeners = new List<Action>();

            public void AddListener(Action listener)
            {
                m_Listeners.Add(listener);
            }

            public void RemoveListener(Action listener)
            {
                m_Listeners.Remove(listener);
            }

            public void Invoke()
            {
                foreach (Action listener in m_Listeners.ToArray())
                    listener();
            }
        }
    }

    public class Image : Behaviour
    {
        public Sprite sprite;

        /// <summary>
        /// Empty here; Unity resizes the RectTransform to the sprite's size.
        /// </summary>
        public void SetNativeSize()
        {
        }
    }

    public class Slider : Behaviour
    {
        /// <summary>
        /// A plain field here; Unity clamps the value to the slider's range.
        /// </summary>
        public float value;
    }

    public class ScrollRect : Behaviour
    {
        public Transform content;
    }
}
