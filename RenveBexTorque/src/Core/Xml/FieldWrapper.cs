/*
 * Adapts a reflected field to IFieldOrProperty, so callers can read, write and inspect attributes
 * the same way for fields and properties. Each member forwards to the wrapped FieldInfo, except
 * XmlName, which is stored here.
 */
using System;
using System.Reflection;

namespace RenveBex.Torque.Core.Xml
{
    /// <summary>
    /// Wraps standard out-of-the-box field infomation.  Not used for 
    /// properties.
    /// </summary>
    class FieldWrapper : IFieldOrProperty
    {
        FieldInfo _field;
        /// <summary>
        /// Starts empty, and nothing in this class changes it, so any XML name must be assigned by
        /// the caller through XmlName.
        /// </summary>
        string _xmlName = string.Empty;

        /*==============================================================================
        CONSTRUCTOR
        ==============================================================================*/
        public FieldWrapper(FieldInfo field)
        {
            // Rejecting null here lets every forwarding member below use _field without its own
            // check.
            Assert.Fatal(field != null, "field may not be null");
            _field = field;
        }
        /*============================================================================*/

        #region Properties
        
        /// <summary>
        /// What type is the underlying object?
        /// </summary>
        public Type DeclaredType
        {
            get { return _field.FieldType; }
        }
        
        /// <summary>
        /// Are we a static thing?  If so we'll be ignored.
        /// </summary>
        public bool IsStatic
        {
            get { return _field.IsStatic; }
        }

        #endregion
        
        #region IFieldOrProperty Members

        public object[] GetCustomAttributes(bool inherit)
        {
            return _field.GetCustomAttributes(inherit);
        }

        public object GetValue(object obj)
        {
            return _field.GetValue(obj);
        }

        public void SetValue(object obj, object value)
        {
            // When obj is a boxed struct, the write changes that boxed copy, so the caller must
            // read the result back from the same box.
            _field.SetValue(obj, value);
        }

        public string XmlName
        {
            get { return _xmlName; }
            set { _xmlName = value; }
        }

        #endregion
    }
}
