using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using M = System.Math;
using RenveBex.Torque.Sim;
using RenveBex.Torque.Core;
using RenveBex.Torque.T2D;
using RenveBex.Torque.XNA;

namespace StarterGame2D
{
	/// <summary>
	/// Fires projectiles from the owner's position when its named event is posted, and holds the
	/// collision callbacks that apply damage, score and lives when those projectiles hit.
	/// </summary>
	[TorqueXmlSchemaType]
	public class WeaponComponent : TorqueComponent, ITickObject
	{
		/// <summary>
		/// Who get's his projectiles rekt?
		/// </summary>
		private TorqueObjectType _enemyType;

		/// <summary>
		/// The Amount of Damage a Projectile can do
		/// </summary>
		
		static int _hitPoints;

		/// <summary>
		/// How fast is the Projectile?
		/// </summary>
		private float _shotSpeed;

		/// <summary>
		/// The direction the projectile will travel after being fired.
		/// </summary>
		/// <remarks>
		/// Despite the name, this is actually a unit vector generated from the DirectionAngle property.
		/// It will be NormalizedZero if DirectionAngle isn't set.
		/// </remarks>
		private Vector2 _direction;

		/// <summary>
		/// The projectile template that will be fired by the weapon.
		/// </summary>
		private T2DSceneObject _projectileTemplate;

		/// <summary>
		/// The name of the event to create or manage.
		/// </summary>
		private string _fireweaponEventName;

		/// <summary>
		/// The event that makes this weapon fire when it is posted.
		/// </summary>
		private TorqueEvent<string> _fireweaponEvent;
		
		/// <summary>
		/// The attached SceneObject.
		/// </summary>
		public T2DSceneObject SceneObject
		{
			get { return Owner as T2DSceneObject; }
		}

		/// <summary>
		/// Who get's his projectiles rekt?
		/// </summary>
		public TorqueObjectType EnemyType
		{
			get { return _enemyType; }
			set { _enemyType = value; }
		}

		/// <summary>
		/// The Amount of Damage a Projectile can do
		/// </summary>
		[TorqueXmlSchemaType(DefaultValue = "5")]
		public int HitPoints
		{
			// The backing field is static, so every WeaponComponent shares one damage value and
			// the last one set applies to all projectiles.
			get { return _hitPoints; }
			set { _hitPoints = value; }
		}

		/// <summary>
		/// How fast is the Projectile?
		/// </summary>
		[TorqueXmlSchemaType(DefaultValue = "100")]
		public float ShotSpeed
		{
			get { return _shotSpeed; }
			set { _shotSpeed = value; }
		}
		
		/// <summary>
		/// The projectile template to fire.
		/// </summary>
		public T2DSceneObject ProjectileTemplate
		{
			get { return _projectileTemplate; }
			set { _projectileTemplate = value; }
		}

		/// <summary>
		/// The direction that the projectile will automatically travel.
		/// </summary>
		/// <remarks>
		/// This value will be NormalizedZero if the DirectionAngle is not set.
		/// </remarks>
		public Vector2 Direction
		{
			get { return _direction; }
			set { _direction = value; }
		}

		/// <summary>
		/// Sets the Direction vector based on a provided angle, in degrees, for the projectile.
		/// </summary>
		public float DirectionAngle
		{
			// Write-only. The angle is in degrees and is turned into a unit vector, so ShotSpeed
			// alone sets the projectile's speed.
			set { _direction = T2DVectorUtil.VectorFromAngle(value); }
		}

		[TorqueXmlSchemaType]
		public static T2DOnCollisionDelegate WeaponDamage
		{
			// Each read creates a new delegate for ApplyDamage. This lets a projectile template
			// name the handler in XML.
			get { return new T2DOnCollisionDelegate(ApplyDamage); }
		}
		
		[TorqueXmlSchemaType]
		public static T2DOnCollisionDelegate WeaponDamageToWasp
		{
			get { return new T2DOnCollisionDelegate(ApplyDamageToWasp); }
		}

		[TorqueXmlSchemaType]
		public static T2DOnCollisionDelegate WeaponDamageToSpider
		{
			get { return new T2DOnCollisionDelegate(ApplyDamageToSpider); }
		}

		/// <summary>
		/// The name of the event to create tor manage.
		/// </summary>
		[TorqueXmlSchemaType(DefaultValue = "FireWeapon")]
		public string FireWeaponEventName
		{
			get { return _fireweaponEventName; }
			set { _fireweaponEventName = value; }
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
			WeaponComponent component = obj as WeaponComponent;

			component.EnemyType = EnemyType;
			component.HitPoints = HitPoints;
			component.ShotSpeed = ShotSpeed;
			component.ProjectileTemplate = ProjectileTemplate;
			component.FireWeaponEventName = FireWeaponEventName;
			component.Direction = Direction;
		}

