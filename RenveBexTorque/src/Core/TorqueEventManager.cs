using System;
using System.Collections.Generic;

namespace RenveBex.Torque.Core
{
    /// <summary>
    /// Passes each posted event to the handlers that listen for an event of that name.
    /// </summary>
    public class TorqueEventManager
    {
        #region Static methods, fields, constructors

        public static TorqueEventManager Instance
        {
            get { return _instance; }
            internal set { _instance = value; }
        }

        static TorqueEventManager _instance = new TorqueEventManager();

        #endregion

        #region Public methods

        /// <summary>
        /// Calls handler for every later post of an event named as ev. With an owner, listening
        /// stops once the owner is unregistered; with null it lasts.
        /// </summary>
        public void MgrListenEvents<T>(TorqueEvent<T> ev, TorqueEventDelegate<T> handler, TorqueObject owner)
        {
            _listeners.Add(new _Listener(ev.Name, handler, owner));
        }

        /// <summary>
        /// Calls, at once, each handler listening for an event of ev's name and data type.
        /// </summary>
        public void MgrPostEvent<T>(TorqueEvent<T> ev, T data)
        {
            _listeners.RemoveAll(delegate(_Listener listener) { return listener.Owner != null && !listener.Owner.IsRegistered; });

            foreach (_Listener listener in _listeners.ToArray())
            {
                TorqueEventDelegate<T> handler = listener.Handler as TorqueEventDelegate<T>;
                if (listener.Name == ev.Name && handler != null)
                {
                    handler(ev.Name, data);
                }
            }
        }

        #endregion

        #region Private, protected, internal fields

        class _Listener
        {
            public _Listener(string name, Delegate handler, TorqueObject owner)
            {
                Name = name;
                Handler = handler;
                Owner = owner;
            }

            public string Name;
            public Delegate Handler;
            public TorqueObject Owner;
        }

        List<_Listener> _listeners = new List<_Listener>();

        #endregion
    }
}
