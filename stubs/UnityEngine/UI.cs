// Stand-in for Unity's UI and events (UnityEngine.Events.UnityAction, UnityEvent; UnityEngine.UI.Graphic, Text, Image,
// Button, GridLayoutGroup): written from Unity's documented behaviour, not Unity's code. Nothing is laid out or drawn;
// a click is the host's part calling button.onClick.Invoke(), as in Unity.
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    // Listeners added at run time, called in the order they were added.
    public class UnityEvent
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) => listeners.Add(call);

        // Removes every registration of that method on that target.
        public void RemoveListener(UnityAction call) => listeners.RemoveAll(l => l.Equals(call));

        // Listeners added or removed by a listener take effect from the next Invoke.
        public void Invoke()
        {
            foreach (UnityAction listener in listeners.ToArray())
                listener();
        }
    }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;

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
        public Sprite sprite;
    }

    public class Button : Behaviour
    {
        public readonly UnityEvent onClick = new UnityEvent();
        public bool interactable = true;
    }

    public class GridLayoutGroup : Behaviour
    {
        public Vector2 spacing;
        public readonly RectOffset padding = new RectOffset();
        public Vector2 cellSize = new Vector2(100f, 100f);
        public int constraintCount = 2;
    }
}
