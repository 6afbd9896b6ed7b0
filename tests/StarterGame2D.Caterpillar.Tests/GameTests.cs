/*
 * Checks the caterpillar game through Play: each test starts the program or a game, registers
 * named objects, ticks frames, fires guns made by Play.Gun, and compares the printed frame and cue
 * lines. Score builds the expected frame line for points, lives and segments, and Cues keeps only
 * the cue lines, in order. Game.Instance exposes the caterpillar's pieces in KatArray, the path
 * nodes in PathList and the score in GameState. The tests read these after each step.
 */
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using RenveBex.Torque.Core;
using RenveBex.Torque.T2D;
using Xunit;
using Assert = Xunit.Assert;

namespace StarterGame2D.Caterpillar.Tests
{
    /// <summary>
    /// The caterpillar game's jobs, each started from Game.Main.
    /// </summary>
    public class GameTests
    {
        static string Score(int points, int lives, int segments)
        {
            return "frame: \"Points: " + points + "      Lives: " + lives + "      Segments: " + segments + "\"";
        }

        static string[] Cues()
        {
            return Play.Lines.Where(line => line.StartsWith("cue ")).ToArray();
        }

        [Fact]
        public void SplashShowsForSevenSecondsThenTheMainMenu()
        {
            Play.Start();
            // Seven seconds at 60 ticks a second is 420 ticks: the splash still shows at 418, and
            // the main menu shows by 424.
            Play.Ticks(418);
            Assert.Equal("frame: Splash Screen.png", Play.Frame);
            Play.Ticks(6);
            Assert.Equal("frame: Main Menu.png", Play.Frame);
        }

        [Fact]
        public void HelpAndCreditsLeadBackToTheMainMenu()
        {
            Play.Start();
            // 430 ticks take the program past the splash before any key is pressed.
            Play.Ticks(430);
            Play.Press(Keys.H);
            Assert.Equal("frame: Help Screen.png", Play.Frame);
            Play.Press(Keys.B);
            Assert.Equal("frame: Main Menu.png", Play.Frame);
            Play.Press(Keys.C);
            Assert.Equal("frame: Credits Screen.png", Play.Frame);
            Play.Press(Keys.Escape);
            Assert.Equal("frame: Main Menu.png", Play.Frame);
        }

        [Fact]
        public void EnterStartsAGameWithTheRegisteredCaterpillarAndPath()
        {
            Play.StartGame();
            // The error output names the level's scene file.
            Assert.Contains("levelData.txscene", Play.Errors.ToString());
            // A new game starts with 0 points, 3 lives and 13 segments.
            Assert.Equal(Score(0, 3, 13), Play.Frame);
            Game game = Game.Instance;
            Assert.Same(Play.Find("Head1"), game.Head);
            // KatArray holds Head1 followed by Segment2 to Segment13, in that order. The last
            // piece has no tail.
            Assert.Equal(Enumerable.Range(1, 13).Select(i => (i == 1 ? "Head" : "Segment") + i),
                game.KatArray.Select(piece => piece.katSceneObject.Name));
            Assert.False(game.KatArray[12].hasTail);
            // The path is Path0 to Path25, 26 nodes in name order.
            Assert.Equal(Enumerable.Range(0, 26).Select(i => "Path" + i), game.PathList.Select(node => node.Name));
        }

