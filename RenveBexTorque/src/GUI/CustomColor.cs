namespace RenveBex.Torque.GUI
{
    /// <summary>
    /// The colour slots of a style; a control in its normal state uses the base colour.
    /// </summary>
    public enum CustomColor
    {
        ColorBase = 0,
        Normal = ColorBase,
    }
}
