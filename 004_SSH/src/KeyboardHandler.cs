using Microsoft.Xna.Framework.Input;

namespace SSH
{
    /// <summary>
    /// The keyboard twin of ButtonHandler: call Update once per frame, then ask about keys.
    /// </summary>
    public class KeyboardHandler
    {
        KeyboardState prevKeyboardState;
        KeyboardState keyboardState;

        public void Update()
        {
            // The current state is copied to the previous one before polling, as ButtonHandler does.
            prevKeyboardState = keyboardState;
            keyboardState = Keyboard.GetState();
        }

        public bool IsKeyDown(Keys key)
        {
            return keyboardState.IsKeyDown(key);
        }

        /// <summary>
        /// True only on the frame the key goes down: up last frame, down now.
        /// </summary>
        public bool WasKeyPressed(Keys key)
        {
            return keyboardState.IsKeyDown(key) && prevKeyboardState.IsKeyUp(key);
        }
    }
}
