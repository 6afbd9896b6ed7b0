namespace RenveBex.Torque.GUI
{
    /// <summary>
    /// How a control looks; the base style draws nothing of its own.
    /// </summary>
    public class GUIStyle
    {
    }
}
