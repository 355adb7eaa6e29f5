/*
 * This is a full-screen controls page for four characters. The thumbstick moves a selector among
 * Previous, Bio and Next. Pressing A on Previous or Next steps through the character pages in a
 * fixed cycle, and A on Bio swaps to that character's bio image until B is pressed. The
 * highlighted button and whether the bio is open live in a MenuSelection value that Update
 * replaces or flags and Draw reads. Pressing B with no bio open pops this state off the state
 * manager.
 */
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace SSH
{
    /// <summary>
    /// Each state has to know how to draw itself
    /// </summary>
    class Controls : GameState
    {
        /// <summary>
        /// Static, so the sprite keys are registered once per run no matter how many Controls
        /// states are created.
        /// </summary>
        private static bool isLoaded = false;

        Rectangle fullscreen;
        /// <summary>
        /// currentScreen and currentBioScreen are sprite keys that always change together, so the
        /// bio shown matches the controls page.
        /// </summary>
        string currentScreen;
        string currentBioScreen;
        /// <summary>
        /// Being a struct, this is replaced whole when the selector moves, which also resets
        /// selected to false.
        /// </summary>
        MenuSelection menuSelection;

        public Controls(Game game)
            : base(game)
        {
            // Every page and overlay is stretched to this 1280 by 720 rectangle.
            fullscreen = new Rectangle(0, 0, 1280, 720);

            
        }

        public override void Initialize()
        {
            // Each time the state is initialized, the selector starts on Previous and the page
            // starts on the beekeeper.
            menuSelection = new MenuSelection(240, 630, "Previous");
            currentScreen = "BeekeeperControls";
            currentBioScreen = "BeekeeperBio";

            base.Initialize();
        }

        public override void LoadContent()
        {
            LoadSprites();
        }

        public static void LoadSprites()
        {
            if (!isLoaded)
            {
                SpriteManager.AddSpritePair("LumberjackBio", @"Assets\Sprites\Controls\LumberjackBio");
                SpriteManager.AddSpritePair("BeekeeperBio", @"Assets\Sprites\Controls\BeekeeperBio");
                SpriteManager.AddSpritePair("ScubadiverBio", @"Assets\Sprites\Controls\ScubadiverBio");
                SpriteManager.AddSpritePair("OncologistBio", @"Assets\Sprites\Controls\OncologistBio");

                SpriteManager.AddSpritePair("LumberjackControls", @"Assets\Sprites\Controls\LumberjackControls");
                SpriteManager.AddSpritePair("BeekeeperControls", @"Assets\Sprites\Controls\BeekeeperControls");
                SpriteManager.AddSpritePair("ScubadiverControls", @"Assets\Sprites\Controls\ScubadiverControls");
                SpriteManager.AddSpritePair("OncologistControls", @"Assets\Sprites\Controls\OncologistControls");
                SpriteManager.AddSpritePair("ControlsText", @"Assets\Sprites\Controls\ControlsText");
                SpriteManager.AddSpritePair("Selector", @"Assets\Sprites\Menu\OptionsScreenSelector");

                isLoaded = true;
            }
        }

        public override void Update(GameTime gameTime)
        {
            // This B check is a separate if, not part of the chain below. With the bio open it
            // fails, and the last else-if closes the bio instead of leaving the screen.
            if (input.ButtonHandler.WasButtonPressed(null, Buttons.B) && !menuSelection.selected)
            {
                MyGSM.RemoveTopState(); 
            }

            if (input.ButtonHandler.WasButtonPressed(null, Buttons.LeftThumbstickLeft) && !menuSelection.selected)
            {
                AudioManager.Play("menuClick");
                // Left moves Previous to Next (wrapping), Next to Bio and Bio to Previous. The x
                // values 240, 520 and 780 are the three button slots on the y = 630 row.
                switch (menuSelection.selection)
                {
                    case "Previous":
                        {
                            menuSelection = new MenuSelection(780, 630, "Next");
                            break;
                        }
                    case "Bio":
                        {
                            menuSelection = new MenuSelection(240, 630, "Previous");
                            break;
                        }
                    case "Next":
                        {
                            menuSelection = new MenuSelection(520, 630, "Bio");
                            break;
                        }
                }
            }
            else if (input.ButtonHandler.WasButtonPressed(null, Buttons.LeftThumbstickRight) && !menuSelection.selected)
            {
                AudioManager.Play("menuClick");
                // Right steps the other way, from Previous to Bio to Next, then wraps back to
                // Previous.
                switch (menuSelection.selection)
                {
                    case "Previous":
                        {
                            menuSelection = new MenuSelection(520, 630, "Bio");
                            break;
                        }
                    case "Bio":
                        {
                            menuSelection = new MenuSelection(780, 630, "Next");
                            break;
                        }
                    case "Next":
                        {
                            menuSelection = new MenuSelection(240, 630, "Previous");
                            break;
                        }
                }
            }
            else if (input.ButtonHandler.WasButtonPressed(null, Buttons.A) && !menuSelection.selected)
            {
                AudioManager.Play("menuClick");
                switch (menuSelection.selection)
                {
                    case "Previous":
                        {
                            // Previous walks the cycle backwards: Beekeeper, Scubadiver,
                            // Oncologist, Lumberjack, then Beekeeper again.
                            switch (currentScreen)
                            {
                                case "BeekeeperControls":
                                    {
                                        currentScreen = "ScubadiverControls";
                                        currentBioScreen = "ScubadiverBio";
                                        break;
                                    }
                                case "LumberjackControls":
                                    {
                                        currentScreen = "BeekeeperControls";
                                        currentBioScreen = "BeekeeperBio";
                                        break;
                                    }
                                case "OncologistControls":
                                    {
                                        currentScreen = "LumberjackControls";
                                        currentBioScreen = "LumberjackBio";
                                        break;
                                    }
                                case "ScubadiverControls":
                                    {
                                        currentScreen = "OncologistControls";
                                        currentBioScreen = "OncologistBio";
                                        break;
                                    }
                            }
                            break;
                        }
                    case "Bio":
                        {
                            // The flag is set on the field in place, so selection stays Bio and
                            // closing the bio leaves the selector on the Bio button.
                            menuSelection.selected = true;
                            break;
                        }
                    case "Next":
                        {
                            // Next walks the cycle forwards: Beekeeper, Lumberjack, Oncologist,
                            // Scubadiver, then Beekeeper again.
                            switch (currentScreen)
                            {
                                case "BeekeeperControls":
                                    {
                                        currentScreen = "LumberjackControls";
                                        currentBioScreen = "LumberjackBio";
                                        break;
                                    }
                                case "LumberjackControls":
                                    {
                                        currentScreen = "OncologistControls";
                                        currentBioScreen = "OncologistBio";
                                        break;
                                    }
                                case "OncologistControls":
                                    {
                                        currentScreen = "ScubadiverControls";
                                        currentBioScreen = "ScubadiverBio";
                                        break;
                                    }
                                case "ScubadiverControls":
                                    {
                                        currentScreen = "BeekeeperControls";
                                        currentBioScreen = "BeekeeperBio";
                                        break;
                                    }
                            }
                            break;
                        }
                }
            }
            else if (input.ButtonHandler.WasButtonPressed(null, Buttons.B) && menuSelection.selected)
            {
                // Only the flag is cleared, so the same page and selector position come back.
                menuSelection.selected = false;
            }
        }

        public override void Draw(GameTime gameTime)
        {
            SpriteManager.Begin();
            // The page, selector and text overlay are drawn only while the bio is closed. With it
            // open, the bio image alone fills the screen.
            if (!menuSelection.selected)
            {
                SpriteManager.Draw(currentScreen, fullscreen, Color.White);
                SpriteManager.Draw("Selector", menuSelection.myRect, null, Color.White, 0f, Vector2.Zero, SpriteEffects.None, 0.99f);
                SpriteManager.Draw("ControlsText", fullscreen, null, Color.White, 0f, Vector2.Zero, SpriteEffects.None, 1f);
            }
            else if (menuSelection.selected)
            {
                SpriteManager.Draw(currentBioScreen, fullscreen, Color.White);
            }
            
            
            SpriteManager.End();
        }

        /// <summary>
        /// Holds the highlighted button's name, its on-screen rectangle and whether its bio page is
        /// open.
        /// </summary>
        protected struct MenuSelection
        {
            public Rectangle myRect;
            public Vector2 location;
            public string selection;
            public bool selected;

            public MenuSelection(float xLocationIn, float yLocationIn, string nameIn)
            {
                location = new Vector2(xLocationIn, yLocationIn);
                selection = nameIn;
                selected = false;
                // The selector is drawn as a 238 by 68 rectangle whose top-left corner is the
                // button position.
                myRect = new Rectangle((int)xLocationIn, (int)yLocationIn, 238, 68);
            }
        }
    }
}
