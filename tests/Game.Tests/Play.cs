// Test helper: runs Game1 as Program.Main does (with the controller stand-in) and drives it with a
// script of frames and key presses. Keys reach the game as SDL key events, so they go through the
// stand-in's key map to the virtual pad, as a player's keys do.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using JalnoRex;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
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
        /// Runs a script (a static method of the tests) in a process of its own: MonoGame's
        /// DesktopGL runs one game a process. The title is marked bought only when asked.
        /// </summary>
        public static void Run(Func<Play, IEnumerable> script, string saves = null, bool bought = false)
        {
            ProcessStartInfo start = new ProcessStartInfo("dotnet")
            {
                WorkingDirectory = AppContext.BaseDirectory,
                RedirectStandardOutput = true,
                RedirectStandardError = true
            };
            foreach (string arg in new[] { "exec", typeof(Play).Assembly.Location, script.Method.DeclaringType.FullName, script.Method.Name, bought ? "bought" : "trial" })
            {
                start.ArgumentList.Add(arg);
            }
            start.Environment["XDG_DATA_HOME"] = saves ?? Directory.CreateTempSubdirectory().FullName;
            using (Process child = Process.Start(start))
            {
                Task<string> error = child.StandardError.ReadToEndAsync();
                string output = child.StandardOutput.ReadToEnd();
                child.WaitForExit();
                Assert.True(child.ExitCode == 0, output + error.Result);
            }
        }

        /// <summary>
        /// The child process: starts the game in its build folder and runs the script one step a
        /// frame until it ends; then the game exits. A failure inside ends the game.
        /// </summary>
        static int Main(string[] args)
        {
            if (args[2] == "bought")
            {
                Guide.IsTrialMode = false;
            }
            MethodInfo method = typeof(Play).Assembly.GetType(args[0]).GetMethod(args[1], BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic);
            try
            {
                using (Game1 game = new Game1())
                {
                    game.Components.Add(new VirtualGamePad(game));
                    Play play = new Play(game, p => (IEnumerable)method.Invoke(null, new object[] { p }));
                    game.Components.Add(play);
                    game.IsFixedTimeStep = false;
                    game.Run();
                    if (play.error != null)
                    {
                        ExceptionDispatchInfo.Capture(play.error).Throw();
                    }
                    Assert.True(play.script.Count == 0 || play.ExitExpected, "the game closed before its script ended");
                }
                return 0;
            }
            catch (Exception e)
            {
                Console.Error.WriteLine(e);
                return 1;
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

        /// <summary>Unplugs the virtual pad.</summary>
        public void Unplug()
        {
            SDL_JoystickDetachVirtual(0);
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

        public IEnumerable Press(Keys key)
        {
            Key(key, true);
            yield return Frames(4);
            Key(key, false);
            yield return Frames(8);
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

        /// <summary>From the splash: claims the pad, starts the game, pages through the story.</summary>
        public IEnumerable IntoGame()
        {
            yield return ClaimPad();
            yield return Open(0);
            while (State == "Story" && Game.loading == 0)
            {
                yield return Until(() => (int)Get(Game, "storydelay") == 0);
                yield return Press(A);
            }
            yield return At("InGame", 600);
            yield return Until(() => Game.loading == 0 && Level.screen_still() && Level.loaded);
        }

        /// <summary>Moves the menu cursor down to an entry and opens it with A.</summary>
        public IEnumerable Open(int entry)
        {
            for (int i = 0; Select != entry; i++)
            {
                Assert.True(i < 7, "menu entry " + entry + " not reached");
                yield return Move(Keys.Down);
            }
            yield return Press(A);
        }

        /// <summary>A direction press once the menu's delay between moves has run out.</summary>
        public IEnumerable Move(Keys key)
        {
            yield return Until(() => (int)Get(Game, "selectdelay") == 0);
            yield return Press(key);
        }

        /// <summary>Holds a key for some frames.</summary>
        public IEnumerable Hold(Keys key, int frames)
        {
            Key(key, true);
            yield return Frames(frames);
            Key(key, false);
            yield return Frames(1);
        }

        /// <summary>Holds a key until the condition holds; the cat must not die on the way.</summary>
        public IEnumerable HoldUntil(Keys key, Func<bool> condition, int limit, string what)
        {
            Key(key, true);
            yield return Until(() => condition() || Level.player.dead != 0, limit, what);
            Key(key, false);
            yield return Frames(1);
            Assert.True(Level.player.dead == 0, "the cat died on the way to " + what);
        }

        /// <summary>Waits for the riddle room, skips its text with A and walks to pad A, B or C.</summary>
        public IEnumerable Answer(int pad)
        {
            yield return Until(() => InRoom(14, 15) && !Level.teleport_fade, 800, "the riddle room");
            yield return Until(() => Game.riddle_time > 60, 200, "the riddle text");
            yield return Press(A);
            Assert.True(Game.riddle_time >= 600);
            if (pad == 1)
            {
                // Pad B stands on a ledge right of the arrival column: land, then jump onto it.
                yield return Until(() => Level.player.yForce == 0 && Level.PlaceMeeting(Level.player.position.X, Level.player.position.Y + 8, 16, 16) == "block", 200, "the floor");
                Key(Keys.Right, true);
                Key(A, true);
                yield return Frames(40);
                Key(A, false);
                Key(Keys.Right, false);
                yield return Frames(30);
            }
            yield return HoldUntil(pad == 0 ? Keys.Left : Keys.Right, () => Level.teleport_fade, 400, "pad " + "ABC"[pad]);
            yield return Until(() => !Level.teleport_fade && Level.screen_still() && Level.fade_amount == 0, 800, "the fade");
        }

        /// <summary>Moves the cat to a tile of a room with the level's own teleport.</summary>
        public IEnumerable TeleportTo(int x, int y, int tileX, int tileY)
        {
            Level.teleport(x, y, new Vector2(tileX * 32, tileY * 32));
            yield return Until(() => InRoom(x, y), 100, "room (" + x + "," + y + ")");
        }

        public bool InRoom(int x, int y)
        {
            return Level.room_x == x && Level.room_y == y && Level.screen_still();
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
