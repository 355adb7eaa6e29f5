/*
 * Holds one floating combat-text label that rises from its start point while it is alive and draws
 * itself with a black drop shadow. Update must run each frame to advance the clock, while Draw
 * only reads the current position.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace SSH
{
    public class CombatTextInstance
    {
        /// <summary>
        /// Static, so every instance shares it, but Update overwrites it before each use.
        /// </summary>
        private static float timing;
        private Vector2 startPosition;
        private Vector2 currentPosition;

        private float timeAlive;
        private float maxTimeAlive;

        private string myText;
        private Color fontColor;

        public float TimeAlive
        {
            get
            {
                return timeAlive;
            }
        }
        public float MaxTimeAlive
        {
            get
            {
                return maxTimeAlive;
            }
        }
        public Color FontColor
        {
            get
            {
                return fontColor;
            }
            set
            {
                fontColor = value;
            }
        }

        public Vector2 StartPosition
        {
            get
            {
                return startPosition;
            }
        }
        public Vector2 CurrentPosition
        {
            get
            {
                return currentPosition;
            }
        }

        public CombatTextInstance(string text, Vector2 startPosition, float maxTimeAlive)
        {
            myText = text;
            this.startPosition = startPosition;
            this.maxTimeAlive = maxTimeAlive;
            // X is truncated to a whole number, so the text starts on a whole pixel column.
            this.startPosition.X = (int)this.startPosition.X;
            currentPosition = this.startPosition;
            timeAlive = 0.0f;
            fontColor = Color.White;
        }

        public void Update(GameTime gameTime)
        {
            timing = (float)gameTime.ElapsedGameTime.TotalSeconds;
            timeAlive += timing;
            // The label climbs 30 pixels per second and freezes once its time is up. For a
            // 1-second life starting at Y 200, it stops at Y 170, while TimeAlive keeps growing.
            if(timeAlive <= maxTimeAlive)
            {
                currentPosition.Y = startPosition.Y - (30.0f * timeAlive);
            }
        }

        public void Draw()
        {
            SpriteManager.DrawString("Tahoma", myText, currentPosition, fontColor, 0, Vector2.Zero, 1, SpriteEffects.None, 0.7f);
            // The shadow sits at the shadow offset with a depth 0.01 below the text, so the two
            // layers always sort in the same order.
            SpriteManager.DrawString("Tahoma", myText, currentPosition + GameOptions.COMBAT_TEXT_SHADOW_OFFSET, Color.Black, 0, Vector2.Zero, 1, SpriteEffects.None, 0.69f);
        }
    }
}
