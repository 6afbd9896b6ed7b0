/*
 * Gives a scene object health, which WeaponComponent.ApplyDamage lowers through ReduceHealth and
 * IncreaseHealth raises up to MaxHealth. When health reaches zero, destruction does four things:
 * it places a clone of the optional particle effect at the object's position, plays the
 * "explosion" cue, decrements Badguys on the "Player" object's PlayerManagerComponent, and marks
 * the owner for deletion. Health and MaxHealth default to 10 through their schema attributes.
 */
using System;
using System.Collections.Generic;
using RenveBex.Torque.Core;
using RenveBex.Torque.Sim;
using RenveBex.Torque.T2D;
using Microsoft.Xna.Framework.Audio;

namespace StarterGame2D
{
    /// <summary>
    /// Description of DestructibleComponent.
    /// </summary>
    [TorqueXmlSchemaType]
    public class DestructibleComponent : TorqueComponent, ITickObject
    {
        #region Properties

        [TorqueXmlSchemaType(DefaultValue = "10")]
        public float Health
        {
            get { return _health; }
            set { _health = value; }
        }

        [TorqueXmlSchemaType(DefaultValue = "10")]
        public float MaxHealth
        {
            get { return _maxHealth; }
            set { _maxHealth = value; }
        }

        public T2DParticleEffect DestructionEffect
        {
            get { return _destructionEffect; }
            set { _destructionEffect = value; }
        }
        #endregion

        #region Methods


        public virtual void ProcessTick(Move move, float dt)
        {

        }

        public virtual void InterpolateTick(float k)
        {
        }

        public override void CopyTo(TorqueComponent obj)
        {
            base.CopyTo(obj);
            // Direct cast, so copying into a component of another type throws
            // InvalidCastException.
            DestructibleComponent DestructibleObject = (DestructibleComponent)obj;
            DestructibleObject.MaxHealth = MaxHealth;
            DestructibleObject.Health = Health;
            // The effect template reference is shared with the copy; each destruction clones it.
            DestructibleObject.DestructionEffect = DestructionEffect;
            DestructibleObject._waveBank = _waveBank;
        }

        /// <summary>
        /// Destruction happens once, on the first call where health is at or below zero; hits
        /// before the deferred delete only lower health further.
        /// </summary>
        public void ReduceHealth(float value, TorqueObject damageSource)
        {
            // No lower clamp: a hit of 15 on 10 health leaves -5.
            _health -= value;

            // The MarkForDelete check keeps later hits from repeating the effect, the sound and
            // the Badguys decrement, so each object is counted once.
            if (_health <= 0f && !Owner.MarkForDelete)
            {
                if (_destructionEffect != null)
                {
                    // The template is cloned so it stays unchanged for other objects.
                    T2DParticleEffect effect = _destructionEffect.Clone() as T2DParticleEffect;

                    effect.Position = ((T2DSceneObject)Owner).Position;

                    TorqueObjectDatabase.Instance.Register(effect);
                }

                _explosion = _soundBank.GetCue("explosion");
                _explosion.Play();
                T2DSceneObject player = TorqueObjectDatabase.Instance.FindObject<T2DSceneObject>("Player");

                PlayerManagerComponent playerManager = player.Components.FindComponent<PlayerManagerComponent>();

                // Each destroyed object lowers the player's enemy count by exactly one.
                playerManager.Badguys -= 1;


                Owner.MarkForDelete = true;
            }
        }

        public void IncreaseHealth(float value, TorqueObject providingSource)
        {
            // Adds first, then clamps: 8 health plus 5 with MaxHealth 10 gives 13, then 10.
            _health += value;

            if (_health >= _maxHealth)
            {
                _health = _maxHealth;
            }
        }
        protected override bool _OnRegister(TorqueObject owner)
        {
            if (!base._OnRegister(owner) || !(owner is T2DSceneObject))
                return false;
            // Each registration replaces the static bank that all instances share.
            _soundBank = new SoundBank(Game.Instance.Engine.SFXDevice, "data/sounds/Sound Bank.xsb");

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
        #endregion
        #region Member variables

        float _health;

        float _maxHealth;

        T2DParticleEffect _destructionEffect;

        WaveBank _waveBank;
        static SoundBank _soundBank;
        static Cue _explosion;
        #endregion
    }
}
