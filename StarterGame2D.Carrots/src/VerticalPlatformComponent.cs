/*
 * Gives the owning scene object a fixed starting velocity and makes it immovable with zero mass,
 * so it moves like a platform that other objects cannot push. A collision callback, exposed
 * through Reverse, flips its motion when it hits something. The schema also declares a
 * T2DWorldLimitComponent dependency for the object. The per-tick methods are empty, so all of the
 * motion comes from the velocity set here and from the physics step.
 */
using RenveBex.Torque.Core;
using RenveBex.Torque.Sim;
using RenveBex.Torque.T2D;

namespace StarterGame2D
{
    [TorqueXmlSchemaType]
    [TorqueXmlSchemaDependency(Type = typeof(T2DWorldLimitComponent))]
    public class VerticalPlatformComponent : TorqueComponent, ITickObject
    {
        private int _y_speed;
        private int _x_speed;
        private T2DSceneObject _sceneObject;
        public T2DSceneObject SceneObject { get { return Owner as T2DSceneObject; } }

        public int Y_Speed { get { return _y_speed; } set { _y_speed = value; } }
        public int X_Speed { get { return _x_speed; } set { _x_speed = value; } }

        public static T2DOnCollisionDelegate Reverse { get { return ReverseVelocity; } }

        /// <summary>
        /// Only one axis flips per collision: the X velocity if it is nonzero, otherwise the Y
        /// velocity; for example (3, 2) becomes (-3, 2), and (0, -4) becomes (0, 4).
        /// </summary>
        public static void ReverseVelocity(T2DSceneObject ourObject, T2DSceneObject theirObject, T2DCollisionInfo info, ref T2DResolveCollisionDelegate resolve, ref T2DCollisionMaterial physicsMaterial)
        {
            if (ourObject.Physics.VelocityX > 0.0f)
                ourObject.Physics.VelocityX = -(ourObject.Physics.VelocityX);
            else if (ourObject.Physics.VelocityX < 0.0f)
                ourObject.Physics.VelocityX = -(ourObject.Physics.VelocityX);
            else if (ourObject.Physics.VelocityY > 0.0f)
                ourObject.Physics.VelocityY = -(ourObject.Physics.VelocityY);
            else if (ourObject.Physics.VelocityY < 0.0f)
                ourObject.Physics.VelocityY = -(ourObject.Physics.VelocityY);
        }

        #region ITickObject Members
        public virtual void ProcessTick(Move move, float dt)
        {

        }

        public virtual void InterpolateTick(float k)
        {

        }

        #endregion

        public override void CopyTo(TorqueComponent obj)
        {
            base.CopyTo(obj);
        }

        protected override bool _OnRegister(TorqueObject owner)
        {
            if (!base._OnRegister(owner))
                return false;
            else if (!(owner is T2DSceneObject))
                return false;
            _sceneObject = owner as T2DSceneObject;
            // The speeds are written to physics only at registration, so changing Y_Speed or
            // X_Speed afterwards has no effect until the object registers again.
            _sceneObject.Physics.VelocityY = _y_speed;
            _sceneObject.Physics.VelocityX = _x_speed;
            // Immovable with zero mass means collisions do not push the platform; only
            // ReverseVelocity changes its direction.
            _sceneObject.Physics.Immovable = true;
            _sceneObject.Physics.Mass = 0.0f;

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