        [Fact]
        public void FollowerGoesNodeToNodeAtItsSpeedAndTurnsBackAtTheEnds()
        {
            Play.Start();
            Play.Add(new T2DSceneObject(), "Lane0", 0, 0);
            Play.Add(new T2DSceneObject(), "Lane1", 30, 0);
            // Lane0 and Lane1 are 30 units apart. At 600 units a second, the follower covers 10
            // units a tick.
            AiPathFollowingComponent follower = new AiPathFollowingComponent { PathName = "Lane", Speed = 600 };
            T2DSceneObject segment = Play.Add(new T2DSceneObject(), "Segment2", 0, 0, follower);
            List<int> nodes = new List<int>();
            float farthest = 0;
            for (int i = 0; i < 30; i++)
            {
                Play.Ticks(1);
                // Records each change of target node, so nodes holds the visiting order without
                // repeats.
                if (nodes.Count == 0 || nodes[nodes.Count - 1] != follower.CurrentPathNode)
                {
                    nodes.Add(follower.CurrentPathNode);
                }
                // The follower either stands still or moves at full speed. It is flipped exactly
                // while its target is an odd node.
                Assert.Contains(segment.Physics.Velocity.Length(), new[] { 0f, 600f });
                Assert.Equal(follower.CurrentPathNode % 2 == 1, segment.FlipX);
                farthest = System.Math.Max(farthest, segment.Position.X);
            }
            // Over 30 ticks it goes back and forth between the two nodes. It may pass node 1 at x
            // 30 by a step, but never reaches 50.
            Assert.Equal(new[] { 0, 1, 0, 1 }, nodes.Take(4));
            Assert.InRange(farthest, 29.9f, 50f);

            // A clone placed between the nodes follows the same path at the same speed.
            T2DSceneObject copy = Play.Add((T2DSceneObject)segment.Clone(), "Copy", 15, 0);
            Play.Ticks(2);
            Assert.Equal(600f, copy.Physics.Velocity.Length(), 3);
        }

        [Fact]
        public void MeetingAMushroomMovesTheSegmentDownAndOnToTheNextNode()
        {
            Play.StartGame();
            T2DSceneObject segment = Play.Find("Segment2");
            AiPathFollowingComponent follower = segment.Components.FindComponent<AiPathFollowingComponent>();
            // Segment2 is set to head for node 3 and to collide with mushrooms.
            follower.CurrentPathNode = 3;
            segment.Collision.CollidesWith = Play.Types("objMushroom");
            segment.Collision.OnCollision = CaterpillarComponent.CaterpillarCollision;
            Play.Add(new T2DSceneObject { ObjectType = Play.Types("objMushroom") }, "Mushroom1", -15, 45);
            Play.Ticks(1);
            // Meeting the mushroom at (-15, 45) moves the segment to (-20, 45.75) and its target
            // on to node 4.
            Assert.Equal(new Vector2(-20, 45.75f), segment.Position);
            Assert.Equal(4, follower.CurrentPathNode);
        }

        [Fact]
        public void CageAndFoliageCostLivesUntilTheLoseScreen()
        {
            Play.StartGame();
            Play.Sound();
            TorqueObjectType segments = Play.Types("objSegment");
            // A cage near the head's starting area that collides with segments.
            T2DSceneObject cage = Play.Add(new T2DSceneObject(), "Cage", -20, 45);
            cage.Collision.CollidesWith = segments;
            cage.Collision.OnCollision = CaterpillarComponent.CaterpillarCollision;
            Play.Ticks(1);
            T2DSceneObject segment2 = Play.Find("Segment2");
            AiPathFollowingComponent halted = segment2.Components.FindComponent<AiPathFollowingComponent>();
            // The segment that hit the cage stops: its speed is 0 and its target is node 30,
            // beyond the last node, Path25.
            Assert.Equal(0, halted.Speed);
            Assert.Equal(30, halted.CurrentPathNode);
            // Even when reactivated, it stays still. The player has lost one life.
            halted.Active = true;
            Play.Ticks(2);
            Assert.Equal(Vector2.Zero, segment2.Physics.Velocity);
            Assert.Equal(Score(0, 2, 13), Play.Frame);

            T2DSceneObject foliage = Play.Add(new T2DSceneObject(), "Foliage", 0, 300);
            foliage.Collision.CollidesWith = segments;
            foliage.Collision.OnCollision = CaterpillarComponent.CaterpillarWins;
            // Two segments are moved onto the foliage, and within three ticks the lose screen
            // shows.
            Play.Find("Segment3").Position = foliage.Position;
            Play.Find("Segment4").Position = foliage.Position;
            Play.Ticks(3);
            Assert.Equal("frame: Lose Screen.png", Play.Frame);
            // Exactly these cues: the game music starting, stopping, then the lose music.
            Assert.Equal(new[] { "cue BackgroundMusic play", "cue BackgroundMusic stop", "cue bkgdLose play" }, Cues());
            Play.Press(Keys.Escape);
            Assert.Equal("frame: Main Menu.png", Play.Frame);
        }

