// Stand-in for the Xbox 360 controller, which this machine does not have. It attaches an SDL
// virtual game controller to the SDL that MonoGame loads and, on each update, sets its buttons,
// D-pad and right trigger from the keyboard, so that MonoGame's own GamePad reports a connected
// pad and the game's code runs unchanged. Key map: Enter = Start, Z = A, X = B, A = X, S = Y,
// Backspace = Back, Q = left shoulder, W = right shoulder, arrow keys = D-pad, C = right trigger.
using System;
using System.Runtime.InteropServices;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace JalnoRex
{
    public class VirtualGamePad : GameComponent
    {
        const string SdlLibrary = "libSDL2-2.0.so.0";
        const int GameControllerType = 1;
        const int RightTriggerAxis = 5;

        [DllImport(SdlLibrary)]
        static extern int SDL_JoystickAttachVirtual(int type, int naxes, int nbuttons, int nhats);

        [DllImport(SdlLibrary)]
        static extern IntPtr SDL_JoystickOpen(int deviceIndex);

        [DllImport(SdlLibrary)]
        static extern int SDL_JoystickSetVirtualButton(IntPtr joystick, int button, byte value);

        [DllImport(SdlLibrary)]
        static extern int SDL_JoystickSetVirtualAxis(IntPtr joystick, int axis, short value);

        // SDL_GameControllerButton numbers, in the order of the keys that stand for them.
        static readonly Keys[] keys = { Keys.Z, Keys.X, Keys.A, Keys.S, Keys.Back, Keys.Enter, Keys.Q, Keys.W, Keys.Up, Keys.Down, Keys.Left, Keys.Right };
        static readonly int[] buttons = { 0, 1, 2, 3, 4, 6, 9, 10, 11, 12, 13, 14 };

        IntPtr joystick;

        public VirtualGamePad(Game game)
            : base(game)
        {
        }

        public override void Initialize()
        {
            joystick = SDL_JoystickOpen(SDL_JoystickAttachVirtual(GameControllerType, 6, 15, 0));
            base.Initialize();
        }

        public override void Update(GameTime gameTime)
        {
            KeyboardState keyboard = Keyboard.GetState();
            for (int i = 0; i < keys.Length; i++)
            {
                SDL_JoystickSetVirtualButton(joystick, buttons[i], (byte)(keyboard.IsKeyDown(keys[i]) ? 1 : 0));
            }
            SDL_JoystickSetVirtualAxis(joystick, RightTriggerAxis, (short)(keyboard.IsKeyDown(Keys.C) ? short.MaxValue : 0));
            base.Update(gameTime);
        }
    }
}
