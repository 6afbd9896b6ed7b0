using System;
using System.IO;
using Microsoft.Xna.Framework.Graphics;
using RenveBex.Torque.XNA;

namespace RenveBex.Torque.Core
{
    /// <summary>
    /// Loads the game's resources from files beside the program.
    /// </summary>
    public class ResourceManager
    {
        public static ResourceManager Instance
        {
            get { return _instance; }
        }

        static ResourceManager _instance = new ResourceManager();

        /// <summary>
        /// Loads the .png texture at path, which has no extension; the file must exist.
        /// </summary>
        public Resource<Texture> LoadTexture(string path)
        {
            return new Resource<Texture>(Texture2D.FromFile(TorqueEngineComponent.Instance.GraphicsDevice, _GetFullPath(path + ".png")));
        }

        /// <summary>
        /// A path relative to the program's folder made full; backslashes are accepted.
        /// </summary>
        internal static string _GetFullPath(string path)
        {
            return Path.Combine(AppContext.BaseDirectory, path.Replace('\\', Path.DirectorySeparatorChar));
        }
    }
}
