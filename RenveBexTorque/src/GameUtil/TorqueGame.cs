using Microsoft.Xna.Framework;
using RenveBex.Torque.XNA;

namespace RenveBex.Torque.GameUtil
{
    /// <summary>
    /// Base of a game: it adds the engine component and registers the game's own assembly, so
    /// that the game's components can be named in its scenes.
    /// </summary>
    public class TorqueGame : Game
    {
        public TorqueGame()
        {
            _engine = new TorqueEngineComponent(this);
            _engine.RegisteredAssemblies.Add(GetType().Assembly);
            Components.Add(_engine);
        }

        public TorqueEngineComponent Engine
        {
            get { return _engine; }
        }

        public SceneLoader SceneLoader
        {
            get { return _sceneLoader; }
        }

        TorqueEngineComponent _engine;
        SceneLoader _sceneLoader = new SceneLoader();
    }
}