		/// <summary>
		/// This function will use the ProjectileTemplate to create a projectile
		/// and launch it from the owner's position.
		/// </summary>
		public void FireWeapon()
		{
			// Throws if no template has been set or found, since the clone is used without a null
			// check.
			T2DSceneObject p = _projectileTemplate.Clone() as T2DSceneObject;
			p.Position = SceneObject.Position;
			// The projectile collides only with the configured enemy type, which picks the objects
			// it can damage.
			p.Collision.CollidesWith = _enemyType;
			p.Rotation = SceneObject.Rotation;
			// Example: a unit direction of (0, -1) with ShotSpeed 100 gives a velocity of (0,
			// -100).
			p.Physics.Velocity = _direction * _shotSpeed;
			TorqueObjectDatabase.Instance.Register(p);

			//sound
			T2DSceneObject cage = TorqueObjectDatabase.Instance.FindObject<T2DSceneObject>("Cage");
			// The shot sound plays through the object named "Cage". If that object or its
			// SoundComponent is missing, the shot is silent.
			if (cage != null)
			{
				SoundComponent sc = cage.Components.FindComponent<SoundComponent>();
				if (sc != null)
					sc.PlaySound(sc.FixedSoundName);
			}
		}
		/// <summary>
		/// Collision callback for player shots. It applies damage, then scores by the first four
		/// letters of the target's name.
		/// </summary>
		public static void ApplyDamage(T2DSceneObject ourObject, T2DSceneObject theirObject,
			T2DCollisionInfo info, ref T2DResolveCollisionDelegate resolve, ref T2DCollisionMaterial physicsMaterial)
		{
			// Targets without a DestructibleComponent take no damage and give no score.
			DestructibleComponent d = theirObject.Components.FindComponent<DestructibleComponent>();
			if (d != null)
			{
				d.ReduceHealth(_hitPoints, theirObject);
				//score
				string namePrefix;
				// Any non-empty name shorter than four characters makes Substring throw.
				if (theirObject.Name.Equals(""))
					namePrefix = "?";
				else
					namePrefix = theirObject.Name.Substring(0, 4);
				switch (namePrefix)
				{
					case "Head":
						Game.Instance.GameState.Score += 600;
						Game.Instance.GameState.NumberOfSegmentsRemaining--;
						// Hitting the last segment wins the game. Otherwise the segment behind the
						// hit one is promoted to a head.
						if (Game.Instance.GameState.NumberOfSegmentsRemaining < 1)
						{
							Game.Instance.WinScreen();
						}
						else
						{
							// 4 is the length of "Head", so the number after that prefix is parsed
							// as the segment index.
							ChangeChild(theirObject, 4);
						}
						break;
					case "Segm":
						Game.Instance.GameState.Score += 500;
						Game.Instance.GameState.NumberOfSegmentsRemaining--;
						if (Game.Instance.GameState.NumberOfSegmentsRemaining < 1)
						{
							Game.Instance.WinScreen();
						}
						else
						{
							// 7 is the length of "Segment". This assumes segment names are
							// "Segment" followed by a number.
							ChangeChild(theirObject, 7);
						}
						break;
					case "Mush":
						Game.Instance.GameState.Score += 300;
						break;
					case "Spid":
						Game.Instance.GameState.Score += 1000;
						// A spider hit gives an extra life as well as 1000 points.
						Game.Instance.GameState.NumberOfLivesRemaining++; //worth!
						break;
					default:
						break;
				}
			}
		}

		public static void ApplyDamageToSpider(T2DSceneObject ourObject, T2DSceneObject theirObject,
					T2DCollisionInfo info, ref T2DResolveCollisionDelegate resolve, ref T2DCollisionMaterial physicsMaterial)
		{
			DestructibleComponent d = theirObject.Components.FindComponent<DestructibleComponent>();
			if (d != null)
			{
				d.ReduceHealth(_hitPoints, theirObject);
				Game.Instance.GameState.Score += 1000;
				Game.Instance.GameState.NumberOfLivesRemaining++;
			}
		}

