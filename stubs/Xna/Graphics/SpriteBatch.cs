// Stand-in for the XNA Framework's SpriteBatch and SpriteFont (Microsoft.Xna.Framework.Graphics),
// which no registry serves. Drawing records the bitmap's file name or the quoted text in the
// device's current frame.
namespace Microsoft.Xna.Framework.Graphics
{
    public class SpriteFont
    {
    }

    public class SpriteBatch
    {
        GraphicsDevice _graphicsDevice;

        public SpriteBatch(GraphicsDevice graphicsDevice)
        {
            _graphicsDevice = graphicsDevice;
        }

        public void Begin()
        {
        }

        public void End()
        {
        }

        public void Draw(Texture2D texture, Vector2 position, Color color)
        {
            _graphicsDevice._drawn.Add(texture.Name);
        }

        public void DrawString(SpriteFont spriteFont, string text, Vector2 position, Color color)
        {
            _graphicsDevice._drawn.Add("\"" + text + "\"");
        }
    }
}
