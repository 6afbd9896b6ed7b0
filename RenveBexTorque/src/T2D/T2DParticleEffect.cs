namespace RenveBex.Torque.T2D
{
    /// <summary>
    /// A particle effect placed in the scene; the stand-in renderer draws no particles.
    /// </summary>
    public class T2DParticleEffect : T2DSceneObject
    {
    }
}
