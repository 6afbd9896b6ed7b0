/*
 * Checks the level's objects. Each test starts a game with Carrots.Play, places objects with
 * Carrots.Add or Carrots.Ninja, ticks frames, and then reads registered objects, component state
 * and the printed cue and frame lines. A tick is a sixtieth of a second: one tick of Right at 25
 * units a second moves the player 25/60 of a unit. So a speed of 60 covers one unit a tick, and
 * the tick counts below are sized on that. All tests share the console and the object database
 * through Carrots' static state.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using RenveBex.Torque.Core;
using RenveBex.Torque.T2D;
using Xunit;
using Assert = Xunit.Assert;

namespace StarterGame2D.Carrots.Tests
{
    /// <summary>
    /// What the level holds: pick-ups, enemies' moves, platforms and the camera.
    /// </summary>
    public class LevelTests
    {
        [Fact]
        public void PickupsAddScoreLivesAndAmmo()
        {
            // Two lives and five fireballs. The coin at (5, 0) touches the player at the origin,
            // so it is taken on the first tick and the expected line shows one carrot and 100
            // points.
            Carrots.Play(2, 5);
            T2DSceneObject carrot = Carrots.Add(5, 0, "player", CoinComponent.AddItemToInventory, Coin(1));
            // A coin out of reach, with values of its own.
            Carrots.Add(500, 500, "player", CoinComponent.AddItemToInventory, new CoinComponent { Points = 7, Quantity = 2 });
            Carrots.Tick(1);
            // The taken coin is unregistered, and its crunch cue is printed just before the
            // updated counts line.
            Assert.False(carrot.IsRegistered);
            Assert.True(Carrots.Saw("cue crunch play", Carrots.Counts(2, 5, 1, 100, 0)));

            // A coin worth nine more carrots. The next check expects a laugh cue printed just
            // before its crunch.
            Carrots.Add(5, 0, "player", CoinComponent.AddItemToInventory, Coin(9));
            Carrots.Tick(1);
            Assert.True(Carrots.Saw("cue laugh play", "cue crunch play"));

            // A 1UP at (-5, 0) and an ammo pick-up at (0, 5) both touch the player, so both are
            // collected in the same tick.
            Carrots.Add(-5, 0, "player", _1UPComponent.OneUpProcessing, OneUp());
            Carrots.Add(0, 5, "player", PlayerManagerComponent.AddAmmo);
            Carrots.Tick(1);
            // Three laugh cues in all: the splash's, the one before the second crunch, and the
            // 1UP's. The single potion cue comes from the ammo pick-up.
            Assert.Equal(3, Carrots.Count("cue laugh play"));
            Assert.Equal(1, Carrots.Count("cue potion play"));
            // The 1UP leaves one particle effect, placed where the 1UP was rather than where the
            // player is.
            Assert.Equal(new Vector2(-5, 0), Assert.Single(Carrots.Registered<T2DParticleEffect>()).Position);
            // From 2 lives and 5 fireballs, the player ends with 4 lives, 10 fireballs, no carrots
            // in hand and 1350 points. The coin at (500, 500) adds nothing.
            Assert.Equal(Carrots.Counts(4, 10, 0, 1350, 0), Carrots.Screen);
        }

        [Fact]
        public void PlayerWithoutLivesPicksNothingUp()
        {
            // With zero lives, every pick-up below is ignored.
            Carrots.Play(0, 5);
            Carrots.Add(5, 0, "player", CoinComponent.AddItemToInventory, Coin(1));
            Carrots.Add(-5, 0, "player", _1UPComponent.OneUpProcessing, OneUp());
            Carrots.Add(0, 5, "player", PlayerManagerComponent.AddAmmo);
            Carrots.Tick(1);
            Assert.Equal(Carrots.Counts(0, 5, 0, 0, 0), Carrots.Screen);
            // None of the three pick-ups is unregistered, so the count of registered scene objects
            // stays at five.
            Assert.Equal(5, Carrots.Registered<T2DSceneObject>().Count);
        }

        [Fact]
        public void InventoryItemsAreAddedSwitchedAndUsedThroughEvents()
        {
            T2DAnimatedSprite player = Carrots.Play(3, 5);
            InventoryManagerComponent inventory = player.Components.FindComponent<InventoryManagerComponent>();
            // Switching an empty inventory selects nothing, so using the selection does nothing.
            inventory.SwitchToNextItem();
            inventory.UseItem(inventory.CurrentlySelectedItemID, 1);
            // Two fireball items of 2 each with capacity 3, and a key, all placed where they touch
            // the player.
            Item("fireball", 2, 3, "FireWeapon");
            Item("fireball", 2, 3, "FireWeapon");
            Item("key", 1, 1, "Unlock");
            Carrots.Tick(1);
            // Items with the same name merge into one entry, so two entries exist. The merged
            // count is held at capacity: 2 + 2 becomes 3, not 4.
            Assert.Equal(2, inventory.NumberItemsAvailable);
            Assert.Equal(3, inventory.GetItemByName("fireball").ItemCount);
            // The first item added becomes the selection.
            Assert.Equal("fireball", inventory.CurrentlySelectedItemName);

            // SwitchToNextItem wraps from the last entry back to the first. SwitchToLastItem steps
            // backwards, wrapping from the first entry to the last.
            inventory.SwitchToNextItem();
            Assert.Equal("key", inventory.CurrentlySelectedItemName);
            inventory.SwitchToNextItem();
            Assert.Equal("fireball", inventory.CurrentlySelectedItemName);
            inventory.SwitchToLastItem();
            Assert.Equal("key", inventory.CurrentlySelectedItemName);

            // The first use takes 2 of the 3 fireballs and fires once through the FireWeapon
            // event. The second asks for 2 when only 1 is left and changes nothing, so exactly one
            // shot sprite is registered.
            inventory.UseItem(0, 2);
            inventory.UseItem(0, 2);
            Assert.Equal(1, inventory.GetItemByName("fireball").ItemCount);
            Assert.Single(Carrots.Registered<T2DStaticSprite>());
        }

        [Fact]
        public void ChaserWaitsOutOfRangeAndJumpsAtAPlayerAbove()
        {
            T2DAnimatedSprite player = Carrots.Play(3, 5);
            // The far ninja is 100 units from the player, beyond the attack distance of 50. The
            // near one is 40 away, within it, with the player above.
            T2DAnimatedSprite far = Carrots.Ninja(0, 100, Chase(player));
            T2DAnimatedSprite near = Carrots.Ninja(0, 40, Chase(player));
            // A clone of the near ninja is registered on its own and is expected to jump just like
            // the ninja it was copied from.
            T2DSceneObject copy = (T2DSceneObject)near.Clone();
            TorqueObjectDatabase.Instance.Register(copy);
            Carrots.Tick(1);
            Assert.Equal(Vector2.Zero, far.Physics.Velocity);
            // A jump sets the vertical speed to -20 and marks the ninja as in the air.
            Assert.Equal(-20, near.Physics.VelocityY);
            Assert.Equal(-20, copy.Physics.VelocityY);
            Assert.True(near.Components.FindComponent<AnimatedBadguyComponent>().InTheAir);

            Carrots.Tick(1);
            // One tick later, gravity has added 10/60, giving about -19.833, and the ninja plays
            // its North animation.
            Assert.Equal(-20 + 10f / 60, near.Physics.VelocityY, 3);
            Assert.Equal("North", near.AnimationData.Name);
        }

        [Fact]
        public void PathFollowerWalksItsNodesAndTurnsAtTheEnd()
        {
            Carrots.Play(3, 5);
            // Two path nodes at x 10 and x 20, on the walker's height. Their names are the
            // follower's PathName followed by an index.
            Carrots.Add(10, 50, null, null).Name = "node0";
            Carrots.Add(20, 50, null, null).Name = "node1";
            AiPathFollowingComponent path = new AiPathFollowingComponent { PathName = "node", Speed = 60 };
            T2DSceneObject walker = Carrots.Add(0, 50, null, null, path);
            // With one node, or none, a follower stops once it has nowhere to go.
            Carrots.Add(0, 80, null, null).Name = "lone0";
            T2DSceneObject lone = Carrots.Add(5, 80, null, null, new AiPathFollowingComponent { PathName = "lone", Speed = 60 });
            T2DSceneObject lost = Carrots.Add(0, 90, null, null, new AiPathFollowingComponent { PathName = "none", Speed = 60 });

            // At one unit a tick, the walker reaches node0 at x 10 after 10 ticks, so at tick 15
            // it heads right towards node1.
            Carrots.Tick(15);
            Assert.Equal(1, path.CurrentPathNode);
            Assert.Equal(60, walker.Physics.VelocityX, 3);
            // It reaches node1 at x 20 around tick 20, finds no further node, turns, and by tick
            // 30 heads left towards node0.
            Carrots.Tick(15);
            Assert.Equal(0, path.CurrentPathNode);
            Assert.Equal(-60, walker.Physics.VelocityX, 3);
            Assert.Equal(Vector2.Zero, lone.Physics.Velocity);
            Assert.Equal(Vector2.Zero, lost.Physics.Velocity);
        }

        [Fact]
        public void VerticalPlatformTurnsBackAtEachLimit()
        {
            Carrots.Play(3, 5);
            // The platform at y 50 sits between limit objects at y 70 and y 30, and reverses on
            // touching any object of type limit.
            T2DSceneObject platform = Carrots.Add(0, 50, "limit", VerticalPlatformComponent.Reverse,
                new VerticalPlatformComponent { Y_Speed = 60 });
            Carrots.Add(0, 70, null, null).SetObjectType(Carrots.Type("limit"), true);
            Carrots.Add(0, 30, null, null).SetObjectType(Carrots.Type("limit"), true);
            // X_Speed moves it sideways instead; the limit 20 units to its left turns it back too.
            T2DSceneObject sideways = Carrots.Add(-500, 50, "limit", VerticalPlatformComponent.Reverse,
                new VerticalPlatformComponent { X_Speed = -60 });
            Carrots.Add(-520, 50, null, null).SetObjectType(Carrots.Type("limit"), true);
            // A platform elsewhere, registered last, keeps its course.
            T2DSceneObject other = Carrots.Add(500, 50, "limit", VerticalPlatformComponent.Reverse,
                new VerticalPlatformComponent { Y_Speed = 30 });

            // At one unit a tick, 15 ticks bring the platform to the y 70 limit and the sideways
            // one to its limit, and both have reversed.
            Carrots.Tick(15);
            Assert.Equal(-60, platform.Physics.VelocityY);
            Assert.Equal(60, sideways.Physics.VelocityX);
            // Twenty-five more ticks carry the platform back up to the y 30 limit, which turns it
            // down again.
            Carrots.Tick(25);
            Assert.Equal(60, platform.Physics.VelocityY);
            Assert.Equal(30, other.Physics.VelocityY);
        }

        [Fact]
        public void CameraSitsFourUnitsAboveWhatItTracks()
        {
            T2DAnimatedSprite player = Carrots.Play(3, 5);
            T2DSceneObject camera = new T2DSceneCamera { Name = "Camera" };
            TorqueObjectDatabase.Instance.Register(camera);
            Carrots.Add(0, 0, null, null, new CustomCamera { CameraWillMountTo = player });

            Keyboard.Press(Keys.Right);
            Carrots.Tick(1);
            // One tick of Right moves the player 25/60 of a unit, and the camera matches the new
            // position within that same tick.
            Assert.Equal(25f / 60, player.Position.X, 3);
            Assert.Equal(player.Position + new Vector2(0, -4), camera.Position);
        }

        static CoinComponent Coin(int quantity)
        {
            // Each coin is worth 100 points, and its quantity is how many carrots it adds.
            return new CoinComponent { Points = 100, Quantity = quantity };
        }

        static _1UPComponent OneUp()
        {
            return new _1UPComponent { OneUpEffect = new T2DParticleEffect() };
        }

        static void Item(string name, int count, int capacity, string eventName)
        {
            // Placed at (5, 0), so it touches the player at the origin on the next tick.
            Carrots.Add(5, 0, "player", InventoryManagerComponent.AddItemToInventory, new InventoryItemComponent
            {
                ItemName = name, ItemCount = count, ItemCapacity = capacity, UseItemEventName = eventName,
            });
        }

        static AiPlayerChaseComponent Chase(T2DSceneObject player)
        {
            // Chases only a target within 50 units.
            return new AiPlayerChaseComponent { TargetObject = player, AttackDistance = 50 };
        }
    }
}
