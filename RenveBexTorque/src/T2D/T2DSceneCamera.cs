namespace RenveBex.Torque.T2D
{
    /// <summary>
    /// The camera that a sceneview looks through; mounting it on an object makes it follow that
    /// object.
    /// </summary>
    public class T2DSceneCamera : T2DSceneObject
    {
    }
}
