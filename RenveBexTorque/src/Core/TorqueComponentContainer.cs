using System;
using System.Collections.Generic;

namespace RenveBex.Torque.Core
{
    /// <summary>
    /// The components of one TorqueObject.
    /// </summary>
    public class TorqueComponentContainer
    {
        /// <summary>
        /// Adds a component; it is registered at once when its owner already is.
        /// </summary>
        public void AddComponent(TorqueComponent component)
        {
            _components.Add(component);

            if (_owner != null)
            {
                component._Register(_owner);
            }
        }

        /// <summary>
        /// The first component that is a T, or null.
        /// </summary>
        public T FindComponent<T>() where T : TorqueComponent
        {
            foreach (TorqueComponent component in _components)
            {
                if (component is T)
                {
                    return (T)component;
                }
            }

            return null;
        }

        /// <summary>
        /// The component of exactly this type, or null.
        /// </summary>
        internal TorqueComponent _FindComponent(Type type)
        {
            return _components.Find(delegate(TorqueComponent component) { return component.GetType() == type; });
        }

        internal bool _Register(TorqueObject owner)
        {
            _owner = owner;

            foreach (TorqueComponent component in _components.ToArray())
            {
                if (!component._Register(owner))
                {
                    return false;
                }
            }

            return true;
        }

        internal void _Unregister()
        {
            _owner = null;

            foreach (TorqueComponent component in _components.ToArray())
            {
                component._Unregister();
            }
        }

        /// <summary>
        /// Copies each component into the target's component of the same type, which is made when
        /// the target has none.
        /// </summary>
        internal void _CopyTo(TorqueComponentContainer target)
        {
            foreach (TorqueComponent component in _components)
            {
                TorqueComponent copy = target._FindComponent(component.GetType());
                if (copy == null)
                {
                    copy = (TorqueComponent)Activator.CreateInstance(component.GetType());
                    target.AddComponent(copy);
                }

                component.CopyTo(copy);
            }
        }

        TorqueObject _owner;
        List<TorqueComponent> _components = new List<TorqueComponent>();
    }
}
