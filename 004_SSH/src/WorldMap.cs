using System;
using System.Threading;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace SSH
{
    // The game state that draws the world map and handles level selection
    internal class WorldMap : GameState
    {
        // Array storing player choices from CharacterSelect
        private Nullable<PlayerClass>[] playerChoices;
        /// <summary>
        /// The load runs on this thread so Update and Draw keep running the loading screen; it is
        /// set back to null once PlayGame reports Finished.
        /// </summary>
        private Thread loadThread;
        private PlayGame playState;

        // An array of head-popping particles, one per player
        private ParticleEmitter[] particleEmitters;

        // The cycling level indicator sprite and the text blend amount
        private AnimatedSprite selectionIndicator;
        /// <summary>
        /// Seconds spent on the loading screen; used as the sine angle for the pulsing text, so it
        /// only advances while loading.
        /// </summary>
        private float blendTime;

        // The most recently selected level
        protected struct MenuSelection
        {
            // Location is the location of the selection indicator
            public Vector2 location;

            // Selection is how the selected level will be rendered
            public string selection;

            // Script is the name of the file, used to load the level
            public string scriptName;

            public MenuSelection(float xLocationIn, float yLocationIn, string selection, string scriptName)
            {
                this.location = new Vector2(xLocationIn, yLocationIn);            
                this.selection = selection;
                this.scriptName = scriptName;
            }
        }
        // Variable to store the current selection state
        private MenuSelection levelSelection;

        // Rectangle for drawing the screen
        private Rectangle fullscreen;

        private Color BlendColor
        {
            // Sine of the elapsed time scaled by .25 and offset by .75 keeps alpha between 0.5 and
            // 1.0; at blendTime 0 the alpha is 0.75.
            get { return new Color(Color.White, (float)Math.Sin(blendTime) * .25f + .75f); }
        }

        public WorldMap(Game game, Nullable<PlayerClass>[] playerChoicesIn) : base(game)
        {
            playerChoices = playerChoicesIn;
        }

        public override void LoadContent()
        {
            // Load menu sprites used for navigation
            SpriteManager.AddSpritePair("MapBackground", @"Assets\Menu\MapBackground");
            SpriteManager.AddSpritePair("LevelLocations", @"Assets\Menu\LevelLocations");
            SpriteManager.AddSpritePair("AnimatedSelectionIndicator", @"Assets\Sprites\Menu\Animated_SelectionIndicator");

            // Load the selection indicator sprite and play it
            selectionIndicator = new AnimatedSprite(false, true, false, 6, 50, 15f, "AnimatedSelectionIndicator");
            selectionIndicator.Play();

            // Load the loading text
            SpriteManager.AddSpritePair("LoadingText", @"Assets\Sprites\Menu\LoadingText");

            // Load the particle sprites
            SpriteManager.AddSpritePair("OncologistHead", @"Assets\Sprites\Particles\OncologistHead");
            SpriteManager.AddSpritePair("BeekeeperHead", @"Assets\Sprites\Particles\BeekeeperHead");
            SpriteManager.AddSpritePair("LumberjackHead", @"Assets\Sprites\Particles\LumberjackHead");
            SpriteManager.AddSpritePair("ScubadiverHead", @"Assets\Sprites\Particles\ScubadiverHead");
        }

        public override void Initialize()
        {
            // Set the draw rectangle, level selection, and blend time
            base.Initialize();
            blendTime = 0;
            // Meadow is the starting selection, and its coordinates must match the Meadow case
            // used when the selection cycles back.
            levelSelection = new MenuSelection(588, 209, "Meadow", "Meadow");
            // The map and level art are drawn stretched to a fixed 1280 by 720 area.
            fullscreen = new Rectangle(0, 0, 1280, 720);

            // Initialize particle array and create particles corresponding to players
            particleEmitters = new ParticleEmitter[4];
            // This value carries over from one player to the next if a class matches no case, so
            // an unmatched class reuses the previous head.
            String imageToDraw = "OncologistHead";
            Vector2 particleSpawnLocation = Vector2.Zero;
            for (int i = 0; i < 4; i++)
            {
                // Empty slots get no emitter, so every later use of particleEmitters[i] must check
                // HasValue first.
                if (playerChoices[i].HasValue)
                {
                    switch (playerChoices[i].Value)
                    {
                        case PlayerClass.Beekeeper:
                            imageToDraw = "BeekeeperHead";
                            break;
                        case PlayerClass.Lumberjack:
                            imageToDraw = "LumberjackHead";
                            break;
                        case PlayerClass.Scubadiver:
                            imageToDraw = "ScubadiverHead";
                            break;
                        case PlayerClass.Oncologist:
                            imageToDraw = "OncologistHead";
                            break;
                    }

                    // Match particle spawns to starting logo locations for the class
                    switch (i)
                    {
                        // Each slot spawns at the centre of one quarter of the 1280 by 720 screen,
                        // in the order top-left, top-right, bottom-left, bottom-right.
                        case 0: particleSpawnLocation = new Vector2(320f, 180f);
                            break;
                        case 1: particleSpawnLocation = new Vector2(960f, 180f);
                            break;
                        case 2: particleSpawnLocation = new Vector2(320f, 540f);
                            break;
                        case 3: particleSpawnLocation = new Vector2(960f, 540f);
                            break;
                    }
                    particleEmitters[i] = new ParticleEmitter(particleSpawnLocation, new Vector2(0, -8), 1f, 0, 0, 0, new Vector2(12, 12), imageToDraw, 2);
                }
            }
        }

        public override void Update(GameTime gameTime)
        {
            // Check if loading is completed
            if (loadThread != null && playState.MyLoadingState == PlayGame.LoadState.Finished)
            {
                // End the loading thread
                loadThread = null;

                // Initialize runs here on the main thread after loading, not on the load thread.
                SpriteManager.Update();

                // Initialize the level and set it to the game state
                playState.Initialize();
                // The false argument differs from the true that MainMenu passes when it adds
                // states.
                MyGSM.AddState(playState, false);
            }

            // If the loading thread is still running, render the loading screen
            else if (loadThread != null && (playState.MyLoadingState == PlayGame.LoadState.IsLoading || playState.MyLoadingState == PlayGame.LoadState.IsInitializing))
            {
                // Update the sine wave to pulse the text          
                blendTime += (float)gameTime.ElapsedGameTime.TotalSeconds;

                // Get the left thumbstick input, right thumbstick input, and update the given particlesystem
                for (int i = 0; i < 4; i++)
                {
                    if (playerChoices[i].HasValue)
                    {
                        Vector2 leftInput = input.GamePads[i].ThumbSticks.Left;
                        Vector2 rightInput = input.GamePads[i].ThumbSticks.Right;

                        if (leftInput != Vector2.Zero)
                            particleEmitters[i].Position += new Vector2(leftInput.X, -leftInput.Y) * 5;
                        if (rightInput != Vector2.Zero)
                            particleEmitters[i].ParticleVelocity = new Vector2(rightInput.X, -rightInput.Y) * 8;

                        // Clamp each particle's position so they don't die
                        particleEmitters[i].Position = Vector2.Clamp(particleEmitters[i].Position, new Vector2(100, 100), new Vector2(1180f, 620f));
                    }
                }

                // Update each particle emitter
                for (int i = 0; i < 4; i++)
                {
                    if (playerChoices[i].HasValue)
                    {
                        particleEmitters[i].Update(gameTime);
                    }
                }
            }

            // Otherwise, check input and update the level selection indicator
            else
            {
                // The list wraps in the order Meadow, Beta Show, Editor Test Dungeon; up moves
                // forward and down moves backward.
                selectionIndicator.Update(gameTime);

                // Move selection to the next level
                if (input.ButtonHandler.WasButtonPressed(null, Buttons.DPadUp) || input.ButtonHandler.WasButtonPressed(null, Buttons.LeftThumbstickUp))
                {
                    // Fake a switch by checking the string of the selection, then setting it to the new selection
                    switch (levelSelection.selection)
                    {
                        case "Meadow":
                            levelSelection = new MenuSelection(651, 135, "Beta Show", "BetaShow");

                            break;
                        case "Beta Show":
                            levelSelection = new MenuSelection(710, 140, "Editor Test Dungeon", "EditorTestDungeon");
                            break;
                        case "Editor Test Dungeon":
                            levelSelection = new MenuSelection(588, 209, "Meadow", "Meadow");
                            break;
                    }
                }

                // Move selection to the previous level
                else if (input.ButtonHandler.WasButtonPressed(null, Buttons.DPadDown) || input.ButtonHandler.WasButtonPressed(null, Buttons.LeftThumbstickDown))
                {
                    // Fake a switch by checking the string of the selection, then setting it to the new selection
                    switch (levelSelection.selection)
                    {
                        case "Meadow":
                            levelSelection = new MenuSelection(710, 140, "Editor Test Dungeon", "EditorTestDungeon");
                            break;
                        case "Beta Show":
                            levelSelection = new MenuSelection(588, 209, "Meadow", "Meadow");
                            break;
                        case "Editor Test Dungeon":
                            levelSelection = new MenuSelection(651, 135, "Beta Show", "BetaShow");
                            break;
                    }
                }

                // Selects a level and initalized the new play state
                else if (input.ButtonHandler.WasButtonPressed(null, Buttons.A) || input.ButtonHandler.WasButtonPressed(null, Buttons.Start))
                {
                    // Every slot is passed, empty ones included; the four start points form a 2 by
                    // 2 block at (8,8) to (9,9).
                    playState = new PlayGame(Game, false, levelSelection.scriptName,
                        playerChoices[0], new Nullable<Vector2>(new Vector2(8, 8)),
                        playerChoices[1], new Nullable<Vector2>(new Vector2(9, 8)),
                        playerChoices[2], new Nullable<Vector2>(new Vector2(8, 9)),
                        playerChoices[3], new Nullable<Vector2>(new Vector2(9, 9)));
                    loadThread = new Thread(new ThreadStart(playState.LoadThenInit));
                    // Once started, the loading branch above takes over input, so the level can no
                    // longer change or be backed out of.
                    loadThread.Start();

                    // Activate each of the particle emitters and randomize them
                    for (int i = 0; i < 4; i++)
                    {
                        if (playerChoices[i].HasValue)
                        {
                            particleEmitters[i].IsActivated = true;
                            particleEmitters[i].randomizeAll();
                        }
                    }
                }

                // Back out to the character select menu
                else if (input.ButtonHandler.WasButtonPressed(null, Buttons.B))
                {
                    myGSM.RemoveTopState();
                    // Going back to CharacterSelect clears every player choice, so the classes
                    // have to be picked again.
                    if (myGSM.TopState is CharacterSelect)
                    {
                        ((CharacterSelect)myGSM.TopState).ResetAllPlayerChoices();
                    }
                }
            }
        }

        public override void Draw(GameTime gameTime)
        {
            SpriteManager.Begin();

            // If the thread is still running, draw the loading screen
            if (loadThread != null && (playState.MyLoadingState == PlayGame.LoadState.IsLoading || playState.MyLoadingState == PlayGame.LoadState.IsInitializing))
            {

                for (int i = 0; i < 4; i++)
                {
                    if (playerChoices[i].HasValue)
                    {
                        particleEmitters[i].Draw(gameTime);
                    }
                }

                SpriteManager.Draw("LoadingText", new Vector2(528f, 320f), null, BlendColor, 0f, Vector2.Zero, 1f, SpriteEffects.None, 0f);
            }

            // Otherwise, draw the preselected level
            else if (loadThread == null)
            {
                SpriteManager.Draw("LevelLocations", fullscreen, Color.White);
                selectionIndicator.Draw(levelSelection.location, Color.White);

                // Draw the name of the selected level
                SpriteManager.DrawString("Tahoma", levelSelection.selection, new Vector2(120f, 450f), Color.Black, 0, new Vector2(0, 0), 5, SpriteEffects.None, 1f);
                SpriteManager.Draw("MapBackground", fullscreen, Color.White);
            }

            SpriteManager.End();
        }
    }
}
