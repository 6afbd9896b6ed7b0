using System;
using Microsoft.Xna.Framework;

namespace RenveBex.Torque.T2D
{
    /// <summary>
    /// Angles and vectors of the 2D scene, where Y grows downward and angles are in degrees,
    /// clockwise, 0 pointing up.
    /// </summary>
    public static class T2DVectorUtil
    {
        /// <summary>
        /// The unit vector pointing at angle degrees: 0 gives (0, -1), 90 gives (1, 0).
        /// </summary>
        public static Vector2 VectorFromAngle(float angle)
        {
            double radians = angle * Math.PI / 180.0;
            return new Vector2((float)Math.Sin(radians), (float)-Math.Cos(radians));
        }

        /// <summary>
        /// The angle, from 0 to 360 degrees, from position towards target.
        /// </summary>
        public static float AngleFromTarget(Vector2 position, Vector2 target)
        {
            double angle = Math.Atan2(target.X - position.X, position.Y - target.Y) * 180.0 / Math.PI;
            return (float)(angle < 0 ? angle + 360.0 : angle);
        }

        /// <summary>
        /// The velocity of the given speed from position towards target; zero at the target.
        /// </summary>
        public static Vector2 VelocityFromTarget(Vector2 position, Vector2 target, float speed)
        {
            Vector2 offset = target - position;
            return offset == Vector2.Zero ? Vector2.Zero : Vector2.Normalize(offset) * speed;
        }
    }
}
