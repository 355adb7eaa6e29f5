using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace SSH
{
    /// <summary>
    /// Concrete game component class containing a keyboard and a button(gamepad) handler
    /// </summary>
    public class InputHandler : GameComponent, IInputHandler
    {
        #region Fields

        /// <summary>
        /// Fixed at construction. When true, Update exits the game on Escape or Back.
        /// </summary>
        bool allowsExiting;
        KeyboardHandler keyboardHandler;
        ButtonHandler buttonHandler;

        #endregion

        #region Events

        #endregion

        #region Properties

        /// <summary>
        /// There is a keyboard handler so you can easily check for keys
        /// </summary>
        public KeyboardHandler KeyboardHandler
        {
            get { return keyboardHandler; }
        }

        /// <summary>
        /// There is a button handler so you can easily check for buttons
        /// </summary>
        public ButtonHandler ButtonHandler
        {
            get { return buttonHandler; }
        }

        /// <summary>
        /// Allows for easy access of current gamepad states
        /// </summary>
        public GamePadState[] GamePads
        {
            get { return buttonHandler.GamePads; }
        }

        #endregion

        #region Constructors

        #endregion

        #region Methods

        /// <summary>
        /// The default constructor sets up keyboard and gamepad input
        /// without exiting and without gamepad to keyboard mapping
        /// </summary>
        /// <param name="game">the current game instance</param>
        public InputHandler(Game game)
            : this(game, false, false)
        {
        }

        /// <summary>
        /// This is the expanded constructor which allows for setting of options
        /// </summary>
        /// <param name="game">the current game instance</param>
        /// <param name="allowsExiting">whether pressing escape or back exits the game</param>
        /// <param name="allowsKeyboardFaking">whether a limited mapping between gamepad and keyboard should be made</param>
        public InputHandler(Game game, bool allowsExiting, bool allowsKeyboardFaking)
            : base(game)
        {
            this.allowsExiting = allowsExiting;

            //instantiate delegates
            keyboardHandler = new KeyboardHandler();
            // The flag is passed straight to the gamepad handler.
            buttonHandler = new ButtonHandler(allowsKeyboardFaking);

            // Registers this instance as the game's IInputHandler service. Adding a second service
            // of the same type to the same game throws, so only one instance can be made per game.
            game.Services.AddService(typeof(IInputHandler), this);
        }

        public override void Initialize()
        {
            base.Initialize();
        }

        public override void Update(GameTime gameTime)
        {
            //update delegate classes
            keyboardHandler.Update();
            // Both handlers update before the exit check so it reads the current frame's input.
            buttonHandler.Update();

            if (allowsExiting)
            {
                //if escape was pressed on the keyboard or the back button was pressed on the controller 
                if (keyboardHandler.IsKeyDown(Keys.Escape))
                    Game.Exit();

                // Passing null checks the Back button across pads, as the ButtonHandler interprets
                // it, rather than a single player.
                if (buttonHandler.WasButtonPressed(null, Buttons.Back))
                    Game.Exit();
            }

            base.Update(gameTime);
        }
        #endregion
    }
}