        [Fact]
        public void ShotAtASegmentScoresAndMakesTheSegmentBehindItAHead()
        {
            Play.StartGame();
            WeaponComponent gun = Play.Gun("Fire", WeaponComponent.WeaponDamage, "objHead", "objSegment");
            T2DSceneObject segment5 = Play.Find("Segment5");
            DestructibleComponent health = segment5.Components.FindComponent<DestructibleComponent>();
            Play.Shoot(gun, segment5);
            // One shot empties the segment's health and removes it, for 500 points and 12 segments
            // left.
            Assert.Equal(0, health.Health);
            Assert.False(segment5.IsRegistered);
            Assert.Equal(Score(500, 3, 12), Play.Frame);
            // KatArray keeps its entries. Entry 4, the shot segment's, loses its tail, and entry
            // 5, the piece behind it, becomes a head.
            Assert.False(Game.Instance.KatArray[4].hasTail);

            Katerpillar behind = Game.Instance.KatArray[5];
            Assert.True(behind.isHead);
            Assert.Equal("Head6", behind.katSceneObject.Name);
            Assert.True(behind.katSceneObject.ObjectType.Test(Play.Types("objHead")));
            // Still, at Y 45: the nearest even node is Path4 (Y 40), and the new head heads on to 5.
            Assert.Equal(5, behind.katSceneObject.Components.FindComponent<AiPathFollowingComponent>().CurrentPathNode);
        }

        [Fact]
        public void ShootingEachNewHeadInTurnWins()
        {
            Play.StartGame();
            Play.Sound();
            WeaponComponent gun = Play.Gun("Fire", WeaponComponent.WeaponDamage, "objHead", "objSegment");
            for (int i = 0; i < 13; i++)
            {
                // Each shot removes the current head and turns the next piece into a head, so
                // KatArray[i] is always a head when it is shot. Thirteen heads at 600 each make
                // 7800 points.
                Play.Shoot(gun, Game.Instance.KatArray[i].katSceneObject);
            }
            Assert.Equal(13 * 600, Game.Instance.GameState.Score);
            Assert.Equal("frame: Win Screen.png", Play.Frame);
            // Winning stops the game music and starts the win music.
            Assert.Equal(new[] { "cue BackgroundMusic play", "cue BackgroundMusic stop", "cue bkgdWin play" }, Cues());
            Play.Press(Keys.B);
            Assert.Equal("frame: Main Menu.png", Play.Frame);
        }

        [Fact]
        public void MushroomSpiderAndWaspShotsScoreAndCountLives()
        {
            Play.StartGame();
            WeaponComponent gun = Play.Gun("Fire", WeaponComponent.WeaponDamage, "objEnemy");
            WeaponComponent sting = Play.Gun("WaspFire", WeaponComponent.WeaponDamageToWasp, "objBird");
            // A mushroom scores 300.
            Play.Shoot(gun, Target("Mushroom1", "objEnemy", 0, 300));
            Assert.Equal(Score(300, 3, 13), Play.Frame);
            // A spider scores 1000 and adds a life, taking lives from 3 to 4.
            Play.Shoot(gun, Target("Spider", "objEnemy", 100, 300));
            Assert.Equal(Score(1300, 4, 13), Play.Frame);
            // The Bird target, hit through WeaponDamageToWasp, scores nothing and takes lives from
            // 4 back to 3.
            Play.Shoot(sting, Target("Bird", "objBird", 200, 300));
            Assert.Equal(Score(1300, 3, 13), Play.Frame);

            // A gun cloned from another shoots the same way, from below the mushroom.
            T2DSceneObject copy = (T2DSceneObject)gun.SceneObject.Clone();
            // Renaming the copy's event lets it fire alone, without the original gun.
            copy.Components.FindComponent<WeaponComponent>().FireWeaponEventName = "CopyFire";
            Play.Add(copy, "CopyFire", 0, 330);
            TorqueEventManager.Instance.MgrPostEvent(new TorqueEvent<string>("CopyFire"), null);
            Play.Ticks(40);
            // The copy's shot scores another 300 within 40 ticks.
            Assert.Equal(Score(1600, 3, 13), Play.Frame);
        }

