using Microsoft.Xna.Framework;
using RenveBex.Torque.GUI;
using RenveBex.Torque.Sim;
using RenveBex.Torque.MathUtil;

namespace StarterGame2D
{
    // If you wish to add more splash screens, add them in code.

    class GuiSplashScreen : GUISplash, IGUIScreen
    {
        /// <summary>
        /// Full-screen 800x600 splash: 2 s fade in, 3 s hold, 2 s fade out. That is about 7 s
        /// before the main menu.
        /// </summary>
        public GuiSplashScreen()
        {
            GUISplashStyle bitmapStyle = new GUISplashStyle();
            bitmapStyle.FadeInSec = 2.0f;
            bitmapStyle.FadeWaitSec = 3.0f;
            bitmapStyle.FadeOutSec = 2.0f;

            // Style 
            bitmapStyle.Bitmap = "data\\images\\Splash Screen";
            bitmapStyle.PreserveAspectRatio = true;

            this.Name = "GuiSplashScreen";

            this.Style = bitmapStyle;

            // Use the GUISplash to cover the screen.
            this.Size = new Vector2(800f, 600f);

            // This callback is the only route from the splash to the main menu.
            this.OnFadeFinished = new OnSplashFinished(OnSplashFinished);
        }

        public void OnSplashFinished()
        {
            // Go to the menu.
            Game.Instance.ShowMainMenu();
        }

    }
}
