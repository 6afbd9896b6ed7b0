/*
 * Renders a loaded shape at the owner's transform and scale, setting up lights for its world box
 * around each draw. A shape is read from a file or assigned directly, and each new shape gets a
 * fresh ShapeInstance. Animation threads are added by name, optionally with a start sequence, and
 * those flagged for auto-advance are stepped on each animation tick. Other components reach node
 * transforms, threads and bounds through _GetInterfaces, which builds interface objects on demand
 * for matching names; bounds answer to an empty name, the name MoveComponent queries.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;

using Microsoft.Xna.Framework;
using RenveBex.Torque.Core;
using RenveBex.Torque.GUI;
using RenveBex.Torque.MathUtil;
using RenveBex.Torque.Platform;
using RenveBex.Torque.SceneGraph;
using RenveBex.Torque.Serialization;
using RenveBex.Torque.Sim;
using RenveBex.Torque.T3D;
using RenveBex.Torque.TS;
using RenveBex.Torque.Util;
using RenveBex.Torque.Materials;
using RenveBex.Torque.Renderer;
using RenveBex.Torque.XNA;
using RenveBex.Torque.LightingSystem;

namespace RenveBex.Torque.Components
{
    [TorqueXmlSchemaType(Export = false)]
    public class TSRenderComponent : RenderComponent, ISceneObject3D, IAnimatedObject, ILightSetup
    {
        #region Protected members

        protected string _shapeName;
        protected Shape _shape;
        protected ShapeInstance _shapeInstance;
        protected Box3F _objBox;

        // Thread-name management
        protected List<ValueInPlaceInterface<Thread>> _threadInterfaces;
        /// <summary>
        /// Kept parallel to _threadInterfaces: index i names the thread wrapped at index i.
        /// </summary>
        protected List<string> _threadNames;
        /// <summary>
        /// Bit i set means thread i advances on each animation tick; being an int, it has room for
        /// 32 flags.
        /// </summary>
        protected int _threadAutoAdvance = 0;
        #endregion

        #region Public properties

        public virtual Box3F WorldBox
        {
            get
            {
                // Moves the shape's object box by the world transform, then scales the result by
                // Scale.
                Matrix trans = _worldTransformInterface.Value;
                Box3F box = Box3F.Transform(ref _objBox, ref trans);
                Vector3 scale = Scale;
                return Box3F.Scale(ref box, ref scale);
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

        [TorqueCloneIgnore]
        public Shape Shape
        {
            get
            {
                return _shape;
            }

            set
            {
                _shape = value;
                // Every assignment builds a new instance and takes the object box from the shape's
                // bounds.
                _shapeInstance = new ShapeInstance(_shape, true);
                _objBox = _shape.Bounds;
            }
        }

        public string ShapeName
        {
            get
            {
                return _shapeName;
            }
            set
            {
                // Setting the same name again does not reload the file.
                if (_shapeName == value)
                    return;

                _shapeName = value;
                Shape shape;
                // FileMode.Open throws if the file does not exist.
                using (FileStream fs = new FileStream(_shapeName, FileMode.Open))
                {
                    ShapeReader reader = new ShapeReader();
                    shape = reader.ReadShape(fs);
                }

                FileInfo fileInfo = new FileInfo(_shapeName);
                shape.mFilePath = fileInfo.DirectoryName;
                // Keeps only the part of the directory below the executable directory. Example:
                // with executable directory Game and the shape in Game\data\shapes, mFilePath
                // becomes data\shapes; a directory outside it is kept whole.
                shape.mFilePath = shape.mFilePath.Replace(TorqueEngineComponent.Instance.ExecutableDirectory + "\\", "");

                // Goes through the Shape setter, which builds the instance and bounds.
                Shape = shape;
            }
        }

        private OnCollisionDelegate _onCollision;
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

        public ShapeInstance ShapeInstance
        {
            get
            {
                return _shapeInstance;
            }
        }
        #endregion

        #region ISceneObject implementation

        public override void Render(SceneRenderState sceneRenderState)
        {
            if (_shapeInstance != null)
            {
                #region Render Lights

                // Lights are set up for this object's world box before drawing and reset after it.
                this.SetupLights();

                #endregion
                // Marks this as the object being drawn for the duration of the render and clears
                // it afterwards.
                sceneRenderState._currentSceneObject = this;
                // Push and Pop must pair, so the transform, scale and, when valid, mount matrices
                // applied between them affect only this shape's draw.
                sceneRenderState.World.Push();
                sceneRenderState.World.MultiplyMatrixLocal(Transform);
                sceneRenderState.World.MultiplyMatrixLocal(Matrix.CreateScale(Scale));
                if (_mountTransformInterface != null && _mountTransformInterface.IsValid())
                    sceneRenderState.World.MultiplyMatrixLocal(_mountTransformInterface.Value);
                _shapeInstance.Animate();
                _shapeInstance.Render(0, 0.0f, new Vector3(1f, 1f, 1f), sceneRenderState);
                sceneRenderState.World.Pop();
                sceneRenderState._currentSceneObject = null;

                ResetLights();
            }
        }
        #endregion

        public void SetupLights()
        {
            BaseSceneGraph.Instance.GetLightManager().SetupLights(null, WorldBox);
        }

        public void ResetLights()
        {
            BaseSceneGraph.Instance.GetLightManager().ResetLights();
        }

        public void UpdateAnimation(float dt)
        {
            // Returns at once when no thread is flagged. Example: threads added with autoAdvance
            // true, false, true give mask 5 (binary 101), so threads 0 and 2 advance by dt and
            // thread 1 does not.
            if (_threadAutoAdvance == 0)
                return;

            for (int i = 0; i < _threadInterfaces.Count; i++)
            {
                if ((_threadAutoAdvance & (1 << i)) != 0)
                    _threadInterfaces[i].Value.advanceTime(dt);
            }
        }

        #region Public methods

        public void LoadSequence(string sequenceName)
        {
            if (_shape == null || sequenceName == null)
                return;

            using (FileStream fs = new FileStream(sequenceName, FileMode.Open))
            {
                ShapeReader reader = new ShapeReader(_shape);
                // The reader is seeded with the current shape, and the shape it returns with the
                // imported sequence replaces _shape.
                _shape = reader.ImportSequence(fs);
            }
        }

        public void AddThread(string threadName, string startSequence, bool autoAdvance)
        {
            // Without a shape and instance there is nothing to attach a thread to, so the call is
            // ignored.
            if (_shape == null || _shapeInstance == null || threadName == null)
                return;

            // Memory initialization
            if (_threadNames == null)
                _threadNames = new List<string>();
            if (_threadInterfaces == null)
                _threadInterfaces = new List<ValueInPlaceInterface<Thread>>();

            // Set default value
            _threadNames.Add(threadName);
            // Names and thread wrappers are appended together, keeping their indices aligned with
            // each other and with the auto-advance bits.
            Thread thread = _shapeInstance.AddThread();
            _threadInterfaces.Add(new ValueInPlaceInterface<Thread>(thread));

            // Try to set node - this is only done at initialization to make
            // sure sequences are always set in the same order
            if (startSequence != null)
            {
                int sequenceIdx = _shape.FindSequence(startSequence);
                // An unknown sequence name leaves the thread without a sequence; a found one
                // starts at position 0.
                if (sequenceIdx >= 0)
                    _shapeInstance.SetSequence(thread, sequenceIdx, 0);
            }

            // Autoadvance flags
            if (autoAdvance)
                _threadAutoAdvance |= (1 << (_threadNames.Count - 1));
        }
        #endregion

        #region ISerializable implementation

        public override void CopyTo(TorqueComponent obj)
        {
            base.CopyTo(obj);

            TSRenderComponent target = (TSRenderComponent)obj;
            // Uses the ShapeName setter, so the copy loads its shape from the file unless it
            // already has that name.
            target.ShapeName = this.ShapeName;
            target.OnCollision = this.OnCollision;
        }

        protected internal override bool _OnRegister(TorqueObject owner)
        {
            if (!base._OnRegister(owner))
                return false;
            // The callback is added here only if a thread is already flagged, so auto-advancing
            // threads must be added before registration for this path to drive UpdateAnimation.
            if (_threadAutoAdvance != 0)
                ProcessList.Instance.AddAnimationCallback(owner, this);
            return true;
        }
        #endregion

        #region Cached interface support

        protected internal override void _RegisterInterfaces(TorqueObject owner)
        {
            // Registered with no interface object; requests for these types are answered in
            // _GetInterfaces, which builds the objects when asked.
            Owner.RegisterCachedInterface("transform", null, this, null);
            Owner.RegisterCachedInterface("animation", null, this, null);
            Owner.RegisterCachedInterface("bounds", string.Empty, this, null);
            base._RegisterInterfaces(owner);
        }

        protected internal override void _GetInterfaces(PatternMatch typeMatch, PatternMatch nameMatch, List<TorqueInterface> list)
        {
            int i;
            // Both transform branches need _shape to be set, and each call creates and registers
            // new TSTransformInterface objects.
            if (typeMatch.Match("transform"))
            {
                if (nameMatch.Wildcard)
                {
                    // Wildcard
                    for (i = 0; i < _shape.nodes.Length; i++)
                    {
                        // A wildcard pattern is tested against every node's name, and each match
                        // yields a transform for that node's index.
                        string nodeName = _shape.names[_shape.nodes[i]._nameIndex];
                        if (nameMatch.Match(nodeName))
                            list.Add(Owner.RegisterInterface(this, new TSTransformInterface(_shapeInstance, i)));
                    }
                }
                else
                {
                    // Fixed name
                    int node = _shape.FindNode(nameMatch.Pattern);
                    if (node >= 0)
                        list.Add(Owner.RegisterInterface(this, new TSTransformInterface(_shapeInstance, node)));
                }
            }
            if (typeMatch.Match("animation"))
            {
                // Make sure we're actually registered
                if (_threadNames != null &&
                    _threadInterfaces != null)
                {
                    for (i = 0; i < _threadNames.Count; i++)
                    {
                        // Only matching threads that hold a thread object are returned; a wrapper
                        // is registered with the owner the first time it is asked for and reused
                        // after.
                        if (nameMatch.Match(_threadNames[i]) &&
                            _threadInterfaces[i] != null &&
                            _threadInterfaces[i]._value != null)
                        {
                            // register the _interface if it's not already registered
                            if (_threadInterfaces[i].Owner == null)
                                Owner.RegisterInterface(this, _threadInterfaces[i]);
                            list.Add(_threadInterfaces[i]);
                        }
                    }
                }
            }
            if (typeMatch.Match("bounds") &&
                nameMatch.Match(string.Empty))
            {
                // Each request creates and registers a new wrapper holding the shape's bounds,
                // which needs _shape to be set.
                ValueInPlaceInterface<Box3F> box = new ValueInPlaceInterface<Box3F>();
                Owner.RegisterInterface(this, box);
                box._value = _shape.bounds;
                list.Add(box);
            }
            base._GetInterfaces(typeMatch, nameMatch, list);
        }
        #endregion
    }
}
