/*
 * Drives a player character from the player's Move each tick. The left stick picks one of the
 * directional animations, sets horizontal speed, starts a jump, and pulls the character back down
 * while it is airborne. A bound fire command launches a shot through the player's WeaponComponent.
 * _OnRegister sets things up in order: it loads the sound bank, keeps the owner as _sceneObject,
 * binds gamepad and keyboard input to player 0, and then registers ProcessTick as a tick callback.
 * WeaponComponent.FireWeapon reads Direction and PreviousDirection, which are refreshed on every
 * tick that has a Move, to aim its projectiles.
 */
using System;
using System.Collections.Generic;
using RenveBex.Torque.Core;
using RenveBex.Torque.Sim;
using RenveBex.Torque.T2D;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;

namespace StarterGame2D
{
    /// <summary>
    /// Description of AnimatedCharacterComponent.
    /// </summary>
    [TorqueXmlSchemaType]
    public class AnimatedCharacterComponent : TorqueComponent, ITickObject
    {
        #region Properties

        public T2DSceneObject SceneObject
        {
            get { return Owner as T2DSceneObject; }
        }

        public T2DAnimatedSprite AnimatedSprite
        {
            // Null unless the owner is a T2DAnimatedSprite, which PlayMyAnimation and the pause in
            // ProcessTick need.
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

        public float Direction
        {
            // Horizontal stick value from the latest tick with a Move; zero while the stick is
            // centred or pushed only vertically.
            get { return _direction; }
        }

        public float PreviousDirection
        {
            // Last nonzero horizontal value from a purely east or west branch, so it still tells
            // which way the character faced after the stick is released.
            get { return _previous_direction; }
        }

        public bool InTheAir
        {
            // Within this file only the jump branch writes inAir, and it sets it to true; setting
            // it back to false through this property allows the next jump.
            get { return inAir; }
            set { inAir = value; }
        }
        #endregion

        #region Methods

        public void PlayMyAnimation(T2DAnimationData animationData)
        {
            // Restarts only when the requested animation differs or playback has stopped, so
            // calling this every tick keeps a running animation going instead of resetting it.
            if (AnimatedSprite.AnimationData != animationData ||
                !AnimatedSprite.IsAnimationPlaying)
            {
                AnimatedSprite.PlayAnimation(animationData);
                AnimatedSprite.PlayAnimation();


            }
        }

        public virtual void ProcessTick(Move move, float dt)
        {
            // With no Move, none of the input handling runs; only the grounded check at the end
            // still applies.
            if (move != null)
            {
                // Diagonals are tested first, so a jump can only start when X is exactly zero. For
                // example, X = 0.5 and Y = 0.7 plays the north-east animation and never reaches
                // the jump branch.
                if (move.Sticks[0].X > 0 && move.Sticks[0].Y > 0)
                {
                    PlayMyAnimation(_animNorthEast);
                }

                else if (move.Sticks[0].X > 0 && move.Sticks[0].Y < 0)
                {
                    PlayMyAnimation(_animSouthEast);
                }

                else if (move.Sticks[0].X < 0 && move.Sticks[0].Y > 0)
                {
                    PlayMyAnimation(_animNorthWest);
                }

                else if (move.Sticks[0].X < 0 && move.Sticks[0].Y < 0)
                {
                    PlayMyAnimation(_animSouthWest);
                }


                else if (move.Sticks[0].X > 0)
                {
                    PlayMyAnimation(_animEast);
                    // previous_direction is updated only here and in the west branch, not in the
                    // diagonal branches.
                    previous_direction = move.Sticks[0].X;
                }
                else if (move.Sticks[0].X < 0)
                {
                    PlayMyAnimation(_animWest);
                    previous_direction = move.Sticks[0].X;
                }

                else if (move.Sticks[0].Y > 0 && !inAir)
                {
                    inAir = true;

                    Y_Position = _sceneObject.Position.Y;
                    // Positive stick Y means up, but upward motion here is negative VelocityY: -22
                    // with the default jump_velocity. The gravity step below then raises VelocityY
                    // back through zero.
                    _sceneObject.Physics.VelocityY = -jump_velocity;

                    // While previous_direction is still zero, no jump animation is chosen and the
                    // current one continues.
                    if (previous_direction > 0)
                    {
                        PlayMyAnimation(_animNorthEast);
                    }
                    else if (previous_direction < 0)
                    {
                        PlayMyAnimation(_animNorthWest);
                    }

                    _jump = _soundBank.GetCue("jump");
                    _jump.Play();
                }

                else if (move.Sticks[0].Y < 0)
                {


                    // Pressing down only picks a south-facing animation from the last facing
                    // direction; it changes no velocity.
                    if (previous_direction > 0)
                    {
                        PlayMyAnimation(_animSouthEast);
                    }


                    else if (previous_direction < 0)
                    {
                        PlayMyAnimation(_animSouthWest);
                    }






                }
                else
                {
                    // With the stick centred, the current animation freezes on its frame instead
                    // of switching.
                    AnimatedSprite.PauseAnimation();

                }


                // Stored after the branches so FireWeapon sees this tick's stick X and the last
                // facing direction.
                _direction = move.Sticks[0].X;
                _previous_direction = previous_direction;
                // Speed scales linearly with stick X: X = -1 gives VelocityX -25, X = 0.4 gives
                // 10, and centring the stick stops horizontal motion at once.
                _sceneObject.Physics.VelocityX = move.Sticks[0].X * 25;

                if (inAir)
                {
                    // Adds 10 per second to VelocityY while airborne. At dt = 0.033 that is about
                    // 0.33 per tick, so a jump starting at -22 turns downward after roughly 67
                    // ticks.
                    _sceneObject.Physics.VelocityY += 10 * dt;
                }


            }
            // Runs even with a null Move, holding vertical velocity at zero whenever the character
            // is not in the air.
            if (!inAir)
            {
                _sceneObject.Physics.VelocityY = 0;
            }
        }

        public virtual void InterpolateTick(float k)
        {
        }

        public override void CopyTo(TorqueComponent obj)
        {
            base.CopyTo(obj);
            // The target must be an AnimatedCharacterComponent. _sceneObject and the direction
            // values are not copied, because _OnRegister and ProcessTick set them.
            AnimatedCharacterComponent newObject = obj as AnimatedCharacterComponent;

            newObject._animNorth = _animNorth;
            newObject._animNorthWest = _animNorthWest;
            newObject._animWest = _animWest;
            newObject._animSouthWest = _animSouthWest;
            newObject._animSouth = _animSouth;
            newObject._animSouthEast = _animSouthEast;
            newObject._animEast = _animEast;
            newObject._animNorthEast = _animNorthEast;
            newObject._waveBank = _waveBank;
            newObject._soundBank = _soundBank;
            newObject._Fireball = _Fireball;
            newObject._jump = _jump;
        }

        /// <summary>
        /// Upward launch speed, applied as -jump_velocity when a jump starts.
        /// </summary>
        int jump_velocity = 22;
        public void Fire()
        {
            // Relies on an object registered under the name "Player" that carries both
            // PlayerManagerComponent and WeaponComponent.
            T2DSceneObject player = TorqueObjectDatabase.Instance.FindObject<T2DSceneObject>("Player");


            PlayerManagerComponent playerManager = player.Components.FindComponent<PlayerManagerComponent>();
            // Any nonzero ammo count allows a shot, and each shot removes one.
            if (playerManager.Ammo != 0)
            {

                WeaponComponent weapon = player.Components.FindComponent<WeaponComponent>();
                // The rotation is passed as the aim angle, but FireWeapon picks the left or right
                // direction itself from Direction and PreviousDirection.
                weapon.DirectionAngle = SceneObject.Rotation;
                weapon.FireWeapon();
                _Fireball = _soundBank.GetCue("Fireball");
                _Fireball.Play();

                playerManager.Ammo -= 1;

            }
        }

        protected override bool _OnRegister(TorqueObject owner)
        {
            // Owners that are not T2DSceneObjects are rejected, so _sceneObject, which ProcessTick
            // uses throughout, is set whenever registration succeeds.
            if (!base._OnRegister(owner) || !(owner is T2DSceneObject))
                return false;

            _soundBank = new SoundBank(Game.Instance.Engine.SFXDevice, "data/sounds/Sound Bank.xsb");
            _sceneObject = owner as T2DSceneObject;
            _SetupInputMap(_sceneObject, 0, "gamepad0", "keyboard");
            // Registered last, so ProcessTick does not run before _sceneObject and the input
            // bindings exist.
            ProcessList.Instance.AddTickCallback(Owner, this);


            return true;
        }
        private void _SetupInputMap(TorqueObject player, int playerIndex, string gamePad, string keyboard)
        {
            // Makes the owner the control object of player 0, so that player's Moves reach
            // ProcessTick.
            PlayerManager.Instance.GetPlayer(playerIndex).ControlObject = player;
            InputMap input = PlayerManager.Instance.GetPlayer(playerIndex).InputMap;

            int gamePadIndex = InputManager.Instance.FindDevice(gamePad);
            // A negative index means the device was not found; its bindings are skipped and the
            // other device can still bind.
            if (gamePadIndex >= 0)
            {
                // Both thumbstick axes feed stick 0, which ProcessTick reads as Sticks[0].
                input.BindMove(gamePadIndex, GamePadThumbstickX, MoveMapTypes.StickAnalogHorizontal, 0);
                input.BindMove(gamePadIndex, GamePadThumbstickY, MoveMapTypes.StickAnalogVertical, 0);
                input.BindCommand(gamePadIndex, GamePadFireButton, Fire, null);

            }

            int keyboardIndex = InputManager.Instance.FindDevice(keyboard);
            if (keyboardIndex >= 0)
            {
                // WASD and the arrow keys map to the same digital directions of stick 0, so either
                // set steers.
                input.BindMove(keyboardIndex, (int)Keys.D, MoveMapTypes.StickDigitalRight, 0);
                input.BindMove(keyboardIndex, (int)Keys.A, MoveMapTypes.StickDigitalLeft, 0);
                input.BindMove(keyboardIndex, (int)Keys.W, MoveMapTypes.StickDigitalUp, 0);
                input.BindMove(keyboardIndex, (int)Keys.S, MoveMapTypes.StickDigitalDown, 0);

                input.BindMove(keyboardIndex, (int)Keys.Right, MoveMapTypes.StickDigitalRight, 0);
                input.BindMove(keyboardIndex, (int)Keys.Left, MoveMapTypes.StickDigitalLeft, 0);
                input.BindMove(keyboardIndex, (int)Keys.Up, MoveMapTypes.StickDigitalUp, 0);
                input.BindMove(keyboardIndex, (int)Keys.Down, MoveMapTypes.StickDigitalDown, 0);

                // F on the keyboard runs Fire, the same as the gamepad fire button.
                input.BindCommand(keyboardIndex, (int)Keys.F, Fire, null);


            }

        }

        protected override void _OnUnregister()
        {
            base._OnUnregister();
        }

        protected override void _RegisterInterfaces(TorqueObject owner)
        {
            base._RegisterInterfaces(owner);
        }
        #endregion
        #region Member variables
        /// <summary>
        /// Raw gamepad input codes passed to BindMove and BindCommand.
        /// </summary>
        const int GamePadThumbstickX = 16384;
        const int GamePadThumbstickY = 2048;
        const int GamePadFireButton = 1024;

        /// <summary>
        /// Working copy of the facing direction; _previous_direction below is the value exposed
        /// through PreviousDirection.
        /// </summary>
        float previous_direction;
        T2DSceneObject _sceneObject;

        T2DAnimationData _animNorth;

        T2DAnimationData _animNorthWest;

        T2DAnimationData _animWest;

        T2DAnimationData _animSouthWest;

        T2DAnimationData _animSouth;

        T2DAnimationData _animSouthEast;

        T2DAnimationData _animEast;

        T2DAnimationData _animNorthEast;

        float _direction;

        float _previous_direction;

        float Y_Position;

        bool inAir;

        WaveBank _waveBank;
        SoundBank _soundBank;
        Cue _Fireball;

        Cue _jump;



        #endregion
    }
}
