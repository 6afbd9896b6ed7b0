/*
 * Attaches the scene camera registered as "Camera" to a chosen scene object when this component
 * registers, so the camera follows that object. The per-tick methods do nothing. CameraWillMountTo
 * must be set before registration, because _OnRegister mounts the camera to it at that moment.
 */
using System;
using System.Collections.Generic;
using RenveBex.Torque.Core;
using RenveBex.Torque.GUI;
using RenveBex.Torque.Materials;
using RenveBex.Torque.Sim;
using RenveBex.Torque.T2D;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;
namespace StarterGame2D
{
    [TorqueXmlSchemaType]
    public class CustomCamera : TorqueComponent, ITickObject
    {
        #region Properties
        public T2DSceneObject CameraWillMountTo
        {
            get { return _tracked_object; }
            set { _tracked_object = value; }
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
            ((CustomCamera)obj).CameraWillMountTo = CameraWillMountTo;

        }


        protected override bool _OnRegister(TorqueObject owner)
        {
            if (!base._OnRegister(owner) || !(owner is T2DSceneObject))
                return false;

            // Looks up the camera by its registered name, "Camera".
            T2DSceneObject camobject = TorqueObjectDatabase.Instance.FindObject<T2DSceneCamera>("Camera");
            // Mounts the camera with an offset of (0, -4) from the tracked object.
            camobject.Mount(_tracked_object, "", new Vector2(0, -4), 0, false);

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


        T2DSceneObject _tracked_object;

        #endregion
    }
}
