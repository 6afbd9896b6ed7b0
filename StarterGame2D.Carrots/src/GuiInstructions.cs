/*
 * Builds the full-screen instructions bitmap and binds several gamepad and keyboard inputs that
 * all return to the main menu.
 */
using Microsoft.Xna.Framework.Input;
using RenveBex.Torque.Core;
using RenveBex.Torque.Sim;
using RenveBex.Torque.GUI;

namespace StarterGame2D
{
    /// <summary>
    /// The "Instructions" GUI.  Displayed from the main menu when the player
    /// click on "Instructions."
    /// </summary>
    [TorqueXmlSchemaType]
    public class GuiInstructions : GUIBitmap, IGUIScreen
    {
        public GuiInstructions()
        {
            GUIBitmapStyle style = new GUIBitmapStyle();
            style.SizeToBitmap = false;
            // The image is stretched to the fixed 1280 by 720 size instead of its own size,
            // keeping its aspect ratio.
            style.PreserveAspectRatio = true;
            Name = "GuiInstructions";
            Style = style;
            Bitmap = @"data\images\Instructions";
            Size = new Microsoft.Xna.Framework.Vector2(1280, 720);

            // The bindings are set up once, in the constructor, on this screen's own InputMap, and
            // every one of them calls ShowMainMenu.
            int gamepadDevice = InputManager.Instance.FindDevice("gamepad0");
            InputMap.BindCommand(gamepadDevice, 1024, null, Game.Instance.ShowMainMenu);
            InputMap.BindCommand(gamepadDevice, (int)Buttons.BigButton, null, Game.Instance.ShowMainMenu);

            int keyboard = InputManager.Instance.FindDevice("keyboard");
            // A, Enter, Escape and B all leave the screen, so any of the usual confirm or back
            // keys works.
            InputMap.BindCommand(keyboard, (int)Keys.A, null, Game.Instance.ShowMainMenu);
            InputMap.BindCommand(keyboard, (int)Keys.Enter, null, Game.Instance.ShowMainMenu);
            InputMap.BindCommand(keyboard, (int)Keys.Escape, null, Game.Instance.ShowMainMenu);
            InputMap.BindCommand(keyboard, (int)Keys.B, null, Game.Instance.ShowMainMenu);
        }
    }
}
