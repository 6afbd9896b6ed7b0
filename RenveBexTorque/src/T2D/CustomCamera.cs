/*
 * When the component is registered on a scene object, it finds the objects named "Camera" and
 * "Player" in the global object database and mounts that camera onto that sprite. All of its work
 * happens once, during registration. The tick hooks do nothing, and copying, unregistering and
 * interface registration only defer to the base component.
 */
using System;
using System.Collections.Generic;
namespace RenveBex.Torque.T2D
{
    /// <summary>
    /// Component that mounts the scene camera onto the player sprite when it is registered.
    /// </summary>
    [Core.TorqueXmlSchemaType]
    public class CustomCamera : Torque.Core.TorqueComponent, Torque.Sim.ITickObject
    {
        /// <summary>
        /// The `as` cast yields null when the owner is not a T2DSceneObject.
        /// </summary>
        public T2DSceneObject SceneObject
        {
            get
            {
                return this.Owner as T2DSceneObject;
            }
        }

        #region ITickObject Members

        /// <summary>
        /// Empty, because the camera setup is done once in _OnRegister and needs no per-tick work.
        /// </summary>
        public virtual void ProcessTick(Sim.Move move, float dt)
        {
           
        }

        public virtual void InterpolateTick(float k)
        {
            
        }

        #endregion

        #region TorqueComponent Members

        public override void CopyTo(Core.TorqueComponent obj)
        {
            base.CopyTo(obj);
        }

        private T2DSceneCamera _camera;
        private T2DAnimatedSprite _player;

        protected override bool _OnRegister(Core.TorqueObject owner)
        {
            // Registration fails unless the base succeeds and the owner is a scene object.
            if (!base._OnRegister(owner) || !(owner is T2DSceneObject))
                return false;

            

            // The lookups go by object name, so the scene must define objects named exactly
            // "Camera" and "Player".
            T2DSceneCamera camera = Core.TorqueObjectDatabase.Instance.FindObject<T2DSceneCamera>("Camera");
            T2DAnimatedSprite player = Core.TorqueObjectDatabase.Instance.FindObject<T2DAnimatedSprite>("Player");
            
            camera.Mount( player,"",true);

            return true;
        }

        protected override void _OnUnregister()
        {
            base._OnUnregister();
        }

        protected override void _RegisterInterfaces(Core.TorqueObject owner)
        {
            base._RegisterInterfaces(owner);
        }
        #endregion
    }
}
