#region File Description
//-----------------------------------------------------------------------------
// ButtonHandler.cs
//
//-----------------------------------------------------------------------------
#endregion
#region Using Statements
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
#endregion

namespace SSH
{
    /// <summary>
    /// Handles input for up to four gamepads at once. Allows sampling if a player index is specified,
    /// otherwise sample single player or first successfully connected player
    /// </summary>
    public class ButtonHandler
    {
        /// <summary>
        /// Index i holds PlayerIndex i, so a PlayerIndex cast to int is used directly as the array
        /// slot. Both arrays are swapped and refilled only by Update, once per frame.
        /// </summary>
        private GamePadState[] prevGamePadsState = new GamePadState[4];
        private GamePadState[] gamePadsState = new GamePadState[4];

        /// <summary>
        /// When true, a disconnected first pad is replaced each frame by a state built from the
        /// keyboard.
        /// </summary>
        private bool allowsKeyboardFaking;

        public ButtonHandler(bool allowsKeyboardFaking)
        {
            this.allowsKeyboardFaking = allowsKeyboardFaking;

            // Seeds the previous states. Before the first Update the current states are default
            // values, so every button reads as up.
            prevGamePadsState[0] = GamePad.GetState(PlayerIndex.One);
            prevGamePadsState[1] = GamePad.GetState(PlayerIndex.Two);
            prevGamePadsState[2] = GamePad.GetState(PlayerIndex.Three);
            prevGamePadsState[3] = GamePad.GetState(PlayerIndex.Four);
        }

        /// <summary>
        /// Checks gamepads for a button press.
        /// When enabled, will fake a XBox controller state using the keyboard.
        /// (past->currect frame change from not pressed to pressed)
        /// </summary>
        /// <param name="playerIndexInControl">the player whose gamepad is checked, null to check all gamepads</param>
        /// <param name="button">the button to check</param>
        /// <returns>whether it was pressed or not</returns>
        public bool WasButtonPressed(PlayerIndex? playerIndexInControl, Buttons button)
        {
            PlayerIndex index;
            return (playerIndexInControl.HasValue) ?
                gamePadsState[(int)playerIndexInControl].IsButtonDown(button) && prevGamePadsState[(int)playerIndexInControl].IsButtonUp(button) :
                WasButtonPressed(PlayerIndex.One, button, out index) || WasButtonPressed(PlayerIndex.Two, button, out index)
                    || WasButtonPressed(PlayerIndex.Three, button, out index) || WasButtonPressed(PlayerIndex.Four, button, out index);
        }

        /// <summary>
        /// With a null index, playerIndex names the first player (One to Four) that matched. If
        /// none matched it is still set, to Four, so read it only when the result is true.
        /// </summary>
        public bool WasButtonPressed(PlayerIndex? playerIndexInControl, Buttons button, out PlayerIndex playerIndex)
        {
            return (playerIndexInControl.HasValue) ?
                gamePadsState[(int)(playerIndex = (PlayerIndex)playerIndexInControl)].IsButtonDown(button) && prevGamePadsState[(int)playerIndex].IsButtonUp(button) :
                WasButtonPressed(PlayerIndex.One, button, out playerIndex) || WasButtonPressed(PlayerIndex.Two, button, out playerIndex)
                    || WasButtonPressed(PlayerIndex.Three, button, out playerIndex) || WasButtonPressed(PlayerIndex.Four, button, out playerIndex);
        }

        /// <summary>
        /// Edge test: the button is up this frame and was down last frame. A null index means any
        /// of the four pads.
        /// </summary>
        public bool WasButtonReleased(PlayerIndex? playerIndexInControl, Buttons button)
        {
            PlayerIndex index;
            return (playerIndexInControl.HasValue) ?
                gamePadsState[(int)playerIndexInControl].IsButtonUp(button) && prevGamePadsState[(int)playerIndexInControl].IsButtonDown(button) :
                WasButtonReleased(PlayerIndex.One, button, out index) || WasButtonReleased(PlayerIndex.Two, button, out index)
                   || WasButtonReleased(PlayerIndex.Three, button, out index) || WasButtonReleased(PlayerIndex.Four, button, out index);
        }

        /// <summary>
        /// Same search order and out rule as the press overload: on a false result playerIndex is
        /// Four.
        /// </summary>
        public bool WasButtonReleased(PlayerIndex? playerIndexInControl, Buttons button, out PlayerIndex playerIndex)
        {
            return (playerIndexInControl.HasValue) ?
                gamePadsState[(int)(playerIndex = (PlayerIndex)playerIndexInControl)].IsButtonUp(button) && prevGamePadsState[(int)playerIndex].IsButtonDown(button) :
                WasButtonReleased(PlayerIndex.One, button, out playerIndex) || WasButtonReleased(PlayerIndex.Two, button, out playerIndex)
                   || WasButtonReleased(PlayerIndex.Three, button, out playerIndex) || WasButtonReleased(PlayerIndex.Four, button, out playerIndex);
        }

