namespace RenveBex.Torque.T2D
{
    /// <summary>
    /// What the engine tells a collision delegate about the collision; overlaps are found from
    /// bounds alone, so it carries no contact details.
    /// </summary>
    public class T2DCollisionInfo
    {
    }
}
