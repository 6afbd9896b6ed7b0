namespace RenveBex.Torque.RenderManager
{
    /// <summary>
    /// Keeps the sprites drawn during a scene until it ends.
    /// </summary>
    public class SpriteCache
    {
        public static SpriteCache Instance
        {
            get { return _instance; }
        }

        static SpriteCache _instance = new SpriteCache();

        /// <summary>
        /// Called once the scene's drawing has ended. Sprites go straight to the stand-in
        /// renderer's sprite batch, so none is kept to release here.
        /// </summary>
        public void OnEndScene()
        {
        }
    }
}
