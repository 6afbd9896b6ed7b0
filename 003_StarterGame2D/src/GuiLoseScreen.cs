using RenveBex.Torque.GUI;
using Microsoft.Xna.Framework;
using RenveBex.Torque.MathUtil;

namespace StarterGame2D
{
    // When the user loses.
    class GuiLoseScreen : GUIBitmap, IGUIScreen
    {
        /// <summary>
        /// Static, so it outlasts any one screen instance. LoseScreen acts only while it is false.
        /// </summary>
        public static bool isCalled = false;
    }
}
