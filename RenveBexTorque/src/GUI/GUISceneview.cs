namespace RenveBex.Torque.GUI
{
    /// <summary>
    /// A control that views the scene. The stand-in renderer draws no scene objects, so a
    /// sceneview shows its child controls only.
    /// </summary>
    public class GUISceneview : GUIControl
    {
    }
}
