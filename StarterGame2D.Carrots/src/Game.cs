/*
 * Runs the game as a single instance created in Main and reachable through Instance. It switches
 * the GUI canvas between the splash, main menu, story, play, lose, win, credits and instructions
 * screens, starting or stopping the sound cue that goes with each. All cues come from the sound
 * bank loaded in BeginRun. Each Show method fetches a fresh cue and keeps it in a field so a later
 * screen can stop it. StartGame stops the story cue, so ShowStory must run first, and ShowGameOver
 * and ShowWin stop the background music that StartGame starts.
 */
using RenveBex.Torque.Core;
using RenveBex.Torque.Materials;
using RenveBex.Torque.GameUtil;
using RenveBex.Torque.GUI;
using RenveBex.Torque.Sim;
namespace StarterGame2D
{
    public class Game: TorqueGame
    {
        private static Game _myGame;
        public static Game Instance
        {
            get { return _myGame; }
        }
        private GameState _gameState;
        private Microsoft.Xna.Framework.Audio.WaveBank _waveBank;
        private Microsoft.Xna.Framework.Audio.SoundBank _soundBank;
        private Microsoft.Xna.Framework.Audio.Cue _bgm;
        private Microsoft.Xna.Framework.Audio.Cue _lose;
        private Microsoft.Xna.Framework.Audio.Cue _story;
        private Microsoft.Xna.Framework.Audio.Cue _win;
        private Microsoft.Xna.Framework.Audio.Cue _laugh;
        /// <summary>
        /// Stays true until the first game over; ShowMainMenu stops the lose cue only after that.
        /// </summary>
        private bool _first_playthrough = true;
        private bool _finished;

        /// <summary>
        /// Reads and writes the same flag that ShowWin sets to true.
        /// </summary>
        public bool Win
        {
            get { return _finished; }
            set { _finished = value; }
        }
        public static void Main()
        {
            _myGame = new Game();
            _myGame.Run();
        }

        /// <summary>
        /// Restarts the background music whenever it has finished, keeping it looping; _bgm is
        /// assigned only in StartGame.
        /// </summary>
        public virtual void ProcessTick(RenveBex.Torque.Sim.Move move, float dt)
        {
            if (!_bgm.IsPlaying) { _bgm.Play(); }

        }



        protected override void BeginRun()
        {

            // Both banks are loaded once here, and every later GetCue call in this class reads
            // from _soundBank.
            _waveBank = new Microsoft.Xna.Framework.Audio.WaveBank(Instance.Engine.SFXDevice, "data/sounds/Wave Bank.xwb");
            _soundBank = new Microsoft.Xna.Framework.Audio.SoundBank(Instance.Engine.SFXDevice, "data/sounds/Sound Bank.xsb");
            base.BeginRun();
            // Installing splash screen gui
            GuiSplashScreen splashScreen = new GuiSplashScreen();
            GUICanvas.Instance.SetContentControl(splashScreen);
            _laugh = _soundBank.GetCue("laugh");
            _laugh.Play();
        }
        public void ShowMainMenu()
        {
            // _lose stays null until ShowGameOver runs, and the playthrough flag also skips the
            // stop on the first trip to the menu.
            if (_lose != null && _lose.IsPlaying && !_first_playthrough)
            {
                _lose.Stop(Microsoft.Xna.Framework.Audio.AudioStopOptions.Immediate);
            }
            GuiMainMenu mainMenu = new GuiMainMenu();
            GUICanvas.Instance.SetContentControl(mainMenu);
        }
        public void ShowStory()
        {
            GuiStory story = new GuiStory();
            GUICanvas.Instance.SetContentControl(story);
            _story = _soundBank.GetCue("story");
            _story.Play();
        }
        public void StartGame()
        {
            // Unloads any earlier level before loading it again, so replaying from the menu does
            // not stack two scenes.
            SceneLoader.UnloadLastScene();
            _story.Stop(Microsoft.Xna.Framework.Audio.AudioStopOptions.Immediate);
            _bgm = _soundBank.GetCue("background music");
            SceneLoader.Load("data\\levels\\levelData.txscene");
            
            GuiPlay play = new GuiPlay();
            GUICanvas.Instance.SetContentControl(play);
            _bgm.Play();
         }
        public void ShowGameOver()
        {

            _bgm.Stop(Microsoft.Xna.Framework.Audio.AudioStopOptions.Immediate);
            _lose = _soundBank.GetCue("lose");
            _lose.Play();
            GuiLoseScreen gameOver = new GuiLoseScreen();
            GUICanvas.Instance.SetContentControl(gameOver);
            
            // From now on ShowMainMenu may stop the lose cue when the player returns to the menu.
            _first_playthrough = false;
        }

        public void ShowCredits()
        {
            GuiCreditsScreen credits = new GuiCreditsScreen();
            GUICanvas.Instance.SetContentControl(credits);
        }
        public void ShowWin()
        {
            _bgm.Stop(Microsoft.Xna.Framework.Audio.AudioStopOptions.Immediate);
            _win = _soundBank.GetCue("win");
            _win.Play();
            GuiWinScreen win = new GuiWinScreen();
            GUICanvas.Instance.SetContentControl(win);
            _finished = true;
        }
        public void ShowInstructions()
        {
            GuiInstructions instructions = new GuiInstructions();
            GUICanvas.Instance.SetContentControl(instructions);
        }
    }
}
