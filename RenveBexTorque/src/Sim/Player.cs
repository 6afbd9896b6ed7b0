using RenveBex.Torque.Core;

namespace RenveBex.Torque.Sim
{
    /// <summary>
    /// One player: the object its input controls and the map of that input.
    /// </summary>
    public class Player
    {
        /// <summary>
        /// The object whose tick callbacks get this player's move.
        /// </summary>
        public TorqueObject ControlObject
        {
            get { return _controlObject; }
            set { _controlObject = value; }
        }

        public InputMap InputMap
        {
            get { return _inputMap; }
        }

        TorqueObject _controlObject;
        InputMap _inputMap = new InputMap();
    }
}
