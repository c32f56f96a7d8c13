// Stand-in for Unity's UI (UnityEngine.UI): buttons with click listeners, texts and images. Nothing
// is drawn; the host clicks buttons and prints texts and sprite names.
using System;
using System.Collections.Generic;

namespace UnityEngine.UI
{
    public class Button : Behaviour
    {
        public ButtonClickedEvent onClick { get; } = new ButtonClickedEvent();

        public class ButtonClickedEvent
        {
            readonly List<Action> listeners = new List<Action>();

            public void AddListener(Action call)
            {
                listeners.Add(call);
            }

            public void RemoveListener(Action call)
            {
                listeners.Remove(call);
            }

            public void Invoke()
            {
                foreach (Action call in listeners.ToArray())
                    EngineLoop.Guard(call);
            }
        }
    }

    public class Text : Behaviour
    {
        public string text = string.Empty;
    }

    public class Image : Behaviour
    {
        public Sprite sprite;
    }
}
