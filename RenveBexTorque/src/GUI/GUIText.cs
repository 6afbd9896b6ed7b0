using Microsoft.Xna.Framework;
using RenveBex.Torque.MathUtil;
using RenveBex.Torque.XNA;

namespace RenveBex.Torque.GUI
{
    /// <summary>
    /// A control that draws a line of text in its style's normal colour.
    /// </summary>
    public class GUIText : GUIControl
    {
        public string Text
        {
            get { return _text; }
            set { _text = value; }
        }

        public override void OnRender(Vector2 offset, RectangleF updateRect)
        {
            Color color;
            ((GUITextStyle)Style).TextColor.TryGetValue(CustomColor.Normal, out color);
            XNAGraphicsProxy.Instance.SpriteBatch.DrawString(null, _text, offset, color);
            base.OnRender(offset, updateRect);
        }

        string _text;
    }
}