		/// <summary>
		/// Collision callback for wasp shots. Hitting the player's objects costs a life, and
		/// hitting segments removes them without adding score.
		/// </summary>
		public static void ApplyDamageToWasp(T2DSceneObject ourObject, T2DSceneObject theirObject,
					T2DCollisionInfo info, ref T2DResolveCollisionDelegate resolve, ref T2DCollisionMaterial physicsMaterial)
		{
			DestructibleComponent d = theirObject.Components.FindComponent<DestructibleComponent>();
			if (d != null)
			{
				d.ReduceHealth(_hitPoints, theirObject);
				string namePrefix;
				if (theirObject.Name.Equals(""))
					namePrefix = "?";
				else
					namePrefix = theirObject.Name.Substring(0, 4);
				switch (namePrefix)
				{

					case "Bird":
					case "Cage":
						Game.Instance.GameState.NumberOfLivesRemaining--;
						if (Game.Instance.GameState.NumberOfLivesRemaining < 1)
						{
							Game.Instance.LoseScreen();
						}
						break;
					case "Head":
						Game.Instance.GameState.NumberOfSegmentsRemaining--;
						if (Game.Instance.GameState.NumberOfSegmentsRemaining < 1)
						{
							Game.Instance.WinScreen();
						}
						else
						{
							ChangeChild(theirObject, 4);
						}
						break;
					case "Segm":
						Game.Instance.GameState.NumberOfSegmentsRemaining--;
						if (Game.Instance.GameState.NumberOfSegmentsRemaining < 1)
						{
							Game.Instance.WinScreen();
						}
						else
						{
							ChangeChild(theirObject, 7);
						}
						break;
					default:
						// Any other named target, or an unnamed one, also costs a life.
						Game.Instance.GameState.NumberOfLivesRemaining--;
						if (Game.Instance.GameState.NumberOfLivesRemaining < 1)
						{
							Game.Instance.LoseScreen();
						}
						break;
				}
			}
		}

		//if the hit segment has a tail, turn that tail into a new head and send it on along the path
		static void ChangeChild(T2DSceneObject theirObject, int prefixLength)
		{
			// Example: "Head3" with index 4 gives 3, and KatArray holds segment 3 at index 2.
			string number = theirObject.Name.Substring(prefixLength);
			int segmentNumber = int.Parse(number);
			int tailNumber = segmentNumber + 1;
			// Only a segment whose tail flag is set promotes the next entry. Parse errors or a
			// last index out of range throw.
			if (Game.Instance.KatArray[segmentNumber - 1].hasTail) //check if segment has tail
			{
				T2DSceneObject tail = Game.Instance.KatArray[tailNumber - 1].katSceneObject;
				// check for null object
				if (tail == null)
				{
					return;
				}
				// The new name keeps the tail's own number, so later hits parse it as a head.
				tail.Name = "Head" + tailNumber; //add name
				Game.Instance.KatArray[tailNumber - 1].katName = tail.Name; //add name to kat array
				TorqueObjectType objType = TorqueObjectDatabase.Instance.GetObjectType("objHead");//get new kind of tail
				tail.SetObjectType(objType , true); //force objtype onto tail
				Game.Instance.KatArray[tailNumber - 1].isHead = true; //set registry as head
				T2DStaticSprite spriteTail = tail as T2DStaticSprite;
				T2DStaticSprite head = Game.Instance.Head;
				// Takes the current head's material so the promoted tail looks like a head.
				spriteTail.Material = head.Material;
				AiPathFollowingComponent aiCom = tail.Components.FindComponent<AiPathFollowingComponent>();
				// check for null component
				if (aiCom != null)
				{
					// Lines the new head up with the path node nearest to where the hit segment
					// was and the direction it was moving, then moves it on right away.
					int nearestNode = Game.FindNearestPathNode(theirObject.Position.Y, theirObject.Physics.VelocityX);
					aiCom.CurrentPathNode = nearestNode; //align current path
					AiPathFollowingComponent.SkipNode(tail); // force movement
				}
				// Clearing the flag stops a second hit on the same segment from promoting the tail
				// again.
				Game.Instance.KatArray[segmentNumber - 1].hasTail = false; //remove pointer
				tail.UpdateSpatialData(); //position update
				
			}
		}

		protected override bool _OnRegister(TorqueObject owner)
		{
			// The fire event listener is created only when the owner is a scene object, and ends
			// when the owner is unregistered. The event name must be set before registration.
			if (!base._OnRegister(owner) || !(owner is T2DSceneObject)) return false;
			_fireweaponEvent = new TorqueEvent<string>(_fireweaponEventName);
			TorqueEventManager.Instance.MgrListenEvents(_fireweaponEvent, FireEventHandler, owner);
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

		protected void FireEventHandler(string eventName, string ProjectileTemplateName)
		{
			// A null payload reuses the current template. A name that is not found sets the
			// template to null.
			if (ProjectileTemplateName != null)
				ProjectileTemplate = TorqueObjectDatabase.Instance.FindObject<T2DSceneObject>(ProjectileTemplateName);
			FireWeapon();
		}
	}

}
