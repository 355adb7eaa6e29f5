/*
 * Shows a game over image and waits for Start. Initialize plays the "gameOver" sound and, through
 * the base class, fetches the input handler that Update reads. Pressing Start calls RemoveTopState
 * twice on the manager.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.GamerServices;

namespace SSH
{
    class GameOverScreen : GameState
    {

        Rectangle fullscreen;
        /// <summary>
        /// Shared by every instance, so the background sprite pair is registered only once however
        /// many game over screens are built.
        /// </summary>
        static bool isLoaded = false;

        public GameOverScreen(Game game)
            : base(game)
        {
            // The background is stretched over this fixed 1280 by 720 area whatever the texture's
            // own size.
            fullscreen = new Rectangle(0, 0, 1280, 720);
        }

        public override void Initialize()
        {
            AudioManager.Play("gameOver");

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
                SpriteManager.AddSpritePair("GameOverBackground", "Assets\\Menu\\GameOverScreen");
                isLoaded = true;
            }
        }

        public override void Update(GameTime gameTime)
        {
            if (input.ButtonHandler.WasButtonPressed(null, Buttons.Start))
            {
                MyGSM.RemoveTopState();
                MyGSM.RemoveTopState();
            }
        }

        public override void Draw(GameTime gameTime)
        {
            SpriteManager.Begin();
            SpriteManager.Draw("GameOverBackground", fullscreen, Color.White);
            SpriteManager.End();
        }
    }
}