        /// <summary>
        /// Checks gamepads for a held button.
        /// When enabled, will fake a XBox controller state using the keyboard.
        /// (pressed in both the past and the currect frame)
        /// </summary>
        /// <param name="playerIndexInControl">the player whose gamepad is checked, null to check all gamepads</param>
        /// <param name="button">the button to check</param>
        /// <returns>whether it was held or not</returns>
        public bool WasButtonHeld(PlayerIndex? playerIndexInControl, Buttons button)
        {
            PlayerIndex index;
            return (playerIndexInControl.HasValue) ?
               gamePadsState[(int)playerIndexInControl].IsButtonDown(button) && prevGamePadsState[(int)playerIndexInControl].IsButtonDown(button) :
               WasButtonHeld(PlayerIndex.One, button, out index) || WasButtonHeld(PlayerIndex.Two, button, out index)
                   || WasButtonHeld(PlayerIndex.Three, button, out index) || WasButtonHeld(PlayerIndex.Four, button, out index);
        }

        /// <summary>
        /// On a false result with a null index, playerIndex is left as Four.
        /// </summary>
        public bool WasButtonHeld(PlayerIndex? playerIndexInControl, Buttons button, out PlayerIndex playerIndex)
        {
            return (playerIndexInControl.HasValue) ?
               gamePadsState[(int)(playerIndex = (PlayerIndex)playerIndexInControl)].IsButtonDown(button) && prevGamePadsState[(int)playerIndex].IsButtonDown(button) :
               WasButtonHeld(PlayerIndex.One, button, out playerIndex) || WasButtonHeld(PlayerIndex.Two, button, out playerIndex)
                   || WasButtonHeld(PlayerIndex.Three, button, out playerIndex) || WasButtonHeld(PlayerIndex.Four, button, out playerIndex);
        }

        /// <summary>
        /// Checks gamepads for a button press.
        /// When enabled, will fake a XBox controller state using the keyboard.
        /// (currect frame down)
        /// </summary>
        /// <param name="playerIndexInControl">the player whose gamepad is checked, null to check all gamepads</param>
        /// <param name="button">the button to check</param>
        /// <returns>whether it is down or not</returns>
        public bool IsButtonDown(PlayerIndex? playerIndexInControl, Buttons button)
        {
            PlayerIndex index;
            return (playerIndexInControl.HasValue) ?
                (gamePadsState[(int)playerIndexInControl].IsButtonDown(button)) :
                IsButtonDown(PlayerIndex.One, button, out index) || IsButtonDown(PlayerIndex.Two, button, out index)
                    || IsButtonDown(PlayerIndex.Three, button, out index) || IsButtonDown(PlayerIndex.Four, button, out index);
        }

        public bool IsButtonDown(PlayerIndex? playerIndexInControl, Buttons button, out PlayerIndex playerIndex)
        {
            return (playerIndexInControl.HasValue) ?
                (gamePadsState[(int)(playerIndex = (PlayerIndex)playerIndexInControl)].IsButtonDown(button)) :
                IsButtonDown(PlayerIndex.One, button, out playerIndex) || IsButtonDown(PlayerIndex.Two, button, out playerIndex)
                    || IsButtonDown(PlayerIndex.Three, button, out playerIndex) || IsButtonDown(PlayerIndex.Four, button, out playerIndex);
        }

        /// <summary>
        /// Checks gamepads for a button press.
        /// When enabled, will fake a XBox controller state using the keyboard.
        /// (currect frame up)
        /// </summary>
        /// <param name="playerIndexInControl">the player whose gamepad is checked, null to check all gamepads</param>
        /// <param name="button">the button to check</param>
        /// <returns>whether it is up or not</returns>
        public bool IsButtonUp(PlayerIndex? playerIndexInControl, Buttons button)
        {
            PlayerIndex index;
            return (playerIndexInControl.HasValue) ?
               gamePadsState[(int)playerIndexInControl].IsButtonUp(button) :
               IsButtonUp(PlayerIndex.One, button, out index) || IsButtonUp(PlayerIndex.Two, button, out index)
                   || IsButtonUp(PlayerIndex.Three, button, out index) || IsButtonUp(PlayerIndex.Four, button, out index);
        }

