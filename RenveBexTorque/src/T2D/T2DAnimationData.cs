using RenveBex.Torque.Core;

namespace RenveBex.Torque.T2D
{
    /// <summary>
    /// An animation that animated sprites play, named in the level so that components can refer
    /// to it. The stand-in renderer draws no frames, so it holds none.
    /// </summary>
    public class T2DAnimationData : TorqueObject
    {
    }
}
