/*
 * Shows a full-screen story image and binds Enter on the keyboard and A on the first gamepad to
 * the same game-starting call.
 */
using RenveBex.Torque.Core;
using RenveBex.Torque.GUI;
using RenveBex.Torque.Materials;
using RenveBex.Torque.Sim;
using RenveBex.Torque.T2D;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Input;
namespace StarterGame2D

{
    /// <summary>
    /// Story screen; waking it does nothing extra.
    /// </summary>
    class GuiStory : GUIBitmap, IGUIScreen
    {
        /// <summary>
        /// Full-screen story image. Enter or gamepad A starts the game.
        /// </summary>
        public GuiStory()
        {
            GUIBitmapStyle style = new GUIBitmapStyle();
            // The control is not resized to the image; the image keeps its proportions inside the
            // 1280 by 720 area set below.
            style.SizeToBitmap = false;
            style.PreserveAspectRatio = true;
            Name = "GuiStory";
            Style = style;
            Bitmap = @"data\images\Story";
            Size = new Microsoft.Xna.Framework.Vector2(1280, 720);

            // Each device's index is looked up by its name before its button is bound.
            int gamepadDevice = InputManager.Instance.FindDevice("gamepad0");
            InputMap.BindCommand(gamepadDevice, (int)Buttons.A, null, Game.Instance.StartGame);

            int keyboard = InputManager.Instance.FindDevice("keyboard");
            InputMap.BindCommand(keyboard, (int)Keys.Enter, null, Game.Instance.StartGame);
        }

        public void OnMainScreenWake(GUIControl mainGUI)
        {



        }
    }
}
