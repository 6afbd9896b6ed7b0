/*
 * Sets the owning scene object's velocity each tick relative to TargetObject. In Chase mode it
 * heads for the target, with a jump and a falling phase, and it only moves while the target is
 * within AttackDistance. In Avoid mode it faces the target and flees while closer than 30 units.
 * ProcessTick picks the mode from AIType and does nothing while Active is false. TargetObject must
 * be set before the first active tick, and Chase also needs an AnimatedBadguyComponent on the same
 * object, whose InTheAir flag this code sets.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using RenveBex.Torque.Core;
using RenveBex.Torque.Sim;
using RenveBex.Torque.T2D;

namespace StarterGame2D
{
    [TorqueXmlSchemaType]
    public class AiPlayerChaseComponent : TorqueComponent, ITickObject
    {
        public T2DSceneObject SceneObject { get { return Owner as T2DSceneObject; } }

        /// <summary>
        /// Size of the jump push; it is applied as a negative vertical velocity of -20.
        /// </summary>
        static int jump_velocity = 20;

        private T2DSceneObject _sceneObject;
        private T2DSceneObject _TargetObject;
        private float _speed = 5.0f;
        private bool _active = true;

        public T2DSceneObject TargetObject { get { return _TargetObject; } set { _TargetObject = value; } }

        public enum EnemyAITypes
        {
            Chase = 0,
            Avoid
        };

        [TorqueXmlSchemaType(DefaultValue = "Chase")]
        public EnemyAITypes AIType { get { return _aiType; } set { _aiType = value; } }
        private EnemyAITypes _aiType;

        [TorqueXmlSchemaType(DefaultValue = "10.0")]
        public float Speed { get { return _speed; } set { _speed = value; } }

        [TorqueXmlSchemaType(DefaultValue = "1")]
        public bool Active { get { return _active; } set { _active = value; } }

        public int AttackDistance { get { return _attackDistance; } set { _attackDistance = value; } }
        /// <summary>
        /// Defaults to 0, so unless it is set only a target at the exact same position counts as in
        /// range.
        /// </summary>
        private int _attackDistance;

        #region ITickObject Members

        public void ProcessTick(Move move, float elapsed)
        {
            if (!_active)
                return;

            switch (_aiType)
            {
                case EnemyAITypes.Chase:
                    _UpdateChase(elapsed);
                    break;
                case EnemyAITypes.Avoid:
                    _UpdateAvoid(elapsed);
                    break;
                default:
                    break;
            }
        }

        public virtual void InterpolateTick(float k)
        {
        }
        #endregion

        #region ParserManager Overrides
        public override void CopyTo(TorqueComponent obj)
        {
            base.CopyTo(obj);

            AiPlayerChaseComponent newObject = (AiPlayerChaseComponent)obj;
            newObject.AIType = AIType;
            newObject.Active = Active;
            newObject.Speed = Speed;
            // The target reference is shared, so a copy chases the same object.
            newObject.TargetObject = TargetObject;
            newObject.AttackDistance = AttackDistance;
        }
        #endregion

        #region TorqueObject Members
        protected override bool _OnRegister(TorqueObject owner)
        {
            if (!base._OnRegister(owner))
                return false;

            else if (!(Owner is T2DSceneObject))
                return false;

            // Cached so the update methods can read and set the owner's position and physics.
            _sceneObject = Owner as T2DSceneObject;

			ProcessList.Instance.AddTickCallback(Owner, this, 0.8f);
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

        private void _UpdateChase(float elapsed)
        {
            // Velocity of length _speed aimed at the target.
            Vector2 velocity = T2DVectorUtil.VelocityFromTarget(_sceneObject.Position, _TargetObject.Position, _speed);

            //Check to see if the pounce target is in sight

            float dx = System.Math.Abs(_sceneObject.Position.X - _TargetObject.Position.X);
            float dy = System.Math.Abs(_sceneObject.Position.Y - _TargetObject.Position.Y);

            double dTotalDistance = System.Math.Sqrt((dx * dx) + (dy * dy));

            // Outside the range the object stops completely (see the else branch).
            if (dTotalDistance <= _attackDistance) 
            {
                // Check to see if the character is grounded or not
                AnimatedBadguyComponent character = _sceneObject.Components.FindComponent<AnimatedBadguyComponent>();
                // Small vertical components between -1 and 1 are dropped so that near-level
                // chasing does not trigger a jump.
                if ((velocity.Y > -1) && (velocity.Y < 1)) 
                {
                    velocity.Y = 0;
                }
                // A negative vertical component starts a jump only from the ground, and marking
                // InTheAir stops a second jump until another component clears the flag.
                if ((velocity.Y < 0) && (!character.InTheAir)) 
                {
                    velocity.Y = -(jump_velocity);
                    character.InTheAir = true;
                }
                else if (character.InTheAir) 
                {
                    // While airborne the current vertical velocity grows by 10 per second; for
                    // example VelocityY 5 with elapsed 0.1 gives 6.
                    velocity.Y = (_sceneObject.Physics.VelocityY + 10 * elapsed);
                }
                _sceneObject.Physics.Velocity = velocity;
            }
            else
            {
                _sceneObject.Physics.Velocity = Vector2.Zero;
            }

        }

        /// <summary>
        /// Velocity is aimed at the target and then negated, so the object moves directly away from
        /// it at _speed.
        /// </summary>
        private void _UpdateAvoid(float elapsed)
        {
            Vector2 velocity = T2DVectorUtil.VelocityFromTarget(_sceneObject.Position, _TargetObject.Position, _speed);

            float angle = T2DVectorUtil.AngleFromTarget(_sceneObject.Position, _TargetObject.Position);
            _sceneObject.Rotation = angle;
            
            float EnemyDistance = Vector2.Distance(_TargetObject.Position, _sceneObject.Position);

            // Within 30 units it flees; at 30 or more it stands still.
            if (EnemyDistance < 30f)
                _sceneObject.Physics.Velocity = Vector2.Negate(velocity);

            else
                _sceneObject.Physics.Velocity = Vector2.Zero;
        }
    }
}
