using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using RenveBex.Torque.GUI;
using RenveBex.Torque.Sim;

namespace StarterGame2D
{
    // Main menu bitmap. Shown after the splash screen and whenever a screen returns to the menu.

    class GuiMainMenu : GUIBitmap, IGUIScreen
    {
        /// <summary>
        /// Full-screen 800x600 menu bitmap. Enter or gamepad A starts a game, H shows help and C
        /// the credits.
        /// </summary>
        public GuiMainMenu()
        {
            GUIBitmapStyle bitmapStyle = new GUIBitmapStyle();

            // Prevent this thing from being re-sized, in case we want to make it bigger.
            bitmapStyle.SizeToBitmap = false;

            // Style 
            bitmapStyle.PreserveAspectRatio = true;

            this.Name = "GuiMainMenu";

            this.Style = bitmapStyle;

            this.Bitmap = "data\\images\\Main Menu";

            this.Size = new Vector2(800f, 600f);

            // Start a game from the gamepad.
            int HardwareId = InputManager.Instance.FindDevice("gamepad0");

            this.InputMap.BindCommand(HardwareId,
                                        (int)Buttons.A,
                                        null,
                                        Game.Instance.StartGame);

            // Allow the keys to be used as well
            int KeyboardId = InputManager.Instance.FindDevice("keyboard");

            this.InputMap.BindCommand(KeyboardId,
                                       (int)Keys.Enter,
                                       null,
                                       Game.Instance.StartGame);

            this.InputMap.BindCommand(KeyboardId,
                                       (int)Keys.H,
                                       null,
                                       Game.Instance.HelpScreen);

            this.InputMap.BindCommand(KeyboardId,
                                       (int)Keys.C,
                                       null,
                                       Game.Instance.CreditsScreen);
        }
    }
}
