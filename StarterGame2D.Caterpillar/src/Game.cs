/*
 * Runs the game. It keeps the single Game instance and switches the GUI canvas between the splash,
 * menu, help, credits, play, win and lose screens. StartGame loads the level and creates a fresh
 * GameState. It then fills the 13-entry body array and the 26-entry path list by looking up scene
 * objects by name, so it must run after loading and before anything reads KatArray or PathList.
 * FindNearestPathNode searches that path list, using odd-numbered nodes for rightward motion and
 * even-numbered nodes otherwise. WinScreen and LoseScreen stop the looping sound before showing
 * their screen.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using RenveBex.Torque.Core;
using RenveBex.Torque.GameUtil;
using RenveBex.Torque.T2D;
using RenveBex.Torque.GUI;
using RenveBex.Torque.Util;
using RenveBex.Torque.Sim;
using RenveBex.Torque.MathUtil;

namespace StarterGame2D
{
    public class Game : TorqueGame
    {       
        // Our one Game instance
        static Game myGame = null;

        GameState _gameState = null;
        GameTime _gameTime = null;
        /// <summary>
        /// Index 0 holds the head, "Head1". Indexes 1 to 12 hold "Segment2" to "Segment13", so the
        /// segment number is the index plus one.
        /// </summary>
        Katerpillar[] _katArray = new Katerpillar[13];
        /// <summary>
        /// Holds "Path0" to "Path25" in order, so each list index equals its node number.
        /// </summary>
        List<T2DSceneObject> _pathList = new List<T2DSceneObject>();
        T2DStaticSprite _head = null;        

        /// <summary>
        /// Stays null until Main creates the game, so screens and components can only use it after
        /// that.
        /// </summary>
        static public Game Instance { get { return myGame; } }
        public GameState GameState { get { return _gameState; } }
        public GameTime GameTime { get { return _gameTime; } set { _gameTime = value; } }
        public T2DStaticSprite Head { get { return _head; } }
        public Katerpillar[] KatArray { get { return _katArray; } set { _katArray = value; } }
        public List<T2DSceneObject> PathList { get { return _pathList; } }

        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        public static void Main()
        {
            myGame = new Game();
            myGame.Run();
        }

        /// <summary>
        /// Returns the node whose Y position is closest to YPos, among the nodes that suit the
        /// direction of XVel. It returns -1 when no such node is within 60 units. Example: with
        /// YPos 100 and XVel 2, Path1 at Y 120 and Path3 at Y 95 give differences of 20 and 5, so
        /// the result is 3.
        /// </summary>
        public static int FindNearestPathNode(float YPos, float XVel)
        {
            // Acts as the search limit, since a node only counts if its truncated difference is
            // below 60.
            int minDifference = 60;
            int nodeNumber = -1;
            int node;
            int parity;
            int difference;

            foreach (T2DSceneObject pathNode in Instance.PathList)
            {
                // Parses the digits after the four-character "Path" prefix, so "Path17" gives 17.
                // A name without a numeric tail makes Int32.Parse throw.
                node = Int32.Parse(pathNode.Name.Substring(4));
                parity = node % 2;      // if positive, then we are odd.  If zero, even.
                // Positive velocity uses odd nodes. Zero or negative velocity falls to the else
                // branch and uses even nodes.
                if (XVel > 0)
                {
                    if (parity == 1)
                    {
                        // The cast truncates, so a gap of 59.9 becomes 59 and still qualifies.
                        // Because the test is strict, a tie keeps the node found earlier in the
                        // list.
                        difference = (int)Math.Abs(pathNode.Position.Y - YPos);
                        if (difference < minDifference)
                        {
                            minDifference = difference;
                            nodeNumber = node;
                        }
                    }
                    else
                    {
                        // do nothing
                    }
                }
                else
                {
                    if (parity == 1)
                    {
                        // do nothing
                    }
                    else
                    {
                        difference = (int)Math.Abs(pathNode.Position.Y - YPos);
                        if (difference < minDifference)
                        {
                            minDifference = difference;
                            nodeNumber = node;
                        }
                    }
                }

            }
            return nodeNumber;
        }

        public static void UpdateKatArray()
        {
            
        }

        protected override void BeginRun()
        {
            // The base startup runs before the splash screen is put on the canvas.
            base.BeginRun();

            GuiSplashScreen splashScreen = new GuiSplashScreen();            
            GUICanvas.Instance.SetContentControl(splashScreen);
        }


        // Function that puts up the main menu; called by GuiSplashScreen
        public void ShowMainMenu()
        {
            GuiMainMenu mainMenu = new GuiMainMenu();
            GUICanvas.Instance.SetContentControl(mainMenu);
        }

        // Give the User information on how to play.
        public void HelpScreen()
        {
            GuiHelpScreen helpScreen = new GuiHelpScreen();
            GUICanvas.Instance.SetContentControl(helpScreen);
        }

        // Credits Screen
        public void CreditsScreen()
        {
            GuiCreditsScreen creditsScreen = new GuiCreditsScreen();
            GUICanvas.Instance.SetContentControl(creditsScreen);
        }

        public void WinScreen()
        {
            // Nothing happens while GuiWinScreen.isCalled is true.
            if (!GuiWinScreen.isCalled)
            {
                T2DSceneObject soundSceneObject = TorqueObjectDatabase.Instance.FindObject<T2DSceneObject>("soundSceneObject");

                // If no object is named "soundSceneObject", the music is left alone but the win
                // screen still appears.
                if (soundSceneObject != null)
                {
                    SoundComponent soundComponent = soundSceneObject.Components.FindComponent<SoundComponent>();
                    // The looping cue is stopped first so the win cue does not play over the
                    // background music.
                    soundComponent.StopFixedSound();
                    soundComponent.PlaySound("bkgdWin");
                }
                GuiWinScreen winScreen = new GuiWinScreen();
                GUICanvas.Instance.SetContentControl(winScreen);
            }    
        }

        public void LoseScreen()
        {
            // Same pattern as WinScreen, guarded by GuiLoseScreen.isCalled and playing "bkgdLose".
            if (!GuiLoseScreen.isCalled)
            {
                T2DSceneObject soundSceneObject = TorqueObjectDatabase.Instance.FindObject<T2DSceneObject>("soundSceneObject");

                if (soundSceneObject != null)
                {
                    SoundComponent soundComponent = soundSceneObject.Components.FindComponent<SoundComponent>();
                    soundComponent.StopFixedSound();
                    soundComponent.PlaySound("bkgdLose");
                }
                GuiLoseScreen loseScreen = new GuiLoseScreen();
                GUICanvas.Instance.SetContentControl(loseScreen);
            }
        }
       
        // Used by GuiMainMenu to start a game (loads a level, creates a GameState instance).
        public void StartGame()
        {
            // The level must load before the lookups below, which find the head, segments and path
            // nodes by name.
            this.SceneLoader.Load("data\\levels\\levelData.txscene");
            GuiPlay playScreen = new GuiPlay();
            GUICanvas.Instance.SetContentControl(playScreen);
            // Replacing GameState resets lives to 3, segments to 13 and score to 0 for every new
            // game.
            _gameState = new GameState();

            // "Head1" is looked up twice: once as a sprite for the Head property and once as a
            // scene object for the array.
            _head = TorqueObjectDatabase.Instance.FindObject<T2DStaticSprite>("Head1");

            T2DSceneObject head = TorqueObjectDatabase.Instance.FindObject<T2DSceneObject>("Head1");
            _katArray[0] = new Katerpillar("Head1",true,true,head);
            _katArray[0].currentPathNode = -1;
            // Segment i goes into slot i - 1, which fills slots 1 to 12.
            for (int i = 2; i <= 13; ++i)
            {
                string name = "Segment" + i;
                T2DSceneObject segment = TorqueObjectDatabase.Instance.FindObject<T2DSceneObject>(name);
                _katArray[i - 1] = new Katerpillar(name, false, true,segment);
            }
            _katArray[12].hasTail = false; // need to redo this at game restart because of static issues

            // Fills the list with 26 nodes, Path0 to Path25, in index order, replacing those of
            // an earlier game.
            _pathList.Clear();
            for (int i = 0; i <= 25; ++i)
            {                
                _pathList.Add(TorqueObjectDatabase.Instance.FindObject<T2DSceneObject>("Path" + i.ToString()));
            }



        }
    }
}
