using System;
using System.IO;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using RenveBex.Torque.Core;
using RenveBex.Torque.T2D;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace StarterGame2D.Caterpillar.Tests
{
    /// <summary>
    /// Runs the game as its program does, and registers in code what the level file, which is not
    /// shipped, would hold.
    /// </summary>
    static class Play
    {
        public static StringWriter Output;
        public static StringWriter Errors;

        /// <summary>
        /// Calls Main with standard input at its end, capturing what the program prints.
        /// </summary>
        public static void Start()
        {
            Output = new StringWriter();
            Errors = new StringWriter();
            Console.SetIn(new StringReader(""));
            Console.SetOut(Output);
            Console.SetError(Errors);
            Game.Main();
        }

        public static void Ticks(int count)
        {
            for (int i = 0; i < count; i++)
            {
                Game.Instance.Tick();
            }
        }

        /// <summary>
        /// A key is down for one frame and up on the next, when its command runs.
        /// </summary>
        public static void Press(Keys key)
        {
            Keyboard.Press(key);
            Ticks(2);
        }

        public static string[] Lines
        {
            get { return Output.ToString().Split(Environment.NewLine); }
        }

        public static string Frame
        {
            get { return Lines.Last(line => line.StartsWith("frame:")); }
        }

        public static TorqueObjectType Types(params string[] names)
        {
            T2DSceneObject holder = new T2DSceneObject();
            foreach (string name in names)
            {
                holder.SetObjectType(TorqueObjectDatabase.Instance.GetObjectType(name), true);
            }
            return holder.ObjectType;
        }

        public static T Add<T>(T obj, string name, float x, float y, params TorqueComponent[] components) where T : T2DSceneObject
        {
            obj.Name = name;
            obj.Position = new Vector2(x, y);
            foreach (TorqueComponent component in components)
            {
                obj.Components.AddComponent(component);
            }
            TorqueObjectDatabase.Instance.Register(obj);
            return obj;
        }

        /// <summary>
        /// Past the splash, registers the caterpillar in a row at Y 45 (pieces 20 apart, standing
        /// still, one hit each) and Path n at Y 10n, then presses Enter on the main menu.
        /// </summary>
        public static void StartGame()
        {
            Start();
            Ticks(430);
            for (int i = 1; i <= 13; i++)
            {
                T2DStaticSprite piece = new T2DStaticSprite();
                piece.ObjectType = Types(i == 1 ? "objHead" : "objSegment");
                Add(piece, (i == 1 ? "Head" : "Segment") + i, -20 * (i - 1), 45,
                    new AiPathFollowingComponent { PathName = "Path", Active = false },
                    new DestructibleComponent { Health = 1, MaxHealth = 1 });
            }
            for (int i = 0; i <= 25; i++)
            {
                Add(new T2DSceneObject(), "Path" + i, i % 2 == 1 ? 300 : -300, 10 * i);
            }
            Press(Keys.Enter);
        }

        public static T2DSceneObject Find(string name)
        {
            return TorqueObjectDatabase.Instance.FindObject<T2DSceneObject>(name);
        }

        /// <summary>
        /// The object named "soundSceneObject" that plays the game's cues.
        /// </summary>
        public static SoundComponent Sound()
        {
            SoundComponent sound = new SoundComponent { FixedSoundName = "BackgroundMusic", PlayFixedSound = true };
            Add(new T2DSceneObject(), "soundSceneObject", 1000, 1000, sound);
            return sound;
        }

        /// <summary>
        /// A weapon whose shots, flying up, call damage on meeting an object of the enemy types.
        /// </summary>
        public static WeaponComponent Gun(string eventName, T2DOnCollisionDelegate damage, params string[] enemyTypes)
        {
            T2DSceneObject shot = new T2DSceneObject();
            shot.Collision.OnCollision = damage;
            WeaponComponent weapon = new WeaponComponent
            {
                FireWeaponEventName = eventName,
                ProjectileTemplate = shot,
                EnemyType = Types(enemyTypes),
                ShotSpeed = 60,
                DirectionAngle = 0,
                HitPoints = 1,
            };
            Add(new T2DSceneObject(), eventName, 0, 1000, weapon);
            return weapon;
        }

        /// <summary>
        /// Puts the gun on the target, posts its event and runs the tick in which the shot hits.
        /// </summary>
        public static void Shoot(WeaponComponent weapon, T2DSceneObject target)
        {
            weapon.SceneObject.Position = target.Position;
            TorqueEventManager.Instance.MgrPostEvent(new TorqueEvent<string>(weapon.FireWeaponEventName), null);
            Ticks(1);
        }
    }
}
