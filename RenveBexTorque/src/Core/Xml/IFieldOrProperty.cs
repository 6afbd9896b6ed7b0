using System;

namespace RenveBex.Torque.Core.Xml
{
    /// <summary>
    /// A public field or property that the XML writer and the scene loader read or set under its
    /// XML name.
    /// </summary>
    interface IFieldOrProperty
    {
        Type DeclaredType { get; }

        bool IsStatic { get; }

        object[] GetCustomAttributes(bool inherit);

        object GetValue(object obj);

        void SetValue(object obj, object value);

        string XmlName { get; set; }
    }
}
