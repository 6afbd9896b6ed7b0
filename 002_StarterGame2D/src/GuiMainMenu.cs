using RenveBex.Torque.Core;
using RenveBex.Torque.GUI;
using RenveBex.Torque.Materials;
using RenveBex.Torque.Sim;
using RenveBex.Torque.T2D;
using Microsoft.Xna.Framework.Audio;
namespace StarterGame2D
{
    /// <summary>
    /// Main menu screen; waking it performs no setup.
    /// </summary>
    class GuiMainMenu : GUIBitmap, IGUIScreen
    {
        public void OnMainScreenWake(GUIControl mainGUI)
        {



        }

    }
}
