// Stands in for the Unity engine's UI (UnityEngine.UI): only the members src/ calls.
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Graphic : Component
    {
        private Material shownMaterial;

        public Color color { get; set; } = Color.white;

        public Material material
        {
            // Each Graphic gets a material of its own here, while Unity's returns the shared
            // default material when none is set.
            get { return shownMaterial ??= new Material(new Shader()); }
            set { shownMaterial = value; }
        }

        public RectTransform rectTransform => GetComponent<RectTransform>();
    }

    public class Text : Graphic
    {
        public string text { get; set; } = string.Empty;
        public int fontSize { get; set; } = 14;
    }

    public class Image : Graphic
    {
        public Sprite sprite { get; set; }
    }

    public class Button : Component
    {
        public UnityEvent onClick { get; } = new UnityEvent();

        public Image image => GetComponent<Image>();
    }
}
