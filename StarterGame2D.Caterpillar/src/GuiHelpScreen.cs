using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using RenveBex.Torque.GUI;
using RenveBex.Torque.Sim;
using RenveBex.Torque.MathUtil;

namespace StarterGame2D
{
    // Simple help screen. No child controls, relies on bitmap for full details.
    // Only accessible from main menu.

    class GuiHelpScreen : GUIBitmap, IGUIScreen
    {
        /// <summary>
        /// Full-screen 800x600 help bitmap with no child controls. Gamepad Big Button or Back, or
        /// keyboard B or Escape, return to the main menu.
        /// </summary>
        public GuiHelpScreen()
        {
            GUIBitmapStyle bitmapStyle = new GUIBitmapStyle();

            // Prevent this thing from being re-sized, in case we want to make it bigger.
            bitmapStyle.SizeToBitmap = false;

            // Style 
            bitmapStyle.PreserveAspectRatio = true;

            this.Name = "GuiHelpScreen";

            this.Style = bitmapStyle;

            this.Bitmap = "data\\images\\Help Screen";

            this.Size = new Vector2(800f, 600f);

            // Return to the main menu from the gamepad.
            int HardwareId = InputManager.Instance.FindDevice("gamepad0");

            // Devices are found by name, and gamepad0 is the first gamepad. Each press builds a
            // new main menu through ShowMainMenu.
            this.InputMap.BindCommand(HardwareId,
                                        (int)Buttons.BigButton,
                                        null,
                                        Game.Instance.ShowMainMenu);
            this.InputMap.BindCommand(HardwareId,
                                        (int)Buttons.Back,
                                        null,
                                        Game.Instance.ShowMainMenu);

            // Allow the keys to be used as well
            int KeyboardId = InputManager.Instance.FindDevice("keyboard");

            // The keyboard gets the same exit as the gamepad, so help can be left without a
            // controller.
            this.InputMap.BindCommand(KeyboardId,
                                       (int)Keys.B,
                                       null,
                                       Game.Instance.ShowMainMenu);


            this.InputMap.BindCommand(KeyboardId,
                                       (int)Keys.Escape,
                                       null,
                                       Game.Instance.ShowMainMenu);
        }
    }
}
