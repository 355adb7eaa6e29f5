/*
 * Intro screen that scrolls a tall text image upward over a gradient and hands control to MainMenu
 * when the scroll passes its end or the player presses Start, A or B. Holding up or down changes
 * the speed, faster the longer it is held, within fixed bounds. Its three sprites are registered
 * once per process through the static LoadSprites.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Storage;

namespace SSH
{
    class StoryIntro : GameState
    {
        /// <summary>
        /// Shared across instances, so a second StoryIntro, or an earlier call to LoadSprites, does
        /// not register the same sprites again.
        /// </summary>
        private static bool isLoaded = false;
        
        private Rectangle fullscreen;
        private Rectangle scrollingText;
        private Vector2 currentScrollingPosition;

        private float moveSpeed;
        private float moveSpeedMultiplier;

        public StoryIntro(Game game) : base(game) 
        { 
            
        }

        public override void Initialize()
        {            
            // By default, start at the bottom of the scrolling text rect.
            currentScrollingPosition = Vector2.Zero;
            currentScrollingPosition.Y = -200;

            // Create the rect that represents the fullscreen.
            fullscreen = new Rectangle(0, 0, 1280, 720);

            // Create the rect that represents the scrolling text
            scrollingText = new Rectangle(0, 0, 1280, 2000);

            // Used as a lerp fraction of 2720, so the default scrolls 0.408 units per Update.
            moveSpeed = 0.00015f;
            moveSpeedMultiplier = 1f;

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
                SpriteManager.AddSpritePair("FadeInOutGradient", @"Assets\Menu\FadeInOutGradient");
                SpriteManager.AddSpritePair("ScrollingText", @"Assets\Menu\ScrollingText");                
                SpriteManager.AddSpritePair("Blank720pBlack", @"Assets\Menu\Blank720pBlack");                
                
                isLoaded = true;
            }
        }

        public override void Update(GameTime gameTime)
        {
            if (input.ButtonHandler.WasButtonPressed(null, Buttons.Start) || 
                input.ButtonHandler.WasButtonPressed(null, Buttons.A) ||
                input.ButtonHandler.WasButtonPressed(null, Buttons.B))
            {
                MyGSM.ReplaceTopStateWith(new MainMenu(Game), true);
            }

            if (input.ButtonHandler.IsButtonDown(null, Buttons.DPadUp) ||
                input.ButtonHandler.IsButtonDown(null, Buttons.LeftThumbstickUp))
            {
                // The step grows with the multiplier while the button stays held: 0.000005 on the
                // first frame, 0.000006 on the next, and so on; releasing both directions resets
                // the multiplier to 1.
                moveSpeed += 0.000005f * moveSpeedMultiplier;                
                moveSpeedMultiplier += 0.2f;                
            }
            else if (input.ButtonHandler.IsButtonDown(null, Buttons.DPadDown) ||
                     input.ButtonHandler.IsButtonDown(null, Buttons.LeftThumbstickDown)) 
            {
                moveSpeed -= 0.000005f * moveSpeedMultiplier;                
                moveSpeedMultiplier += 0.2f;                
            }
            else
                moveSpeedMultiplier = 1f;
            // Keeps each frame's step between 2720 * 0.0001 = 0.272 and 2720 * 0.008 = 21.76
            // units; scrolling advances per Update call and does not use the elapsed time.
            moveSpeed = MathHelper.Clamp(moveSpeed, 0.0001f, 0.008f);            

            //
            //  MOVEMENT
            //

            currentScrollingPosition.Y += MathHelper.Lerp(0f, 2720f, moveSpeed);
            // Example: starting from -200, reaching 2800 takes 3000 units, about 7353 frames at
            // the default speed.
            if (currentScrollingPosition.Y >= 2800)
                MyGSM.ReplaceTopStateWith(new MainMenu(Game), true);
        }

        public override void Draw(GameTime gameTime)
        {
            SpriteManager.Begin();

            SpriteManager.Draw("FadeInOutGradient", fullscreen, null, Color.White, 0f, Vector2.Zero, SpriteEffects.None, 1f);
            // The scroll offset goes in the argument where the other two draws pass Vector2.Zero,
            // so only this layer moves.
            SpriteManager.Draw("ScrollingText", scrollingText, null, Color.White, 0f, currentScrollingPosition, SpriteEffects.None, 0.99f);
            SpriteManager.Draw("Blank720pBlack", fullscreen, null, Color.Black, 0f, Vector2.Zero, SpriteEffects.None, 0.98f);

            SpriteManager.End();
        }
    }
}
