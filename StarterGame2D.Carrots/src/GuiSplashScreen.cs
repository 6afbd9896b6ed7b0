/*
 * Shows the splash image with timed fades and then switches to the main menu once the fade
 * sequence finishes.
 */
using RenveBex.Torque.GUI;

namespace StarterGame2D
{
    internal class GuiSplashScreen : GUISplash, IGUIScreen
    {
        public GuiSplashScreen()
        {
            GUISplashStyle splashStyle = new GUISplashStyle();
            splashStyle.FadeInSec = 2.0f;
            splashStyle.FadeOutSec = 2.0f;
            // The image fades in over 2 seconds, has a wait setting of 4 seconds, and fades out
            // over 2 seconds.
            splashStyle.FadeWaitSec = 4.0f;
            splashStyle.Bitmap = @"data\images\SplashScreen";
            splashStyle.PreserveAspectRatio = true;
            Name = "GuiSplashScreen";
            Style = splashStyle;
            Size = new Microsoft.Xna.Framework.Vector2(800, 600);
            // The splash style runs this callback when the fades end, which hands control to the
            // main menu.
            OnFadeFinished = OnSplashFinished;
        }

        public void OnSplashFinished()
        {
            Game.Instance.ShowMainMenu();
        }
    }
}