        public bool IsButtonUp(PlayerIndex? playerIndexInControl, Buttons button, out PlayerIndex playerIndex)
        {
            return (playerIndexInControl.HasValue) ?
               gamePadsState[(int)(playerIndex = (PlayerIndex)playerIndexInControl)].IsButtonUp(button) :
               IsButtonUp(PlayerIndex.One, button, out playerIndex) || IsButtonUp(PlayerIndex.Two, button, out playerIndex)
                   || IsButtonUp(PlayerIndex.Three, button, out playerIndex) || IsButtonUp(PlayerIndex.Four, button, out playerIndex);
        }

        /// <summary>
        /// Returns the live array, not a copy. Writing into it changes what every query sees until
        /// the next Update.
        /// </summary>
        public GamePadState[] GamePads { get { return gamePadsState; } }

        /// <summary>
        /// Gets the state of the gamepad of the specified player
        /// </summary>
        public GamePadState GetStateOfPlayer(PlayerIndex playerIndexInControl)
        {
            return gamePadsState[(int)playerIndexInControl];
        }

        /// <summary>
        /// Call once per frame before querying. The press, release and hold tests compare against
        /// the state from the previous call.
        /// </summary>
        public void Update()
        {
            // The current states must be copied into the previous ones before polling. Polling
            // first would make both arrays equal, and no press or release would ever register.
            prevGamePadsState[0] = gamePadsState[0];
            prevGamePadsState[1] = gamePadsState[1];
            prevGamePadsState[2] = gamePadsState[2];
            prevGamePadsState[3] = gamePadsState[3];

            gamePadsState[0] = GamePad.GetState(PlayerIndex.One);
            gamePadsState[1] = GamePad.GetState(PlayerIndex.Two);
            gamePadsState[2] = GamePad.GetState(PlayerIndex.Three);
            gamePadsState[3] = GamePad.GetState(PlayerIndex.Four);

            // The keyboard stands in only for player One, and only while that pad is disconnected.
            // A connected pad always takes priority.
            if (allowsKeyboardFaking && !gamePadsState[0].IsConnected)
            {
                KeyboardState keyboardState = Keyboard.GetState();
                Vector2 leftThumbStick = Vector2.Zero;
                ButtonState dpadUp = ButtonState.Released, dpadDown = ButtonState.Released, dpadLeft = ButtonState.Released, dpadRight = ButtonState.Released;

                // W beats S and A beats D when both are held, so the stick never gets opposite
                // directions at once. Each axis is full deflection, either -1 or 1.
                if (keyboardState.IsKeyDown(Keys.W))
                {
                    leftThumbStick.Y = 1;
                    dpadUp = ButtonState.Pressed;
                }
                else if (keyboardState.IsKeyDown(Keys.S))
                {
                    leftThumbStick.Y = -1;
                    dpadDown = ButtonState.Pressed;
                }

                if (keyboardState.IsKeyDown(Keys.A))
                {
                    leftThumbStick.X = -1;
                    dpadLeft = ButtonState.Pressed;
                }
                else if (keyboardState.IsKeyDown(Keys.D))
                {
                    leftThumbStick.X = 1;
                    dpadRight = ButtonState.Pressed;
                }

                // The right stick stays centred, and the triggers below stay at zero.
                GamePadThumbSticks fakeGamePadSticks = new GamePadThumbSticks(leftThumbStick, Vector2.Zero);
                GamePadDPad fakeGamePadDPad = new GamePadDPad(dpadUp, dpadDown, dpadLeft, dpadRight);

                Buttons buttons = Buttons.A;
                if (keyboardState.IsKeyDown(Keys.K)) buttons |= Buttons.A;
                else buttons &= Buttons.B;

                if (keyboardState.IsKeyDown(Keys.L)) buttons |= Buttons.B;
                if (keyboardState.IsKeyDown(Keys.J)) buttons |= Buttons.X;
                if (keyboardState.IsKeyDown(Keys.I)) buttons |= Buttons.Y;
                if (keyboardState.IsKeyDown(Keys.U)) buttons |= Buttons.LeftShoulder;
                if (keyboardState.IsKeyDown(Keys.O)) buttons |= Buttons.RightShoulder;
                if (keyboardState.IsKeyDown(Keys.Enter)) buttons |= Buttons.Start;
                if (keyboardState.IsKeyDown(Keys.Escape)) buttons |= Buttons.Back;
                GamePadButtons fakeGamePadButtons = new GamePadButtons(buttons);

                gamePadsState[0] = new GamePadState(fakeGamePadSticks, new GamePadTriggers(), fakeGamePadButtons, fakeGamePadDPad);
            }
        }
    }
}
