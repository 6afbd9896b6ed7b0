/*
 * Moves the fixed linear spring's renderer onto its host object's position on each interpolation
 * tick.
 */
#region Using Directives
using Microsoft.Xna.Framework;
#endregion


namespace RenveBex.Torque.FarseerEngine
{
    public class FSFixedLinearSpringComponent : FSSpringComponent
    {
        public override void InterpolateTick(float k)
        {
            // A skeleton adapter, if present, handles the tick instead of this copy.
            if (SkeletonAdapter != null)
                SkeletonAdapter.InterpolationTick();
            else
                Renderer.Transform.Position = FSHostObject.Transform.Position;
        }
    }
}
