using System;

namespace RenveBex.Torque.Core
{
    /// <summary>
    /// Marks a class, or a property of one, that level data may name; DefaultValue is the value
    /// the level editor starts the property with.
    /// </summary>
    public class TorqueXmlSchemaTypeAttribute : Attribute
    {
        public string DefaultValue
        {
            get { return _defaultValue; }
            set { _defaultValue = value; }
        }

        string _defaultValue;
    }
}
