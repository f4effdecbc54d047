/*
 * Holds the four corner colours of a text gradient in an asset. The constructors fill all corners
 * with white, with one colour, or with four given colours.
 */
using UnityEngine;


namespace TMPro
{
    [System.Serializable]
    public class TMP_ColorGradient : ScriptableObject
    {
        /// <summary>
        /// Static, so every default-constructed gradient takes the same colour.
        /// </summary>
        static Color k_defaultColor = Color.white;

        public TMP_ColorGradient()
        {
            this.topLeft = k_defaultColor;
            this.topRight = k_defaultColor;
            this.bottomLeft = k_defaultColor;
            this.bottomRight = k_defaultColor;
        }

        public TMP_ColorGradient(Color color)
        {
            this.topLeft = color;
            this.topRight = color;
            this.bottomLeft = color;
            this.bottomRight = color;
        }

        /// <summary>
        /// The argument order is top-left, top-right, bottom-left, bottom-right, so color2 is the
        /// lower left corner.
        /// </summary>
        public TMP_ColorGradient(Color color0, Color color1, Color color2, Color color3)
        {
            this.topLeft = color0;
            this.topRight = color1;
            this.bottomLeft = color2;
            this.bottomRight = color3;
        }


        public Color topLeft;
        public Color topRight;
        public Color bottomLeft;
        public Color bottomRight;
    }
}
