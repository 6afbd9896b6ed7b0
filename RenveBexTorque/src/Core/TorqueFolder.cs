using System.Collections.Generic;

namespace RenveBex.Torque.Core
{
    /// <summary>
    /// An object that holds other objects. Unregistering a folder unregisters what it holds.
    /// </summary>
    public class TorqueFolder : TorqueObject
    {
        /// <summary>
        /// True for the database's root folder.
        /// </summary>
        public bool IsRoot
        {
            get { return this == TorqueObjectDatabase.Instance.RootFolder; }
        }

        public int GetNumObjects()
        {
            return _objects.Count;
        }

        public TorqueObject GetObject(int index)
        {
            return _objects[index];
        }

        internal List<TorqueObject> _objects = new List<TorqueObject>();
    }
}
