// Stand-in for the XNA Framework's Color (Microsoft.Xna.Framework), which no registry serves.
// Only the colours that the engine and the games name.
namespace Microsoft.Xna.Framework
{
    public struct Color
    {
        public byte R;
        public byte G;
        public byte B;
        public byte A;

        public Color(byte r, byte g, byte b, byte a)
        {
            R = r;
            G = g;
            B = b;
            A = a;
        }

        public static Color Black { get { return new Color(0, 0, 0, 255); } }
        public static Color White { get { return new Color(255, 255, 255, 255); } }
        public static Color Maroon { get { return new Color(128, 0, 0, 255); } }
        public static Color DarkRed { get { return new Color(139, 0, 0, 255); } }
    }
}
