using System.Collections.Generic;

namespace RenveBex.Torque.Core
{
    /// <summary>
    /// Keeps every registered object: in folders, by name, and by object type.
    /// </summary>
    public class TorqueObjectDatabase
    {
        #region Constructors

        public TorqueObjectDatabase()
        {
            _currentFolder = _rootFolder;
        }

        #endregion

        #region Static methods, fields, constructors

        /// <summary>
        /// The engine's database; each engine starts a fresh one.
        /// </summary>
        public static TorqueObjectDatabase Instance
        {
            get { return _instance; }
            internal set { _instance = value; }
        }

        static TorqueObjectDatabase _instance = new TorqueObjectDatabase();

        #endregion

        #region Public properties

        public TorqueFolder RootFolder
        {
            get { return _rootFolder; }
        }

        /// <summary>
        /// The folder that objects registered from now on land in, unless they are already in one.
        /// </summary>
        public TorqueFolder CurrentFolder
        {
            get { return _currentFolder; }
            set { _currentFolder = value; }
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Registers obj and its components. Returns false, leaving obj unregistered, when a
        /// component refuses it.
        /// </summary>
        public bool Register(TorqueObject obj)
        {
            Assert.Fatal(!obj.IsRegistered, "object is already registered");

            if (obj.Folder == null)
            {
                obj.Folder = _currentFolder;
            }

            _objects.Add(obj);
            obj._isRegistered = true;

            if (!obj._OnRegister())
            {
                Unregister(obj);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Unregisters obj, and first what it holds when it is a folder; obj leaves its folder.
        /// </summary>
        public void Unregister(TorqueObject obj)
        {
            if (!obj.IsRegistered)
            {
                return;
            }

            TorqueFolder folder = obj as TorqueFolder;
            if (folder != null)
            {
                foreach (TorqueObject child in folder._objects.ToArray())
                {
                    Unregister(child);
                }
            }

            obj._OnUnregister();
            obj._isRegistered = false;
            _objects.Remove(obj);
            obj.Folder = null;
        }

        /// <summary>
        /// The first registered object of type T with the given name, or null.
        /// </summary>
        public T FindObject<T>(string name) where T : TorqueObject
        {
            foreach (TorqueObject obj in _objects)
            {
                if (obj.Name == name && obj is T)
                {
                    return (T)obj;
                }
            }

            return null;
        }

        public TorqueObject FindObject(string name)
        {
            return FindObject<TorqueObject>(name);
        }

        /// <summary>
        /// The object type of that name, made on first use.
        /// </summary>
        public TorqueObjectType GetObjectType(string name)
        {
            TorqueObjectType objectType;
            if (!_objectTypes.TryGetValue(name, out objectType))
            {
                Assert.Fatal(_objectTypes.Count < 64, "no more than 64 object types");
                objectType = new TorqueObjectType(1UL << _objectTypes.Count);
                _objectTypes.Add(name, objectType);
            }

            return objectType;
        }

        #endregion

        #region Internal methods

        /// <summary>
        /// Unregisters the objects marked for delete.
        /// </summary>
        internal void _DeleteMarkedObjects()
        {
            foreach (TorqueObject obj in _objects.FindAll(delegate(TorqueObject o) { return o.MarkForDelete; }))
            {
                Unregister(obj);
            }
        }

        #endregion

        #region Private, protected, internal fields

        TorqueFolder _rootFolder = new TorqueFolder();
        TorqueFolder _currentFolder;
        List<TorqueObject> _objects = new List<TorqueObject>();
        Dictionary<string, TorqueObjectType> _objectTypes = new Dictionary<string, TorqueObjectType>();

        #endregion
    }
}
