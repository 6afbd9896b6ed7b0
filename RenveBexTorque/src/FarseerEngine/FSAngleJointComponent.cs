/*
 * Keeps the angle joint's renderer placed at its host object during interpolation ticks.
 */
#region Using Directives
using Microsoft.Xna.Framework;
#endregion


namespace RenveBex.Torque.FarseerEngine
{
    public class FSAngleJointComponent : FSJointComponent
    {
        public override void InterpolateTick(float k)
        {
            // An attached skeleton adapter takes over; otherwise only the position is copied.
            if (SkeletonAdapter != null)
                SkeletonAdapter.InterpolationTick();
            else
                Renderer.Transform.Position = FSHostObject.Transform.Position;
        }
    }
}
