using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using RenveBex.Torque.Core;
using RenveBex.Torque.T2D;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace StarterGame2D.Carrots.Tests
{
    /// <summary>
    /// Runs the game as the program does, and stands in for its missing level: the objects that a
    /// scene file would hold are registered in code, with the delegates that the file would name.
    /// </summary>
    static class Carrots
    {
        static StringWriter _output;

        public static string Output => _output.ToString();

        // The last frame line printed: what the screen shows now.
        public static string Screen =>
            Output.Split(Environment.NewLine).Last(line => line.StartsWith("frame: "));

        // The play screen's line for these counts.
        public static string Counts(int lives, int ammo, int carrots, int score, int ninjas) =>
            string.Format("frame: \"Lives:  {0}   Fireballs:  {1}   Carrots:  {2}   Score:  {3}   Ninjas:  {4}\"",
                lives, ammo, carrots, score, ninjas);

        public static int Count(string text) => Output.Split(text).Length - 1;

        // True when the output holds these lines one after another.
        public static bool Saw(params string[] lines) =>
            Output.Contains(string.Join(Environment.NewLine, lines) + Environment.NewLine);

        // Starts the program with standard input at its end; Main returns once the game runs.
        public static void Start()
        {
            Console.SetIn(new StringReader(""));
            _output = new StringWriter();
            Console.SetOut(_output);
            Game.Main();
        }

        public static void Tick(int frames)
        {
            for (int i = 0; i < frames; i++)
            {
                Game.Instance.Tick();
            }
        }

        // One frame holds the key down, the next releases it.
        public static void Press(Keys key)
        {
            Keyboard.Press(key);
            Tick(2);
        }

        public static void ToMainMenu()
        {
            Start();
            Tick(8 * 60 + 10);
        }

        // From the main menu, through the story, to the play screen, with the level's player.
        public static T2DAnimatedSprite Play(int lives, int ammo)
        {
            ToMainMenu();
            T2DAnimatedSprite player = Player(lives, ammo);
            Press(Keys.Enter);
            Press(Keys.Enter);
            return player;
        }

        public static T2DAnimatedSprite Player(int lives, int ammo)
        {
            T2DStaticSprite shot = new T2DStaticSprite();
            shot.Collision.OnCollision = WeaponComponent.WeaponDamage;
            T2DAnimatedSprite player = new T2DAnimatedSprite { Name = "Player", ObjectType = Type("player") };
            return Register(player, 0, 0, null, null, new PlayerManagerComponent { Lives = lives, Ammo = ammo },
                Animated(new AnimatedCharacterComponent()), new InventoryManagerComponent(), new WeaponComponent
                {
                    ProjectileTemplate = shot, EnemyType = Type("enemy"), HitPoints = 5, ShotSpeed = 60,
                    FireWeaponEventName = "FireWeapon",
                });
        }

        // A ninja: it costs the player a life when it touches him.
        public static T2DAnimatedSprite Ninja(float x, float y, params TorqueComponent[] components)
        {
            T2DAnimatedSprite ninja = new T2DAnimatedSprite { ObjectType = Type("enemy") };
            ninja.Components.AddComponent(Animated(new AnimatedBadguyComponent()));
            return Register(ninja, x, y, "player", PlayerManagerComponent.KillPlayer, components);
        }

        public static T2DSceneObject Add(float x, float y, string collidesWith, T2DOnCollisionDelegate onCollision,
            params TorqueComponent[] components) =>
            Register(new T2DSceneObject(), x, y, collidesWith, onCollision, components);

        public static TorqueObjectType Type(string name) =>
            name == null ? default : TorqueObjectDatabase.Instance.GetObjectType(name);

        public static List<T> Registered<T>()
        {
            TorqueFolder root = TorqueObjectDatabase.Instance.RootFolder;
            return Enumerable.Range(0, root.GetNumObjects()).Select(root.GetObject).OfType<T>().ToList();
        }

        static T Register<T>(T obj, float x, float y, string collidesWith, T2DOnCollisionDelegate onCollision,
            params TorqueComponent[] components) where T : T2DSceneObject
        {
            obj.Position = new Vector2(x, y);
            obj.Collision.CollidesWith = Type(collidesWith);
            obj.Collision.OnCollision = onCollision;
            foreach (TorqueComponent component in components)
            {
                obj.Components.AddComponent(component);
            }
            TorqueObjectDatabase.Instance.Register(obj);
            return obj;
        }

        // Gives each animation of the component its own, named as its direction (AnimWest: West).
        static T Animated<T>(T component)
        {
            foreach (PropertyInfo property in typeof(T).GetProperties().Where(p => p.PropertyType == typeof(T2DAnimationData)))
            {
                property.SetValue(component, new T2DAnimationData { Name = property.Name.Replace("Anim", "") });
            }
            return component;
        }
    }
}
