using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using RenveBex.Torque.GUI;
using RenveBex.Torque.Sim;
using RenveBex.Torque.MathUtil;

namespace StarterGame2D
{
    // Credits bitmap with RenveBex and Torque X logos. Only accessible from Main Menu.

    class GuiCreditsScreen : GUIBitmap, IGUIScreen
    {
        /// <summary>
        /// Full-screen 800x600 credits bitmap. Four bindings all return to the main menu: gamepad
        /// Big Button and Back, keyboard B and Escape.
        /// </summary>
        public GuiCreditsScreen()
        {
            GUIBitmapStyle bitmapStyle = new GUIBitmapStyle();

            // Prevent this thing from being re-sized, in case we want to make it bigger.
            bitmapStyle.SizeToBitmap = false;

            // Style 
            bitmapStyle.PreserveAspectRatio = true;

            this.Name = "GuiCreditsScreen";

            this.Style = bitmapStyle;

            this.Bitmap = "data\\images\\Credits Screen";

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

            // The keyboard gets the same exit as the gamepad, so the screen can be left without a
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
