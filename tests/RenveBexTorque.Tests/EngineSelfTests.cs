/*
 * Wraps the engine's own self-test classes in xUnit facts, and adds checks of object pooling,
 * layer order, game time scaling, texture loading and the CustomCamera component. Facts that need
 * the engine's services call Engine.Start first. The pooling and XML writer facts run without a
 * game.
 */
using System;
using RenveBex.Torque.Core;
using RenveBex.Torque.Core.Tests.Xml;
using RenveBex.Torque.GameUtil;
using RenveBex.Torque.GFX;
using RenveBex.Torque.T2D;
using RenveBex.Torque.Unit.Tests;
using RenveBex.Torque.Util;
using Microsoft.Xna.Framework;
using Xunit;
using Assert = Xunit.Assert;

namespace RenveBexTorque.Tests
{
    /// <summary>
    /// The engine's own self-tests, and the engine jobs they and CustomCamera rest on.
    /// </summary>
    public class EngineSelfTests
    {
        /// <summary>
        /// Counts its Reset calls, so the pooling fact can tell whether a recycled object was reset
        /// before it was handed out again.
        /// </summary>
        class Pooled : ObjectPooler.IResetable
        {
            public int Resets;

            public void Reset()
            {
                Resets++;
            }
        }

        [Fact]
        public void ObjectDatabase()
        {
            Engine.Start();
            new TorqueObjectTests().Run();
        }

        [Fact]
        public void Pooling()
        {
            new RecycleTests().Run();

            Pooled pooled = new Pooled();
            ObjectPooler.RecycleObject(pooled);
            // One object went into the pool, so the first CreateObject gives that object back,
            // reset once. The second CreateObject finds the pool empty and must build a new
            // object.
            Assert.Same(pooled, ObjectPooler.CreateObject<Pooled>());
            Assert.Equal(1, pooled.Resets);
            Assert.NotSame(pooled, ObjectPooler.CreateObject<Pooled>());
        }

        [Fact]
        public void Layers()
        {
            Engine.Start();
            new SceneGraphTests().Run();

            // The self-tests leave 100 objects in the scene graph. Comparing each object with the
            // one before checks that layers never decrease along the list.
            var objects = T2DSceneGraph.Instance.Objects;
            Assert.Equal(100, objects.Count);
            for (int i = 1; i < objects.Count; i++)
            {
                Assert.True(objects[i - 1].Layer <= objects[i].Layer);
            }
        }

        [Fact]
        public void XmlWriter()
        {
            new ComplexAggregatesTests().Run();
        }

        [Fact]
        public void FailingAssertThrows()
        {
            // The file's Assert is xUnit's, so the engine's Assert is named in full. A false
            // condition must throw InvalidOperationException.
            Assert.Throws<InvalidOperationException>(() => RenveBex.Torque.Core.Assert.Fatal(false, "doh"));
        }

        [Fact]
        public void GameTimeScaleClampsAtZeroAndPausesTicks()
        {
            TorqueGame game = Engine.Start();
            game.Engine.GameTimeScale = 2.0f;
            Assert.Equal(2.0f, game.Engine.GameTimeScale);

            T2DSceneObject mover = new T2DSceneObject();
            mover.Physics.Velocity = new Vector2(60, 0);
            TorqueObjectDatabase.Instance.Register(mover);
            game.Tick();
            // Velocity 60 times scale 2 over one tick gives 2 units, so a tick advances 1/60 of a
            // second of game time. After the scale is set to -0.5, it reads back as 0 and the next
            // tick leaves x at 2.
            Assert.Equal(2.0f, mover.Position.X, 3);

            game.Engine.GameTimeScale = -0.5f;
            Assert.Equal(0.0f, game.Engine.GameTimeScale);
            game.Tick();
            Assert.Equal(2.0f, mover.Position.X, 3);
        }

        [Fact]
        public void LoadTexture()
        {
            Engine.Start();
            Engine.WriteFile("textures/present.png", "png");
            GFXTextureManager textures = new GFXTextureManager();

            // The manager gets a backslash path with no extension and finds textures/present.png
            // beside the test program. The stub texture keeps only the file name.
            Assert.Equal("present.png", textures.LoadTexture("textures\\present").Instance.Name);
            Assert.Throws<InvalidOperationException>(() => textures.LoadTexture("  "));
            Assert.Throws<InvalidOperationException>(() => textures.LoadTexture(null));
            // ThrowsAny accepts any IOException subtype. The stub's FromFile fails inside
            // File.ReadAllBytes when the file is absent.
            Assert.ThrowsAny<System.IO.IOException>(() => textures.LoadTexture("textures\\missing"));
        }

        [Fact]
        public void CustomCameraFollowsPlayer()
        {
            TorqueGame game = Engine.Start();
            T2DSceneCamera camera = new T2DSceneCamera();
            camera.Name = "Camera";
            T2DAnimatedSprite player = new T2DAnimatedSprite();
            player.Name = "Player";
            T2DSceneObject cameraControl = new T2DSceneObject();
            // The objects take the names Camera and Player, as in the loader tests' CameraScene.
            // The object that carries CustomCamera is registered after both of them.
            cameraControl.Components.AddComponent(new CustomCamera());
            TorqueObjectDatabase.Instance.Register(camera);
            TorqueObjectDatabase.Instance.Register(player);
            TorqueObjectDatabase.Instance.Register(cameraControl);

            player.Physics.Velocity = new Vector2(60, -120);
            game.Tick();

            Assert.Equal(1.0f, player.Position.X, 3);
            Assert.Equal(-2.0f, player.Position.Y, 3);
            Assert.Equal(player.Position, camera.Position);
        }
    }
}
