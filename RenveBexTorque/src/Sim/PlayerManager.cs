using System.Collections.Generic;
using RenveBex.Torque.Core;

namespace RenveBex.Torque.Sim
{
    /// <summary>
    /// The game's players, by index.
    /// </summary>
    public class PlayerManager
    {
        public static PlayerManager Instance
        {
            get { return _instance; }
            internal set { _instance = value; }
        }

        static PlayerManager _instance = new PlayerManager();

        /// <summary>
        /// The player of that index, made on first use.
        /// </summary>
        public Player GetPlayer(int index)
        {
            while (_players.Count <= index)
            {
                _players.Add(new Player());
            }

            return _players[index];
        }

        /// <summary>
        /// The move of the player controlling obj, or null when no player does.
        /// </summary>
        internal Move _GetMove(TorqueObject obj)
        {
            Player player = _players.Find(delegate(Player p) { return p.ControlObject == obj; });
            return player == null ? null : player.InputMap._move;
        }

        /// <summary>
        /// Offers an input event to every player's map.
        /// </summary>
        internal void _ProcessInput(int deviceNumber, int objectCode, bool make)
        {
            foreach (Player player in _players)
            {
                player.InputMap._ProcessInput(deviceNumber, objectCode, make);
            }
        }

        List<Player> _players = new List<Player>();
    }
}
