/*
 * Drives a player-controlled 2D character: on registration it makes its owner player 0's control
 * object, binds gamepad and keyboard input to stick 0, and asks to be ticked. Each tick reads
 * stick 0 of the incoming Move, picks one of eight direction animations or pauses when the stick
 * is centred, and sets the owner's physics velocity from the same stick. The eight animation slots
 * are plain settable references, and CopyTo carries them over to copies. Registration must succeed
 * before ticking, because the tick callback is added only after the scene object field is set.
 */
using System;
using Microsoft.Xna.Framework.Input;
using RenveBex.Torque.XNA;
using RenveBex.Torque.Core;
using RenveBex.Torque.T2D;
using RenveBex.Torque.Sim;
using RenveBex.Torque.Util;

namespace RenveBex.Torque
{
    /// <summary>
    /// Holds one animation slot per compass direction, chosen each tick from the sign of the
    /// stick's X and Y.
    /// </summary>
    [TorqueXmlSchemaType]
    public class AnimatedCharacterComponent : TorqueComponent, ITickObject
    {

        /// <summary>
        /// Set in _OnRegister and read in ProcessTick for velocity; it is not copied by CopyTo, so
        /// each instance fills it when it registers.
        /// </summary>
        private T2DSceneObject _sceneObject;
        
        #region Properites

        /// <summary>
        /// Gets the Associated SceneObject or null if none.
        /// </summary>
        public T2DSceneObject SceneObject
        {
            // The as-cast yields null rather than throwing when the owner is another kind of
            // object.
            get { return Owner as T2DSceneObject; }
        }

        /// <summary>
        /// Gets the Associated AnimatedSprite or null if none.
        /// </summary>
        public T2DAnimatedSprite AnimatedSprite
        {
            // PlayMyAnimation and the idle branch of ProcessTick dereference this, so they rely on
            // the owner being a T2DAnimatedSprite.
            get { return Owner as T2DAnimatedSprite; }
        }

        /// <summary>
        /// Animation to play when character is travelling North.
        /// </summary>
        public T2DAnimationData AnimNorth
        {
            get { return _animNorth; }
            set { _animNorth = value; }
        }
        /// <summary>
        /// None of the eight slots is given a value in this class; they stay null until set through
        /// their properties.
        /// </summary>
        private T2DAnimationData _animNorth;

        /// <summary>
        /// Animation to play when character is travelling NorthWest.
        /// </summary>
        public T2DAnimationData AnimNorthWest
        {
            get { return _animNorthWest; }
            set { _animNorthWest = value; }
        }
        private T2DAnimationData _animNorthWest;

        /// <summary>
        /// Animation to play when character is travelling West.
        /// </summary>
        public T2DAnimationData AnimWest
        {
            get { return _animWest; }
            set { _animWest = value; }
        }
        private T2DAnimationData _animWest;

        /// <summary>
        /// Animation to play when character is travelling SouthWest.
        /// </summary>
        public T2DAnimationData AnimSouthWest
        {
            get { return _animSouthWest; }
            set { _animSouthWest = value; }
        }
        private T2DAnimationData _animSouthWest;

        /// <summary>
        /// Animation to play when character is travelling South.
        /// </summary>
        public T2DAnimationData AnimSouth
        {
            get { return _animSouth; }
            set { _animSouth = value; }
        }
        private T2DAnimationData _animSouth;

        /// <summary>
        /// Animation to play when character is travelling SouthEast.
        /// </summary>
        public T2DAnimationData AnimSouthEast
        {
            get { return _animSouthEast; }
            set { _animSouthEast = value; }
        }
        private T2DAnimationData _animSouthEast;

        /// <summary>
        /// Animation to play when character is travelling East.
        /// </summary>
        public T2DAnimationData AnimEast
        {
            get { return _animEast; }
            set { _animEast = value; }
        }
        private T2DAnimationData _animEast;

        /// <summary>
        /// Animation to play when character is travelling NorthEast.
        /// </summary>
        public T2DAnimationData AnimNorthEast
        {
            get { return _animNorthEast; }
            set { _animNorthEast = value; }
        }
        private T2DAnimationData _animNorthEast;

