/*
 * Holds a list of objects and drops any that are no longer registered only when it is counted or
 * enumerated, so between those calls the list may still hold unregistered ones.
 */
using System.Collections;
using System.Collections.Generic;

namespace RenveBex.Torque.Core
{
    /// <summary>
    /// A set of registered objects; an object leaves it when it is unregistered.
    /// </summary>
    public class TorqueSet : TorqueObject, IEnumerable<TorqueObject>
    {
        public void AddItem(TorqueObject obj)
        {
            // Duplicates are kept: an object added twice is counted and enumerated twice.
            _items.Add(obj);
        }

        public int GetNumItems()
        {
            _RemoveUnregistered();
            return _items.Count;
        }

        public IEnumerator<TorqueObject> GetEnumerator()
        {
            // Pruning happens before the enumerator is made, since removing items while
            // enumerating a List throws.
            _RemoveUnregistered();
            return _items.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        void _RemoveUnregistered()
        {
            _items.RemoveAll(delegate(TorqueObject obj) { return !obj.IsRegistered; });
        }

        List<TorqueObject> _items = new List<TorqueObject>();
    }
}
