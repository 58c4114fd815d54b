// Stand-in for Unity's UI (UnityEngine.UI) and Canvas/RectTransform: the state the game's scripts set
// and read. Nothing is drawn.
namespace UnityEngine
{
    public class Canvas : Behaviour
    {
        public Camera worldCamera;
    }

    public class RectTransform : Component
    {
        public Vector3 position { get { return transform.position; } set { transform.position = value; } }
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
        public Color color = Color.white;
    }

    public class Image : Behaviour
    {
        public Color color = Color.white;
        public Sprite sprite;
    }

    public class Button : Behaviour
    {
        public bool interactable = true;
    }

    /// <summary>Value kept within 0..1 (the sliders' range), so a full slider reads exactly 1.</summary>
    public class Slider : Behaviour
    {
        float current;
        public float value { get { return current; } set { current = Mathf.Clamp01(value); } }
    }

    public class Scrollbar : Behaviour
    {
        public float value;
    }
}
