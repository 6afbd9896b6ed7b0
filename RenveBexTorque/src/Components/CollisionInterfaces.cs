/*
 * Declares two extension points as TorqueInterface subclasses whose virtual methods do nothing by
 * default. One reacts to a collision given a contact point and normal. The other lets an actuator
 * adjust position, rotation and both velocities each step, with Setup and Teardown bracketing the
 * step.
 */
using RenveBex.Torque.Core;
using RenveBex.Torque.MathUtil;
using Microsoft.Xna.Framework;
using System.Collections.Generic;

namespace RenveBex.Torque.Components
{
    public class CollisionResponseInterface : TorqueInterface
    {
        public virtual void resolveCollision(Vector3 pos, Vector3 norm)
        {
        }
    }

    public class ActuatorInterface : TorqueInterface
    {
        public virtual void Update(float dt,
                           ref Vector3 pos,
                           ref Quaternion rot,
                           ref Vector3 vel,
                           ref Vector3 avel,
                           List<CollisionInfo> contacts)
        {
        }

        public virtual void Setup(Vector3 pos, Quaternion rot)
        {
        }

        public virtual void Teardown(Vector3 pos, Quaternion rot)
        {
        }
    }
}
