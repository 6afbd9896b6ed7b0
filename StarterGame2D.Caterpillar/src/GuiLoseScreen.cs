using RenveBex.Torque.GUI;
using Microsoft.Xna.Framework;
using RenveBex.Torque.MathUtil;
using Microsoft.Xna.Framework.Input;
using RenveBex.Torque.Sim;

namespace StarterGame2D
{
    // When the user loses.
    class GuiLoseScreen : GUIBitmap, IGUIScreen
    {
        /// <summary>
        /// Static, so it outlasts any one screen instance. LoseScreen acts only while it is false.
        /// </summary>
        public static bool isCalled = false;

        /// <summary>
        /// Full-screen 800x600 lose bitmap. Gamepad Big Button or Back, or keyboard B or Escape,
        /// return to the main menu.
        /// </summary>
        public GuiLoseScreen()
        {
            GUIBitmapStyle bitmapStyle = new GUIBitmapStyle();

            // Prevent this thing from being re-sized, in case we want to make it bigger.
            bitmapStyle.SizeToBitmap = false;

            // Style 
            bitmapStyle.PreserveAspectRatio = true;

            this.Name = "GuiLoseScreen";

            this.Style = bitmapStyle;

            this.Bitmap = "data\\images\\Lose Screen";

            this.Size = new Vector2(800f, 600f);

            // Return to the main menu from the gamepad.
            int HardwareId = InputManager.Instance.FindDevice("gamepad0");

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
