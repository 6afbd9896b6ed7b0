namespace RenveBex.Torque.GUI
{
    /// <summary>
    /// Style of a GUISplash: its bitmap and how long it fades in, waits and fades out, in seconds.
    /// </summary>
    public class GUISplashStyle : GUIBitmapStyle
    {
        public string Bitmap
        {
            get { return _bitmap; }
            set { _bitmap = value; }
        }

        public float FadeInSec
        {
            get { return _fadeInSec; }
            set { _fadeInSec = value; }
        }

        public float FadeWaitSec
        {
            get { return _fadeWaitSec; }
            set { _fadeWaitSec = value; }
        }

        public float FadeOutSec
        {
            get { return _fadeOutSec; }
            set { _fadeOutSec = value; }
        }

        string _bitmap;
        float _fadeInSec;
        float _fadeWaitSec;
        float _fadeOutSec;
    }
}
