/*
 * Chooses and plays one of eight directional walking animations for an enemy sprite on each tick,
 * based on the sign of its physics velocity, and pauses the animation when the sprite stands
 * still. On registration it requires a T2DSceneObject owner and adds one to the Badguys count held
 * by the PlayerManagerComponent on the scene object named "Player". It then registers itself for
 * tick callbacks. ProcessTick relies on the scene object cached at that point. GroundComponent's
 * trigger callbacks set InTheAir, and PlayerManagerComponent checks for this component to decide
 * whether a collision removes an enemy from the count.
 */
using System;
using System.Collections.Generic;
using RenveBex.Torque.Core;
using RenveBex.Torque.GUI;
using RenveBex.Torque.MathUtil;
using RenveBex.Torque.Sim;
using RenveBex.Torque.T2D;

namespace StarterGame2D
{
    [TorqueXmlSchemaType]
    public class AnimatedBadguyComponent : TorqueComponent, ITickObject
    {
        /// <summary>
        /// The scene object to which this component is attached.
        /// </summary>
        private T2DSceneObject _sceneObject;

        /// <summary>
        /// The animations that we can play
        /// </summary>
        private T2DAnimationData _animNorth;
        private T2DAnimationData _animNorthWest;
        private T2DAnimationData _animWest;
        private T2DAnimationData _animSouthWest;
        private T2DAnimationData _animSouth;
        private T2DAnimationData _animSouthEast;
        private T2DAnimationData _animEast;
        private T2DAnimationData _animNorthEast;
        private T2DAnimationData _animDeath;
        private T2DAnimationData _animMidJump;

        /// <summary>
        /// The scene object to which we're attached (convenience accessor)
        /// </summary>
        public T2DSceneObject SceneObject
        {
            get { return Owner as T2DSceneObject; }
        }

        /// <summary>
        /// The animated sprite to which we're attached (convenience accessor)
        /// </summary>
        public T2DAnimatedSprite AnimatedSprite
        {
            // Null when the owner is a scene object but not an animated sprite; PlayMyAnimation
            // and ProcessTick dereference it, so the owner must be a T2DAnimatedSprite.
            get { return Owner as T2DAnimatedSprite; }
        }


        public T2DAnimationData AnimNorth
        {
            get { return _animNorth; }
            set { _animNorth = value; }
        }
        public T2DAnimationData AnimNorthWest
        {
            get { return _animNorthWest; }
            set { _animNorthWest = value; }
        }
        public T2DAnimationData AnimWest
        {
            get { return _animWest; }
            set { _animWest = value; }
        }
        public T2DAnimationData AnimSouthWest
        {
            get { return _animSouthWest; }
            set { _animSouthWest = value; }
        }
        public T2DAnimationData AnimSouth
        {
            get { return _animSouth; }
            set { _animSouth = value; }
        }
        public T2DAnimationData AnimSouthEast
        {
            get { return _animSouthEast; }
            set { _animSouthEast = value; }
        }
        public T2DAnimationData AnimEast
        {
            get { return _animEast; }
            set { _animEast = value; }
        }
        public T2DAnimationData AnimNorthEast
        {
            get { return _animNorthEast; }
            set { _animNorthEast = value; }
        }
        public T2DAnimationData AnimDeath
        {
            get { return _animDeath; }
            set { _animDeath = value; }
        }

        public T2DAnimationData MidJump
        {
            get { return _animMidJump; }
            set { _animMidJump = value; }
        }
        /// <summary>
        /// Set by GroundComponent: false when the enemy enters a ground trigger while moving
        /// downward, true when it leaves a ground trigger.
        /// </summary>
        private bool inAir;
        public bool InTheAir
        {
            get { return inAir; }
            set { inAir = value; }
        }
      
