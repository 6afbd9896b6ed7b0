namespace RenveBex.Torque.Core
{
    /// <summary>
    /// Handles a posted event with the data posted.
    /// </summary>
    public delegate void TorqueEventDelegate<T>(string eventName, T data);

    /// <summary>
    /// An event known by its name, carrying data of type T.
    /// </summary>
    public class TorqueEvent<T>
    {
        public TorqueEvent(string name)
        {
            _name = name;
        }

        public string Name
        {
            get { return _name; }
        }

        string _name;
    }
}
