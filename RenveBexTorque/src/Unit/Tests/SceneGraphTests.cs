using System;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

using RenveBex.Torque.T2D;
using RenveBex.Torque.Core.Xml;
using RenveBex.Torque.Core;
using RenveBex.Torque.MathUtil;

namespace RenveBex.Torque.Unit.Tests
{
    /// <summary>
    /// Unit Test class to test the capabilities of the SceneGraph
    /// </summary>
    class SceneGraphTests : UnitTest
    {
        /// <summary>
        /// Adds scene objects on random layers to the scene graph and sorts it.
        /// </summary>
        public override void Run()
        {
            T2DSceneGraph sMan = T2DSceneGraph.Instance ?? new T2DSceneGraph(true);
            Random r = new Random();
            for (int i = 0; i < 100; i++)
            {
                T2DSceneObject so = new T2DSceneObject();
                // Next() is never negative, so layers fall in 0 to 31. The Random is unseeded, so
                // the order differs on each run.
                so.Layer = r.Next() % 32;
                sMan.AddObject(so);
            }

            // Sort once, after all 100 objects are added.
            sMan._Sort();
        }
    }
}
