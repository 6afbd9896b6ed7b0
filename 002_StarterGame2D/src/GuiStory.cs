using RenveBex.Torque.Core;
using RenveBex.Torque.GUI;
using RenveBex.Torque.Materials;
using RenveBex.Torque.Sim;
using RenveBex.Torque.T2D;
using ValueInterpolation;
using Microsoft.Xna.Framework.Audio;
namespace StarterGame2D

{
    /// <summary>
    /// Story screen; waking it does nothing extra.
    /// </summary>
    class GuiStory : GUIBitmap, IGUIScreen
    {
        public void OnMainScreenWake(GUIControl mainGUI)
        {



        }
    }
}
