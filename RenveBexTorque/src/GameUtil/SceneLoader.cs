/*
 * Reads a scene file in two passes so that objects may name objects defined later in the file.
 * Load builds each element's object and components, setting plain values at once through
 * _SetValues and _ParseValue, while members that hold a TorqueObject are recorded as _Reference
 * entries. Once every element exists, each reference is looked up by Name among the new objects
 * and set, and only then are the objects registered. The list of those objects is kept in
 * _lastScene, which UnloadLastScene walks and empties.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Xml.Linq;
using Microsoft.Xna.Framework;
using RenveBex.Torque.Core;
using RenveBex.Torque.Core.Xml;
using RenveBex.Torque.XNA;

namespace RenveBex.Torque.GameUtil
{
    /// <summary>
    /// Loads scene files, the inverse of Core.Xml's writer. Each element under the root names the
    /// type of an object, from the engine or from TorqueEngineComponent.RegisteredAssemblies, by
    /// name or full name. Its attributes set the object's public properties and fields, through
    /// the same wrappers, and its Components child holds its components, named and set the same
    /// way. A value of a TorqueObject type names another object of the scene; a delegate names a
    /// static property as Class.Property. The objects are registered in document order.
    /// </summary>
    public class SceneLoader
    {
        #region Public methods

        /// <summary>
        /// Loads and registers the scene in filename, relative to the program's folder. A missing
        /// file is reported on the error output and loads nothing.
        /// </summary>
        public void Load(string filename)
        {
            string path = ResourceManager._GetFullPath(filename);
            if (!File.Exists(path))
            {
                Console.Error.WriteLine("SceneLoader: no scene file " + filename);
                return;
            }

            List<TorqueObject> objects = new List<TorqueObject>();
            List<_Reference> references = new List<_Reference>();

            foreach (XElement element in XDocument.Load(path).Root.Elements())
            {
                // The type must have a public parameterless constructor, and the cast fails for a
                // type that is not a TorqueObject.
                TorqueObject obj = (TorqueObject)Activator.CreateInstance(_FindType(element.Name.LocalName));
                _SetValues(obj, element, references);

                XElement components = element.Element("Components");
                if (components != null)
                {
                    foreach (XElement componentElement in components.Elements())
                    {
                        Type type = _FindType(componentElement.Name.LocalName);
                        // A component the object already has, of the named type, is reused and
                        // updated rather than added a second time.
                        TorqueComponent component = obj.Components._FindComponent(type);
                        if (component == null)
                        {
                            component = (TorqueComponent)Activator.CreateInstance(type);
                            obj.Components.AddComponent(component);
                        }

                        _SetValues(component, componentElement, references);
                    }
                }

                objects.Add(obj);
            }

            // References are resolved only after every element is built, so a forward reference to
            // an object further down the file still finds it. If two objects share a name, Find
            // returns the first in document order.
            foreach (_Reference reference in references)
            {
                TorqueObject referenced = objects.Find(delegate(TorqueObject obj) { return obj.Name == reference.Name; });
                Assert.Fatal(referenced != null, "no object named " + reference.Name + " in " + filename);
                reference.Member.SetValue(reference.Target, referenced);
            }

            // Objects are registered only after all their references are set.
            foreach (TorqueObject obj in objects)
            {
                TorqueObjectDatabase.Instance.Register(obj);
            }

            // This replaces the tracked list instead of appending to it, so UnloadLastScene covers
            // only this call's objects.
            _lastScene = objects;
        }

        /// <summary>
        /// Unregisters what the last Load registered.
        /// </summary>
        public void UnloadLastScene()
        {
            foreach (TorqueObject obj in _lastScene)
            {
                TorqueObjectDatabase.Instance.Unregister(obj);
            }

            // Clearing makes a second call do nothing.
            _lastScene.Clear();
        }

        #endregion

        #region Private, protected, internal methods

        void _SetValues(object obj, XElement element, List<_Reference> references)
        {
            foreach (XAttribute attribute in element.Attributes())
            {
                IFieldOrProperty member = XmlDocument._FindFieldOrProperty(obj.GetType(), attribute.Name.LocalName);
                Assert.Fatal(member != null, element.Name.LocalName + " has no field or property " + attribute.Name.LocalName);

                // Any member typed as TorqueObject or a subclass takes the attribute value as an
                // object name, to be set in Load's second pass.
                if (typeof(TorqueObject).IsAssignableFrom(member.DeclaredType))
                {
                    references.Add(new _Reference(obj, member, attribute.Value));
                }
                else
                {
                    member.SetValue(obj, _ParseValue(member.DeclaredType, attribute.Value));
                }
            }
        }

        object _ParseValue(Type type, string value)
        {
            if (type == typeof(string))
            {
                return value;
            }

            if (type == typeof(bool))
            {
                // Only "1" or "true" in any letter case gives true; "yes" or "0" give false.
                return value == "1" || string.Equals(value, "true", StringComparison.OrdinalIgnoreCase);
            }

            if (type.IsEnum)
            {
                // Enum.Parse matches names case-sensitively and also accepts a number.
                return Enum.Parse(type, value);
            }

            if (type == typeof(Vector2))
            {
                // For example, "3 4.5" gives (3, 4.5). The invariant culture means "." is always
                // the decimal point.
                string[] xy = value.Split(' ');
                return new Vector2(float.Parse(xy[0], CultureInfo.InvariantCulture), float.Parse(xy[1], CultureInfo.InvariantCulture));
            }

            if (type == typeof(TorqueObjectType))
            {
                return TorqueObjectDatabase.Instance.GetObjectType(value);
            }

            if (typeof(Delegate).IsAssignableFrom(type))
            {
                // The last dot splits type from property, so "Game.Handlers.OnHit" looks up type
                // "Game.Handlers" and reads its static property "OnHit".
                int dot = value.LastIndexOf('.');
                return _FindType(value.Substring(0, dot)).GetProperty(value.Substring(dot + 1)).GetValue(null, null);
            }

            // Any other type goes through Convert.ChangeType with the invariant culture, which
            // covers numbers such as int and float.
            return Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
        }

        Type _FindType(string name)
        {
            List<Assembly> assemblies = new List<Assembly>(TorqueEngineComponent.Instance.RegisteredAssemblies);
            // The engine's assembly is searched first, so an engine type wins over a game type of
            // the same short name.
            assemblies.Insert(0, typeof(TorqueObject).Assembly);

            foreach (Assembly assembly in assemblies)
            {
                foreach (Type type in assembly.GetTypes())
                {
                    // Either the short name or the namespace-qualified name matches. Within an
                    // assembly, the first match in GetTypes order is taken.
                    if (type.Name == name || type.FullName == name)
                    {
                        return type;
                    }
                }
            }

            Assert.Fatal(false, "no type named " + name);
            return null;
        }

        #endregion

        #region Private, protected, internal fields

        /// <summary>
        /// A deferred assignment: which member of which object gets the object named Name.
        /// </summary>
        class _Reference
        {
            public _Reference(object target, IFieldOrProperty member, string name)
            {
                Target = target;
                Member = member;
                Name = name;
            }

            public object Target;
            public IFieldOrProperty Member;
            public string Name;
        }

        List<TorqueObject> _lastScene = new List<TorqueObject>();

        #endregion
    }
}
