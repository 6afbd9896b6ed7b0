/*
 * Keeps the linear spring's renderer on its host object's position whenever an interpolation tick
 * runs.
 */
#region Using Directives
using Microsoft.Xna.Framework;
#endregion


namespace RenveBex.Torque.FarseerEngine
{
    public partial class FSLinearSpringComponent : FSSpringComponent
    {
        public override void InterpolateTick(float k)
        {
            // An attached skeleton adapter handles the tick instead of the position copy.
            if (SkeletonAdapter != null)
                SkeletonAdapter.InterpolationTick();
            else
                Renderer.Transform.Position = FSHostObject.Transform.Position;
        }
    }
}
