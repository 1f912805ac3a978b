// Stand-in for the Unity engine (UnityEngine.UI), not Unity itself: texts, images and buttons whose
// listeners the host calls on a click.
using System;
using System.Collections.Generic;

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
    }

    public class Image : Behaviour
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class Button : Behaviour
    {
        public bool interactable = true;
        public ButtonClickedEvent onClick = new ButtonClickedEvent();

        public class ButtonClickedEvent
        {
            List<Action> listeners = new List<Action>();

            public void AddListener(Action call) => listeners.Add(call);

            // As in Unity, a listener's exception is printed and the others still run.
            public void Invoke()
            {
                foreach (Action call in listeners)
                {
                    try
                    {
                        call();
                    }
                    catch (Exception e)
                    {
                        Console.WriteLine(e);
                    }
                }
            }
        }
    }
}
