using System;
using System.Xml.Serialization;
using RenveBex.Torque.Core;
using Microsoft.Xna.Framework.Graphics;

namespace RenveBex.Torque.GFX
{
    /// <summary>
    /// A texture manager that wraps the ResourceManager rather than XNA Framework's ContentManager.
    /// </summary>
    public class GFXTextureManager
    {
        /// <summary>
        /// Load texture
        /// </summary>
        /// <param name="filepath">The path to the texture, should include the name, minus the extension. Relative paths may be used.</param>
        public Resource<Texture> LoadTexture(String filepath)
        {
            // Null and whitespace-only paths fail the assertions. The path is then passed to
            // ResourceManager as given, untrimmed.
            Assert.Fatal(filepath != null, "doh, null filepath");
            Assert.Fatal(filepath.Trim().Length > 0, "doh, empty filepath");

            return ResourceManager.Instance.LoadTexture(filepath);
        }
    }
}
