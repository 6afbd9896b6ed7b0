using RenveBex.Torque.Core;

namespace RenveBex.Torque.T2D
{
    /// <summary>
    /// Keeps its owner within the level's world limits. The components that depend on it name
    /// it only in their schema, and the levels that would set its limits are not here, so it
    /// holds none yet.
    /// </summary>
    public class T2DWorldLimitComponent : TorqueComponent
    {
    }
}
