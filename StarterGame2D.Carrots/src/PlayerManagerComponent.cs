/*
 * Keeps the player's lives, coins, score, ammo and remaining enemy count. It also supplies static
 * collision handlers for potions and hazards, which find this component on the colliding object
 * and update it. The handlers are static and use a static sound bank created when the component
 * registers, so a PlayerManagerComponent must be registered before any of them fire. When a hazard
 * collision brings lives to zero, it calls Game.ShowGameOver.
 */
using System;
using System.Collections.Generic;
using RenveBex.Torque.Core;
using RenveBex.Torque.GUI;
using RenveBex.Torque.MathUtil;
using RenveBex.Torque.Sim;
using RenveBex.Torque.T2D;
using Microsoft.Xna.Framework;

namespace StarterGame2D
{
    [TorqueXmlSchemaType]
    public class PlayerManagerComponent: TorqueComponent, ITickObject
    {
        private int _lives;
        public int Lives
        {
            get { return _lives; }
            set { _lives = value; }
        }

        private int _coins;
        public int Coins
        {
            get { return _coins; }
        }

        private int _score;
        public int Score
        {
            get { return _score; }
            set { _score = value; }
        }

        private int _ammo;
        public int Ammo
        {
            get { return _ammo; }
            set { _ammo = value; }
        }

        /// <summary>
        /// Set in _OnRegister from the ammo value the component starts with, so the configured
        /// starting Ammo also fixes how much each potion adds.
        /// </summary>
        private int _ammoPerPotion = 0;
        public static T2DOnCollisionDelegate AddAmmo
        {
            get { return AddMoreAmmo; }
        }
        public static T2DOnCollisionDelegate KillPlayer
        {
            get { return TakePlayerLife; }
        }
        /// <summary>
        /// Raised by each AnimatedBadguyComponent as it registers and lowered in TakePlayerLife
        /// when an enemy hits the player.
        /// </summary>
        private int _badguys;
        public int Badguys
        {
            get { return _badguys; }
            set { _badguys = value; }
        }
        private Microsoft.Xna.Framework.Audio.WaveBank _waveBank;
        private static Microsoft.Xna.Framework.Audio.SoundBank _soundBank;
        private static Microsoft.Xna.Framework.Audio.Cue _death;
        private Microsoft.Xna.Framework.Audio.Cue _laugh;
        private static Microsoft.Xna.Framework.Audio.Cue _potion;
        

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

        /// <summary>
        /// Every 10 coins become one extra life. Example: 8 coins plus 3 gives 11, which exceeds 9,
        /// so lives goes up by one and coins resets to 0, dropping the extra 1.
        /// </summary>
        public void PlayerScores(int coins, int score)
        {
            _coins += coins;
            _score += score;
            if (_coins > 9)
            {
                _lives++;
                _laugh = _soundBank.GetCue("laugh");
                _laugh.Play();
                _coins = 0;
            }
        }

        /// <summary>
        /// ourObject is the potion, and theirObject is expected to carry a PlayerManagerComponent.
        /// While the player has lives left, the handler adds _ammoPerPotion ammo and 150 points,
        /// plays the potion cue and deletes the potion. With no lives left, the potion stays in the
        /// scene.
        /// </summary>
        public static void AddMoreAmmo(T2DSceneObject ourObject, T2DSceneObject theirObject, T2DCollisionInfo info,
                                      ref T2DResolveCollisionDelegate resolve,
                                      ref T2DCollisionMaterial physicsMaterial)
        {
            PlayerManagerComponent player = theirObject.Components.FindComponent<PlayerManagerComponent>();
            if (player.Lives >0 )
            {
                player._ammo = player._ammo + player._ammoPerPotion;
                player._score += 150;
                _potion = _soundBank.GetCue("potion");
                _potion.Play();
                
                ourObject.MarkForDelete = true;
            }
        }

        /// <summary>
        /// ourObject is the hazard. The death cue plays only while lives are above zero, but every
        /// hit takes a life and deletes the hazard. Game over is shown only on the hit that brings
        /// lives to exactly 0, e.g. 1 to 0; a later hit takes lives to -1 without showing it again.
        /// </summary>
        public static void TakePlayerLife(T2DSceneObject ourObject, T2DSceneObject theirObject, T2DCollisionInfo info,
                                      ref T2DResolveCollisionDelegate resolve,
                                      ref T2DCollisionMaterial physicsMaterial)
        {
            PlayerManagerComponent player = theirObject.Components.FindComponent<PlayerManagerComponent>();
            if (player != null)
            {
                if (player.Lives > 0)
                {
                    _death = _soundBank.GetCue("death");
                    _death.Play();
                }
                player._lives--;
                // Only hazards carrying an AnimatedBadguyComponent lower the enemy count; other
                // hazards just cost a life.
                AnimatedBadguyComponent badguy = ourObject.Components.FindComponent<AnimatedBadguyComponent>();
                if (badguy != null)
                {
                    // We have reached a chance of winning
                    player.Badguys-=1;
                    
                }
                
                ourObject.MarkForDelete = true;

                if (player._lives == 0)
                {
                    Game.Instance.ShowGameOver();    
                }
            }
        }

        protected override bool _OnRegister(TorqueObject owner)
        {
            // We don't do anything but track this object's position and
            // rotation, and those are handled by T2DSceneObject.
            if (!base._OnRegister(owner) || !(owner is T2DSceneObject))
                return false;

            // Each registration replaces the shared static sound bank that the static handlers and
            // PlayerScores read cues from.
            _soundBank = new Microsoft.Xna.Framework.Audio.SoundBank(Game.Instance.Engine.SFXDevice, "data/sounds/Sound Bank.xsb");
            _ammoPerPotion = _ammo;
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
