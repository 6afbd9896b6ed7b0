using Microsoft.Xna.Framework;
using RenveBex.Torque.Core;

namespace RenveBex.Torque.T2D
{
    /// <summary>
    /// The motion of a scene object: the engine moves the object by Velocity, in units a second,
    /// on each tick. Collisions push nothing, so Mass and Immovable are kept for the level data.
    /// </summary>
    public class T2DPhysicsComponent : TorqueComponent
    {
        public Vector2 Velocity
        {
            get { return _velocity; }
            set { _velocity = value; }
        }

        public float VelocityX
        {
            get { return _velocity.X; }
            set { _velocity.X = value; }
        }

        public float VelocityY
        {
            get { return _velocity.Y; }
            set { _velocity.Y = value; }
        }

        public float Mass
        {
            get { return _mass; }
            set { _mass = value; }
        }

        public bool Immovable
        {
            get { return _immovable; }
            set { _immovable = value; }
        }

        public override void CopyTo(TorqueComponent obj)
        {
            base.CopyTo(obj);

            T2DPhysicsComponent physics = (T2DPhysicsComponent)obj;
            physics.Velocity = _velocity;
            physics.Mass = _mass;
            physics.Immovable = _immovable;
        }

        Vector2 _velocity;
        float _mass = 1.0f;
        bool _immovable;
    }
}
