using RenveBex.Torque.Materials;
using RenveBex.Torque.Core;
using RenveBex.Torque.Util;
using Microsoft.Xna.Framework.Graphics;

namespace RenveBex.Torque.Materials.DXEffects
{
    /// <summary>
    /// Textures this variable binds to the value of a texture
    /// </summary>
    public class GenericEffectTextureBind : GenericEffectBaseBind
    {
        /// <summary>
        /// Starts empty rather than null.
        /// </summary>
        protected string _value = string.Empty;
        /// <summary>
        /// The filename of the texture to load and bind.
        /// </summary>
        public string Value { get { return _value; } set { _value = value; } }

        /// <summary>
        /// Setting Value neither loads nor clears this texture, so keep the two in step.
        /// </summary>
        public Resource<Texture> LoadedTexture;
    }
}
