namespace RenveBex.Torque.Core
{
    /// <summary>
    /// A reference to a registered object that reads null once the object is unregistered, also
    /// when that happens through a folder that held it.
    /// </summary>
    public class TorqueSafePtr<T> where T : TorqueObject
    {
        public T Object
        {
            get { return (_object != null && _object.IsRegistered) ? _object : null; }
            set { _object = value; }
        }

        T _object;
    }
}
