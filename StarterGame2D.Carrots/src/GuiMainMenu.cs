using RenveBex.Torque.Core;
using RenveBex.Torque.GUI;
using RenveBex.Torque.Materials;
using RenveBex.Torque.Sim;
using RenveBex.Torque.T2D;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Input;
namespace StarterGame2D
{
    class GuiMainMenu : GUIBitmap, IGUIScreen
    {
        /// <summary>
        /// Full-screen menu image. Enter or gamepad A tells the story, I shows the instructions and C
        /// the credits.
        /// </summary>
        public GuiMainMenu()
        {
            GUIBitmapStyle style = new GUIBitmapStyle();
            // Not sized to the image; the bitmap is fitted to the fixed 1280 by 720 size below and
            // keeps its aspect ratio.
            style.SizeToBitmap = false;
            style.PreserveAspectRatio = true;
            Name = "GuiMainMenu";
            Style = style;
            Bitmap = @"data\images\MainMenu";
            Size = new Microsoft.Xna.Framework.Vector2(1280, 720);

            // "gamepad0" and "keyboard" are the same device names that AnimatedCharacterComponent
            // binds.
            int gamepadDevice = InputManager.Instance.FindDevice("gamepad0");
            InputMap.BindCommand(gamepadDevice, (int)Buttons.A, null, Game.Instance.ShowStory);

            int keyboard = InputManager.Instance.FindDevice("keyboard");
            InputMap.BindCommand(keyboard, (int)Keys.Enter, null, Game.Instance.ShowStory);
            InputMap.BindCommand(keyboard, (int)Keys.I, null, Game.Instance.ShowInstructions);
            InputMap.BindCommand(keyboard, (int)Keys.C, null, Game.Instance.ShowCredits);
        }

        /// <summary>
        /// Required by IGUIScreen; nothing happens when the screen wakes.
        /// </summary>
        public void OnMainScreenWake(GUIControl mainGUI)
        {



        }

    }
}
