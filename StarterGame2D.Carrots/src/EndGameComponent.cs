/*
 * Supplies a collision callback, exposed through EndGame, that ends the level in a win when the
 * colliding object's PlayerManagerComponent reports no Badguys left and a positive Lives count.
 * The component does nothing per tick, and registration only checks that the owner is a
 * T2DSceneObject.
 */
using RenveBex.Torque.Core;
using RenveBex.Torque.Sim;
using RenveBex.Torque.T2D;

namespace StarterGame2D
{
    [TorqueXmlSchemaType]
    public class EndGameComponent : TorqueComponent, ITickObject
    {
        public T2DSceneObject SceneObject { get { return Owner as T2DSceneObject; } }

        public static T2DOnCollisionDelegate EndGame { get { return EndTheGame; } }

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

        public static void EndTheGame(T2DSceneObject ourObject, T2DSceneObject theirObject, T2DCollisionInfo info, ref T2DResolveCollisionDelegate resolve, ref T2DCollisionMaterial physicsMaterial)
        {
            // theirObject must carry a PlayerManagerComponent, because its result is used without
            // a null check.
            PlayerManagerComponent player = theirObject.Components.FindComponent<PlayerManagerComponent>();
            if ((player.Badguys == 0) && player.Lives > 0)
            {
                Game.Instance.ShowWin();
                // Setting Lives to -1 makes the Lives > 0 test fail on later contacts, so ShowWin
                // runs once; it also blocks the extra life in _1UPComponent, which checks the same
                // condition.
                player.Lives = -1;
            }
        }

        protected override bool _OnRegister(TorqueObject owner)
        {
            if (!base._OnRegister(owner))
                return false;
            else if (!(owner is T2DSceneObject))
                return false;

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
