// Stand-in for Unity's UI (not Unity's code): the UI components the game's scripts call.
using UnityEngine;

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
    }

    public class Image : Behaviour
    {
        public Color color = Color.white;
        /// <summary>The nearest Canvas on this object or above it.</summary>
        public Canvas canvas { get { return getComponentInParent<Canvas>(); } }
        public RectTransform rectTransform { get { return transform; } }
    }

    public class Button : Behaviour
    {
        public Image image;
    }

    public class GridLayoutGroup : Behaviour
    {
        public Vector2 cellSize, spacing;
    }

    public class ScrollRect : Behaviour
    {
        public float verticalNormalizedPosition;
    }
}
