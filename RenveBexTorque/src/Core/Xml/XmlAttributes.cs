using System.Collections.Generic;

namespace RenveBex.Torque.Core.Xml
{
    /// <summary>
    /// The attributes of an XmlNode, by name.
    /// </summary>
    public class XmlAttributes
    {
        /// <summary>
        /// The attribute's value, or null when the node has none of that name.
        /// </summary>
        public string Get(string name)
        {
            string value;
            _values.TryGetValue(name, out value);
            return value;
        }

        public void Set(string name, string value)
        {
            _values[name] = value;
        }

        Dictionary<string, string> _values = new Dictionary<string, string>();
    }
}
