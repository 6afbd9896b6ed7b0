namespace RenveBex.Torque.GUI
{
    /// <summary>
    /// Marks a control that is a whole screen, shown as the canvas's content.
    /// </summary>
    public interface IGUIScreen
    {
    }
}
