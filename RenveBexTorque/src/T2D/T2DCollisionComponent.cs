using System.Collections.Generic;
using RenveBex.Torque.Core;

namespace RenveBex.Torque.T2D
{
    /// <summary>
    /// Called when ourObject meets theirObject.
    /// </summary>
    public delegate void T2DOnCollisionDelegate(T2DSceneObject ourObject, T2DSceneObject theirObject, T2DCollisionInfo info, ref T2DResolveCollisionDelegate resolve, ref T2DCollisionMaterial physicsMaterial);

    /// <summary>
    /// Resolves a collision physically; the engine resolves none, so none is handed out.
    /// </summary>
    public delegate void T2DResolveCollisionDelegate(T2DSceneObject ourObject, T2DSceneObject theirObject, T2DCollisionInfo info);

    /// <summary>
    /// What a scene object collides with, and what happens then: after each tick OnCollision is
    /// called for each object of a type in CollidesWith that the owner meets, overlapping it now
    /// but not after the last tick.
    /// </summary>
    public class T2DCollisionComponent : TorqueComponent
    {
        public TorqueObjectType CollidesWith
        {
            get { return _collidesWith; }
            set { _collidesWith = value; }
        }

        public T2DOnCollisionDelegate OnCollision
        {
            get { return _onCollision; }
            set { _onCollision = value; }
        }

        public override void CopyTo(TorqueComponent obj)
        {
            base.CopyTo(obj);

            T2DCollisionComponent collision = (T2DCollisionComponent)obj;
            collision.CollidesWith = _collidesWith;
            collision.OnCollision = _onCollision;
        }

        /// <summary>
        /// Collides with each of the objects that the owner overlaps now and did not at the last
        /// tick.
        /// </summary>
        internal void _ProcessOverlaps(List<T2DSceneObject> overlaps)
        {
            foreach (T2DSceneObject theirObject in overlaps)
            {
                if (!_contacts.Contains(theirObject) && _onCollision != null)
                {
                    T2DResolveCollisionDelegate resolve = null;
                    T2DCollisionMaterial physicsMaterial = null;
                    _onCollision((T2DSceneObject)Owner, theirObject, new T2DCollisionInfo(), ref resolve, ref physicsMaterial);
                }
            }

            _contacts = overlaps;
        }

        TorqueObjectType _collidesWith;
        T2DOnCollisionDelegate _onCollision;
        List<T2DSceneObject> _contacts = new List<T2DSceneObject>();
    }
}
