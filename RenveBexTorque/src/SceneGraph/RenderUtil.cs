using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using RenveBex.Torque.Core;
using RenveBex.Torque.GFX;
using RenveBex.Torque.MathUtil;
using RenveBex.Torque.RenderManager;
using RenveBex.Torque.T2D;
using RenveBex.Torque.XNA;

namespace RenveBex.Torque.SceneGraph
{
    /// <summary>
    /// Static helpers for device state and screen rectangles.
    /// </summary>
    public class RenderUtil
    {
        // Remove any state we've left set.  Sometimes there will be
        // garbage left over, sometimes we will purposfully remove something
        // so that we don't lose state set on by another system.
        public static void TearDown(SceneRenderState srs)
        {
            Assert.Fatal(srs.Gfx != null, "doh");
            GraphicsDevice d3d = srs.Gfx.Device;
            Assert.Fatal(d3d != null, "doh");

            d3d.Indices = null;
            d3d.VertexShader = null;
            d3d.PixelShader = null;
            // Only vertex stream 0 and texture stage 0 are cleared; any other slots keep their
            // bindings.
            d3d.Vertices[0].SetSource(null, 0, 0);
            d3d.Textures[0] = null;
        }

        // Any rendering system using the Matrix.Stack to 
        // construct object space to view space transforms
        // fine. But the projection matrix must be set every time
        // the view changes as it is never in the stack.
        public static void ReadyTransform(SceneRenderState srs)
        {
            Assert.Fatal(srs.Gfx != null, "doh");
            GraphicsDevice d3d = srs.Gfx.Device;
            Assert.Fatal(d3d != null, "doh");

            // In XNA row-vector order, world is applied first, then view, then projection. The
            // matrix is copied into the constant at this moment, so call this again after the
            // world stack or the camera changes.
            Matrix objToClip = srs.World.Top * srs.View * srs.Projection;
            d3d.SetVertexShaderConstant(0, objToClip);
        }


        /// <summary>
        /// Returns relative dimensions of object based on Viewport Rectangle
        /// </summary>
        /// <param name="Position">Objects position in relation to scene.</param>
        /// <param name="SceneSize">Scene size in scene units</param>
        /// <param name="ObjectSize">Object size in scene units</param>
        /// <returns></returns>
        public static Rectangle GetViewportRectangle(Vector2 Position, Vector2 SceneSize, Vector2 ObjectSize)
        {
            // Uses the current video mode rather than a viewport; the overload below takes an
            // explicit size.
            int height = GFXDevice.Instance.CurrentVideoMode.Height;
            int width = GFXDevice.Instance.CurrentVideoMode.Width;
            Vector2 ratio = new Vector2(width / SceneSize.X, height / SceneSize.Y);
            // Position is measured from a centred object. For example, with a 100×75 scene on
            // 800×600 and a 20×10 object at (0,0): realPosition (40, 32.5), giving rectangle (320,
            // 260, 160, 80). Casts truncate. Scene and object size components must be non-zero; a
            // zero gives infinity before the casts.
            Vector2 realPosition = new Vector2(((SceneSize.X - ObjectSize.X) / 2) + Position.X, ((SceneSize.Y - ObjectSize.Y) / 2) + Position.Y);
            int adjustedWidth = (int)(width / (SceneSize.X / ObjectSize.X));
            int adjustedHeight = (int)(height / (SceneSize.Y / ObjectSize.Y));
            int x = (int)(ratio.X * realPosition.X);
            int y = (int)(ratio.Y * realPosition.Y);

            return new Rectangle(x, y, adjustedWidth, adjustedHeight);
        }

        /// <summary>
        /// Returns relative dimensions of object based on specified Viewport Rectangle
        /// </summary>
        /// <param name="Position">Objects position in relation to scene.</param>
        /// <param name="SceneSize">Scene size in scene units</param>
        /// <param name="ObjectSize">Object size in scene units</param>
        /// <param name="width">The width of the viewport.</param>
        /// <param name="height">The height of the viewport.</param>
        /// <returns></returns>
        public static Rectangle GetViewportRectangle(Vector2 Position, Vector2 SceneSize, Vector2 ObjectSize, int width, int height)
        {
            // Same calculation as above, using the caller's width and height.
            Vector2 ratio = new Vector2(width / SceneSize.X, height / SceneSize.Y);
            Vector2 realPosition = new Vector2(((SceneSize.X - ObjectSize.X) / 2) + Position.X, ((SceneSize.Y - ObjectSize.Y) / 2) + Position.Y);
            int adjustedWidth = (int)(width / (SceneSize.X / ObjectSize.X));
            int adjustedHeight = (int)(height / (SceneSize.Y / ObjectSize.Y));
            int x = (int)(ratio.X * realPosition.X);
            int y = (int)(ratio.Y * realPosition.Y);

            return new Rectangle(x, y, adjustedWidth, adjustedHeight);
        }
    }
}
