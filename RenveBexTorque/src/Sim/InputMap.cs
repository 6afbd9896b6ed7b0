using System.Collections.Generic;

namespace RenveBex.Torque.Sim
{
    /// <summary>
    /// A command bound to a key or button.
    /// </summary>
    public delegate void CommandDelegate();

    /// <summary>
    /// How a bound key or axis moves a stick of the Move.
    /// </summary>
    public enum MoveMapTypes
    {
        StickAnalogHorizontal,
        StickAnalogVertical,
        StickDigitalLeft,
        StickDigitalRight,
        StickDigitalUp,
        StickDigitalDown,
    }

    /// <summary>
    /// Binds keys and buttons of input devices to commands and to the sticks of a Move.
    /// </summary>
    public class InputMap
    {
        #region Public methods

        /// <summary>
        /// The make command runs when the key goes down and the break command when it comes up;
        /// either may be null.
        /// </summary>
        public void BindCommand(int deviceNumber, int objectCode, CommandDelegate makeDelegate, CommandDelegate breakDelegate)
        {
            _Binding binding = new _Binding(deviceNumber, objectCode);
            binding.MakeDelegate = makeDelegate;
            binding.BreakDelegate = breakDelegate;
            _bindings.Add(binding);
        }

        /// <summary>
        /// While a digital binding's key is down it pushes the stick of that index fully its way.
        /// Analog bindings take an axis's value; no device of this engine reports one.
        /// </summary>
        public void BindMove(int deviceNumber, int objectCode, MoveMapTypes moveMapType, int moveIndex)
        {
            _Binding binding = new _Binding(deviceNumber, objectCode);
            binding.IsMove = true;
            binding.MoveMapType = moveMapType;
            binding.MoveIndex = moveIndex;
            _bindings.Add(binding);
        }

        #endregion

        #region Internal methods

        /// <summary>
        /// Runs the bindings of a key going down (make) or up; false when none is bound to it.
        /// </summary>
        internal bool _ProcessInput(int deviceNumber, int objectCode, bool make)
        {
            bool handled = false;

            foreach (_Binding binding in _bindings.ToArray())
            {
                if (binding.DeviceNumber != deviceNumber || binding.ObjectCode != objectCode)
                {
                    continue;
                }

                handled = true;

                if (binding.IsMove)
                {
                    _MoveStick(binding, make ? 1.0f : -1.0f);
                }
                else if (make && binding.MakeDelegate != null)
                {
                    binding.MakeDelegate();
                }
                else if (!make && binding.BreakDelegate != null)
                {
                    binding.BreakDelegate();
                }
            }

            return handled;
        }

        void _MoveStick(_Binding binding, float amount)
        {
            switch (binding.MoveMapType)
            {
                case MoveMapTypes.StickDigitalRight:
                    _move.Sticks[binding.MoveIndex].X += amount;
                    break;
                case MoveMapTypes.StickDigitalLeft:
                    _move.Sticks[binding.MoveIndex].X -= amount;
                    break;
                case MoveMapTypes.StickDigitalUp:
                    _move.Sticks[binding.MoveIndex].Y += amount;
                    break;
                case MoveMapTypes.StickDigitalDown:
                    _move.Sticks[binding.MoveIndex].Y -= amount;
                    break;
            }
        }

        #endregion

        #region Private, protected, internal fields

        class _Binding
        {
            public _Binding(int deviceNumber, int objectCode)
            {
                DeviceNumber = deviceNumber;
                ObjectCode = objectCode;
            }

            public int DeviceNumber;
            public int ObjectCode;
            public CommandDelegate MakeDelegate;
            public CommandDelegate BreakDelegate;
            public bool IsMove;
            public MoveMapTypes MoveMapType;
            public int MoveIndex;
        }

        List<_Binding> _bindings = new List<_Binding>();

        /// <summary>
        /// The move that this map's stick bindings push.
        /// </summary>
        internal Move _move = new Move();

        #endregion
    }
}
