using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using RenveBex.Torque.Core;
using RenveBex.Torque.MathUtil;
using RenveBex.Torque.XNA;

namespace RenveBex.Torque.GUI
{
    /// <summary>
    /// A control that draws a bitmap, then its children.
    /// </summary>
    public class GUIBitmap : GUIControl
    {
        /// <summary>
        /// The bitmap's path, relative to the program's folder and without its extension. It is
        /// loaded when first drawn.
        /// </summary>
        public string Bitmap
        {
            get { return _bitmap; }
            set
            {
                _bitmap = value;
                _texture = null;
            }
        }

        public override void OnRender(Vector2 offset, RectangleF updateRect)
        {
            _DrawBitmap(_bitmap, offset, Color.White);
            base.OnRender(offset, updateRect);
        }

        /// <summary>
        /// Draws the bitmap at path, loading it on the first call.
        /// </summary>
        protected void _DrawBitmap(string path, Vector2 offset, Color color)
        {
            if (_texture == null)
            {
                _texture = ResourceManager.Instance.LoadTexture(path);
            }

            XNAGraphicsProxy.Instance.SpriteBatch.Draw((Texture2D)_texture.Instance, offset, color);
        }

        string _bitmap;
        Resource<Texture> _texture;
    }
}
