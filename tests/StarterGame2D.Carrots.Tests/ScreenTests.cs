/*
 * Walks the program's screens by starting it, ticking frames and pressing keys. It reads the last
 * frame line and the cue lines that Carrots captures from standard output.
 */
using Microsoft.Xna.Framework.Input;
using RenveBex.Torque.T2D;
using Xunit;
using Assert = Xunit.Assert;

namespace StarterGame2D.Carrots.Tests
{
    /// <summary>
    /// The program's screens, from the splash to the end of a game.
    /// </summary>
    public class ScreenTests
    {
        [Fact]
        public void SplashFadesForEightSecondsThenShowsMainMenu()
        {
            Carrots.Start();
            // The splash screen begins with a laugh cue.
            Carrots.Tick(1);
            Assert.StartsWith("cue laugh play", Carrots.Output);
            Assert.Equal("frame: SplashScreen.png", Carrots.Screen);

            // At 471 ticks the splash still shows, and by 491 the main menu does. The switch falls
            // near 480 ticks, eight seconds at 60 a second.
            Carrots.Tick(7 * 60 + 50);
            Assert.Equal("frame: SplashScreen.png", Carrots.Screen);
            Carrots.Tick(20);
            Assert.Equal("frame: MainMenu.png", Carrots.Screen);
        }

        [Fact]
        public void InstructionsAndCreditsGoBackToMainMenu()
        {
            Carrots.ToMainMenu();
            // Instructions is left with any of these keys; Credits below is left with B or Escape.
            foreach (Keys back in new[] { Keys.A, Keys.B, Keys.Enter, Keys.Escape })
            {
                Carrots.Press(Keys.I);
                Assert.Equal("frame: Instructions.png", Carrots.Screen);
                Carrots.Press(back);
                Assert.Equal("frame: MainMenu.png", Carrots.Screen);
            }
            foreach (Keys back in new[] { Keys.B, Keys.Escape })
            {
                Carrots.Press(Keys.C);
                Assert.Equal("frame: Credits Screen.png", Carrots.Screen);
                Carrots.Press(back);
                Assert.Equal("frame: MainMenu.png", Carrots.Screen);
            }
        }

        [Fact]
        public void StoryThenStartShowsThePlayersCounts()
        {
            Carrots.ToMainMenu();
            // The player is registered before Enter, so the play screen has counts to show.
            Carrots.Player(3, 5);

            Carrots.Press(Keys.Enter);
            Assert.True(Carrots.Saw("cue story play", "frame: Story.png"));
            Carrots.Press(Keys.Enter);
            Assert.True(Carrots.Saw("cue story stop", "cue background music play", Carrots.Counts(3, 5, 0, 0, 0)));
        }

        [Fact]
        public void NinjasCostLivesUntilGameOverThenBackToMenu()
        {
            foreach (Keys back in new[] { Keys.B, Keys.Escape })
            {
                T2DAnimatedSprite player = Carrots.Play(2, 5);
                // The ninja starts 30 units to the right and, within 40 units, chases at 30 units
                // a second.
                T2DAnimatedSprite ninja = Carrots.Ninja(30, 0,
                    new AiPlayerChaseComponent { TargetObject = player, AttackDistance = 40, Speed = 30 });
                Carrots.Tick(2);
                Assert.Equal(Carrots.Counts(2, 5, 0, 0, 1), Carrots.Screen);
                Assert.Equal(-30, ninja.Physics.VelocityX, 3);
                Assert.Equal("West", ninja.AnimationData.Name);

                // Sixty ticks at half a unit a tick bring it onto the player: a life is lost, the
                // ninja is removed and the ninja count drops to zero.
                Carrots.Tick(60);
                Assert.False(ninja.IsRegistered);
                Assert.Equal(Carrots.Counts(1, 5, 0, 0, 0), Carrots.Screen);
                Assert.Equal(1, Carrots.Count("cue death play"));

                // A ninja placed on the player takes the last life. The music stops, the lose cue
                // plays and the lose screen shows.
                Carrots.Ninja(0, 0);
                Carrots.Tick(1);
                Assert.True(Carrots.Saw("cue death play", "cue background music stop", "cue lose play",
                    "frame: Lose Screen.png"));
                Carrots.Press(back);
                Assert.True(Carrots.Saw("cue lose stop", "frame: MainMenu.png"));
            }
        }

        [Fact]
        public void LevelEndWinsOnceWhenNoNinjaIsLeft()
        {
            T2DAnimatedSprite player = Carrots.Play(3, 5);
            Carrots.Add(9.8f, 0, "player", EndGameComponent.EndGame, new EndGameComponent());
            // While a ninja is still registered, touching the level end does not win.
            T2DAnimatedSprite ninja = Carrots.Ninja(40, 0);
            Carrots.Tick(1);
            Assert.Equal(0, Carrots.Count("cue win play"));

            // Sent left at one unit a tick, the ninja reaches the player within 40 ticks and is
            // removed.
            ninja.Physics.VelocityX = -60;
            Carrots.Tick(40);
            Assert.False(ninja.IsRegistered);
            // Stepping left and back right brings the player onto the end object again, and with
            // no ninja left, it wins.
            Carrots.Press(Keys.Left);
            Carrots.Press(Keys.Right);
            Assert.True(Carrots.Saw("cue background music stop", "cue win play", "frame: Win Screen.png"));

            // Touching the end again does not play the win cue a second time.
            Carrots.Press(Keys.Left);
            Carrots.Press(Keys.Right);
            Assert.Equal(1, Carrots.Count("cue win play"));
        }
    }
}
