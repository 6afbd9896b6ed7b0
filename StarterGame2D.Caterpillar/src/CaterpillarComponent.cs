/*
 * Handles the caterpillar's collisions and holds state for each part of its body. Katerpillar is a
 * plain record for one body part: its scene object, whether it is the head, whether a part follows
 * it, and a path-node index. CaterpillarComponent exposes two static collision delegates, marked
 * for the level schema. TurnAndDescend drops the colliding object lower and moves it on to its
 * next path node. CaterpillarFoliage takes a life away, then either ends the game or parks the
 * other object past the end of its path. Both read and change the shared Game.Instance and its
 * GameState.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using RenveBex.Torque.Core;
using RenveBex.Torque.MathUtil;
using RenveBex.Torque.Util;
using RenveBex.Torque.Sim;
using RenveBex.Torque.T2D;

namespace StarterGame2D
{
    /// <summary>
    /// One body part. Game.StartGame builds 13 of these, the head first and then the segments.
    /// </summary>
    public class Katerpillar
    {
        public Katerpillar(string name, bool head, bool tail,T2DSceneObject sceneObject)
        {
            katName = name;
            isHead = head;
            hasTail = tail;
            katSceneObject = sceneObject;
        }

        public string katName;
        public T2DSceneObject katSceneObject;
        public bool isHead = false;
        public bool isKilled = false;
        /// <summary>
        /// Starts true. StartGame clears it only on the last entry of the array.
        /// </summary>
        public bool hasTail = true;
        /// <summary>
        /// Starts at -1. StartGame also sets the head's value to -1 again explicitly.
        /// </summary>
        public int currentPathNode = -1;
    }
      

    [TorqueXmlSchemaType]
    public class CaterpillarComponent : TorqueComponent, ITickObject
    {
        Vector2 _direction;

        public T2DSceneObject SceneObject
        {
            get { return Owner as T2DSceneObject; }
        }

        public Vector2 Direction
        {
            get { return _direction; }
            set { _direction = value; }
        }

        [TorqueXmlSchemaType]
        public static T2DOnCollisionDelegate CaterpillarCollision
        {
            // Each read wraps TurnAndDescend in a new delegate instance.
            get { return new T2DOnCollisionDelegate(TurnAndDescend); }
        }

        [TorqueXmlSchemaType]
        public static T2DOnCollisionDelegate CaterpillarWins
        {
            get { return new T2DOnCollisionDelegate(CaterpillarFoliage); }
        }

        #region ITickObject Members

       
		// advance time on the interface
        public virtual void ProcessTick(Move move, float dt)
        {                             
            
        }

        public virtual void InterpolateTick(float k)
        { }

        #endregion

        #region PublicFunctions
        public override void CopyTo(TorqueComponent obj)
        {
            base.CopyTo(obj);
        }

       
        /// <summary>
        /// An object named exactly "Cage" counts as a loss, the same as foliage. Any other object
        /// is lowered and moved to its next path node.
        /// </summary>
        public static void TurnAndDescend(T2DSceneObject ourObject, T2DSceneObject theirObject, T2DCollisionInfo info, ref T2DResolveCollisionDelegate resolve, ref T2DCollisionMaterial physicsMaterial)
        {
            // move down a little and skip to the next path node, unless this is the cage
            if(ourObject.Name.Equals("Cage"))
            {
                // give up because we ate the cage
                CaterpillarFoliage(ourObject, theirObject, info, ref resolve, ref physicsMaterial);
               
            }
            else
            {
                // Adding 0.75 to Y moves the object down a little.
                ourObject.SetPosition(new Vector2(ourObject.Position.X, ourObject.Position.Y + .75f), true);
                AiPathFollowingComponent.SkipNode(ourObject);
            }
        }

        /// <summary>
        /// Each call costs one life. With the 3 lives a new GameState starts with, the first two
        /// hits only stop the other object, and the third hit brings the count to 0 and shows the
        /// lose screen.
        /// </summary>
        public static void CaterpillarFoliage(T2DSceneObject ourObject, T2DSceneObject theirObject, T2DCollisionInfo info, ref T2DResolveCollisionDelegate resolve, ref T2DCollisionMaterial physicsMaterial)
        {
            Game.Instance.GameState.NumberOfLivesRemaining -= 1;
            if (Game.Instance.GameState.NumberOfLivesRemaining < 1)
            {
                Game.Instance.LoseScreen();
            }
            else
            {
                // The object that stops is theirObject, not ourObject. It must carry an
                // AiPathFollowingComponent, because the result is used without a check.
                AiPathFollowingComponent aipFollower = theirObject.Components.FindComponent<AiPathFollowingComponent>();
                aipFollower.Speed = 0f;
                aipFollower.CurrentPathNode = 30; // a value beyond the end of the path list
            }
            return;

        }
        #endregion

        #region protected_stuff
        protected override bool _OnRegister(TorqueObject owner)
        {
            // Registration fails unless the owner is a T2DSceneObject, so SceneObject's cast
            // succeeds once the component is registered.
            if (!base._OnRegister(owner) || !(owner is T2DSceneObject))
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
        #endregion
    }
}
