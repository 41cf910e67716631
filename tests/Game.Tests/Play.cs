// Test helper: runs Game1 as Program.Main does (with the controller stand-in) and drives it with a
// script of frames and key presses. Keys reach the game as SDL key events, so they go through the
// stand-in's key map to the virtual pad, as a player's keys do.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using JalnoRex;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    class Play : GameComponent
    {
        public const Keys Start = Keys.Enter, A = Keys.Z, B = Keys.X, X = Keys.A, Y = Keys.S, LB = Keys.Q, RB = Keys.W;

        [DllImport("libSDL2-2.0.so.0")]
        static extern int SDL_PushEvent(byte[] sdlEvent);

        [DllImport("libSDL2-2.0.so.0")]
        static extern int SDL_NumJoysticks();

        [DllImport("libSDL2-2.0.so.0")]
        static extern int SDL_JoystickDetachVirtual(int deviceIndex);

        public new readonly Game1 Game;
        readonly Stack<IEnumerator> script = new Stack<IEnumerator>();
        Exception error;
        int frames;

        /// <summary>Set by a script just before it makes the program close.</summary>
        public bool ExitExpected;

        Play(Game1 game, Func<Play, IEnumerable> script)
            : base(game)
        {
            Game = game;
            this.script.Push(script(this).GetEnumerator());
        }

        /// <summary>
        /// Starts the game in its build folder, with saves in a fresh folder, and runs the script
        /// one step a frame until it ends; then the game exits. A failure inside ends the game and
        /// is thrown here.
        /// </summary>
        public static void Run(Func<Play, IEnumerable> script, string saves = null)
        {
            Directory.SetCurrentDirectory(AppContext.BaseDirectory);
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", saves ?? Directory.CreateTempSubdirectory().FullName);
            // Not disposed: MonoGame's DesktopGL crashes when a disposed game's GL context is
            // deleted under the next game in the same process.
            Game1 game = new Game1();
            {
                game.Components.Add(new VirtualGamePad(game));
                Play play = new Play(game, script);
                game.Components.Add(play);
                game.IsFixedTimeStep = false;
                game.Run();
                // The undisposed game keeps its virtual pad; unplug it so the next game's pad is
                // the first again.
                while (SDL_NumJoysticks() > 0)
                {
                    SDL_JoystickDetachVirtual(0);
                }
                if (play.error != null)
                {
                    ExceptionDispatchInfo.Capture(play.error).Throw();
                }
                Assert.True(play.script.Count == 0 || play.ExitExpected, "the game closed before its script ended");
            }
        }

        public override void Update(GameTime gameTime)
        {
            try
            {
                if (++frames > 60000)
                {
                    throw new TimeoutException("script still running after 60000 frames");
                }
                while (script.Count > 0)
                {
                    if (!script.Peek().MoveNext())
                    {
                        script.Pop();
                        continue;
                    }
                    if (script.Peek().Current is IEnumerable inner)
                    {
                        script.Push(inner.GetEnumerator());
                        continue;
                    }
                    break;
                }
            }
            catch (Exception e)
            {
                error = e;
                script.Clear();
            }
            if (script.Count == 0)
            {
                Game.Exit();
            }
        }

        public static IEnumerable Frames(int count)
        {
            for (int i = 0; i < count; i++)
            {
                yield return null;
            }
        }

        /// <summary>Waits until the condition holds, failing after the given number of frames.</summary>
        public static IEnumerable Until(Func<bool> condition, int limit = 3000, string what = "condition")
        {
            for (int i = 0; !condition(); i++)
            {
                if (i > limit)
                {
                    throw new TimeoutException("waited " + limit + " frames for " + what);
                }
                yield return null;
            }
        }

        public IEnumerable Press(Keys key, int hold = 4)
        {
            Key(key, true);
            yield return Frames(hold);
            Key(key, false);
            yield return Frames(8);
        }

        public IEnumerable Press(params Keys[] keys)
        {
            foreach (Keys key in keys)
            {
                yield return Press(key);
            }
        }

        /// <summary>Sends an SDL key event, as the keyboard does.</summary>
        public void Key(Keys key, bool down)
        {
            byte[] e = new byte[56];
            BitConverter.GetBytes(down ? 0x300 : 0x301).CopyTo(e, 0);
            e[12] = (byte)(down ? 1 : 0);
            BitConverter.GetBytes(SdlKeycode(key)).CopyTo(e, 20);
            SDL_PushEvent(e);
        }

        static int SdlKeycode(Keys key)
        {
            switch (key)
            {
                case Keys.Enter: return 13;
                case Keys.Escape: return 27;
                case Keys.Back: return 8;
                case Keys.Right: return 0x4000004F;
                case Keys.Left: return 0x40000050;
                case Keys.Down: return 0x40000051;
                case Keys.Up: return 0x40000052;
                default: return char.ToLowerInvariant((char)key);
            }
        }

        /// <summary>Waits for the menu after the splash and claims the pad with Start.</summary>
        public IEnumerable ClaimPad()
        {
            yield return At("Menu", 1000);
            yield return Press(Start);
            Assert.True((bool)Get(Game, "found_control"));
        }

        /// <summary>Moves the menu cursor down to an entry and opens it with A.</summary>
        public IEnumerable Open(int entry)
        {
            yield return Until(() => (int)Get(Game, "selectdelay") == 0);
            for (int i = 0; Select != entry; i++)
            {
                Assert.True(i < 7, "menu entry " + entry + " not reached");
                yield return Press(Keys.Down);
            }
            yield return Press(A);
        }

        public string State
        {
            get { return Get(Game, "currentGameState").ToString(); }
        }

        internal Level Level
        {
            get { return (Level)Get(Game, "level1"); }
        }

        public int Select
        {
            get { return (int)Get(Game, "select"); }
        }

        /// <summary>Waits for the game to reach a state.</summary>
        public IEnumerable At(string state, int limit = 3000)
        {
            return Until(() => State == state, limit, "state " + state);
        }

        public static object Get(object o, string field)
        {
            return o.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(o);
        }

        public static void Set(object o, string field, object value)
        {
            o.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(o, value);
        }
    }
}
