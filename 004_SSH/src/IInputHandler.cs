/*
 * Exposes keyboard, button and per-slot gamepad state for game states to read.
 */
using Microsoft.Xna.Framework.Input;

namespace SSH
{
    public interface IInputHandler
    {
        KeyboardHandler KeyboardHandler { get; }
        ButtonHandler ButtonHandler { get; }
        GamePadState[] GamePads { get; }
    }
}
