/*
 * Shows the win background with a credits image scrolling up over it, and pops itself off the
 * state stack when Start is pressed.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.GamerServices;
using System.Xml.Serialization;

namespace SSH
{
    class WinScreen : GameState
    {
        #region Fields and Default Constructor
        Rectangle fullscreen;
        Rectangle creditRect;

        /// <summary>
        /// Static, so the two sprite pairs are registered once no matter how many WinScreen
        /// instances are created.
        /// </summary>
        static bool isLoaded = false;

        public WinScreen(Game game)
            : base(game)
        {
            this.fullscreen = new Rectangle(0, 0, 1280, 720);
            // The 3000 px tall credits start just below the 720 px screen.
            this.creditRect = new Rectangle(0, 720, 1280, 3000);
        }
        #endregion
        #region Methods
        public override void Initialize()
        {
            base.Initialize();
        }
        /// <summary>
        /// Loads all of the content into memory
        /// </summary>
        public override void LoadContent()
        {
            LoadSprites();
        }
        public static void LoadSprites()
        {
            if (!isLoaded)
            {
                SpriteManager.AddSpritePair("WinBackground", "Assets\\Menu\\WinScreen");
                SpriteManager.AddSpritePair("GameCredits", "Assets\\Menu\\GameCredits");
                isLoaded = true;
            }
        }

        public override void Update(GameTime gameTime)
        {
            if (input.ButtonHandler.WasButtonPressed(null, Buttons.Start))
            {
                MyGSM.RemoveTopState();
            }
            // Scrolling is one pixel per Update, so its speed follows the update rate; it halts at
            // Y = -2400, leaving the credits' bottom edge at 600, still on screen.
            if(creditRect.Location.Y > -2400)
                creditRect.Y -= 1;
        } // End of Update method
        public override void Draw(GameTime gameTime)
        {
            SpriteManager.Begin();
            // The background and credits are drawn at different layer depths, 0.5 and 0.6.
            SpriteManager.Draw("WinBackground", this.fullscreen, null, Color.White, 0f, Vector2.Zero, SpriteEffects.None, 0.5f);
            SpriteManager.Draw("GameCredits", creditRect, null, Color.White, 0f, Vector2.Zero, SpriteEffects.None, 0.6f);
            SpriteManager.End();
        } // End of Draw method
        #endregion
    }
}
