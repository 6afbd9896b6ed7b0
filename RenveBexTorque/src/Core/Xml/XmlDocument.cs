using System;
using System.Globalization;
using System.Reflection;

namespace RenveBex.Torque.Core.Xml
{
    /// <summary>
    /// Writes an object as an XML node whose attributes are the object's public fields and
    /// properties. The scene loader reads them back through the same wrappers.
    /// </summary>
    public class XmlDocument
    {
        /// <summary>
        /// The node that the last Read wrote.
        /// </summary>
        public XmlNode Node
        {
            get { return _node; }
        }

        /// <summary>
        /// Writes obj into Node, named name: each public instance field and readable property
        /// that holds a value becomes an attribute under its own name.
        /// </summary>
        public void Read(object obj, string name)
        {
            _node = new XmlNode(name);

            foreach (FieldInfo field in obj.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static))
            {
                _ReadMember(obj, new FieldWrapper(field), field.Name);
            }

            foreach (PropertyInfo property in obj.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static))
            {
                if (property.GetGetMethod() != null && property.GetIndexParameters().Length == 0)
                {
                    _ReadMember(obj, new PropertyWrapper(property), property.Name);
                }
            }
        }

        /// <summary>
        /// The public instance field or property of that name, wrapped and named; null when type
        /// has neither.
        /// </summary>
        internal static IFieldOrProperty _FindFieldOrProperty(Type type, string name)
        {
            FieldInfo field = type.GetField(name, BindingFlags.Public | BindingFlags.Instance);
            PropertyInfo property = type.GetProperty(name, BindingFlags.Public | BindingFlags.Instance);
            IFieldOrProperty member = null;

            if (field != null)
            {
                member = new FieldWrapper(field);
            }
            else if (property != null)
            {
                member = new PropertyWrapper(property);
            }

            if (member != null)
            {
                member.XmlName = name;
            }

            return member;
        }

        void _ReadMember(object obj, IFieldOrProperty member, string name)
        {
            if (member.IsStatic)
            {
                return;
            }

            member.XmlName = name;
            object value = member.GetValue(obj);

            if (value != null)
            {
                _node.Attributes.Set(member.XmlName, Convert.ToString(value, CultureInfo.InvariantCulture));
            }
        }

        XmlNode _node;
    }
}
