using Microsoft.Xna.Framework;
using RenveBex.Torque.Core;
using RenveBex.Torque.MathUtil;
using RenveBex.Torque.Sim;

namespace RenveBex.Torque.GUI
{
    /// <summary>
    /// Base of every GUI control. A control is a folder: the controls whose Folder it is are its
    /// children, drawn after it at their Position within it.
    /// </summary>
    public class GUIControl : TorqueFolder
    {
        #region Public properties, operators, constants, and enums

        public GUIStyle Style
        {
            get { return _style; }
            set { _style = value; }
        }

        public Vector2 Position
        {
            get { return _position; }
            set { _position = value; }
        }

        public Vector2 Size
        {
            get { return _size; }
            set { _size = value; }
        }

        public bool Visible
        {
            get { return _visible; }
            set { _visible = value; }
        }

        /// <summary>
        /// The bindings that work while this control is the canvas's content.
        /// </summary>
        public InputMap InputMap
        {
            get { return _inputMap; }
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Renders the control at offset, its absolute position; the base control draws only its
        /// visible children.
        /// </summary>
        /// <param name="offset">The absolute position of the control.</param>
        /// <param name="updateRect">The screen rectangle area being updated.</param>
        public virtual void OnRender(Vector2 offset, RectangleF updateRect)
        {
            for (int i = 0; i < GetNumObjects(); i++)
            {
                GUIControl child = GetObject(i) as GUIControl;
                if (child != null && child.Visible)
                {
                    child.OnRender(offset + child.Position, new RectangleF(offset + child.Position, child.Size));
                }
            }
        }

        #endregion

        #region Private, protected, internal fields

        GUIStyle _style;
        Vector2 _position;
        Vector2 _size;
        bool _visible = true;
        InputMap _inputMap = new InputMap();

        #endregion
    }
}
