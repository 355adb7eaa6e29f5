/*
 * Draws the HUD frame plus up to four per-player panels. Update keeps the panel array lined up
 * with the players array: it creates a panel the first time a slot has a player, updates it
 * afterwards, and clears it when the slot is empty. Update also copies the life count from the
 * players' entity manager. Setting the static drawLives flag shows the lives text until a 2-second
 * timer in Update clears the flag. Draw renders four background pieces at depth 0.75, then the
 * optional lives text, then each panel.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace SSH
{
    class TotalHud
    {
        // Collection of  object to consolidate
        //draw call

        private static Rectangle leftRect;
        private static Rectangle rightRect;
        private static Vector2 livesLoc;

        private static bool isLoaded = false;

        /// <summary>
        /// Fixed screen positions for player slots 0 to 3: left and right columns, top and lower
        /// half.
        /// </summary>
        private Vector2[] playerHudPos = new Vector2[4];
        /// <summary>
        /// Public and static, so any code can trigger the lives display. Update clears it after the
        /// timer runs out.
        /// </summary>
        public static Boolean drawLives = false;

        private PlayerHud [] playerHud = new PlayerHud[4];
        public Vector2[] PlayerHudLoc { get { return playerHudPos; } }

        private float lifeTimer = 2.0f;
        private int numberOfLives;
        public TotalHud()
        {
            playerHudPos[0] = new Vector2(0.0f, 0.0f);
            playerHudPos[1] = new Vector2(1010.0f, 0.0f);
            playerHudPos[2] = new Vector2(0.0f, 340.0f);
            playerHudPos[3] = new Vector2(1010.0f, 340.0f);
            
            if (!isLoaded)
                LoadSprites();

            leftRect = new Rectangle(0, 0, GameOptions.GAME_SCREEN_LEFT_BAR_BUFFER, GameOptions.GAME_SCREEN_RESOLUTION_Y);
            rightRect = new Rectangle(GameOptions.GAME_SCREEN_RESOLUTION_X -
                GameOptions.GAME_SCREEN_LEFT_BAR_BUFFER, 0, GameOptions.GAME_SCREEN_LEFT_BAR_BUFFER,
                GameOptions.GAME_SCREEN_RESOLUTION_Y);
            livesLoc = new Vector2(605, 15);
        }

        public static void LoadSprites()
        {
            if (!isLoaded)
            {
                SpriteManager.AddSpritePair("HUDBackground1", @"Assets\Menu\HudBackground1");
                SpriteManager.AddSpritePair("HUDBackground2", @"Assets\Menu\HudBackground3");
                // largest rectangles
               
                SpriteManager.AddSpritePair("HUDBackground3", @"Assets\Menu\HudBackground4");

                // small rectangles for separating borders between players
                SpriteManager.AddSpritePair("HUDBackground4", @"Assets\Menu\HudBackground5");

                SpriteManager.AddFontPair("LivesFont", @"Assets\Fonts\LivesFont");
                isLoaded = true;
            }
        }

        /// <summary>
        /// The index must be 0 to 3 to fit the panel array.
        /// </summary>
        public void SetPlayerHudInput(PlayerHud hudItem, int index)
        {
            playerHud[index] = hudItem;
        }

        public void Update(PlayerCharacter[] players, GameTime gameTime)
        {
            // A players array shorter than 4 skips all panel syncing, but the lives timer below
            // still runs.
            if (players.Length >= 4)
            {
                for (int i = 0; i < 4; i++)
                {
                    if (players[i] != null)
                    {
                        // Each non-null player in turn overwrites the count, so the value read
                        // last is the one shown.
                        numberOfLives = players[i].MyEM.NumLives; // get it from any
                        // A panel is built with its slot position the first time, and updated with
                        // the player on later frames.
                        if (playerHud[i] != null)
                            playerHud[i].Update(players[i]);
                        else
                            playerHud[i] = new PlayerHud(playerHudPos[i], players[i]);
                    }
                    else
                        playerHud[i] = null;
                }
            }

            if (drawLives)
            {
                // Counts down only while drawLives is set, then resets to 2 for the next display.
                // At 60 fps this is about 120 frames.
                lifeTimer -= (float)gameTime.ElapsedGameTime.TotalSeconds;
                if (lifeTimer <= 0)
                {
                    lifeTimer = 2.0f;
                    drawLives = false;
                }
            }
        }

        /// <summary>
        /// draw all of the players health inventory skills and items 
        /// </summary>
        public void Draw()
        {
            // The four copies sit at the top-left, the left lower half, the right-bar offset at
            // the top, and the right-bar offset in the lower half.
            SpriteManager.Draw("HUDBackground3", Vector2.Zero, null, Color.White, 0, Vector2.Zero, 1.0f, SpriteEffects.None, 0.75f);
            SpriteManager.Draw("HUDBackground3", new Vector2(0, GameOptions.GAME_SCREEN_RESOLUTION_Y/2), null, Color.White, 0, Vector2.Zero, 1.0f, SpriteEffects.None, 0.75f);
            SpriteManager.Draw("HUDBackground3", new Vector2(GameOptions.GAME_SCREEN_RIGHT_BAR_BUFFER, 0), null, Color.White, 0, Vector2.Zero, 1.0f, SpriteEffects.None, 0.75f);
            SpriteManager.Draw("HUDBackground3", new Vector2(GameOptions.GAME_SCREEN_RIGHT_BAR_BUFFER, GameOptions.GAME_SCREEN_RESOLUTION_Y/2), null, Color.White, 0, Vector2.Zero, 1.0f, SpriteEffects.None, 0.75f);

            if (drawLives)
                SpriteManager.DrawString("LivesFont", "Lives: " + numberOfLives, livesLoc, Color.Black);

            // Empty player slots are skipped.
            for (int i = 0; i < 4; i++)
            {
                if (playerHud[i] != null)
                    playerHud[i].Draw();
            }
        }
    }
}
