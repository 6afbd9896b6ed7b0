/*
 * Wraps a Farseer LinearSpring as a component of a T2DSceneObject. The spring is built lazily on
 * the component's first tick, so the rest length and attach points set before then are held only
 * in fields. After that, each setter also pushes its value to the live spring. Registration is
 * refused unless the owner is a T2DSceneObject.
 */
using Microsoft.Xna.Framework;
using RenveBex.Torque.Core;
using RenveBex.Torque.T2D;
using RenveBex.Torque.Sim;
using RenveBex.Torque.Util;
using RenveBex.Torque.XNA;
using FarseerGames.FarseerPhysics;
using FarseerGames.FarseerPhysics.Dynamics;
using FarseerGames.FarseerPhysics.Dynamics.Springs;
using FarseerGames.FarseerPhysics.Collisions;
using FarseerGames.FarseerPhysics.Factories;
using FarseerGames.FarseerPhysics.Mathematics;

namespace RenveBex.Torque.FarseerEngine
{
    public partial class FSLinearSpringComponent : FSSpringComponent, ITickObject
    {
        /// <summary>
        /// The body to which this spring is attached to.
        /// </summary>
        public T2DSceneObject Body
        {
            get { return _body; }
        }

        /// <summary>
        /// Sets/Gets the rest length of the spring.
        /// </summary>
        public float RestLength
        {
            get { return _restLength;}
            set 
            { 
                // The field is written first so the value is kept even while no spring exists yet.
                _restLength = value;
                if (_spring != null)
                {
                    ((LinearSpring)_spring).RestLength = value;
                }
            }
        }

        /// <summary>
        /// The anchor point 1 of the spring.
        /// </summary>
        public Vector2 AttachPoint1
        {
            get { return _attachPoint1; }
            set 
            { 
                _attachPoint1 = value;
                // The cast assumes _spring holds a LinearSpring; a different spring type would
                // throw here.
                if (_spring != null)
                {
                    ((LinearSpring)_spring).AttachPoint1 = value;
                }
            }
        }

        /// <summary>
        /// The anchor point 2 of the spring.
        /// </summary>
        public Vector2 AttachPoint2
        {
            get { return _attachPoint2; }
            set 
            { 
                _attachPoint2 = value;
                if (_spring != null)
                {
                    ((LinearSpring)_spring).AttachPoint2 = value;
                }
            }
        }

        /// <summary>
        /// The spring.
        /// </summary>
        public LinearSpring FSLinearSpring
        {
            // Yields null before the first tick creates the spring, or if _spring is not a
            // LinearSpring.
            get { return _spring as LinearSpring; }
        }

        public override void ProcessTick(Move move, float dt)
        {
            // Creation happens here rather than at registration, once per component; later ticks
            // skip it because _spring is then non-null.
            if (_spring == null)
            {
                _CreateSpring();
            }
            // The base tick runs only after the spring exists.
            base.ProcessTick(move, dt);
        }

        protected override bool _OnRegister(TorqueObject owner)
        {
            if (!base._OnRegister(owner))
            {
                return false;
            }

            // Checked after the base registration succeeds; returning false rejects any owner that
            // is not a T2DSceneObject.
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
    }
}