        #endregion Properites

        /// <summary>
        /// Handy play animation function.
        /// If the same animation is already playing we won't unnecessarily restart it.
        /// </summary>
        public void PlayMyAnimation(T2DAnimationData animationData)
        {
            // Test if we need to start playing the animation?
            if ((AnimatedSprite.AnimationData != animationData) || (!AnimatedSprite.IsAnimationPlaying))
            {
                // Runs when the requested data differs from the current data or nothing is playing
                // (for example after the idle pause), so holding one direction does not restart
                // the animation every tick.
                AnimatedSprite.PlayAnimation(animationData);
                AnimatedSprite.PlayAnimation();
            }
        }

        #region ITickObject Implementation

        /// <summary>
        /// Derived classes can override this function if desired.
        /// </summary>
        public virtual void ProcessTick(Move move, float dt)
        {
            // With a null move nothing changes, so the velocity set on an earlier tick stays in
            // place.
            if (move != null)
            {
                // Handle Direction.
                if ((move.Sticks[0].X > 0.0f) && (move.Sticks[0].Y > 0.0f))
                {
                    // Diagonals are tested before single axes, so a stick at (0.7, 0.7) plays
                    // NorthEast rather than East; positive Y counts as north.
                    PlayMyAnimation(_animNorthEast);
                }
                else if ((move.Sticks[0].X > 0.0f) && (move.Sticks[0].Y < 0.0f))
                {
                    PlayMyAnimation(_animSouthEast);
                }
                else if ((move.Sticks[0].X < 0.0f) && (move.Sticks[0].Y > 0.0f))
                {
                    PlayMyAnimation(_animNorthWest);
                }
                else if ((move.Sticks[0].X < 0.0f) && (move.Sticks[0].Y < 0.0f))
                {
                    PlayMyAnimation(_animSouthWest);
                }
                else if (move.Sticks[0].X > 0)
                {
                    // Reached only with X above zero and Y exactly zero, since both signed Y cases
                    // were taken above.
                    PlayMyAnimation(_animEast);
                }
                else if (move.Sticks[0].X < 0)
                {
                    PlayMyAnimation(_animWest);
                }
                else if (move.Sticks[0].Y > 0)
                {
                    // Reached only when X is exactly zero.
                    PlayMyAnimation(_animNorth);
                }
                else if (move.Sticks[0].Y < 0)
                {
                    PlayMyAnimation(_animSouth);
                }
                else
                {
                    // Not moving.
                    AnimatedSprite.PauseAnimation();
                }

                // Convert Move input to the velocity of the object along local axes.
                _sceneObject.Physics.VelocityX = move.Sticks[0].X * 25;
                // Each axis is scaled by 25 and Y is negated, so a stick of (1, 1) gives VelocityX
                // 25 and VelocityY -25, and a centred stick gives zero velocity.
                _sceneObject.Physics.VelocityY = -(move.Sticks[0].Y * 25);
            }
        }

        /// <summary>
        /// Left empty, so nothing is smoothed between ticks.
        /// </summary>
        public virtual void InterpolateTick(float k)
        {
        }

        #endregion

        #region TorqueObject

        /// <summary>
        /// Copies only the eight animation references, so a copy shares the same animation data
        /// objects as the source.
        /// </summary>
        public override void CopyTo(TorqueComponent obj)
        {
            base.CopyTo(obj);

            AnimatedCharacterComponent animatedCharacterComponent = obj as AnimatedCharacterComponent;

            animatedCharacterComponent._animNorth           = _animNorth;
            animatedCharacterComponent._animNorthWest       = _animNorthWest;
            animatedCharacterComponent._animWest            = _animWest;
            animatedCharacterComponent._animSouthWest       = _animSouthWest;
            animatedCharacterComponent._animSouth           = _animSouth;
            animatedCharacterComponent._animSouthEast       = _animSouthEast;
            animatedCharacterComponent._animEast            = _animEast;
            animatedCharacterComponent._animNorthEast       = _animNorthEast;
        }
        #endregion

