/*
 * Updates the angle limit joint's rendering during interpolation, and defers to a skeleton adapter
 * when one is attached.
 */
#region Using Directives
using Microsoft.Xna.Framework;
#endregion


namespace RenveBex.Torque.FarseerEngine
{
    public partial class FSAngleLimitJointComponent : FSJointComponent
    {
        #region Implementation of IFarseerRenderComponent

        public override void InterpolateTick(float k)
        {
            // Without an adapter, the renderer takes only the host's position, not its rotation.
            if (SkeletonAdapter != null)
                SkeletonAdapter.InterpolationTick();
            else
                Renderer.Transform.Position = FSHostObject.Transform.Position;
        }
        #endregion
    }
}
