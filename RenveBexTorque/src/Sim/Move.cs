using Microsoft.Xna.Framework;

namespace RenveBex.Torque.Sim
{
    /// <summary>
    /// A player's input as the objects it controls see it on each tick: two sticks, each from -1
    /// to 1 on both axes, positive Y being up.
    /// </summary>
    public class Move
    {
        public Vector2[] Sticks
        {
            get { return _sticks; }
        }

        Vector2[] _sticks = new Vector2[2];
    }
}
