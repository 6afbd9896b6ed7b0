using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using RenveBex.Torque.Core;
using RenveBex.Torque.Sim;
using RenveBex.Torque.T2D;
using RenveBex.Torque.XNA;
using M = System.Math;

namespace StarterGame2D
{
	/// <summary>
	/// An example component that allows objects to be destroyed.  The component has a max and current health
	/// that can be adjusted by getting shot and/or healed.  A particle effect can be played when the object
	/// is destoryed as well.
	/// </summary>
	[TorqueXmlSchemaType]
	public class DestructibleComponent : TorqueComponent, ITickObject
	{
		private float _health;
		private float _maxHealth;
		private string _soundEffect = "";
		private T2DParticleEffect _destructionEffect;

		/// <summary>
		/// The attached SceneObject.
		/// </summary>
		public T2DSceneObject SceneObject
		{
			get { return Owner as T2DSceneObject; }
		}

		/// <summary>
		/// The Player's current health, initially set to the MaxHealth.
		/// </summary>
		[TorqueXmlSchemaType(DefaultValue = "10")]
		public float Health
		{
			get { return _health; }
			set { _health = value; }
		}

		/// <summary>
		/// The Player's maximum health.
		/// </summary>
		[TorqueXmlSchemaType(DefaultValue = "10")]
		public float MaxHealth
		{
			get { return _maxHealth; }
			set { _maxHealth = value; }
		}

		/// <summary>
		/// A sound effect to be played when the object is destroyed.
		/// </summary>
		public string SoundEffect
		{
			get { return _soundEffect; }
			set { _soundEffect = value; }
		}

		/// <summary>
		/// A particle effect to be played when the object is destroyed.
		/// </summary>
		public T2DParticleEffect DestructionEffect
		{
			get { return _destructionEffect; }
			set { _destructionEffect = value; }
		}

		/// <summary>
		/// Part of the ITickObject interface. This is called every network tick. Here you may apply forces to
		/// objects, check server-side logic, and perform other actions to affect behavior of the component.
		/// </summary>
		/// <param name="move">Any move actions that may have been passed to the sim by the client.</param>
		/// <param name="dt">The elapsed time, in seconds, of the current tick (typically 0.032).</param>
		public virtual void ProcessTick(Move move, float dt)
		{
		}

		/// <summary>
		/// Part of the ITickObject interface. This is called every client tick to allow you to adjust any client-related
		/// rendering details like particle effects, while using k (provided above) to provide a smooth visual transition
		/// between network ticks.
		/// </summary>
		/// <param name="k">A value from 0 to 1 describing how much time is left until the next network tick.</param>
		public virtual void InterpolateTick(float k)
		{
		}

		/// <summary>
		/// Copy this special component.
		/// </summary>
		/// <param name="obj">The component to copy to.</param>
		public override void CopyTo(TorqueComponent obj)
		{
			base.CopyTo(obj);
			DestructibleComponent component = (DestructibleComponent)obj;

			component.MaxHealth = MaxHealth;
			// Health is copied as it stands, so a clone of a damaged template starts damaged.
			component.Health = Health;
			component.DestructionEffect = DestructionEffect;
			component.SoundEffect = SoundEffect;
		}

		/// <summary>
		/// This function reduces the health by the value passed in, marks the object for deletion and
		/// plays the destruction effect at the location of the deleted object.
		/// </summary>
		/// <param name="value">How much to reduce the health by.</param>
		/// <param name="damageSource">Where the damage is coming from (not currently used).</param>
		public void ReduceHealth(float value, TorqueObject damageSource)
		{
			// No lower bound. Health can go negative, but the destruction steps run only once,
			// not again for later hits on an object already marked for deletion.
			_health -= value;
			if (_health <= 0 && !Owner.MarkForDelete)
			{
				//do the effect/delete
				if (!_soundEffect.Equals(""))
				{
					SoundComponent sound = Owner.Components.FindComponent<SoundComponent>();
					sound.PlaySound(_soundEffect);
				}
				if (_destructionEffect != null)
				{
					// The effect is a clone, so the template stays unregistered and can be reused
					// for later deaths.
					T2DParticleEffect Effect = _destructionEffect.Clone() as T2DParticleEffect;
					Effect.Position = (Owner as T2DSceneObject).Position;
					TorqueObjectDatabase.Instance.Register(Effect);
				}
				// Deletion is deferred by marking, so the owner stays valid for the rest of the
				// current collision handling.
				Owner.MarkForDelete = true;
			}
		}

		/// <summary>
		/// Increalses the health of the component up to the max health value.
		/// </summary>
		/// <param name="value">The amount to heal.</param>
		/// <param name="providingSource">The origin of the healing; this variable is not currently used.</param>
		public void IncreaseHealth(float value, TorqueObject providingSource)
		{
			_health += value;
			// Healing is capped at MaxHealth. Example: 8 plus 5 with a maximum of 10 gives 10.
			if (_health >= _maxHealth)
				_health = _maxHealth;
		}

		protected override bool _OnRegister(TorqueObject owner)
		{
			if (!base._OnRegister(owner) || !(owner is T2DSceneObject)) return false;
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