        /// <summary>
        /// Starts playback only when the requested animation differs from the current one or
        /// nothing is playing, so calling it every tick with the same data keeps the running
        /// animation going instead of starting it again on each tick.
        /// </summary>
        public void PlayMyAnimation(T2DAnimationData animationData)
        {
            if (AnimatedSprite.AnimationData != animationData || !AnimatedSprite.IsAnimationPlaying)
            {
                AnimatedSprite.PlayAnimation(animationData);
                AnimatedSprite.PlayAnimation();
            }
        }


        /// <summary>
        /// Diagonals are tested before the single-axis directions, because a velocity with both
        /// components nonzero would otherwise match the East or West test first. Negative Y counts
        /// as north. Example: VelocityX = 3, VelocityY = -2 matches the first branch and plays
        /// NorthEast; VelocityX = 0, VelocityY = 2 falls through to South.
        /// </summary>
        public virtual void ProcessTick(RenveBex.Torque.Sim.Move move, float dt)
        {
          
          

            if (_sceneObject.Physics.VelocityX > 0 && _sceneObject.Physics.VelocityY < 0)
            {
                PlayMyAnimation(_animNorthEast);
            }
            else if (_sceneObject.Physics.VelocityX > 0 && _sceneObject.Physics.VelocityY > 0)
            {
                PlayMyAnimation(_animSouthEast);
            }
            else if (_sceneObject.Physics.VelocityX < 0 && _sceneObject.Physics.VelocityY < 0)
            {
                PlayMyAnimation(_animNorthWest);
            }
            else if (_sceneObject.Physics.VelocityX < 0 && _sceneObject.Physics.VelocityY > 0)
            {
                PlayMyAnimation(_animSouthWest);
            }
            else if (_sceneObject.Physics.VelocityX > 0)
            {
                PlayMyAnimation(_animEast);
            }
            else if (_sceneObject.Physics.VelocityX < 0)
            {
                PlayMyAnimation(_animWest);
            }
            else if (_sceneObject.Physics.VelocityY < 0)
            {
                PlayMyAnimation(_animNorth);
            }
            else if (_sceneObject.Physics.VelocityY > 0)
            {
                PlayMyAnimation(_animSouth);
            }
            else
            {
                // Reached only when both velocity components are exactly zero, so the current
                // frame is held rather than switching to another animation.
                AnimatedSprite.PauseAnimation();
            }
        }

        public virtual void InterpolateTick(float k)
        {
        }

        /// <summary>
        /// Copies the eight directional animation references onto the clone; the cast result is
        /// used directly, so obj must be an AnimatedBadguyComponent.
        /// </summary>
        public override void CopyTo(TorqueComponent obj)
        {
            base.CopyTo(obj);

            AnimatedBadguyComponent component = obj as AnimatedBadguyComponent;
            component._animNorth = this._animNorth;
            component._animNorthWest = this._animNorthWest;
            component._animWest = this._animWest;
            component._animSouthWest = this._animSouthWest;
            component._animSouth = this._animSouth;
            component._animSouthEast = this._animSouthEast;
            component._animEast = this._animEast;
            component._animNorthEast = this._animNorthEast;
        }

        /// <summary>
        /// Rejects owners that are not T2DSceneObject before touching any state. The "Player"
        /// object and its PlayerManagerComponent must already exist when an enemy registers, since
        /// both lookups are used directly, and each registered enemy raises Badguys by one. The
        /// tick callback is added last, so ProcessTick runs only once _sceneObject is set.
        /// </summary>
        protected override bool _OnRegister(TorqueObject owner)
        {
            if (!base._OnRegister(owner) || !(owner is T2DSceneObject))
                return false;

            _sceneObject = owner as T2DSceneObject;
            T2DSceneObject player = TorqueObjectDatabase.Instance.FindObject<T2DSceneObject>("Player");
            PlayerManagerComponent playerManager = player.Components.FindComponent<PlayerManagerComponent>();
            playerManager.Badguys += 1;
            RenveBex.Torque.Sim.ProcessList.Instance.AddTickCallback(Owner, this);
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
