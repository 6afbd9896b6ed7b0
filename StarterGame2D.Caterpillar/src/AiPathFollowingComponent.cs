/*
 * Moves its owner along a chain of path-node objects looked up by name, which is PathName followed
 * by a node index. Each tick, ProcessTick calls _GoToNextPathNode. That call alternates between
 * two phases: choosing the next node index once the last node is reached, and steering toward the
 * current node until the owner is close enough. At a missing node the object either reverses along
 * the path or wraps to node 0. SkipNode lets other code force an object straight into the
 * node-choosing phase.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using RenveBex.Torque.Core;
using RenveBex.Torque.MathUtil;
using RenveBex.Torque.Sim;
using RenveBex.Torque.T2D;

namespace StarterGame2D
{
	[TorqueXmlSchemaType]
	public class AiPathFollowingComponent : TorqueComponent, ITickObject
	{
		private T2DSceneObject _sceneObject;
		private T2DSceneObject _targetObject;
		private string _pathName;
		/// <summary>
		/// Starts at -1 so that the first forward advance selects node 0.
		/// </summary>
		private int _currentPathNode = -1;
		private float _speed = 6f;
		private bool _reverseAtEnd = true;
		private bool _movingForward = true;
		/// <summary>
		/// Starts true so the first tick chooses a node before any steering happens.
		/// </summary>
		private bool _destinationReached = true;
		private bool _active = true; //is the object in bounds/controlled

		/// <summary>
		/// when seperated, command a segment to leave a line
		/// </summary>
		/// <param name="ourObject"></param>
		public static void SkipNode(T2DSceneObject ourObject)
		{
			AiPathFollowingComponent aiCom = ourObject.Components.FindComponent<AiPathFollowingComponent>();
			// _GoToNextPathNode dereferences _sceneObject, so it is assigned here before the call.
			aiCom._sceneObject = ourObject;
			aiCom._destinationReached = true;
			// Because _destinationReached is true, this call only advances the index from
			// CurrentPathNode and looks up that node.
			aiCom._GoToNextPathNode(0.1f);
		}

		public T2DSceneObject SceneObject
		{
			get { return Owner as T2DSceneObject; }
		}

		public string PathName
		{
			get { return _pathName; }
			set { _pathName = value; }
		}

		public int CurrentPathNode
		{
			get { return _currentPathNode; }
			set { _currentPathNode = value; }
		}

		[TorqueXmlSchemaType(DefaultValue = "10.0")]
		public float Speed
		{
			get { return _speed; }
			set { _speed = value; }
		}

		[TorqueXmlSchemaType(DefaultValue = "1")]
		public bool ReverseAtEndOfPath
		{
			get { return _reverseAtEnd; }
			set { _reverseAtEnd = value; }
		}

		/// <summary>
		/// is this object being updated?
		/// </summary>
		[TorqueXmlSchemaType(DefaultValue = "1")]
		public bool Active
		{
			get { return _active; }
			set { _active = value; }
		}

		public virtual void ProcessTick(Move move, float dt)
		{
			if (!_active) return;
			_GoToNextPathNode(dt);
		}

		public virtual void InterpolateTick(float k)
		{
		}

		public override void CopyTo(TorqueComponent obj)
		{
			base.CopyTo(obj);
			AiPathFollowingComponent component = (AiPathFollowingComponent)obj;
			component.PathName = PathName;
			component.ReverseAtEndOfPath = ReverseAtEndOfPath;
			component.Speed = Speed;
			component.Active = Active;
		}

		protected override bool _OnRegister(TorqueObject owner)
		{
			if (!base._OnRegister(owner) || !(owner is T2DSceneObject)) return false;
			_sceneObject = Owner as T2DSceneObject;
			// Without this registration ProcessTick is never called and the object never moves.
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

		private void _GoToNextPathNode(float elapsed)
		{
			string targetNodeName;
			if (_destinationReached)
			{
				if (_movingForward)
					_currentPathNode++;
				else
					_currentPathNode--;
				// Index parity picks the facing; for example node 3 sets FlipX true and node 4
				// sets it false.
				if (_currentPathNode % 2 == 0) //sprites with even numbers face this direction
					_sceneObject.FlipX = false;
				else
					_sceneObject.FlipX = true;

				targetNodeName = PathName + _currentPathNode.ToString();
				_targetObject = TorqueObjectDatabase.Instance.FindObject<T2DSceneObject>(targetNodeName);
				if (_targetObject == null)
				{
					// With reversal, moving forward past the last node 4 to a missing node 5 turns
					// backward to 5 - 2 = 3. Moving backward from node 0 to -1 turns forward to -1
					// + 2 = 1. Without reversal the index wraps to 0.
					if (_reverseAtEnd)
					{
						_movingForward = !_movingForward;
						if (_movingForward)
							_currentPathNode += 2;
						else
							_currentPathNode -= 2;
					}
					else
						_currentPathNode = 0;
					targetNodeName = PathName + _currentPathNode.ToString();
					_targetObject = TorqueObjectDatabase.Instance.FindObject<T2DSceneObject>(targetNodeName);
				}
				// The second lookup can still be null; the steering branch then finds no node and
				// halts the object.
				_destinationReached = false;
			}
			else
			{

				targetNodeName = PathName + _currentPathNode.ToString();
				_targetObject = TorqueObjectDatabase.Instance.FindObject<T2DSceneObject>(targetNodeName);
				// A missing current node, for example past the end of the path or a wrapped path
				// with no node 0, halts the object.
				if (_targetObject == null)
				{
					_sceneObject.Physics.Velocity = Vector2.Zero;
					return;
				}
				// Velocity is recomputed every tick so the object keeps heading at _speed toward
				// the node's current position.
				_sceneObject.Physics.Velocity = T2DVectorUtil.VelocityFromTarget(_sceneObject.Position, _targetObject.Position, _speed);
				float diff = Vector2.Distance(_sceneObject.Position, _targetObject.Position);
				if (diff <= 1)// 1 circle away from center of target
					_destinationReached = true;
			}
			//mark for reordering
			Game.UpdateKatArray();
		}
	}
}
