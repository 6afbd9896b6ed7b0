// Stand-in for the XNA Framework's Texture and Texture2D (Microsoft.Xna.Framework.Graphics),
// which no registry serves. FromFile reads the file, so a missing image fails; the texture keeps
// its file name.
using System.IO;

namespace Microsoft.Xna.Framework.Graphics
{
    public class Texture
    {
        string _name;

        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }
    }

    public class Texture2D : Texture
    {
        public static Texture2D FromFile(GraphicsDevice graphicsDevice, string filename)
        {
            File.ReadAllBytes(filename);
            Texture2D texture = new Texture2D();
            texture.Name = Path.GetFileName(filename);
            return texture;
        }
    }
}
