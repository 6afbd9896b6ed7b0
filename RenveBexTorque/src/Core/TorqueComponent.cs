namespace RenveBex.Torque.Core
{
    /// <summary>
    /// A piece of behaviour added to a TorqueObject. It is registered and unregistered with its
    /// owner.
    /// </summary>
    public class TorqueComponent
    {
        /// <summary>
        /// The object this component was registered with.
        /// </summary>
        public TorqueObject Owner
        {
            get { return _owner; }
        }

        /// <summary>
        /// Copies this component's settings into obj, a component of the same type; derived
        /// components copy their own.
        /// </summary>
        public virtual void CopyTo(TorqueComponent obj)
        {
        }

        /// <summary>
        /// Called when the owner is registered. Returning false fails the owner's registration.
        /// </summary>
        protected virtual bool _OnRegister(TorqueObject owner)
        {
            _owner = owner;
            return true;
        }

        /// <summary>
        /// Called when the owner is unregistered.
        /// </summary>
        protected virtual void _OnUnregister()
        {
        }

        /// <summary>
        /// Called after a successful _OnRegister, for the interfaces the component offers to the
        /// owner's other components; the base component offers none.
        /// </summary>
        protected virtual void _RegisterInterfaces(TorqueObject owner)
        {
        }

        internal bool _Register(TorqueObject owner)
        {
            if (!_OnRegister(owner))
            {
                return false;
            }

            _RegisterInterfaces(owner);
            return true;
        }

        internal void _Unregister()
        {
            _OnUnregister();
        }

        TorqueObject _owner;
    }
}