        static T2DSceneObject Target(string name, string type, float x, float y)
        {
            // Every target gets 5 health and the given object type, which the guns' target types
            // are matched against.
            return Play.Add(new T2DSceneObject { ObjectType = Play.Types(type) }, name, x, y, new DestructibleComponent { Health = 5 });
        }

        [Fact]
        public void NearestPathNodeIsOddMovingRightElseEvenAndUnder60Away()
        {
            Play.StartGame();
            // Direction 1 (right) from 40 gives the odd node 3. Direction -1 (left) from 47 gives
            // the even node 4.
            Assert.Equal(3, Game.FindNearestPathNode(40, 1));
            Assert.Equal(4, Game.FindNearestPathNode(47, -1));
            // 309.9 still finds node 25, but 310 finds no node in range, and -1 is returned.
            Assert.Equal(25, Game.FindNearestPathNode(309.9f, 1));
            Assert.Equal(-1, Game.FindNearestPathNode(310, 1));
        }

        [Fact]
        public void DestructibleLosesHealthEachHitThenSoundsLeavesItsEffectAndGoes()
        {
            Play.StartGame();
            WeaponComponent gun = Play.Gun("Fire", WeaponComponent.WeaponDamage, "objEnemy");
            T2DParticleEffect effect = new T2DParticleEffect();
            DestructibleComponent health = new DestructibleComponent { Health = 2, MaxHealth = 2, SoundEffect = "crunch", DestructionEffect = effect };
            // The mushroom carries a SoundComponent, so its SoundEffect is printed as a cue.
            T2DSceneObject mushroom = Play.Add(new T2DSceneObject { ObjectType = Play.Types("objEnemy") }, "Mushroom1", 0, 300, health, new SoundComponent());
            Play.Shoot(gun, mushroom);
            // Each shot takes one health: 2 to 1 keeps the mushroom registered, and 1 to 0 removes
            // it.
            Assert.Equal(1, health.Health);
            Assert.True(mushroom.IsRegistered);
            Play.Shoot(gun, mushroom);
            Assert.False(mushroom.IsRegistered);
            // The crunch cue plays once, on destruction only.
            Assert.Equal(new[] { "cue crunch play" }, Cues());
            TorqueFolder root = TorqueObjectDatabase.Instance.RootFolder;
            T2DParticleEffect placed = Enumerable.Range(0, root.GetNumObjects()).Select(root.GetObject).OfType<T2DParticleEffect>().Single();
            // The effect left behind is a new object, not the template itself, placed where the
            // mushroom was.
            Assert.NotSame(effect, placed);
            Assert.Equal(new Vector2(0, 300), placed.Position);
        }

        [Fact]
        public void BackgroundPlaysAgainOnceStoppedAndCollisionsPlayBird()
        {
            Play.StartGame();
            SoundComponent sound = Play.Sound();
            Play.Ticks(3);
            // The stand-in's cues never end by themselves: stopping is the only way to end one.
            sound.StopFixedSound();
            // Setting PlayFixedSound after stopping starts the background music again within three
            // ticks.
            sound.PlayFixedSound = true;
            Play.Ticks(3);
            // A bird touching the head plays the bird cue through CollisionSound.
            T2DSceneObject bird = Play.Add(new T2DSceneObject(), "Bird", 0, 45);
            bird.Collision.CollidesWith = Play.Types("objHead");
            bird.Collision.OnCollision = SoundComponent.CollisionSound;
            Play.Ticks(1);
            Assert.Equal(new[] { "cue BackgroundMusic play", "cue BackgroundMusic stop", "cue BackgroundMusic play", "cue bird play" }, Cues());
        }
    }
}
