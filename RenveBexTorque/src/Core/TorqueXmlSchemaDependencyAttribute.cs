using System;

namespace RenveBex.Torque.Core
{
    /// <summary>
    /// Tells the level editor's schema that a component needs a component of Type beside it.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class TorqueXmlSchemaDependencyAttribute : Attribute
    {
        public Type Type
        {
            get { return _type; }
            set { _type = value; }
        }

        Type _type;
    }
}
