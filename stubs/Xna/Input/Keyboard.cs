// Stand-in for the XNA Framework's Keyboard and KeyboardState (Microsoft.Xna.Framework.Input),
// which no registry serves. There is no keyboard device: Press queues a key, and each frame
// either releases the key held since the last frame or holds down the next queued one, so every
// press is down for exactly one frame. Game.Run presses the keys named on standard input.
using System.Collections.Generic;

namespace Microsoft.Xna.Framework.Input
{
    public static class Keyboard
    {
        static readonly object _lock = new object();
        static Queue<Keys> _queue = new Queue<Keys>();
        static Keys[] _down = new Keys[0];

        public static void Press(Keys key)
        {
            lock (_lock)
            {
                _queue.Enqueue(key);
            }
        }

        public static KeyboardState GetState()
        {
            return new KeyboardState(_down);
        }

        internal static bool _IsIdle
        {
            get { lock (_lock) { return _down.Length == 0 && _queue.Count == 0; } }
        }

        internal static void _NextFrame()
        {
            lock (_lock)
            {
                _down = (_down.Length == 0 && _queue.Count > 0) ? new Keys[] { _queue.Dequeue() } : new Keys[0];
            }
        }

        internal static void _Reset()
        {
            lock (_lock)
            {
                _queue.Clear();
                _down = new Keys[0];
            }
        }
    }

    public struct KeyboardState
    {
        Keys[] _pressedKeys;

        public KeyboardState(Keys[] keys)
        {
            _pressedKeys = keys;
        }

        public Keys[] GetPressedKeys()
        {
            return _pressedKeys;
        }
    }
}
