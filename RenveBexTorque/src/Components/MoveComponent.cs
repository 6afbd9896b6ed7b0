/*
 * Moves an object each animation tick by integrating linear and angular velocity into a world
 * matrix, after gravity and any actuators found on the owner have added to the velocities. When
 * the owner has a collision interface, the step is split into at most five passes. Each pass
 * integrates, lets the collision interface limit the motion, blends the velocity by the time left,
 * and bounces the velocity off each reported contact. The transform, velocities and object box
 * live in value interfaces registered on the owner, so other components read and write the same
 * data. Registration gathers actuators, renderables and bounds from sibling components and adds
 * the object to the scene graph and the animation process list.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

using Microsoft.Xna.Framework;
using RenveBex.Torque.Core;
using RenveBex.Torque.Sim;
using RenveBex.Torque.Serialization;
using RenveBex.Torque.SceneGraph;
using RenveBex.Torque.MathUtil;
using RenveBex.Torque.T3D;
using RenveBex.Torque.XNA;

namespace RenveBex.Torque.Components
{
    [TorqueXmlSchemaType(Export = false)]
    public class MoveComponent : TorqueComponent, IAnimatedObject, ISceneObject3D
    {
        #region Public definitions

        /// <summary>
        /// Registered as the owner's collisionResponse interface; it forwards each resolveCollision
        /// call to the owning MoveComponent, so collision code can bounce the object without
        /// knowing its type.
        /// </summary>
        public class CRInterface : CollisionResponseInterface
        {
            #region CollisionResponseInterface Members

            public override void resolveCollision(Vector3 pos, Vector3 norm)
            {
                Assert.Fatal(_owner.Object is MoveComponent, "Wrong component type");
                (_owner.Object as MoveComponent)._resolveCollision(pos, norm);
            }

            #endregion
        }
        #endregion

        #region Private members

        /// <summary>
        /// Static, so one list is shared by every MoveComponent; UpdateAnimation clears it before
        /// each collision query, so the list passed to _updateMove in a pass holds the previous
        /// pass's contacts.
        /// </summary>
        private static List<CollisionInfo> _contacts = new List<CollisionInfo>();

        /// <summary>
        /// These wrappers are the objects registered as cached interfaces in _RegisterInterfaces;
        /// the properties and physics code read and write their values in place, so components
        /// holding the interfaces see each change.
        /// </summary>
        private ValueInPlaceInterface<Matrix> _transform;
        private ValueInPlaceInterface<Vector3> _velocity; // Linear velocity
        private ValueInPlaceInterface<Vector3> _omega;    // Angular velocity
        private ValueInPlaceInterface<Box3F> _objectBox;

        /// <summary>
        /// Added to velocity as gravity * dt in every force pass, so it acts as an acceleration per
        /// second squared.
        /// </summary>
        private Vector3 _gravity;
        private bool _exportRenderTransform;
        /// <summary>
        /// When true, UpdateAnimation returns at once: no actuator, integration, collision or scene
        /// graph update happens that tick.
        /// </summary>
        private bool _static;

        // Settings
        private float _elasticity = 0.5f;
        /// <summary>
        /// In _resolveCollision, elasticity 0 removes the normal velocity and 1 reverses it fully;
        /// friction sets how much tangential speed a contact removes, relative to the normal speed.
        /// </summary>
        private float _friction = 0.1f;

        // Visibility flags
        private float _visibilityLevel = 1.0f;
        private bool _visible = true;

        // Collision handling
        private OnCollisionDelegate _onCollision;
        /// <summary>
        /// Found in _OnRegister; when null the object moves without collision, in a single
        /// integration step per tick.
        /// </summary>
        private CollisionInterface _collisionInterface;
        private CRInterface _collisionResponseInterface;

        // Actuators
        private List<ActuatorInterface> _actuators;

        // Renderables
        private List<ValueInterface<ISceneObject>> _renderables;
        #endregion

        #region Public properties

        public Matrix Transform
        {
            get
            {
                return _transform.Value;
            }

            set
            {
                _transform.Value = value;
            }
        }

        public Box3F WorldBox
        {
            get
            {
                // Computed on each read from the object-space box gathered in _OnRegister and the
                // current transform, so it follows every move without being stored.
                return Box3F.Transform(ref _objectBox._value, ref _transform._value);
            }
        }

        private SceneContainerData _sceneContainerData = new SceneContainerData();
        [TorqueCloneIgnore]
        public SceneContainerData SceneContainerData
        {
            get
            {
                return _sceneContainerData;
            }
            set
            {
                _sceneContainerData = value;
            }
        }

        public bool Visible
        {
            get
            {
                return _visible;
            }
            set
            {
                _visible = value;
            }
        }

        public float VisibilityLevel
        {
            get
            {
                return _visibilityLevel;
            }
            set
            {
                _visibilityLevel = value;
            }
        }

        public OnCollisionDelegate OnCollision
        {
            get
            {
                return _onCollision;
            }
            set
            {
                _onCollision = value;
            }
        }

        /// <summary>
        /// Ignored.
        /// </summary>
        public bool ExportRenderTransform
        {
            get
            {
                return _exportRenderTransform;
            }
            set
            {
                _exportRenderTransform = value;
            }
        }

        public float Elasticity
        {
            get
            {
                return _elasticity;
            }
            set
            {
                _elasticity = value;
            }
        }

        public float Friction
        {
            get
            {
                return _friction;
            }
            set
            {
                _friction = value;
            }
        }

        public Vector3 Gravity
        {
            get
            {
                return _gravity;
            }
            set
            {
                _gravity = value;
            }
        }

        public Vector3 Velocity
        {
            get
            {
                return _velocity.Value;
            }
            set
            {
                _velocity.Value = value;
            }
        }

        public Vector3 RotVelocity
        {
            get
            {
                return _omega.Value;
            }
            set
            {
                _omega.Value = value;
            }
        }

        public bool Static
        {
            get
            {
                return _static;
            }
            set
            {
                _static = value;
            }
        }

        /// <summary>
        /// Read from the owner, so it needs the component to be registered.
        /// </summary>
        public TorqueObjectType ObjectType
        {
            get
            {
                return Owner.ObjectType;
            }
        }
        #endregion

        #region IAnimatedObject methods

        public void UpdateAnimation(float dt)
        {
            if (_static)
                return;

            // The matrix is split into translation and a quaternion, and is rebuilt from these
            // alone at the end, so any scale in the previous matrix is not carried over.
            Vector3 oldPos = _transform._value.Translation;
            Vector3 pos = oldPos;
            Quaternion rot = Quaternion.CreateFromRotationMatrix(_transform._value);
            Quaternion oldRot = rot;

            // Actuators are set up once per tick with the start pose and torn down once with the
            // final pose, around all collision passes.
            _setupActuators(oldPos, oldRot);
            if (_collisionInterface != null)
            {
                int loops = 0;
                Vector3 newVel = _velocity._value;
                Vector3 newOmega = _omega._value;
                // dt becomes the time left after each pass; a zero or negative remainder, or the
                // fifth pass, ends the loop.
                while (dt > 0.0f && loops++ < 5)
                {
                    // Integration works on copies, so newVel and newOmega keep the velocities from
                    // the start of the pass for the blend below.
                    Vector3 velIntegrate = newVel;
                    Vector3 omegaIntegrate = newOmega;

                    _updateMove(dt, ref pos, ref rot,
                                ref velIntegrate, ref omegaIntegrate, _contacts);
                    // Cleared after _updateMove has used the previous pass's contacts and before
                    // the collision interface appends this pass's contacts.
                    _contacts.Clear();

                    // Given the integrated pose and the pose at the start of the pass; it may
                    // change pos and rot, and its result is treated as the time left unused.
                    float contactTime = _collisionInterface.update(
                        ref pos, oldPos, ref rot, oldRot, dt, _contacts);
                    if (contactTime > 0)
                    {
                        // Only the used share of the pass's velocity change is kept. Example: dt
                        // 0.1 and contactTime 0.04 give scale 0.4, so newVel = 0.6 * velIntegrate
                        // + 0.4 * old newVel, and the next pass runs for 0.04.
                        float scale = contactTime / dt;
                        newVel = velIntegrate - ((velIntegrate - newVel) * scale);
                        newOmega = omegaIntegrate - ((omegaIntegrate - newOmega) * scale);
                    }
                    else
                    {
                        newVel = velIntegrate;
                        newOmega = omegaIntegrate;
                    }
                    // Stored before resolving, because _resolveCollision works on _velocity._value
                    // directly.
                    _velocity._value = newVel;
                    _omega._value = newOmega;

                    if (_contacts.Count > 0)
                        _resolveCollisions(_contacts);
                    // The next pass goes on with the velocity the resolution left.
                    newVel = _velocity._value;
                    newOmega = _omega._value;

                    // The next pass measures its motion from where this pass ended.
                    oldPos = pos;
                    oldRot = rot;
                    dt = contactTime;
                }
            }
            else
                _updateMove(dt, ref pos, ref rot, ref _velocity._value, ref _omega._value, _contacts);

            // Without a collision interface, the update above integrates straight into the stored
            // velocities; either way the final pose is written back here.
            _transform._value = Matrix.CreateFromQuaternion(rot);
            _transform._value.Translation = pos;

            _teardownActuators(pos, rot);

            // Reported to the scene graph on every non-static tick, even when the pose did not
            // change.
            BaseSceneGraph.Instance.UpdateObject(this);
        }
        #endregion

        #region ISceneObject implementation
      
        /// <summary>
        /// Draws nothing itself; each renderable interface found on the owner at registration
        /// renders its value in turn.
        /// </summary>
        public void Render(SceneRenderState srs)
        {
            if (_renderables != null)
            {
                foreach (ValueInterface<ISceneObject> renderable in _renderables)
                    renderable.Value.Render(srs);
            }
        }

        #endregion

        #region ISerializable implementation

        /// <summary>
        /// Actuators, renderables and the collision interface are not copied; _OnRegister gathers
        /// them from the target's owner.
        /// </summary>
        public override void CopyTo(TorqueComponent obj)
        {
            base.CopyTo(obj);

            MoveComponent target = (MoveComponent)obj;
            target.Transform = Transform;
            target.ExportRenderTransform = ExportRenderTransform;
            target.Visible = Visible;
            target.VisibilityLevel = VisibilityLevel;
            target.OnCollision = OnCollision;
            target.Elasticity = Elasticity;
            target.Friction = Friction;
            target.Gravity = Gravity;
            target.Velocity = Velocity;
            target.RotVelocity = RotVelocity;
            target.Static = Static;
        }
        #endregion

        #region Internal methods

        /// <summary>
        /// Forces run first, then integration with the velocities they produced; overrides can
        /// replace either step.
        /// </summary>
        protected virtual void _updateMove(float dt,
                            ref Vector3 pos,
                            ref Quaternion rot,
                            ref Vector3 vel,
                            ref Vector3 avel,
                            List<CollisionInfo> contacts)
        {
            _updateForces(dt, ref pos, ref rot, ref vel, ref avel, contacts);
            _updateIntegration(dt, ref pos, ref rot, vel, avel);
        }

        protected virtual void _updateForces(float dt,
                                             ref Vector3 pos,
                                             ref Quaternion rot,
                                             ref Vector3 vel,
                                             ref Vector3 avel,
                                             List<CollisionInfo> contacts)
        {
            // Accumulate forces:
            if (_actuators != null)
            {
                // Actuators run in the order the owner listed them, each seeing the velocity and
                // pose the previous one left; gravity is added after all of them.
                foreach (ActuatorInterface actuator in _actuators)
                    actuator.Update(dt, ref pos, ref rot, ref vel, ref avel, contacts);
            }
            // add gravity:
            vel += _gravity * dt;
        }

        protected void _setupActuators(Vector3 pos, Quaternion rot)
        {
            if (_actuators != null)
            {
                foreach (ActuatorInterface actuator in _actuators)
                    actuator.Setup(pos, rot);
            }
        }

        protected void _teardownActuators(Vector3 pos, Quaternion rot)
        {
            if (_actuators != null)
            {
                foreach (ActuatorInterface actuator in _actuators)
                    actuator.Teardown(pos, rot);
            }
        }

        protected virtual void _updateIntegration(float dt,
                                                  ref Vector3 pos,
                                                  ref Quaternion rot,
                                                  Vector3 vel,
                                                  Vector3 avel)
        {
            // Update position:
            pos += vel * dt;

            // Update angular/orientation:
            Vector3 angularResult = avel;
            // The vector's length is the turn rate in radians per second and its direction the
            // axis. Example: avel (0,0,2) with dt 0.5 gives axis (0,0,1) and a turn of 1 radian.
            float radians = angularResult.Length();

            // Below this rate the axis cannot be normalised reliably, so the orientation is left
            // unchanged.
            if (radians > 0.00001f)
            {
                angularResult *= (1.0f / radians);

                Quaternion q = Quaternion.CreateFromAxisAngle(angularResult, dt * radians);

                // This is to prevent a potential divide by zero
                float len = q.Length();
                if (len > 0.001f) q *= (1.0f / len);
                // The step rotation is applied on the left of the current orientation, and the
                // result is renormalised so rounding does not let rot drift from unit length over
                // many ticks.
                rot = Quaternion.Multiply(q, rot);
                len = rot.Length();
                if (len > 0.001f) rot *= (1.0f / len);
            }
        }

        /// <summary>
        /// Assumes norm is unit length, since only then is Dot(v, norm) * norm the normal part.
        /// Example with elasticity 0.5 and friction 0.1: velocity (3,-4,0) and norm (0,1,0) split
        /// into (0,-4,0) and (3,0,0); the impulse gives (3,2,0); 3 is not below 0.4, so tangential
        /// speed drops by 0.4, giving about (2.6,2,0).
        /// </summary>
        protected virtual void _resolveCollision(Vector3 pos, Vector3 norm)
        {
            // separate into normal and tangental components.
            Vector3 oldVNormal = Vector3.Dot(_velocity._value, norm) * norm;
            Vector3 oldVTangental = _velocity._value - oldVNormal;
            float vNormalMag = oldVNormal.Length();
            float vTangentalMag = oldVTangental.Length();

            // Update Velocity  [F = MA --> F-normal = m(dV-normal/dt)
            _velocity._value -= (1 + _elasticity) * oldVNormal;  // impulse needed
            // If friction can remove the whole tangential speed, sliding stops; otherwise the
            // tangential part shrinks by vNormalMag * friction, with 0.001 keeping the divisor
            // above zero.
            if (vTangentalMag < vNormalMag * _friction)
                _velocity._value -= oldVTangental;
            else
                _velocity._value -= vNormalMag * _friction / (vTangentalMag + 0.001f) * oldVTangental;

        }

        /// <summary>
        /// Contacts are handled in list order, each against the velocity the previous one left, so
        /// several contacts compound.
        /// </summary>
        protected virtual void _resolveCollisions(List<CollisionInfo> list)
        {
            for (int i = 0; i < list.Count; i++)
                _resolveCollision(list[i].point, list[i].normal);
        }

        #region TorqueComponent Implementation

        protected internal override bool _OnRegister(TorqueObject owner)
        {
            if (!base._OnRegister(owner))
                return false;

            // Find/add actuators
            _collisionInterface = Owner.Components.GetInterface("collision", string.Empty)
                    as CollisionInterface;

            // Left null when none is found, which is what the null checks in the actuator loops
            // test for.
            List<ActuatorInterface> actlist = new List<ActuatorInterface>();
            Owner.Components.GetInterfaceList<ActuatorInterface>("actuator", string.Empty, actlist);
            if (actlist.Count > 0)
                _actuators = actlist;

            // Collect renderable interfaces
            List<ValueInterface<ISceneObject>> rlist = new List<ValueInterface<ISceneObject>>();
            Owner.Components.GetInterfaceList<ValueInterface<ISceneObject>>("render", string.Empty, rlist);
            if (rlist.Count > 0)
                _renderables = rlist;

            // Calc object box as an aggregate of other available boxes
            _objectBox.Value = new Box3F(1.0e11f, 1.0e11f, 1.0e11f, -1.0e11f, -1.0e11f, -1.0e11f);
            // The box starts inverted (min 1e11, max -1e11) so the first Extend snaps it to a real
            // point; with no bounds interface it stays inverted. Each bounds interface adds its
            // Min and Max corners.
            List<ValueInterface<Box3F>> boundslist = new List<ValueInterface<Box3F>>();
            Owner.Components.GetInterfaceList<ValueInterface<Box3F>>("bounds", string.Empty, boundslist);

            foreach (ValueInterface<Box3F> iface in boundslist)
            {
                Box3F b = _objectBox.Value;
                b.Extend(iface.Value.Min);
                b.Extend(iface.Value.Max);
                _objectBox.Value = b;
            }

            // Register object interface in the scene graph and process list
            BaseSceneGraph.Instance.AddObject(this);
            // UpdateAnimation is driven through this process-list callback once registration
            // succeeds.
            ProcessList.Instance.AddAnimationCallback(owner, this);

            return true;
        }

        protected internal override void _OnUnregister()
        {
            // Call base
            base._OnUnregister();

            BaseSceneGraph.Instance.RemoveObject(this);
        }
        #endregion

        #region Cached interface support

        protected internal override void _RegisterInterfaces(TorqueObject owner)
        {
            // Both names share one matrix wrapper, so a reader of the render transform sees the
            // world transform.
            owner.RegisterCachedInterface("transform", "world", this, _transform);
            owner.RegisterCachedInterface("transform", "render", this, _transform);
            owner.RegisterCachedInterface("vector3", "velocity", this, _velocity);
            owner.RegisterCachedInterface("vector3", "rotVelocity", this, _omega);
            owner.RegisterCachedInterface("collisionResponse", string.Empty,
                                          this, _collisionResponseInterface);
            owner.RegisterCachedInterface("bounds", "object", this, _objectBox);
            base._RegisterInterfaces(owner);
        }
        #endregion
        #endregion

        #region Constructor, destructor

        public MoveComponent()
        {
            _velocity = new ValueInPlaceInterface<Vector3>();
            _omega = new ValueInPlaceInterface<Vector3>();
            _transform = new ValueInPlaceInterface<Matrix>();
            _collisionResponseInterface = new CRInterface();
            _objectBox = new ValueInPlaceInterface<Box3F>();

            // An unplaced object starts at the origin with no rotation.
            _transform._value = Matrix.Identity;
        }
        #endregion
    }
}
