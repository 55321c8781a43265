using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace VelbeTo
{
    /// <summary>
    /// Keeps this and last frame's state of the four pads and of the keyboard, so that presses are
    /// read as edges. The keyboard drives pad one (merged with pad one's own state), so the game
    /// can be played on a computer without a pad:
    ///   A Enter, B Escape, X R, Y F, Start P, Back Backspace,
    ///   left shoulder Q, right shoulder E, left trigger (aim) Left Ctrl, right trigger (fire) Space,
    ///   left stick (move) W A S D, left stick click (sprint) Left Shift, right stick (face) I J K L,
    ///   d-pad arrow keys.
    /// </summary>
    public class KeyboardInput
    {
        #region Fields
        private ScreenManager screenManager;

        private GamePadState[] currentGamePadStates = new GamePadState[4];
        private GamePadState[] previousGamePadStates = new GamePadState[4];
        private KeyboardState currentKeyboardState;
        private KeyboardState previousKeyboardState;

        // The pad that pressed Start or A on the title screen
        private PlayerIndex activePlayer;

        // The key that stands for each of pad one's buttons, stick directions and d-pad directions
        private static readonly Dictionary<Buttons, Keys> keyMap = new Dictionary<Buttons, Keys>()
        {
            { Buttons.Start, Keys.P },
            { Buttons.Back, Keys.Back },
            { Buttons.A, Keys.Enter },
            { Buttons.B, Keys.Escape },
            { Buttons.X, Keys.R },
            { Buttons.Y, Keys.F },
            { Buttons.LeftShoulder, Keys.Q },
            { Buttons.RightShoulder, Keys.E },
            { Buttons.LeftTrigger, Keys.LeftControl },
            { Buttons.RightTrigger, Keys.Space },
            { Buttons.LeftStick, Keys.LeftShift },
            { Buttons.LeftThumbstickUp, Keys.W },
            { Buttons.LeftThumbstickDown, Keys.S },
            { Buttons.LeftThumbstickLeft, Keys.A },
            { Buttons.LeftThumbstickRight, Keys.D },
            { Buttons.RightThumbstickUp, Keys.I },
            { Buttons.RightThumbstickDown, Keys.K },
            { Buttons.RightThumbstickLeft, Keys.J },
            { Buttons.RightThumbstickRight, Keys.L },
            { Buttons.DPadUp, Keys.Up },
            { Buttons.DPadDown, Keys.Down },
            { Buttons.DPadLeft, Keys.Left },
            { Buttons.DPadRight, Keys.Right }
        };
        #endregion

        #region Constructor
        public KeyboardInput(ScreenManager screenManager)
        {
            this.screenManager = screenManager;
        }
        #endregion

        #region Update
        /// <summary>
        /// Called once a frame, before any screen handles input. Also refreshes the screen
        /// manager's connection flags; pad one always counts as connected, since the keyboard
        /// drives it.
        /// </summary>
        public void Update()
        {
            for (int i = 0; i < 4; i++)
            {
                previousGamePadStates[i] = currentGamePadStates[i];
                currentGamePadStates[i] = GamePad.GetState((PlayerIndex)i);
                screenManager.ControllerConnected[i] = currentGamePadStates[i].IsConnected || i == 0;
            }

            previousKeyboardState = currentKeyboardState;
            currentKeyboardState = Keyboard.GetState();
        }
        #endregion

        #region Buttons
        /// <summary>
        /// True on the frame the button goes down; null means any pad.
        /// </summary>
        public bool ButtonPressed(PlayerIndex? player, Buttons button)
        {
            for (int i = 0; i < 4; i++)
            {
                if ((player == null || (int)player.Value == i) &&
                    ButtonPressState((PlayerIndex)i, button) == PressState.JustPressed)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// The button's edge on this frame: just pressed, held, just released or not pressed.
        /// </summary>
        public PressState ButtonPressState(PlayerIndex player, Buttons button)
        {
            bool down = IsButtonDown((int)player, button, true);
            bool wasDown = IsButtonDown((int)player, button, false);

            if (down)
                return wasDown ? PressState.Held : PressState.JustPressed;
            return wasDown ? PressState.JustReleased : PressState.NotPressed;
        }

        /// <summary>
        /// A push of the left stick or the d-pad that way; with newPush only on the frame the push
        /// starts, so menus move one entry per push. null means any pad.
        /// </summary>
        public bool JoyStickPosition(PlayerIndex? player, bool newPush, Direction direction)
        {
            Buttons stick = Buttons.LeftThumbstickUp;
            Buttons dPad = Buttons.DPadUp;
            switch (direction)
            {
                case Direction.Down:
                    stick = Buttons.LeftThumbstickDown;
                    dPad = Buttons.DPadDown;
                    break;
                case Direction.Left:
                    stick = Buttons.LeftThumbstickLeft;
                    dPad = Buttons.DPadLeft;
                    break;
                case Direction.Right:
                    stick = Buttons.LeftThumbstickRight;
                    dPad = Buttons.DPadRight;
                    break;
            }

            for (int i = 0; i < 4; i++)
            {
                if (player == null || (int)player.Value == i)
                {
                    bool pushed = IsButtonDown(i, stick, true) || IsButtonDown(i, dPad, true);
                    bool wasPushed = IsButtonDown(i, stick, false) || IsButtonDown(i, dPad, false);
                    if (pushed && (!newPush || !wasPushed))
                        return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Down on the pad, or, for pad one, its key on the keyboard.
        /// </summary>
        private bool IsButtonDown(int pad, Buttons button, bool current)
        {
            GamePadState gamePadState = current ? currentGamePadStates[pad] : previousGamePadStates[pad];
            KeyboardState keyboardState = current ? currentKeyboardState : previousKeyboardState;
            Keys key;

            if (gamePadState.IsButtonDown(button))
                return true;
            return pad == 0 && keyMap.TryGetValue(button, out key) && keyboardState.IsKeyDown(key);
        }
        #endregion

        #region Sticks
        /// <summary>
        /// The left stick in screen space (Y down).
        /// </summary>
        public Vector2 LeftThumbStick(PlayerIndex player)
        {
            return ThumbStick(player, currentGamePadStates[(int)player].ThumbSticks.Left,
                Buttons.LeftThumbstickUp, Buttons.LeftThumbstickDown, Buttons.LeftThumbstickLeft, Buttons.LeftThumbstickRight);
        }

        /// <summary>
        /// The right stick in screen space (Y down).
        /// </summary>
        public Vector2 RightThumbStick(PlayerIndex player)
        {
            return ThumbStick(player, currentGamePadStates[(int)player].ThumbSticks.Right,
                Buttons.RightThumbstickUp, Buttons.RightThumbstickDown, Buttons.RightThumbstickLeft, Buttons.RightThumbstickRight);
        }

        /// <summary>
        /// Pads report Y up, while the game adds sticks to screen positions, where Y grows
        /// downward. For pad one the keys are added and the sum is kept within length 1.
        /// </summary>
        private Vector2 ThumbStick(PlayerIndex player, Vector2 stick, Buttons up, Buttons down, Buttons left, Buttons right)
        {
            stick.Y = -stick.Y;

            if (player == PlayerIndex.One)
            {
                if (currentKeyboardState.IsKeyDown(keyMap[up])) stick.Y -= 1f;
                if (currentKeyboardState.IsKeyDown(keyMap[down])) stick.Y += 1f;
                if (currentKeyboardState.IsKeyDown(keyMap[left])) stick.X -= 1f;
                if (currentKeyboardState.IsKeyDown(keyMap[right])) stick.X += 1f;

                if (stick.LengthSquared() > 1f)
                    stick.Normalize();
            }
            return stick;
        }
        #endregion

        #region Properties
        public PlayerIndex ActivePlayer
        {
            get { return activePlayer; }
            set { activePlayer = value; }
        }
        #endregion
    }
}
