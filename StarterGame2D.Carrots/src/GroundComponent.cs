/*
 * Supplies static trigger callbacks for ground objects. When an object enters the trigger, its
 * vertical movement stops, and if it was moving downward, any player or enemy component on it is
 * marked as landed. When it leaves the trigger, that component is marked as in the air again. The
 * static properties hand the methods out as delegates of the engine's trigger types so they can be
 * wired to a trigger component. The component itself only checks that its owner is a scene object,
 * and its tick methods do nothing.
 */
using System;
using System.Collections.Generic;

using RenveBex.Torque.Core;
using RenveBex.Torque.Sim;
using RenveBex.Torque.T2D;
using RenveBex.Torque.MathUtil;
using RenveBex.Torque.GUI;

namespace StarterGame2D
{
    [TorqueXmlSchemaType]
    public class GroundComponent : TorqueComponent, ITickObject
    {
        /// <summary>
        /// The scene object to which we're attached (convenience accessor)
        /// </summary>
        public T2DSceneObject SceneObject
        {
            get { return Owner as T2DSceneObject; }
        }

        /// <summary>
        /// Each property returns a delegate over a static method, so the callbacks share no
        /// per-instance state; ourObject, the ground, is never read by them.
        /// </summary>
        public static T2DTriggerComponentOnEnterDelegate HittheGround
        {
            get
            {
                return ProcessGroundCollision;
            }
        }

        public static T2DTriggerComponentOnLeaveDelegate OnFall
        {
            get
            {
                return FallOffPlatform;
            }
        }

        public static T2DTriggerComponentOnStayDelegate OnPlatform
        {
            get
            {
                return StayOnPlatform;
            }
        }

        /// <summary>
        /// Positive VelocityY means moving downward here. Example: an object entering at VelocityY
        /// = 5 is marked landed and stopped, while one entering at -5 (rising) is stopped but keeps
        /// its InTheAir value.
        /// </summary>
        public static void ProcessGroundCollision(T2DSceneObject ourObject, T2DSceneObject theirObject)
        {
            if (theirObject.Physics.VelocityY > 0)
            {
                //properly position object on collision only in the air
                //note: this code checks if you're on the ground by see if you're falling
                if (theirObject.Components.FindComponent<AnimatedCharacterComponent>() != null)
                {
                    AnimatedCharacterComponent player = theirObject.Components.FindComponent<AnimatedCharacterComponent>();
                    player.InTheAir = false;
                }
                if (theirObject.Components.FindComponent<AnimatedBadguyComponent>() != null)
                {
                    AnimatedBadguyComponent badguy = theirObject.Components.FindComponent<AnimatedBadguyComponent>();
                    badguy.InTheAir = false;
                }
            }
            // Runs for every entering object, rising or falling, so vertical motion always stops
            // on contact.
            theirObject.Physics.VelocityY = 0;
        }
        /// <summary>
        /// Sets InTheAir on whichever of the two components the leaving object carries; an object
        /// with neither is left unchanged.
        /// </summary>
        public static void FallOffPlatform(T2DSceneObject ourObject, T2DSceneObject theirObject)
        {
            //when the player leaves the max sized box, start falling
            if (theirObject.Components.FindComponent<AnimatedCharacterComponent>() != null)
            {
                AnimatedCharacterComponent player = theirObject.Components.FindComponent<AnimatedCharacterComponent>();
                player.InTheAir = true;
            }
            if (theirObject.Components.FindComponent<AnimatedBadguyComponent>() != null)
            {
                AnimatedBadguyComponent badguy = theirObject.Components.FindComponent<AnimatedBadguyComponent>();
                badguy.InTheAir = true;
            }
        }
        public static void StayOnPlatform(T2DSceneObject ourObject, T2DSceneObject theirObject)
        {
        }

        public virtual void ProcessTick(RenveBex.Torque.Sim.Move move, float dt)
        {
        }

        public virtual void InterpolateTick(float k)
        {
        }

        public override void CopyTo(TorqueComponent obj)
        {
            base.CopyTo(obj);
        }

        protected override bool _OnRegister(TorqueObject owner)
        {
            // We don't do anything but track this object's position and
            // rotation, and those are handled by T2DSceneObject.
            if (!base._OnRegister(owner) || !(owner is T2DSceneObject))
                return false;

            return true;
        }

        protected override void _OnUnregister()
        {
            base._OnUnregister();
        }

        protected override void _RegisterInterfaces(TorqueObject owner)
        {
            base._RegisterInterfaces(owner);
        }
    }
}
