// Stand-in for Unity's UnityEngine.Color.
namespace UnityEngine
{
    /// <summary>
    /// Unlike Unity's Color, this stub has no four-argument constructor, no operators and no
    /// Vector4 conversion.
    /// </summary>
    public struct Color
    {
        public float r;
        public float g;
        public float b;
        public float a;

        /// <summary>Opaque.</summary>
        public Color(float r, float g, float b) { this.r = r; this.g = g; this.b = b; a = 1f; }

        public static Color red { get { return new Color(1f, 0f, 0f); } }
        public static Color green { get { return new Color(0f, 1f, 0f); } }
        public static Color blue { get { return new Color(0f, 0f, 1f); } }
        public static Color grey { get { return new Color(0.5f, 0.5f, 0.5f); } }
    }
}
