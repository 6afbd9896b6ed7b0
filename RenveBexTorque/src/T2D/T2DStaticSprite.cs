/*
 * Gives a scene object a render material. CopyTo copies the base fields first, then the material
 * reference; the target must be a T2DStaticSprite or the cast throws.
 */
using RenveBex.Torque.Core;
using RenveBex.Torque.Materials;

namespace RenveBex.Torque.T2D
{
    /// <summary>
    /// A scene object drawn with a material.
    /// </summary>
    public class T2DStaticSprite : T2DSceneObject
    {
        public RenderMaterial Material
        {
            get { return _material; }
            set { _material = value; }
        }

        public override void CopyTo(TorqueObject obj)
        {
            base.CopyTo(obj);
            ((T2DStaticSprite)obj).Material = _material;
        }

        RenderMaterial _material;
    }
}
