using System;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Storage;

namespace SSH
{
    /// <summary>
    /// This is the main type for your game
    /// </summary>
    public class Game1 : Microsoft.Xna.Framework.Game
    {
        public static GraphicsDeviceManager graphics;
        private SpriteBatch spriteBatch;
        
        private FPS fps;
        private InputHandler input;
        
        private GameStateManager GSM;

        public Game1()
        {
            graphics = new GraphicsDeviceManager(this);
            Content.RootDirectory = "Content";
            // This 1280x720 back buffer matches the fixed fullscreen rectangles the game states
            // draw into.
            graphics.PreferredBackBufferWidth = 1280;
            graphics.PreferredBackBufferHeight = 720;

            input = new InputHandler(this, false, true);
            Components.Add(input);

            // Live Service gamer component
            Components.Add(new GamerServicesComponent(this));

            GSM = new GameStateManager(this);

            // Sign player in/out
            SignedInGamer.SignedIn += new EventHandler<SignedInEventArgs>(GSM.SignInEventHandler);
	        // The sign-in events are wired up here, before content loads, so sign-ins at startup
	        // are passed to the state manager.
	        SignedInGamer.SignedOut += new EventHandler<SignedOutEventArgs>(GSM.SignOutEventHandler);
        }

        protected override void Initialize()
        {
            base.Initialize();
        }

        protected override void LoadContent()
        {
            // Create a new SpriteBatch, which can be used to draw textures.
            spriteBatch = new SpriteBatch(GraphicsDevice);

            // Load the scalable sprite batch.
            ScalableSpriteBatch s = new ScalableSpriteBatch(GraphicsDevice);
            // SpriteManager needs the sprite batch and the content manager before any
            // AddSpritePair or AddFontPair call below.
            SpriteManager.LoadScalableSpriteBatch(ref s);
            SpriteManager.LoadContentPath(Content);
            
            // Initialize audio paths
            AudioManager.Ready(@"Content\Assets\Audio\SSHSounds.xgs", @"Content\Assets\Audio\Sound Bank.xsb", @"Content\Assets\Audio\Wave Bank.xwb");

            // Start the game state manager.
            GSM.AddState(new SplashScreen(this), true);            
            // The splash state is queued before the manager is added as a component, so the first
            // frame the manager updates already has a state.
            Components.Add(GSM);

            // FPS component
            fps = new FPS(this, true, false);
            Components.Add(fps);

            // Default fonts
            SpriteManager.AddFontPair("Tahoma", @"Assets\Fonts\Tahoma");            
            
            // Load up the user's storage device for reading/writing settings.
            StorageManager.StartSetDevice();

            // Load basic sprites
            SplashScreen.LoadSprites();
            // These menus load their sprites up front; other states, such as StoryIntro, load
            // theirs when they are first shown.
            MainMenu.LoadSprites();
            CharacterSelect.LoadSprites();
            Pause.LoadSprites();
            OptionsMenu.LoadSprites();
        }

        protected override void UnloadContent()
        {
            // Unload any non ContentManager content here
        }

        protected override void Update(GameTime gameTime)
        {
            // The audio engine has to be updated every frame for cues to play and for finished
            // cues to be pruned.
            AudioManager.Update();
            StorageManager.Update(gameTime);
            SpriteManager.Update();
            
            base.Update(gameTime);
        }

        protected override void Draw(GameTime gameTime)
        {
            GraphicsDevice.Clear(Color.Black);
            base.Draw(gameTime);
        }
    }
}
