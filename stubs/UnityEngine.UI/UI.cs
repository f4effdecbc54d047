// Stand-in for Unity's UI package (UnityEngine.UI): Image, Text and Slider as plain values, since
// the renderer is not rebuilt.
namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
        public Material material;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
    }

    public class Text : Graphic { }

    public class Slider : Behaviour
    {
        private float m_value;

        /// <summary>
        /// Kept within 0 and 1.
        /// </summary>
        public float value
        {
            get { return m_value; }
            set { m_value = Mathf.Clamp(value, 0f, 1f); }
        }
    }
}
