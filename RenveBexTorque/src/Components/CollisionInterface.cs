/*
 * Base TorqueInterface for collision whose virtual hooks do nothing by default: update leaves the
 * ref pose untouched and returns 0, and FindContacts adds nothing to contacts.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using RenveBex.Torque.Core;
using RenveBex.Torque.GameUtil;

namespace RenveBex.Torque.Components
{
    public class CollisionInterface : TorqueInterface
    {
        public virtual float update(ref Vector3 pos1, Vector3 pos0, ref Quaternion rot1, Quaternion rot0, float dt, List<CollisionInfo> contacts)
        {
            return 0f;
        }

        public virtual void FindContacts(Vector3 pos, Quaternion rot, List<CollisionInfo> contacts)
        {
        }
    }
}
