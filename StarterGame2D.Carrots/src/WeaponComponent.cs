/*
 * Fires projectiles by cloning a template scene object, aiming it left or right from the player's
 * AnimatedCharacterComponent, and registering the clone as "projectile". A shot comes either from
 * AnimatedCharacterComponent.Fire or from the event named by FireWeaponEventName, whose handler
 * can swap the template first. After a shot, ProcessTick deletes the projectile once it is more
 * than 50 units horizontally from the player. The static ApplyDamage collision callback adds 200
 * to the player's score and passes HitPoints of damage to any DestructibleComponent on the object
 * hit.
 */
using System;
using System.Collections.Generic;
using RenveBex.Torque.Core;
using RenveBex.Torque.Sim;
using RenveBex.Torque.T2D;
using Microsoft.Xna.Framework;

namespace StarterGame2D
{
    /// <summary>
    /// Description of WeaponComponent.
    /// </summary>
    [TorqueXmlSchemaType]
    public class WeaponComponent : TorqueComponent, ITickObject
    {
        #region Properties

        public T2DSceneObject SceneObject
        {
            get { return Owner as T2DSceneObject; }
        }

        public TorqueObjectType EnemyType
        {
            get { return _enemyType; }
            set { _enemyType = value; }
        }

        [TorqueXmlSchemaType(DefaultValue = "5")]
        public int HitPoints
        {
            // Backed by a static field, so setting HitPoints on any weapon changes the damage for
            // every weapon.
            get { return _hitPoints; }
            set { _hitPoints = value; }
        }

        [TorqueXmlSchemaType(DefaultValue = "160")]
        public float ShotSpeed
        {
            get { return _shotSpeed; }
            set { _shotSpeed = value; }
        }

        public T2DSceneObject ProjectileTemplate
        {
            get { return _projectileTemplate; }
            set { _projectileTemplate = value; }
        }

        public Vector2 Direction
        {
            set { _direction = value; }
        }

        public float DirectionAngle
        {
            set { _direction = T2DVectorUtil.VectorFromAngle(value); }
        }

        [TorqueXmlSchemaType]
        public static T2DOnCollisionDelegate WeaponDamage
        {
            // Exposes the static ApplyDamage as a collision delegate that needs no weapon
            // instance.
            get { return ApplyDamage; }
        }

        /// <summary>
        /// Name of the event we expect to trigger this weapon.
        /// </summary>
        [TorqueXmlSchemaType(DefaultValue = "FireWeapon")]
        public string FireWeaponEventName
        {
            get { return _fireweaponEventName; }
            set { _fireweaponEventName = value; }
        }
        #endregion

        #region Methods


        public virtual void ProcessTick(Move move, float dt)
        {

            // Looks up one object by name; if several projectiles named "projectile" exist, only
            // the one returned is checked this tick.
            T2DStaticSprite Projectile = TorqueObjectDatabase.Instance.FindObject("projectile") as T2DStaticSprite;

            if (Projectile != null)
            {
                T2DSceneObject player = TorqueObjectDatabase.Instance.FindObject("Player") as T2DSceneObject;

                // Only X distance counts: a projectile 60 units right of the player is deleted,
                // while one 40 units away stays however far above it is.
                Single distance = Math.Abs(player.Position.X - Projectile.Position.X);

                if (distance > 50)
                {
                    Projectile.MarkForDelete = true;
                }


            }


        }

        public virtual void InterpolateTick(float k)
        {
        }

        public override void CopyTo(TorqueComponent obj)
        {
            base.CopyTo(obj);
            WeaponComponent newObject = obj as WeaponComponent;
            newObject.EnemyType = EnemyType;
            newObject.HitPoints = HitPoints;
            newObject.ShotSpeed = ShotSpeed;
            newObject.ProjectileTemplate = ProjectileTemplate;
            newObject.FireWeaponEventName = FireWeaponEventName;
        }

