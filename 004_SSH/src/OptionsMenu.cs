/*
 * Runs an options menu as a game state with three entries (Screen Size, Controls, Combat Text),
 * moved between with the d-pad or left stick and chosen with A. The menuSelection.selected flag
 * splits both Update and Draw into a browsing mode and a chosen-entry mode. Screen Size then
 * rescales and recentres SpriteManager output live, Controls pushes a Controls state, and Combat
 * Text pushes an OptionsCombatText state. Input is read with a null player index, so a press on
 * any of the four gamepads counts, including keyboard input that ButtonHandler fakes onto pad one
 * when it allows this.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace SSH
{ 
    class OptionsMenu : GameState
    {
        /// <summary>
        /// Holds the highlighted entry: the selection string is the key that every switch in Update
        /// and Draw compares, and myRect places the 238x68 selector sprite at the entry's location.
        /// </summary>
        protected struct MenuSelection
        {
            public Rectangle myRect;
            public Vector2 location;
            public string selection;
            public bool selected;

            public MenuSelection(float xLocationIn, float yLocationIn, string nameIn)
            {
                this.location = new Vector2(xLocationIn, yLocationIn);
                this.selection = nameIn;
                this.selected = false;
                myRect = new Rectangle((int)xLocationIn, (int)yLocationIn, 238, 68);
            }
        }

        private string backgroundImageName;
        private string controllerLayoutImageName;
        private string adjustScreenImageName;
        private Rectangle fullscreen;
        private MenuSelection menuSelection;

        /// <summary>
        /// Static, so the sprite pairs are registered only once for all OptionsMenu instances,
        /// however many times LoadContent runs.
        /// </summary>
        private static bool isLoaded = false;

        public OptionsMenu(Game game) : base(game) 
        {
            backgroundImageName = "OptionsBackground";
            controllerLayoutImageName = "OptionsController";
            adjustScreenImageName = "OptionsScreenAdjust";
        }

        public override void Initialize()
        {
            base.Initialize();
            // Every full-screen image is drawn into this 1280x720 rectangle, the same size that
            // the Offset calculation in Update centres against.
            fullscreen = new Rectangle(0, 0, 1280, 720);
            // Each Initialize resets the highlight to Screen Size and clears selected.
            menuSelection = new MenuSelection(540, 185, "Screen Size");
        }

        public override void LoadContent()
        {
            LoadSprites();
        }

        public static void LoadSprites()
        {
            if (!isLoaded)
            {
                SpriteManager.AddSpritePair("OptionsBackground", "Assets\\Menu\\OptionsScreen");
                SpriteManager.AddSpritePair("OptionsBackgroundText", "Assets\\Menu\\OptionsScreenText");
                SpriteManager.AddSpritePair("OptionsController", "Assets\\Menu\\Controller_Layout1");
                SpriteManager.AddSpritePair("OptionsScreenAdjust", "Assets\\Menu\\AdjustScreen_Background");
                SpriteManager.AddSpritePair("Selector", "Assets\\Sprites\\Menu\\OptionsScreenSelector");

                isLoaded = true;
            }
        }

        public override void Update(GameTime gameTime)
        {
            if (!menuSelection.selected)
            {
                // The else-if chain gives B priority over direction, and direction priority over
                // A, when several are pressed in the same frame.
                if (input.ButtonHandler.WasButtonPressed(null, Buttons.B))
                {
                    AudioManager.Play("menuClick");
                    MyGSM.RemoveTopState();
                }
                else if (input.ButtonHandler.WasButtonPressed(null, Buttons.DPadUp) ||
                    input.ButtonHandler.WasButtonPressed(null, Buttons.LeftThumbstickUp) ||
                    input.ButtonHandler.WasButtonPressed(null, Buttons.DPadRight) ||
                    input.ButtonHandler.WasButtonPressed(null, Buttons.LeftThumbstickRight))
                {
                    // Up or right cycles Screen Size → Combat Text → Controls → Screen Size. Down
                    // or left below walks the same ring in reverse, so from Screen Size a left
                    // press lands on Controls at (320, 453).
                    AudioManager.Play("menuClick");
                    switch (menuSelection.selection)
                    {
                        case "Screen Size":
                            menuSelection = new MenuSelection(720, 453, "Combat Text");
                            break;
                        case "Controls":
                            menuSelection = new MenuSelection(540, 185, "Screen Size");
                            break;
                        case "Combat Text":
                            menuSelection = new MenuSelection(320, 453, "Controls");
                            break;
                        default:
                            break;
                    }
                }
                else if (input.ButtonHandler.WasButtonPressed(null, Buttons.DPadDown) ||
                    input.ButtonHandler.WasButtonPressed(null, Buttons.LeftThumbstickDown) ||
                    input.ButtonHandler.WasButtonPressed(null, Buttons.DPadLeft) ||
                    input.ButtonHandler.WasButtonPressed(null, Buttons.LeftThumbstickLeft))
                {
                    AudioManager.Play("menuClick");
                    switch (menuSelection.selection)
                    {
                        case "Screen Size":
                            menuSelection = new MenuSelection(320, 453, "Controls");
                            break;
                        case "Controls":
                            menuSelection = new MenuSelection(720, 453, "Combat Text");
                            break;
                        case "Combat Text":
                            menuSelection = new MenuSelection(540, 185, "Screen Size");
                            break;
                        default:
                            break;
                    }
                }
                else if (input.ButtonHandler.WasButtonPressed(null, Buttons.A))
                {
                    AudioManager.Play("menuClick");
                    // menuSelection is a field of struct type, so setting selected here changes
                    // the stored value in place. For Combat Text, the Combat Text case below
                    // clears selected again the next time Update runs.
                    menuSelection.selected = true;
                    if (menuSelection.selection.Equals("Combat Text"))
                    {
                        myGSM.AddState(new OptionsCombatText(Game), true);
                    }
                }
            }
            else if (menuSelection.selected)
            {
                // Backing out of a chosen entry only clears the flag; no click sound is played and
                // the highlight stays on the same entry.
                if (input.ButtonHandler.WasButtonPressed(null, Buttons.B))
                {
                    menuSelection.selected = false;
                }
                else
                {
                    switch (menuSelection.selection)
                    {
                        case "Screen Size":
                            // The d-pad uses IsButtonDown, so holding it changes the scale by
                            // 0.025 every frame. The sticks use WasButtonPressed, so they change
                            // it only once per push.
                            if (input.ButtonHandler.IsButtonDown(null, Buttons.DPadDown) ||
                                input.ButtonHandler.WasButtonPressed(null, Buttons.LeftThumbstickDown) ||
                                input.ButtonHandler.WasButtonPressed(null, Buttons.RightThumbstickDown))
                            {
                                AudioManager.Play("menuClick");
                                SpriteManager.Scale -= 0.025f;
                            }
                            else if (input.ButtonHandler.IsButtonDown(null, Buttons.DPadUp) ||
                                input.ButtonHandler.WasButtonPressed(null, Buttons.LeftThumbstickUp) ||
                                input.ButtonHandler.WasButtonPressed(null, Buttons.RightThumbstickUp))
                            {
                                AudioManager.Play("menuClick");
                                SpriteManager.Scale += 0.025f;
                            }

                            // Keeps the scale within [0.25, 1]. For example, 0.26 − 0.025 = 0.235
                            // is raised back to 0.25.
                            if (SpriteManager.Scale > 1)
                                SpriteManager.Scale = 1f;
                            else if (SpriteManager.Scale < .25f)
                                SpriteManager.Scale = 0.25f;
                            // Centres the scaled 1280x720 image. At scale 0.5 the offset is ((1280
                            // − 640) / 2, (720 − 360) / 2) = (320, 180).
                            SpriteManager.Offset = new Vector2((1280 - 1280 * SpriteManager.Scale) / 2, (720 - 720 * SpriteManager.Scale) / 2);
                            break;
                        case "Controls":
                            // selected is cleared before the Controls state is pushed, so this
                            // menu is back in browsing mode for its next Update and pushes only
                            // one state per A press.
                            menuSelection.selected = false;
                            myGSM.AddState(new Controls(Game), true);
                            break;
                        case "Combat Text":
                            menuSelection.selected = false;
                            break;
                        default:
                            break;
                    }
                }
            }
        }

        public override void Draw(GameTime gameTime)
        {
            // While browsing, the text layer, the selector at the highlighted entry and the
            // background are all drawn in one Begin/End batch.
            if (!menuSelection.selected)
            {
                SpriteManager.Begin();
                SpriteManager.Draw("OptionsBackgroundText", fullscreen, null, Color.White, 0f, Vector2.Zero, 
                    SpriteEffects.None, 1);
                SpriteManager.Draw("Selector", menuSelection.myRect, null, Color.White, 0f, Vector2.Zero,
                    SpriteEffects.None, .99f);
                SpriteManager.Draw(backgroundImageName, fullscreen, Color.White);
                SpriteManager.End();
            }
            else if (menuSelection.selection.Equals("Screen Size"))
            {
                SpriteManager.Begin();
                SpriteManager.Draw(adjustScreenImageName, fullscreen, Color.White);
                SpriteManager.End();
            }
            else if (menuSelection.selection.Equals("Combat Text"))
            {
                SpriteManager.Begin();
                SpriteManager.Draw(backgroundImageName, fullscreen, Color.White);
                SpriteManager.End();
            }
        }
    }
}
