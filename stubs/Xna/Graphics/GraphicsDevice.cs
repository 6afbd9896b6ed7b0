// Stand-in for the XNA Framework's GraphicsDevice (Microsoft.Xna.Framework.Graphics), which no
// registry serves. It has no screen: it keeps what the current frame shows, by name, for Game
// to print.
using System.Collections.Generic;

namespace Microsoft.Xna.Framework.Graphics
{
    public class GraphicsDevice
    {
        internal List<string> _drawn = new List<string>();

        public void Clear(ClearOptions options, Color color, float depth, int stencil)
        {
            _drawn.Clear();
        }
    }

    public enum ClearOptions
    {
        Target = 1,
        DepthBuffer = 2,
    }
}
