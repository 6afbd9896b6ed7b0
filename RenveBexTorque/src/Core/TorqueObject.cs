using System;

namespace RenveBex.Torque.Core
{
    /// <summary>
    /// Base of everything the engine keeps track of. Registering an object with the
    /// TorqueObjectDatabase puts it in a folder, makes it findable by name and registers its
    /// components.
    /// </summary>
    public class TorqueObject
    {
        #region Public properties

        /// <summary>
        /// The name the object is found by; it may be set before or after registering.
        /// </summary>
        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        /// <summary>
        /// The folder holding this object. Setting it moves the object out of its old folder and
        /// into the new one.
        /// </summary>
        public TorqueFolder Folder
        {
            get { return _folder; }
            set
            {
                if (_folder != null)
                {
                    _folder._objects.Remove(this);
                }

                _folder = value;

                if (_folder != null)
                {
                    _folder._objects.Add(this);
                }
            }
        }

        public bool IsRegistered
        {
            get { return _isRegistered; }
        }

        public TorqueComponentContainer Components
        {
            get { return _components; }
        }

        /// <summary>
        /// A marked object is unregistered by the engine once the current tick is over.
        /// </summary>
        public bool MarkForDelete
        {
            get { return _markForDelete; }
            set { _markForDelete = value; }
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Makes an unregistered object of the same type, with this object's settings and copies of
        /// its components.
        /// </summary>
        public virtual TorqueObject Clone()
        {
            TorqueObject obj = (TorqueObject)Activator.CreateInstance(GetType());
            CopyTo(obj);
            return obj;
        }

        /// <summary>
        /// Copies this object's components into obj. The name is not copied.
        /// </summary>
        public virtual void CopyTo(TorqueObject obj)
        {
            _components._CopyTo(obj._components);
        }

        #endregion

        #region Internal methods

        /// <summary>
        /// Called by the database once the object is registered. Registration fails when a
        /// component refuses its owner.
        /// </summary>
        protected internal virtual bool _OnRegister()
        {
            return _components._Register(this);
        }

        /// <summary>
        /// Called by the database when the object is unregistered.
        /// </summary>
        protected internal virtual void _OnUnregister()
        {
            _components._Unregister();
        }

        #endregion

        #region Private, protected, internal fields

        string _name;
        TorqueFolder _folder;
        internal bool _isRegistered;
        bool _markForDelete;
        TorqueComponentContainer _components = new TorqueComponentContainer();

        #endregion
    }
}
