using Microsoft.Xna.Framework;
using RenveBex.Torque.MathUtil;

namespace RenveBex.Torque.GUI
{
    /// <summary>
    /// The screen: it shows one content control, with that control's children, and gives it the
    /// input first.
    /// </summary>
    public class GUICanvas
    {
        #region Static methods, fields, constructors

        public static GUICanvas Instance
        {
            get { return _instance; }
            internal set { _instance = value; }
        }

        static GUICanvas _instance = new GUICanvas();

        #endregion

        #region Public properties, operators, constants, and enums

        /// <summary>
        /// The control that the screen shows.
        /// </summary>
        public GUIControl ContentControl
        {
            get { return _contentControl; }
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Shows control in place of the one shown so far.
        /// </summary>
        public void SetContentControl(GUIControl control)
        {
            _contentControl = control;
        }

        #endregion

        #region Internal methods

        /// <summary>
        /// Renders the content control and its children for this frame.
        /// </summary>
        internal void _RenderFrame()
        {
            if (_contentControl != null)
            {
                _contentControl.OnRender(Vector2.Zero, new RectangleF(Vector2.Zero, _contentControl.Size));
            }
        }

        #endregion

        #region Private, protected, internal fields

        GUIControl _contentControl;

        #endregion
    }
}
