using RenveBex.Torque.GUI;
using Microsoft.Xna.Framework;
using RenveBex.Torque.MathUtil;

namespace StarterGame2D
{
    class GuiWinScreen : GUIBitmap, IGUIScreen
    {
        /// <summary>
        /// Static, so it outlasts any one screen instance. WinScreen acts only while it is false.
        /// </summary>
        public static bool isCalled = false;
    }
}
