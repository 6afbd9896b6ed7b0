using System.Collections.Generic;
using RenveBex.Torque.Core;

namespace RenveBex.Torque.Sim
{
    /// <summary>
    /// Ticks the objects added to it, once every engine tick, while their owners are registered.
    /// </summary>
    public class ProcessList
    {
        #region Static methods, fields, constructors

        public static ProcessList Instance
        {
            get { return _instance; }
            internal set { _instance = value; }
        }

        static ProcessList _instance = new ProcessList();

        #endregion

        #region Public methods

        public void AddTickCallback(TorqueObject owner, ITickObject tickObject)
        {
            AddTickCallback(owner, tickObject, 0.5f);
        }

        /// <summary>
        /// Ticks tickObject from now on while owner is registered; lower orders tick first.
        /// Adding the same pair again changes nothing.
        /// </summary>
        public void AddTickCallback(TorqueObject owner, ITickObject tickObject, float order)
        {
            if (_callbacks.Exists(delegate(_TickCallback c) { return c.Owner == owner && c.TickObject == tickObject; }))
            {
                return;
            }

            int index = _callbacks.FindIndex(delegate(_TickCallback c) { return c.Order > order; });
            _callbacks.Insert(index < 0 ? _callbacks.Count : index, new _TickCallback(owner, tickObject, order));
        }

        /// <summary>
        /// One tick of dt seconds; an object controlled by a player gets that player's move.
        /// </summary>
        public void AdvanceTime(float dt)
        {
            _callbacks.RemoveAll(delegate(_TickCallback c) { return !c.Owner.IsRegistered; });

            foreach (_TickCallback callback in _callbacks.ToArray())
            {
                if (callback.Owner.IsRegistered)
                {
                    callback.TickObject.ProcessTick(PlayerManager.Instance._GetMove(callback.Owner), dt);
                }
            }
        }

        #endregion

        #region Private, protected, internal fields

        class _TickCallback
        {
            public _TickCallback(TorqueObject owner, ITickObject tickObject, float order)
            {
                Owner = owner;
                TickObject = tickObject;
                Order = order;
            }

            public TorqueObject Owner;
            public ITickObject TickObject;
            public float Order;
        }

        List<_TickCallback> _callbacks = new List<_TickCallback>();

        #endregion
    }
}
