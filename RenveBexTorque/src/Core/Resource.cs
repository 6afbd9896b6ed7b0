namespace RenveBex.Torque.Core
{
    /// <summary>
    /// A loaded resource, such as a texture, as the ResourceManager hands it out.
    /// </summary>
    public class Resource<T> where T : class
    {
        public Resource(T instance)
        {
            _instance = instance;
        }

        public T Instance
        {
            get { return _instance; }
        }

        T _instance;
    }
}
