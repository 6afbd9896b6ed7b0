/*
 * Drives the player with keys, through Keyboard.Press for a single tick or Carrots.Press for a
 * press and release, then checks speed, position, animation, shots, ammo and cue lines. Carrots
 * names each animation after its direction, so "East" or "NorthWest" below is the animation the
 * movement code chose. Ground is built from trigger callbacks so that standing, falling and
 * landing can be observed.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using RenveBex.Torque.Core;
using RenveBex.Torque.T2D;
using Xunit;
using Assert = Xunit.Assert;

namespace StarterGame2D.Carrots.Tests
{
    /// <summary>
    /// The player's keys, jumps and fireballs.
    /// </summary>
    public class PlayerTests
    {
        [Fact]
        public void KeysMoveJumpAndFire()
        {
            T2DAnimatedSprite player = Carrots.Play(3, 5);
            var moves = new[]
            {
                (Keys.Right, 25f, "East"), (Keys.D, 25f, "East"), (Keys.Left, -25f, "West"), (Keys.A, -25f, "West"),
                (Keys.Down, 0f, "SouthWest"), (Keys.S, 0f, "SouthWest"),
            };
            // Each key is held for one tick: horizontal speed is ±25, the position moves speed/60,
            // and the matching animation plays. On the next tick the key is released and the
            // animation stops. Down and S leave x unchanged and show SouthWest.
            foreach ((Keys key, float speed, string animation) in moves)
            {
                float x = player.Position.X;
                Keyboard.Press(key);
                Carrots.Tick(1);
                Assert.Equal(speed, player.Physics.VelocityX);
                Assert.Equal(x + speed / 60, player.Position.X, 3);
                Assert.Equal(animation, player.AnimationData.Name);
                Assert.True(player.IsAnimationPlaying);
                Carrots.Tick(1);
                Assert.False(player.IsAnimationPlaying);
            }

            // W jumps. The expected speed is the jump speed -22 plus one tick of gravity (10/60),
            // and the animation is NorthWest.
            Keyboard.Press(Keys.W);
            Carrots.Tick(1);
            Assert.Equal(-22 + 10f / 60, player.Physics.VelocityY, 3);
            Assert.Equal("NorthWest", player.AnimationData.Name);
            Carrots.Tick(1);
            // Up pressed while still in the air does not jump again, so only one jump cue is
            // printed.
            Carrots.Press(Keys.Up);
            Assert.Equal(1, Carrots.Count("cue jump play"));

            // The player last moved west, so the fireball flies at -60 and is flipped, and firing
            // spends one of the five fireballs.
            Carrots.Press(Keys.F);
            T2DSceneObject shot = TorqueObjectDatabase.Instance.FindObject<T2DSceneObject>("projectile");
            Assert.Equal(new Vector2(-60, 0), shot.Physics.Velocity);
            Assert.True(shot.FlipX);
            Assert.Equal(4, player.Components.FindComponent<PlayerManagerComponent>().Ammo);
            Assert.Equal(1, Carrots.Count("cue Fireball play"));
        }

        [Fact]
        public void ShotsNeedAmmoAndVanishBeyondFiftyUnits()
        {
            // With a single fireball, the second press fires nothing: one shot, one Fireball cue,
            // and ammo left at 0.
            T2DAnimatedSprite player = Carrots.Play(3, 1);
            Carrots.Press(Keys.F);
            Carrots.Press(Keys.F);
            T2DSceneObject shot = TorqueObjectDatabase.Instance.FindObject<T2DSceneObject>("projectile");
            // No direction key was pressed first, so the shot goes east at +60.
            Assert.Equal(new Vector2(60, 0), shot.Physics.Velocity);
            Assert.Single(Carrots.Registered<T2DStaticSprite>());
            Assert.Equal(0, player.Components.FindComponent<PlayerManagerComponent>().Ammo);
            Assert.Equal(1, Carrots.Count("cue Fireball play"));

            // At one unit a tick, the shot is a little over 40 units out after the presses and 40
            // ticks, so it is still registered. Twenty more ticks take it past 50 units, and it is
            // removed.
            Carrots.Tick(40);
            Assert.True(shot.IsRegistered);
            Carrots.Tick(20);
            Assert.False(shot.IsRegistered);
        }

        [Fact]
        public void HitsScoreAndWearDownADestructibleNinja()
        {
            T2DAnimatedSprite player = Carrots.Play(3, 5);
            PlayerManagerComponent manager = player.Components.FindComponent<PlayerManagerComponent>();
            DestructibleComponent health = new DestructibleComponent
            {
                MaxHealth = 10, Health = 10, DestructionEffect = new T2DParticleEffect(),
            };
            T2DAnimatedSprite ninja = Carrots.Ninja(20, 0, health);
            // Registering a ninja raises the player manager's Badguys count.
            Assert.Equal(1, manager.Badguys);

            Carrots.Press(Keys.F);
            Carrots.Tick(15);
            // One hit from the player's weapon, whose HitPoints is 5, takes health from 10 to 5
            // and scores 200.
            Assert.Equal(200, manager.Score);
            Assert.Equal(5, health.Health);
            // IncreaseHealth adds but stops at MaxHealth: 5 + 3 = 8, then 8 + 3 is held to 10.
            health.IncreaseHealth(3, player);
            Assert.Equal(8, health.Health);
            health.IncreaseHealth(3, player);
            Assert.Equal(10, health.Health);

            Carrots.Press(Keys.F);
            Carrots.Tick(15);
            Carrots.Press(Keys.F);
            Carrots.Tick(15);
            // Two more hits take health from 10 to 0. Three hits at 200 each make 600. Destruction
            // then unregisters the ninja, lowers Badguys, plays one explosion and leaves one
            // particle effect at the ninja's position.
            Assert.Equal(600, manager.Score);
            Assert.False(ninja.IsRegistered);
            Assert.Equal(0, manager.Badguys);
            Assert.Equal(1, Carrots.Count("cue explosion play"));
            Assert.Equal(new Vector2(20, 0), Assert.Single(Carrots.Registered<T2DParticleEffect>()).Position);

            // Two hits in one tick destroy a ninja once.
            DestructibleComponent twice = new DestructibleComponent { MaxHealth = 5, Health = 5 };
            Carrots.Ninja(20, 0, twice);
            twice.ReduceHealth(5, player);
            twice.ReduceHealth(5, player);
            Carrots.Tick(1);
            // Badguys rose to 1 for this ninja and is back to 0, not -1, and the explosion count
            // rose by only one.
            Assert.Equal(0, manager.Badguys);
            Assert.Equal(2, Carrots.Count("cue explosion play"));
        }

        [Fact]
        public void FireEventReachesClonedWeaponsAndNoRemovedOne()
        {
            T2DAnimatedSprite player = Carrots.Play(3, 5);
            // A second weapon shares the player's projectile template and listens for the same
            // event. It is unregistered before a clone of it is registered at (0, 40).
            T2DSceneObject removed = Carrots.Add(0, 20, null, null, new WeaponComponent
            {
                ProjectileTemplate = player.Components.FindComponent<WeaponComponent>().ProjectileTemplate,
                ShotSpeed = 60, FireWeaponEventName = "FireWeapon",
            });
            TorqueObjectDatabase.Instance.Unregister(removed);
            T2DSceneObject copy = (T2DSceneObject)removed.Clone();
            copy.Position = new Vector2(0, 40);
            TorqueObjectDatabase.Instance.Register(copy);
            TorqueEventManager.Instance.MgrPostEvent(new TorqueEvent<string>("FireWeapon"), null);
            List<T2DStaticSprite> shots = Carrots.Registered<T2DStaticSprite>();
            // The event fires the player's weapon and the clone's, giving two shots, one of them
            // at the clone's position. The unregistered weapon fires nothing.
            Assert.Equal(2, shots.Count);
            Assert.Contains(shots, shot => shot.Position == copy.Position);
        }

        [Fact]
        public void WalkingOffALedgeFallsOntoTheGroundBelow()
        {
            T2DAnimatedSprite player = Carrots.Play(3, 5);
            AnimatedCharacterComponent character = player.Components.FindComponent<AnimatedCharacterComponent>();
            // A short ledge right beside the player, and a wide ground 30 units below.
            Ground(9.8f, 9, 10);
            Ground(0, 30, 100);
            Carrots.Tick(1);
            // After one tick on the ledge, the player is standing, not in the air.
            Assert.False(character.InTheAir);

            // Walking left off the ledge runs the leave callback, so the player is in the air and
            // falling with positive vertical speed.
            Carrots.Press(Keys.Left);
            Assert.True(character.InTheAir);
            Assert.True(player.Physics.VelocityY > 0);

            // 150 ticks are enough to fall onto the lower ground. Landing stops the fall with the
            // player's y between 20 and 21.
            Carrots.Tick(150);
            Assert.False(character.InTheAir);
            Assert.Equal(0, player.Physics.VelocityY);
            Assert.InRange(player.Position.Y, 20, 21);
            // Only one jump cue is printed in this test, so landing has made jumping possible
            // again.
            Carrots.Press(Keys.Up);
            Assert.Equal(1, Carrots.Count("cue jump play"));
        }

        static void Ground(float x, float y, float width)
        {
            // The trigger wires entering, staying on and leaving the ground to the GroundComponent
            // callbacks.
            T2DTriggerComponent trigger = new T2DTriggerComponent
            {
                OnEnter = GroundComponent.HittheGround, OnStay = GroundComponent.OnPlatform, OnLeave = GroundComponent.OnFall,
            };
            // Each ground piece is the given width wide and 10 units high, and touches only
            // objects of type player.
            Carrots.Add(x, y, "player", null, trigger, new GroundComponent()).Size = new Vector2(width, 10);
        }
    }
}
