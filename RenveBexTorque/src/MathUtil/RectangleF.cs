using Microsoft.Xna.Framework;

namespace RenveBex.Torque.MathUtil
{
    /// <summary>
    /// A rectangle of floats: its top-left point and its extent.
    /// </summary>
    public struct RectangleF
    {
        public RectangleF(Vector2 point, Vector2 extent)
        {
            Point = point;
            Extent = extent;
        }

        public Vector2 Point;
        public Vector2 Extent;
    }
}
