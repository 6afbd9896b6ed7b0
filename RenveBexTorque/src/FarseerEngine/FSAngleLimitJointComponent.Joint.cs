using Microsoft.Xna.Framework;
using RenveBex.Torque.Core;
using RenveBex.Torque.T2D;
using RenveBex.Torque.Sim;
using RenveBex.Torque.Util;
using RenveBex.Torque.XNA;
using FarseerGames.FarseerPhysics;
using FarseerGames.FarseerPhysics.Dynamics;
using FarseerGames.FarseerPhysics.Dynamics.Joints;
using FarseerGames.FarseerPhysics.Factories;
using FarseerGames.FarseerPhysics.Mathematics;

namespace RenveBex.Torque.FarseerEngine
{
    /// <summary>
    /// Uses a FarseerGames.FarseerPhysics.Factories.JointFactory to simulate an
    /// AngleLimitJoint object.  This joint is used to keep a body within
    /// desired rotation limits.
    /// </summary>
    public partial class FSAngleLimitJointComponent : FSJointComponent, ITickObject
    {
        /// <summary>
        /// This sets whether this joint is used to restrict an objects rotation movement or not.
        /// Set it to true to have these restrictions removed.
        /// </summary>
        public bool IsFixed
        {
            get { return _isFixed; }
            // Read only when the joint is created, so changing it after the first tick has no
            // effect on the existing joint.
            set 
            { 
                // Need joint definitions only before creating, not after
                _isFixed = value; 
            }
        }

        public T2DSceneObject Body
        {
            get { return _body; }
        }

        public override void ProcessTick(Move move, float dt)
        {
            // The joint is created once, on the first tick; the null check keeps later ticks from
            // rebuilding it.
            if (_joint == null)
            {
                _CreateJoint();
            }
            base.ProcessTick(move, dt);
        }

        protected override bool _OnRegister(TorqueObject owner)
        {
            if (!base._OnRegister(owner))
            {
                return false;
            }

            // Only T2DSceneObject owners can register.
            if (!(owner is T2DSceneObject))
            {
                return false;
            }

            return true;
        }

        protected override void _RegisterInterfaces(TorqueObject owner)
        {
            base._RegisterInterfaces(owner);
        }

        protected virtual void _CreateJoint() 
        {
            // The joint kind is chosen once from the current flag.
            if (_isFixed)
            {
                _CreateFixedJoint();
            }
            else
            {
                _CreateDynamicJoint();
            }
            // Runs after either branch, so both kinds get the same shared properties.
            _SetJointProperties();
        }
    }
}
