/*
 * Checks that the scene loader builds objects from XML scene files. Element names pick types, and
 * attributes set fields, properties, enums, vectors, references to named objects and delegates.
 * Components nest under a Components element. Each file is written beside the test program before
 * Load, and UnloadLastScene must remove what the last load registered. Unknown names make Load
 * throw, while a missing file is only reported.
 */
using System;
using System.IO;
using RenveBex.Torque.Core;
using RenveBex.Torque.GameUtil;
using RenveBex.Torque.T2D;
using Microsoft.Xna.Framework;
using Xunit;
using Assert = Xunit.Assert;

namespace RenveBexTorque.Tests
{
    /// <summary>
    /// Set from XML by member name, as in Mode="Avoid".
    /// </summary>
    public enum Mode
    {
        Chase,
        Avoid,
    }

    /// <summary>
    /// A game's own component, reached by the loader through the game's registered assembly.
    /// </summary>
    public class LoadedComponent : TorqueComponent
    {
        public T2DSceneObject Target;
        public Mode Mode;
        public int Count;
        public float Speed { get; set; }
        public bool Active { get; set; }

        /// <summary>
        /// A static property that returns OnHit, so a scene can name the delegate as
        /// LoadedComponent.Hit for OnCollision.
        /// </summary>
        public static T2DOnCollisionDelegate Hit
        {
            get { return OnHit; }
        }

        public static void OnHit(T2DSceneObject ourObject, T2DSceneObject theirObject, T2DCollisionInfo info, ref T2DResolveCollisionDelegate resolve, ref T2DCollisionMaterial physicsMaterial)
        {
            // Marking the other object for deletion is what lets the values fact see the target
            // gone after one tick.
            theirObject.MarkForDelete = true;
        }
    }

    /// <summary>
    /// The values fact starts this instead of TorqueGame, so the running game's type comes from
    /// this assembly, where LoadedComponent lives.
    /// </summary>
    class LoaderGame : TorqueGame
    {
    }

    public class SceneLoaderTests
    {
        const string CameraScene =
            "<Scene>" +
            "  <T2DSceneCamera Name=\"Camera\" />" +
            "  <T2DAnimatedSprite Name=\"Player\" Position=\"10 20\" />" +
            "  <T2DSceneObject Name=\"CameraControl\"><Components><CustomCamera /></Components></T2DSceneObject>" +
            "</Scene>";

        static TorqueGame _Load(string file, string scene)
        {
            TorqueGame game = Engine.Start();
            Engine.WriteFile("levels/" + file, scene);
            // The file is written with a forward slash but loaded by a backslash path, so the
            // facts cover the backslash form.
            game.SceneLoader.Load("levels\\" + file);
            return game;
        }

        [Fact]
        public void LoadRegistersObjectsAndMountsCamera()
        {
            _Load("camera.txscene", CameraScene);

            T2DSceneCamera camera = TorqueObjectDatabase.Instance.FindObject<T2DSceneCamera>("Camera");
            Assert.NotNull(TorqueObjectDatabase.Instance.FindObject<T2DSceneObject>("CameraControl").Components.FindComponent<CustomCamera>());
            Assert.True(camera.IsMounted);
            // Right after Load, with no tick, the camera is already mounted and sits at the
            // player's (10, 20).
            Assert.Equal(new Vector2(10, 20), camera.Position);
        }

        [Fact]
        public void UnloadUnregistersTheLastScene()
        {
            TorqueGame game = _Load("camera.txscene", CameraScene);
            game.SceneLoader.UnloadLastScene();

            Assert.Null(TorqueObjectDatabase.Instance.FindObject("Camera"));
            Assert.Null(TorqueObjectDatabase.Instance.FindObject("Player"));
            Assert.Null(TorqueObjectDatabase.Instance.FindObject("CameraControl"));
        }

        [Fact]
        public void MissingSceneIsReportedAndLoadsNothing()
        {
            TorqueGame game = Engine.Start();
            StringWriter error = new StringWriter();
            Console.SetError(error);
            game.SceneLoader.Load("levels\\none.txscene");

            // The report goes to standard error, which the fact captures, and must name the
            // missing path. The root folder must stay empty.
            Assert.Contains("levels\\none.txscene", error.ToString());
            Assert.Equal(0, TorqueObjectDatabase.Instance.RootFolder.GetNumObjects());
        }

        [Fact]
        public void ValuesReferencesAndDelegatesAreSet()
        {
            Console.SetIn(new StringReader(""));
            LoaderGame game = new LoaderGame();
            game.Run();
            // Shooter refers to Target before Target's own element appears, so references must
            // resolve against objects later in the file. The delegate uses the short type name,
            // while the component element uses the full one.
            Engine.WriteFile("levels/values.txscene",
                "<Scene>" +
                "  <T2DSceneObject Name=\"Shooter\" FlipX=\"1\" Size=\"2 4\">" +
                "    <Components>" +
                "      <T2DCollisionComponent CollidesWith=\"enemy\" OnCollision=\"LoadedComponent.Hit\" />" +
                "      <RenveBexTorque.Tests.LoadedComponent Target=\"Target\" Mode=\"Avoid\" Count=\"3\" Speed=\"2.5\" Active=\"true\" />" +
                "    </Components>" +
                "  </T2DSceneObject>" +
                "  <T2DSceneObject Name=\"Target\" ObjectType=\"enemy\" Position=\"1 0\" />" +
                "</Scene>");
            game.SceneLoader.Load("levels\\values.txscene");

            T2DSceneObject shooter = TorqueObjectDatabase.Instance.FindObject<T2DSceneObject>("Shooter");
            LoadedComponent loaded = shooter.Components.FindComponent<LoadedComponent>();
            // FlipX="1" reads as true, and "2 4" reads as a Vector2.
            Assert.True(shooter.FlipX);
            Assert.Equal(new Vector2(2, 4), shooter.Size);
            Assert.Same(TorqueObjectDatabase.Instance.FindObject("Target"), loaded.Target);
            Assert.Equal(Mode.Avoid, loaded.Mode);
            Assert.Equal(3, loaded.Count);
            Assert.Equal(2.5f, loaded.Speed);
            Assert.True(loaded.Active);

            game.Tick();
            // In one tick, the shooter's collision mask matches the target's enemy type, so Hit is
            // called and the target is deleted.
            Assert.Null(TorqueObjectDatabase.Instance.FindObject("Target"));
        }

        [Fact]
        public void UnknownTypesAndMembersFail()
        {
            // Each of these must make Load throw: an unknown element, the unknown attribute
            // Colour, and a reference to a name that no object has.
            Assert.Throws<InvalidOperationException>(() => _Load("type.txscene", "<Scene><NoSuchObject /></Scene>"));
            Assert.Throws<InvalidOperationException>(() => _Load("member.txscene", "<Scene><T2DSceneObject Colour=\"red\" /></Scene>"));
            Assert.Throws<InvalidOperationException>(() => _Load("reference.txscene", "<Scene><T2DSceneObject><Components><RenveBexTorque.Tests.LoadedComponent Target=\"Nobody\" /></Components></T2DSceneObject></Scene>"));
        }
    }
}