        public void FireWeapon()
        {
            T2DSceneObject player = TorqueObjectDatabase.Instance.FindObject<T2DSceneObject>("Player");
            AnimatedCharacterComponent character = player.Components.FindComponent<AnimatedCharacterComponent>();

            // The current stick direction wins, with the last facing direction as fallback. If
            // both are zero, projectile_direction keeps its value from the previous shot.
            if (character.Direction > 0)
            {
                projectile_direction.X = 1;



            }
            else if (character.Direction < 0)
            {
                projectile_direction.X = -1;

            }


            else if (character.PreviousDirection > 0)
            {
                projectile_direction.X = 1;

            }


            else if (character.PreviousDirection < 0)
            {
                projectile_direction.X = -1;


            }



            // The template must be set, through the property or the fire event, before firing.
            T2DSceneObject projectileObject = _projectileTemplate.Clone() as T2DSceneObject;

            projectileObject.Position = SceneObject.Position;
            // The projectile collides with objects of EnemyType.
            projectileObject.Collision.CollidesWith = _enemyType;
            projectileObject.Rotation = SceneObject.Rotation;
            // Y is never set here, so shots travel horizontally: X = -1 with the default ShotSpeed
            // of 160 gives a velocity of (-160, 0).
            projectileObject.Physics.Velocity = projectile_direction * _shotSpeed;
            projectileObject.Name = "projectile";

            // Leftward shots are mirrored so the sprite faces its direction of travel.
            if (projectile_direction.X == -1)
            {
                projectileObject.FlipX = true;
            }


            // Covers a shot fired before any direction is known, while projectile_direction is
            // still zero; that shot goes right at ShotSpeed.
            if (projectileObject.Physics.VelocityX == 0)
            {
                projectileObject.Physics.VelocityX = _shotSpeed;


            }

            TorqueObjectDatabase.Instance.Register(projectileObject);

            // The tick callback is added when a shot is fired, so the range check in ProcessTick
            // only starts after the first shot.
            ProcessList.Instance.AddTickCallback(Owner, this);
        }
        public static void ApplyDamage(
            T2DSceneObject ourObject,
            T2DSceneObject theirObject,
            T2DCollisionInfo info,
            ref T2DResolveCollisionDelegate resolve,
            ref T2DCollisionMaterial physicsMaterial)

        {
            T2DSceneObject player = TorqueObjectDatabase.Instance.FindObject<T2DSceneObject>("Player");


            PlayerManagerComponent playerManager = player.Components.FindComponent<PlayerManagerComponent>();
            // The 200 points are added on every collision, before checking whether the hit object
            // can take damage.
            playerManager.Score += 200;
            DestructibleComponent damageHandler =
                theirObject.Components.FindComponent<DestructibleComponent>();
            // Objects without a DestructibleComponent take no damage, but the score has already
            // been added.
            if (damageHandler != null)
            {
                damageHandler.ReduceHealth(_hitPoints, theirObject);

            }
        }
        #region Events


        protected override bool _OnRegister(TorqueObject owner)
        {
            if (!base._OnRegister(owner) || !(owner is T2DSceneObject))
                return false;
            // The event is named from FireWeaponEventName, so that value must be set before
            // registration.
            _fireweaponEvent = new TorqueEvent<string>(_fireweaponEventName);

            // Listening ends when the owner is unregistered.
            TorqueEventManager.Instance.MgrListenEvents<string>(_fireweaponEvent, FireEventHandler, owner);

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
            // Null event data keeps the current template; otherwise the template becomes the
            // object registered under that name.
            if (ProjectileTemplateName != null)
            {
                ProjectileTemplate =
                    TorqueObjectDatabase.Instance.FindObject<T2DSceneObject>(ProjectileTemplateName);
            }

            FireWeapon();
        }
        #endregion Events
        #endregion
        #region Member variables

        /// <summary>
        /// Persists between shots, which gives FireWeapon its fallback direction.
        /// </summary>
        Vector2 projectile_direction;

        TorqueObjectType _enemyType;

        static int _hitPoints;

        float _shotSpeed;

        Vector2 _direction;

        T2DSceneObject _projectileTemplate;

        /// <summary>
        /// Name of the event we look for to fire this weapon
        /// </summary>
        string _fireweaponEventName;
        TorqueEvent<string> _fireweaponEvent;
    }
    #endregion
}
