/*
 * Adapts a reflected property to IFieldOrProperty, so callers can read, write and inspect
 * attributes the same way for fields and properties. Each member forwards to the wrapped
 * PropertyInfo, except XmlName, which is stored here. IsStatic looks at the property's accessors,
 * because PropertyInfo has no static flag of its own.
 */
using System;
using System.Reflection;

namespace RenveBex.Torque.Core.Xml
{
    /// <summary>
    /// Wraps standard out-of-the-box property infomation.  Not used for 
    /// dummy setters and getters.
    /// </summary>
    class PropertyWrapper : IFieldOrProperty
    {
        PropertyInfo _property;
        /// <summary>
        /// Starts empty, and nothing in this class changes it, so any XML name must be assigned by
        /// the caller through XmlName.
        /// </summary>
        string _xmlName = string.Empty;

        /*==============================================================================
        CONSTRUCTOR
        ==============================================================================*/
        public PropertyWrapper(PropertyInfo property)
        {
            // Rejecting null here lets every forwarding member below use _property without its own
            // check.
            Assert.Fatal(property != null, "field may not be null");
            _property = property;
        }
        /*============================================================================*/

        #region Properties
        
        /// <summary>
        /// What type is the underlying object?
        /// </summary>
        public Type DeclaredType
        {
            get { return _property.PropertyType;  }
        }
        
        /// <summary>
        /// Are we a static thing?  If so we'll be ignored.
        /// </summary>
        public bool IsStatic
        {
            get
            {
                // The parameterless GetGetMethod and GetSetMethod return only public accessors, so
                // a non-public accessor counts as missing. The null test comes first, so a
                // get-only or set-only property gives false for the missing side instead of
                // throwing.
                bool isGetterStatic = _property.GetGetMethod() != null && _property.GetGetMethod().IsStatic;
                bool isSetterStatic = _property.GetSetMethod() != null && _property.GetSetMethod().IsStatic;
                // The property counts as static if either public accessor is static.
                return isGetterStatic || isSetterStatic;
            }
        }

        #endregion
        
        #region IFieldOrProperty Members

        public object[] GetCustomAttributes(bool inherit)
        {
            return _property.GetCustomAttributes(inherit);
        }

        public object GetValue(object obj)
        {
            // The null index arguments mean this works only for properties that take no indexer
            // parameters.
            return _property.GetValue(obj, null);
        }

        public void SetValue(object obj, object value)
        {
            _property.SetValue(obj, value, null);
        }

        public string XmlName
        {
            get { return _xmlName; }
            set { _xmlName = value; }
        }

        #endregion
    }
}
