/*
 * Draws text from one sprite sheet using a 256-slot table of source rectangles indexed by
 * character code. Derived classes set the sheet name and fill the slots through SetSourceRect, and
 * any slot left unset stays an empty rectangle. DrawString and MeasureString both advance by each
 * glyph's width plus a kerning value that all instances share.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using System.Xml.Serialization;

namespace SSH
{
    class CustomFont
    {
        /// <summary>
        /// Static, so every constructor call resets it to 3 for all fonts.
        /// </summary>
        protected static int kerning;
        protected string spritePairName;
        /// <summary>
        /// Any character code of 256 or more falls outside this array.
        /// </summary>
        protected Rectangle[] characterPositions = new Rectangle[256];

        public int Kerning
        {
            get
            {
                return kerning;
            }
        }

        public CustomFont()
        {
            this.spritePairName = null;
            CustomFont.kerning = 3;
            Rectangle nullRect = new Rectangle(0,0,0,0);
            for (int i = 0; i < 256; i++)
            {
                this.characterPositions[i] = nullRect;
            }
        }

        protected void SetSourceRect(char letter, Rectangle sourceRect)
        {
            this.characterPositions[(int)letter] = sourceRect;
        }

        public void DrawCharacter(char letter, Vector2 position, float layerDepth)
        {
            DrawCharacter(letter, position, layerDepth, Color.White);
        }

        public void DrawCharacter(char letter, Vector2 position, float layerDepth, Color tintColor)
        {
            SpriteManager.Draw(this.spritePairName, position, characterPositions[(int)letter], tintColor, 0, Vector2.Zero, 1, SpriteEffects.None, layerDepth);
        }

        public void DrawString(string phrase, Vector2 position, float layerDepth)
        {
            DrawString(phrase, position, layerDepth, Color.White);
        }

        public void DrawString(string phrase, Vector2 position, float layerDepth, Color tintColor)
        {
            int currentXOffset = 0;
            Vector2 currentPosition = position;
            for (int i = 0; i < phrase.Length; i++)
            {
                currentPosition.X = position.X + currentXOffset;
                DrawCharacter(phrase[i], currentPosition, layerDepth, tintColor);

                // With glyph widths 8 and 3, "Hi" draws H at X and i at X plus 11.
                currentXOffset += characterPositions[(int)phrase[i]].Width + kerning;
            }
        }

        public Vector2 MeasureString(string phrase)
        {
            Vector2 sum = Vector2.Zero;
            for (int i = 0; i < phrase.Length; i++)
            {
                sum.X += characterPositions[(int)phrase[i]].Width + kerning;
                if (characterPositions[(int)phrase[i]].Height > sum.Y)
                    sum.Y = characterPositions[(int)phrase[i]].Height;
            }
            // Removes the gap after the last glyph: widths 8 and 3 give 8+3+3+3-3 = 14, while an
            // empty string gives minus the kerning.
            sum.X -= kerning;
            return sum;
        }
    }
}
