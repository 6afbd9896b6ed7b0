/*
 * Moves the owning scene object along a chain of scene objects found by name, where node i is the
 * object named PathName followed by i. Each active tick either picks the next node or steers
 * toward the current one, and _destinationReached makes these two phases alternate, so a tick that
 * picks a node does not move the object. At either end of the chain the walk reverses or restarts
 * at node 0, depending on ReverseAtEndOfPath. The owner must be a T2DSceneObject, and registration
 * puts the component on the tick process list so ProcessTick runs.
 */
using System;

using Microsoft.Xna.Framework;
using RenveBex.Torque.Core;
using RenveBex.Torque.Sim;
using RenveBex.Torque.T2D;

namespace StarterGame2D
{
    [TorqueXmlSchemaType]
    public class AiPathFollowingComponent : TorqueComponent, ITickObject
    {
        public T2DSceneObject SceneObject { get { return Owner as T2DSceneObject; } }

        private T2DSceneObject _sceneObject;
        /// <summary>
        /// Starts at -1 so that the first forward step lands on node 0.
        /// </summary>
        private int _currentPathNode = -1;
        private T2DSceneObject _targetObject;
        private string _pathName;
        private float _speed = 5.0f;
        private bool _reverseAtEnd = true;
        /// <summary>
        /// Direction of the index step; it only flips when the end of the chain is hit with
        /// ReverseAtEndOfPath set.
        /// </summary>
        private bool _movingForward = true;
        /// <summary>
        /// Starts true so that the first tick picks a node instead of steering toward a target that
        /// is still null.
        /// </summary>
        private bool _destinationReached = true;
        private bool _active = true;

        public string PathName { get { return _pathName; } set { _pathName = value; } }
        public int CurrentPathNode { get { return _currentPathNode; } }

        [TorqueXmlSchemaType(DefaultValue = "10.0")]
        public float Speed { get { return _speed; } set { _speed = value; } }

        [TorqueXmlSchemaType(DefaultValue = "1")]
        public bool ReverseAtEndOfPath { get { return _reverseAtEnd; } set { _reverseAtEnd = value; } }

        [TorqueXmlSchemaType(DefaultValue = "1")]
        public bool Active { get { return _active; } set { _active = value; } }

        #region ITickObject Members
        public virtual void ProcessTick(Move move, float dt)
        {
            if (!_active)
                return;
            else
                _GoToNextPathNode(dt);
        }

        public virtual void InterpolateTick(float k)
        {

        }

        #endregion

        /// <summary>
        /// Only the four settings are copied; the copy's traversal fields keep their initial
        /// values, so it starts again from node 0.
        /// </summary>
        public override void CopyTo(TorqueComponent obj)
        {
            base.CopyTo(obj);
            AiPathFollowingComponent pc = (AiPathFollowingComponent)obj;
            pc.PathName = PathName;
            pc.ReverseAtEndOfPath = ReverseAtEndOfPath;
            pc.Speed = Speed;
            pc.Active = Active;
        }

        protected override bool _OnRegister(TorqueObject owner)
        {
            if (!base._OnRegister(owner))
                return false;

            else if (!(owner is T2DSceneObject))
                return false;

            // Cached for the tick code, which reads the owner's position and physics through this
            // field.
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


        /// <summary>
        /// Called once per active tick from ProcessTick; elapsed is not used in the movement math,
        /// since velocity is set and the physics step moves the object.
        /// </summary>
        private void _GoToNextPathNode(float elapsed)
        {
            string nextPathName = "";

            // if we've reached the target, find next path node

			if (_destinationReached) 
			{
				if (_movingForward)
					_currentPathNode++;
				else
					_currentPathNode--;

				// For example, PathName "walk" and index 2 look up the object named "walk2".
				nextPathName = _pathName + (_currentPathNode).ToString();
				_targetObject = TorqueObjectDatabase.Instance.FindObject<T2DSceneObject>(nextPathName);

				if (_targetObject == null) 
				{
					if (_reverseAtEnd) 
					{
						// With nodes 0 to 3 moving forward, the index reaches 4 and the lookup
						// fails, so the direction flips and the index drops by 2 to node 2; moving
						// backward past 0 gives -1, which flips forward and adds 2 to reach node
						// 1.
						_movingForward = !(_movingForward);

						if (_movingForward) 
						{
							_currentPathNode += 2;
						}
						else 
						{
							_currentPathNode -= 2;
						}
					}
					else 
					{
						//                     character goes to FIRST temp_singlePath
						_currentPathNode = 0;
					}

					//                     now AFTER changing the offset, we need to find the
					//                     new (and valid) path's name
					nextPathName = _pathName + (_currentPathNode).ToString();
					// If this lookup also fails, _targetObject stays null and the steering tick
					// that follows halts the object.
					_targetObject = TorqueObjectDatabase.Instance.FindObject<T2DSceneObject>(nextPathName);
				}

				// Cleared even when both lookups failed, so the next tick takes the steering
				// branch and stops the object.
				_destinationReached = false;
			}
            //// otherwise, continue in the same direction
			else {
				// No node to steer to (a single node, none, or no path name): stand still.
				if (_targetObject == null)
				{
					_sceneObject.Physics.Velocity = Vector2.Zero;
					return;
				}
				// Look at the target before moving.
				float angle = T2DVectorUtil.AngleFromTarget(_sceneObject.Position,
					_targetObject.Position);
				// The object turns to face the node it is heading for.
				_sceneObject.Rotation = angle;
				// Move towards the target.
				_sceneObject.Physics.Velocity = T2DVectorUtil.VelocityFromTarget(_sceneObject.Position,
					_targetObject.Position,
					_speed);

				float dx = Math.Abs(_sceneObject.Position.X - _targetObject.Position.X);
				float dy = Math.Abs(_sceneObject.Position.Y - _targetObject.Position.Y);

				double distance = Math.Sqrt((dx * dx) + (dy * dy));

				// Arrival within 1 unit; the next tick then chooses the following node.
				if (distance <= 1.0f) {
					// WE'VE REACHED THE PATH NODE!
					_destinationReached = true;
				}
			}
        }

        private T2DSceneObject _destinationObjects;

        public T2DSceneObject DestinationObjects
        {
            get { return _destinationObjects; }
            set { _destinationObjects = value; }
        }
    }
}
