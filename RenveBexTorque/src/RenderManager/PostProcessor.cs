namespace RenveBex.Torque.RenderManager
{
    /// <summary>
    /// An effect applied to the finished frame. The stand-in renderer has no render targets to
    /// process, so there are no effects to derive from it yet.
    /// </summary>
    public class PostProcessor
    {
    }
}
