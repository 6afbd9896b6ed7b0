namespace RenveBex.Torque.T2D
{
    /// <summary>
    /// The physical material a collision is resolved with; no collision is resolved by default,
    /// so none is set.
    /// </summary>
    public class T2DCollisionMaterial
    {
    }
}
