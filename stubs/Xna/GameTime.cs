// Stand-in for the XNA Framework's GameTime (Microsoft.Xna.Framework), which no registry serves.
using System;

namespace Microsoft.Xna.Framework
{
    /// <summary>
    /// Unlike XNA's GameTime, this stub has no IsRunningSlowly flag.
    /// </summary>
    public class GameTime
    {
        TimeSpan _elapsedGameTime;
        TimeSpan _totalGameTime;

        public GameTime(TimeSpan elapsedGameTime, TimeSpan totalGameTime)
        {
            _elapsedGameTime = elapsedGameTime;
            _totalGameTime = totalGameTime;
        }

        public TimeSpan ElapsedGameTime
        {
            get { return _elapsedGameTime; }
        }

        public TimeSpan TotalGameTime
        {
            get { return _totalGameTime; }
        }
    }
}
