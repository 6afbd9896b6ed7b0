// Stand-in for the XNA Framework's Game (Microsoft.Xna.Framework), which no registry serves.
// Run() runs Initialize, BeginRun, then one frame every 1/60 s of real time until Exit() or the
// end of standard input, each line of which names a key (a Keys name) to press. Tick() runs one
// frame; at its end the frame's bitmaps and texts are printed whenever they changed.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Threading;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace Microsoft.Xna.Framework
{
    public class Game
    {
        static readonly TimeSpan FrameTime = TimeSpan.FromTicks(TimeSpan.TicksPerSecond / 60);

        List<GameComponent> _components = new List<GameComponent>();
        GraphicsDevice _graphicsDevice = new GraphicsDevice();
        GameTime _gameTime = new GameTime(TimeSpan.Zero, TimeSpan.Zero);
        string _lastFrame;
        bool _exiting;

        public Game()
        {
            Keyboard._Reset();
        }

        public List<GameComponent> Components
        {
            get { return _components; }
        }

        public GraphicsDevice GraphicsDevice
        {
            get { return _graphicsDevice; }
        }

        public void Run()
        {
            Initialize();
            BeginRun();

            BlockingCollection<string> lines = new BlockingCollection<string>();
            TextReader input = Console.In;
            Thread reader = new Thread(delegate()
            {
                string line;
                while ((line = input.ReadLine()) != null)
                {
                    lines.Add(line);
                }
                lines.CompleteAdding();
            });
            reader.IsBackground = true;
            reader.Start();

            Stopwatch clock = Stopwatch.StartNew();
            long frames = 0;
            while (!_exiting)
            {
                // Typed key names are taken until this frame is due.
                string line;
                TimeSpan wait;
                while ((wait = TimeSpan.FromTicks((frames + 1) * FrameTime.Ticks) - clock.Elapsed) < TimeSpan.Zero
                        ? lines.TryTake(out line)
                        : lines.TryTake(out line, wait))
                {
                    Keys key;
                    if (Enum.TryParse(line.Trim(), true, out key))
                    {
                        Keyboard.Press(key);
                    }
                    else if (line.Trim().Length > 0)
                    {
                        Console.Error.WriteLine("unknown key: " + line.Trim());
                    }
                }

                if (lines.IsCompleted && Keyboard._IsIdle)
                {
                    break;
                }
                Tick();
                frames++;
            }
        }

        /// <summary>
        /// Runs one frame of 1/60 s: the next key is pressed or the held one released, then every
        /// component updates and draws.
        /// </summary>
        public void Tick()
        {
            Keyboard._NextFrame();
            _gameTime = new GameTime(FrameTime, _gameTime.TotalGameTime + FrameTime);
            Update(_gameTime);
            Draw(_gameTime);

            string frame = "frame: " + string.Join(", ", _graphicsDevice._drawn);
            if (frame != _lastFrame)
            {
                Console.WriteLine(frame);
                _lastFrame = frame;
            }
        }

        public void Exit()
        {
            _exiting = true;
        }

        protected virtual void Initialize()
        {
            foreach (GameComponent component in _components)
            {
                component.Initialize();
            }
        }

        protected virtual void BeginRun()
        {
        }

        protected virtual void Update(GameTime gameTime)
        {
            foreach (GameComponent component in _components)
            {
                component.Update(gameTime);
            }
        }

        protected virtual void Draw(GameTime gameTime)
        {
            foreach (GameComponent component in _components)
            {
                if (component is DrawableGameComponent)
                {
                    ((DrawableGameComponent)component).Draw(gameTime);
                }
            }
        }
    }
}