        #region TorqueComponent

        protected override bool _OnRegister(TorqueObject owner)
        {
            // The base registration must succeed first; a false result stops registration before
            // any input or tick setup.
            if (!base._OnRegister(owner))
                return false;

            // Owners that are not scene objects are refused, leaving no input bindings and no tick
            // callback.
            if (!(owner is T2DSceneObject))
                return false;

            // Assigned before the tick callback is added, because ProcessTick writes velocity
            // through this field.
            _sceneObject = owner as T2DSceneObject;

            // Always binds player index 0, so every registered instance takes over that same
            // player's control object and input map.
            _SetupInputMap(_sceneObject, 0, "gamepad0", "keyboard");
            // After this, the tick system calls ProcessTick for the owner with the move built from
            // the bindings below.
            ProcessList.Instance.AddTickCallback(Owner, this);

            return true;
        }

        /// <summary>
        /// Makes the given object the control object of the player at playerIndex, then adds move
        /// bindings to that player's input map for each device that is found.
        /// </summary>
        private void _SetupInputMap(TorqueObject player, int playerIndex, string gamePad, string keyboard)
        {
            PlayerManager.Instance.GetPlayer(playerIndex).ControlObject = player;
            InputMap mapping = PlayerManager.Instance.GetPlayer(playerIndex).InputMap;

            // setup some controls
            int deviceGamePad = InputManager.Instance.FindDevice(gamePad);
            // A negative device index skips this device's bindings, so a missing gamepad leaves
            // keyboard control alone.
            if (deviceGamePad >= 0)
            {
                // Both gamepad bindings feed stick 0, the stick ProcessTick reads.
                mapping.BindMove(deviceGamePad,
                                 (int)Buttons.X,
                                 MoveMapTypes.StickAnalogHorizontal, 0);

                mapping.BindMove(deviceGamePad,
                                 (int)Buttons.Y,
                                 MoveMapTypes.StickAnalogVertical, 0);
            }


            int deviceKeyboard = InputManager.Instance.FindDevice(keyboard);
            if (deviceKeyboard >= 0)
            {
                // Arrow keys map to digital directions on stick 0, giving X and Y the signs
                // ProcessTick tests.
                mapping.BindMove(deviceKeyboard,
                                 (int)Keys.Right,
                                 MoveMapTypes.StickDigitalRight, 0);

                mapping.BindMove(deviceKeyboard,
                                 (int)Keys.Left,
                                 MoveMapTypes.StickDigitalLeft, 0);

                mapping.BindMove(deviceKeyboard,
                                 (int)Keys.Up,
                                 MoveMapTypes.StickDigitalUp, 0);

                mapping.BindMove(deviceKeyboard,
                                 (int)Keys.Down,
                                 MoveMapTypes.StickDigitalDown, 0);


                // WASD is bound to the same stick 0 directions as the arrow keys, so either key
                // set moves the character.
                mapping.BindMove(deviceKeyboard,
                                 (int)Keys.D,
                                 MoveMapTypes.StickDigitalRight, 0);

                mapping.BindMove(deviceKeyboard,
                                 (int)Keys.A,
                                 MoveMapTypes.StickDigitalLeft, 0);

                mapping.BindMove(deviceKeyboard,
                                 (int)Keys.W,
                                 MoveMapTypes.StickDigitalUp, 0);

                mapping.BindMove(deviceKeyboard,
                                 (int)Keys.S,
                                 MoveMapTypes.StickDigitalDown, 0);

            }
        }

        /// <summary>
        /// Only the base unregister runs; nothing in this class removes the tick callback or clears
        /// the input bindings.
        /// </summary>
        protected override void _OnUnregister()
        {
            base._OnUnregister();
        }

        /// <summary>
        /// Adds no interfaces of its own beyond what the base registers.
        /// </summary>
        protected override void _RegisterInterfaces(TorqueObject owner)
        {
            base._RegisterInterfaces(owner);
        }
        #endregion
    }
}
