using System;
using System.Collections.Generic;
using RenveBex.Torque.Core;

namespace RenveBex.Torque.T2D
{
    /// <summary>
    /// Holds the registered scene objects and moves them on each engine tick.
    /// </summary>
    public class T2DSceneGraph
    {
        #region Constructors

        /// <param name="makeInstance">Makes this graph the engine's Instance.</param>
        public T2DSceneGraph(bool makeInstance)
        {
            if (makeInstance)
            {
                _instance = this;
            }
        }

        #endregion

        #region Static methods, fields, constructors

        public static T2DSceneGraph Instance
        {
            get { return _instance; }
        }

        static T2DSceneGraph _instance;

        #endregion

        #region Public methods

        public void AddObject(T2DSceneObject obj)
        {
            _objects.Add(obj);
        }

        public void RemoveObject(T2DSceneObject obj)
        {
            _objects.Remove(obj);
        }

        /// <summary>
        /// Orders the objects by Layer, lowest first.
        /// </summary>
        public void _Sort()
        {
            _objects.Sort(delegate(T2DSceneObject a, T2DSceneObject b) { return a.Layer.CompareTo(b.Layer); });
        }

        #endregion

        #region Internal methods

        internal List<T2DSceneObject> Objects
        {
            get { return _objects; }
        }

        /// <summary>
        /// Moves each unmounted object by its velocity over dt seconds, puts mounted objects at
        /// their mounts, then lets each object's collision and trigger see what it overlaps.
        /// </summary>
        internal void _UpdateObjects(float dt)
        {
            foreach (T2DSceneObject obj in _objects)
            {
                if (!obj.IsMounted)
                {
                    obj.Position = obj.Position + obj.Physics.Velocity * dt;
                }
            }

            foreach (T2DSceneObject obj in _objects)
            {
                obj.UpdateSpatialData();
            }

            foreach (T2DSceneObject obj in _objects.ToArray())
            {
                if (obj.MarkForDelete || !obj.IsRegistered)
                {
                    continue;
                }

                List<T2DSceneObject> overlaps = _FindOverlaps(obj, obj.Collision.CollidesWith);
                obj.Collision._ProcessOverlaps(overlaps);

                T2DTriggerComponent trigger = obj.Components.FindComponent<T2DTriggerComponent>();
                if (trigger != null)
                {
                    trigger._ProcessOverlaps(overlaps);
                }
            }
        }

        /// <summary>
        /// The objects of the given types, not marked for delete, whose bounds overlap obj's.
        /// </summary>
        List<T2DSceneObject> _FindOverlaps(T2DSceneObject obj, TorqueObjectType objectTypes)
        {
            return _objects.FindAll(delegate(T2DSceneObject other)
            {
                return other != obj && !other.MarkForDelete && other.ObjectType.Test(objectTypes)
                        && Math.Abs(other.Position.X - obj.Position.X) < (other.Size.X + obj.Size.X) / 2
                        && Math.Abs(other.Position.Y - obj.Position.Y) < (other.Size.Y + obj.Size.Y) / 2;
            });
        }

        #endregion

        #region Private, protected, internal fields

        List<T2DSceneObject> _objects = new List<T2DSceneObject>();

        #endregion
    }
}
