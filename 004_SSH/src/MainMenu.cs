using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace SSH
{
    /// <summary>
    /// The MainMenu State is the default type used to represent the menu
    /// </summary>
    internal class MainMenu : GameState
    {
        private string backgroundImageName;
        private string selectionIndicatorName;
        private Rectangle fullscreen;
        /// <summary>
        /// Static, so the menu sprites are added once for the whole process and not again each time
        /// a MainMenu is made.
        /// </summary>
        private static bool isLoaded = false;

        protected struct MenuSelection
        {
            // Rect determines the collision rectangle for reading mouse input
            public Rectangle myRect;

            // Location is only used for graphical indication of menu position
            public Vector2 location;

            // Selection holds the actual string that is checked for menu enter key read
            public string selection;

            public MenuSelection(float xLocationIn, float yLocationIn, string nameIn)
            {
                // The rectangle is fixed at 238 by 68 and is also where the selector is drawn.
                myRect = new Rectangle((int)xLocationIn, (int)yLocationIn, 238, 68);
                location = new Vector2(xLocationIn, yLocationIn);
                selection = nameIn;
            }
        }

        private MenuSelection menuSelection;

        public MainMenu(Game game) : base(game)
        {

            backgroundImageName = "MainMenuBackground";

            selectionIndicatorName = "Selector";
        }

        public override void Initialize()
        {
            base.Initialize();

            // Play the lobby music
            AudioManager.Play("mainMenuEntry");

            // Create Rectangle to draw the entire screen
            fullscreen = new Rectangle(0, 0, 1280, 720);

            // Create an initial selection for the game load menu option
            menuSelection = new MenuSelection(316f, 644, "PlayGame");
        }

        /// <summary>
        /// LoadContent is called in the next update after being called to allow a pop-up that the game is loading
        /// </summary>
        public override void LoadContent()
        {
            LoadSprites();
        }

        /// <summary>
        /// Loads Main Menu Sprites if they're not loaded yet
        /// </summary>
        public static void LoadSprites()
        {
            if (!isLoaded)
            {
                SpriteManager.AddSpritePair("MainMenuBackground", @"Assets\Menu\MainScreen");
                SpriteManager.AddSpritePair("MainMenuText", @"Assets\Menu\MainScreenText");

                SpriteManager.AddSpritePair("Selector", @"Assets\Sprites\Menu\OptionsScreenSelector");
                isLoaded = true;
            }
        }

        /// <summary>
        /// Update is used to read input on the current iteration of the game
        /// </summary>
        public override void Update(GameTime gameTime)
        {
            if (input.ButtonHandler.WasButtonPressed(null, Buttons.DPadRight) || input.ButtonHandler.WasButtonPressed(null, Buttons.LeftThumbstickRight))
            {
                //Move selection right
                AudioManager.Play("menuClick");

                switch (menuSelection.selection)
                {
                    // The selection wraps through PlayGame, Options, Quit going right, and the
                    // reverse going left.
                    case "PlayGame":
                        menuSelection = new MenuSelection(575, 642, "Options");
                        break;
                    case "Quit":
                        menuSelection = new MenuSelection(316, 642, "PlayGame");
                        break;
                    case "Options":
                        menuSelection = new MenuSelection(781, 642, "Quit");
                        break;
                }
            }

            else if (input.ButtonHandler.WasButtonPressed(null, Buttons.DPadLeft) || input.ButtonHandler.WasButtonPressed(null, Buttons.LeftThumbstickLeft))
            {
                // Move selection left
                AudioManager.Play("menuClick");

                switch (menuSelection.selection)
                {
                    case "PlayGame":
                        menuSelection = new MenuSelection(781, 642, "Quit");
                        break;
                    case "Quit":
                        menuSelection = new MenuSelection(575, 642, "Options");
                        break;
                    case "Options":
                        menuSelection = new MenuSelection(316, 642, "PlayGame");
                        break;
                }
            }

            else if (input.ButtonHandler.WasButtonPressed(null, Buttons.A))
            {
                // Selects and opens the menu option based on the current selected string
                AudioManager.Play("menuClick");

                switch (menuSelection.selection)
                {
                    case "PlayGame":
                        // True is passed when adding these states, unlike the false WorldMap uses
                        // for PlayGame.
                        MyGSM.AddState(new CharacterSelect(Game), true); 
                        break;
                    case "Options":
                        MyGSM.AddState(new OptionsMenu(Game), true);
                        break;
                    case "Quit":
                        Game.Exit();
                        break;
                }
            }
        }

        /// <summary>
        /// This is where new Sprites should be drawn to the screen
        /// </summary>
        public override void Draw(GameTime gameTime)
        {
            SpriteManager.Begin();

            // Layer depths 1 and 0.99 set the order of the text and selector against the
            // background, which is drawn without a depth.
            SpriteManager.Draw("MainMenuText", fullscreen, null, Color.White, 0.0f, Vector2.Zero, SpriteEffects.None, 1f);
            SpriteManager.Draw(selectionIndicatorName, menuSelection.myRect, null, Color.White, 0.0f, Vector2.Zero, SpriteEffects.None, 0.99f);
            SpriteManager.Draw(backgroundImageName, fullscreen, Color.White);

            SpriteManager.End();
        }
    }
}
