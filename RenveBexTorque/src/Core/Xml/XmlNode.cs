namespace RenveBex.Torque.Core.Xml
{
    /// <summary>
    /// An element of an XmlDocument: its name and its attributes.
    /// </summary>
    public class XmlNode
    {
        public XmlNode(string name)
        {
            _name = name;
        }

        public string Name
        {
            get { return _name; }
        }

        public XmlAttributes Attributes
        {
            get { return _attributes; }
        }

        string _name;
        XmlAttributes _attributes = new XmlAttributes();
    }
}
