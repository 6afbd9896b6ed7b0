using Microsoft.Xna.Framework.Graphics;

namespace RenveBex.Torque.XNA
{
    /// <summary>
    /// The engine's way to the graphics device: the sprite batch that the current scene is drawn
    /// with.
    /// </summary>
    public class XNAGraphicsProxy
    {
        public XNAGraphicsProxy(GraphicsDevice graphicsDevice)
        {
            _spriteBatch = new SpriteBatch(graphicsDevice);
            _spriteBatch.Begin();
        }

        public static XNAGraphicsProxy Instance
        {
            get { return _instance; }
            internal set { _instance = value; }
        }

        static XNAGraphicsProxy _instance;

        public SpriteBatch SpriteBatch
        {
            get { return _spriteBatch; }
        }

        /// <summary>
        /// Ends the scene drawn so far and begins the next.
        /// </summary>
        public void EndBeginScene()
        {
            _spriteBatch.End();
            _spriteBatch.Begin();
        }

        SpriteBatch _spriteBatch;
    }
}
