using Microsoft.Xna.Framework;
using RenveBex.Torque.Core;

namespace RenveBex.Torque.T2D
{
    /// <summary>
    /// An object of the 2D scene: a box of Size centred on Position, with physics and collision
    /// components of its own. Registering it adds it to the scene graph.
    /// </summary>
    public class T2DSceneObject : TorqueObject
    {
        #region Constructors

        public T2DSceneObject()
        {
            Components.AddComponent(_physics);
            Components.AddComponent(_collision);
        }

        #endregion

        #region Public properties, operators, constants, and enums

        public Vector2 Position
        {
            get { return _position; }
            set { _position = value; }
        }

        /// <summary>
        /// In degrees, clockwise, 0 facing up.
        /// </summary>
        public float Rotation
        {
            get { return _rotation; }
            set { _rotation = value; }
        }

        public bool FlipX
        {
            get { return _flipX; }
            set { _flipX = value; }
        }

        public int Layer
        {
            get { return _layer; }
            set { _layer = value; }
        }

        public Vector2 Size
        {
            get { return _size; }
            set { _size = value; }
        }

        /// <summary>
        /// The object types this object is, which other objects' CollidesWith name.
        /// </summary>
        public TorqueObjectType ObjectType
        {
            get { return _objectType; }
            set { _objectType = value; }
        }

        public T2DPhysicsComponent Physics
        {
            get { return _physics; }
        }

        public T2DCollisionComponent Collision
        {
            get { return _collision; }
        }

        public bool IsMounted
        {
            get { return _mount != null; }
        }

        #endregion

        #region Public methods

        /// <param name="updateSpatialData">Calls UpdateSpatialData after the move.</param>
        public void SetPosition(Vector2 position, bool updateSpatialData)
        {
            _position = position;

            if (updateSpatialData)
            {
                UpdateSpatialData();
            }
        }

        /// <summary>
        /// Adds the object type to this object's types, or takes it away when value is false.
        /// </summary>
        public void SetObjectType(TorqueObjectType objectType, bool value)
        {
            _objectType._bits = value ? _objectType._bits | objectType._bits : _objectType._bits & ~objectType._bits;
        }

        public void Mount(T2DSceneObject mountee, string linkPointName, bool trackRotation)
        {
            Mount(mountee, linkPointName, Vector2.Zero, 0.0f, trackRotation);
        }

        /// <summary>
        /// Mounts this object on mountee: from now on it stays offset from mountee's position and,
        /// with trackRotation, turned as mountee plus rotationOffset. Scene objects have no link
        /// points: the offset is from mountee's centre, whatever linkPointName says.
        /// </summary>
        public void Mount(T2DSceneObject mountee, string linkPointName, Vector2 offset, float rotationOffset, bool trackRotation)
        {
            _mount = mountee;
            _mountOffset = offset;
            _mountRotationOffset = rotationOffset;
            _trackRotation = trackRotation;
            UpdateSpatialData();
        }

        /// <summary>
        /// Puts a mounted object at its mount now; the engine does so after every tick.
        /// </summary>
        public void UpdateSpatialData()
        {
            if (_mount != null)
            {
                _position = _mount.Position + _mountOffset;

                if (_trackRotation)
                {
                    _rotation = _mount.Rotation + _mountRotationOffset;
                }
            }
        }

        public override void CopyTo(TorqueObject obj)
        {
            base.CopyTo(obj);

            T2DSceneObject sceneObject = (T2DSceneObject)obj;
            sceneObject.Position = _position;
            sceneObject.Rotation = _rotation;
            sceneObject.FlipX = _flipX;
            sceneObject.Layer = _layer;
            sceneObject.Size = _size;
            sceneObject.ObjectType = _objectType;
        }

        #endregion

        #region Private, protected, internal methods

        protected internal override bool _OnRegister()
        {
            T2DSceneGraph.Instance.AddObject(this);
            return base._OnRegister();
        }

        protected internal override void _OnUnregister()
        {
            base._OnUnregister();
            T2DSceneGraph.Instance.RemoveObject(this);
        }

        #endregion

        #region Private, protected, internal fields

        Vector2 _position;
        float _rotation;
        bool _flipX;
        int _layer;
        Vector2 _size = new Vector2(10.0f, 10.0f);
        TorqueObjectType _objectType;
        T2DPhysicsComponent _physics = new T2DPhysicsComponent();
        T2DCollisionComponent _collision = new T2DCollisionComponent();

        T2DSceneObject _mount;
        Vector2 _mountOffset;
        float _mountRotationOffset;
        bool _trackRotation;

        #endregion
    }
}
