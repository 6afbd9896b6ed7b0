namespace RenveBex.Torque.Materials
{
    /// <summary>
    /// What a sprite is drawn with; the stand-in renderer draws no scene objects, so a material
    /// carries no settings yet.
    /// </summary>
    public class RenderMaterial
    {
    }
}
