// Stand-in for the XNA Framework's GameComponent and DrawableGameComponent
// (Microsoft.Xna.Framework), which no registry serves. Only the members that the engine calls.
using Microsoft.Xna.Framework.Graphics;

namespace Microsoft.Xna.Framework
{
    public class GameComponent
    {
        Game _game;

        public GameComponent(Game game)
        {
            _game = game;
        }

        public Game Game
        {
            get { return _game; }
        }

        public virtual void Initialize()
        {
        }

        public virtual void Update(GameTime gameTime)
        {
        }
    }

    public class DrawableGameComponent : GameComponent
    {
        public DrawableGameComponent(Game game)
            : base(game)
        {
        }

        public GraphicsDevice GraphicsDevice
        {
            get { return Game.GraphicsDevice; }
        }

        public virtual void Draw(GameTime gameTime)
        {
        }
    }
}
