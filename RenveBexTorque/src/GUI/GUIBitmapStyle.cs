namespace RenveBex.Torque.GUI
{
    /// <summary>
    /// Style of a GUIBitmap. The stand-in renderer draws every bitmap at its control's position,
    /// so these choices are kept for a renderer that scales.
    /// </summary>
    public class GUIBitmapStyle : GUIStyle
    {
        public bool SizeToBitmap
        {
            get { return _sizeToBitmap; }
            set { _sizeToBitmap = value; }
        }

        public bool PreserveAspectRatio
        {
            get { return _preserveAspectRatio; }
            set { _preserveAspectRatio = value; }
        }

        bool _sizeToBitmap;
        bool _preserveAspectRatio;
    }
}
