/*
 * Keeps named textures and fonts in two lists and passes all drawing to one shared scalable sprite
 * batch. Setup comes first: LoadScalableSpriteBatch must supply the batch before Scale, Offset,
 * Begin or any draw call, and LoadContentPath must supply the content manager before the
 * string-based Add overloads load files. Assets are registered under names that the Add overloads
 * keep unique ignoring case, and they are looked up by exact name when drawn. A name that is not
 * found makes the name-based Draw and DrawString calls draw nothing. Update moves queued pairs
 * from two pending lists into the asset lists, and each asset list is locked on itself around
 * every read and write.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;

namespace SSH
{
    public static class SpriteManager
    {
        /// <summary>
        /// Textures in insertion order, searched front to back on every lookup. The Add overloads
        /// refuse a name that matches an entry ignoring case, but Update appends without that
        /// check.
        /// </summary>
        private static LinkedList<SpritePair> spritePairList = new LinkedList<SpritePair>();
        private static LinkedList<FontPair> fontPairList = new LinkedList<FontPair>();
        /// <summary>
        /// Typed as object so one queue can hold both SpritePair and FontPair entries; Update
        /// appends each one to the matching list in queue order.
        /// </summary>
        private static LinkedList<object> waitingToBeAdded = new LinkedList<object>();
        /// <summary>
        /// Pairs queued for removal, handled by Update after the add queue.
        /// </summary>
        private static LinkedList<object> waitingToBeRemoved = new LinkedList<object>();

        /// <summary>
        /// Holds the texture found by the latest name-based Draw call. Each such call overwrites
        /// it, and it keeps that value after the call returns.
        /// </summary>
        private static Texture2D tempTexture;
        /// <summary>
        /// Null until LoadScalableSpriteBatch runs; Scale, Offset, Begin, End and every Draw and
        /// DrawString call dereference it.
        /// </summary>
        private static ScalableSpriteBatch scalableSpriteBatch;

        /// <summary>
        /// Read only by the string-based AddSpritePair and AddFontPair to load files; null until
        /// LoadContentPath runs.
        /// </summary>
        private static ContentManager contentPath;
        /// <summary>
        /// Scale and Offset keep no state here; both read and write the batch directly.
        /// </summary>
        public static float Scale { get { return scalableSpriteBatch.Scale; } set { scalableSpriteBatch.Scale = value; } }
        public static Vector2 Offset { get { return scalableSpriteBatch.Offset; } set { scalableSpriteBatch.Offset = value; } }

        public static void LoadScalableSpriteBatch(ref ScalableSpriteBatch spriteBatch)
        {
            // Every later draw, and the Scale and Offset properties, go through the batch stored
            // here.
            scalableSpriteBatch = spriteBatch;
        }

        public static void LoadContentPath(ContentManager contentPath)
        {
            SpriteManager.contentPath = contentPath;
        }

        public static bool ValidateSpriteName(string spriteName)
        {
            lock (spritePairList)
            {
                foreach (SpritePair pair in spritePairList)
                {
                    // Compares upper-cased copies, so "wall" matches a sprite named "Wall". A null
                    // argument throws as soon as one pair is checked.
                    if (pair.Name.ToUpper() == spriteName.ToUpper())
                        return true;
                }
            }

            return false;
        }

        public static bool ValidateFontName(string fontName)
        {
            lock (fontPairList)
            {
                foreach (FontPair pair in fontPairList)
                {
                    // Same case-insensitive comparison as ValidateSpriteName, applied to fonts.
                    if (pair.Name.ToUpper() == fontName.ToUpper())
                        return true;
                }
            }

            return false;
        }

        public static Texture2D GetSpriteByName(string spriteName)
        {
            lock (spritePairList)
            {
                foreach (SpritePair pair in spritePairList)
                {
                    // This match is exact and case-sensitive. A sprite added as "Wall" passes
                    // ValidateSpriteName("wall") but is not returned here for "wall", so null
                    // comes back.
                    if (pair.Name == spriteName)
                        return pair.Sprite;
                }
            }

            return null;
        }

        public static void GetSpriteByName(string spriteName, out Texture2D result)
        {
            lock (spritePairList)
            {
                foreach (SpritePair pair in spritePairList)
                {
                    // Same exact match as the other overload; the out form lets the name-based
                    // Draw overloads fill tempTexture directly.
                    if (pair.Name.Equals(spriteName))
                    {
                        result = pair.Sprite;
                        return;
                    }
                }
            }

            // Set on a miss as well, because an out parameter must be assigned on every path. This
            // resets tempTexture so a stale texture is not drawn.
            result = null;
        }

        public static SpriteFont GetFontByName(string fontName)
        {
            lock (fontPairList)
            {
                foreach (FontPair pair in fontPairList)
                {
                    // An exact, case-sensitive match, as with sprites; null when no font has this
                    // name.
                    if (pair.Name.Equals(fontName))
                        return pair.Font;
                }
            }

            return null;
        }

        public static bool AddSpritePair(SpritePair spritePair)
        {
            lock (spritePairList)
            {
                // The check and the insert happen under one lock, so no other locked writer can
                // add the same name between them. Names compare ignoring case: with "Wall"
                // present, "WALL" is refused and false is returned.
                foreach (SpritePair pair in spritePairList)
                {
                    if (pair.Name.ToUpper() == spritePair.Name.ToUpper())
                        return false;
                }

                spritePairList.AddLast(spritePair);

            }
            return true;
        }

        /// <summary>
        /// The duplicate check runs before loading, so a clashing name never touches the content
        /// manager. The load runs outside the list lock: a load from the loading thread creates its
        /// texture on the game's thread, whose Draw waits for that lock. The other overload checks
        /// the name again as it inserts.
        /// </summary>
        public static bool AddSpritePair(string spriteName, string spriteFileName)
        {
            lock (spritePairList)
            {
                foreach (SpritePair pair in spritePairList)
                {
                    if (pair.Name.ToUpper() == spriteName.ToUpper())
                        return false;
                }
            }
            // If Load throws, the exception reaches the caller and the list is unchanged. If
            // another thread adds the same name after the check above, the inner overload returns
            // false and the loaded texture is not stored.
            return AddSpritePair(new SpritePair(spriteName, contentPath.Load<Texture2D>(spriteFileName)));
        }

        public static bool RemoveSpritePair(string spriteName)
        {
            bool removed = false;

            // Matches are gathered first and removed in a second pass, because changing a
            // LinkedList while a foreach enumerates it makes the enumerator throw.
            LinkedList<SpritePair> oldSpritePairs = new LinkedList<SpritePair>();
            SpritePair oldSpritePair;
            lock (spritePairList)
            {
                foreach (SpritePair pair in spritePairList)
                {
                    oldSpritePair = pair;
                    // Every entry whose name matches ignoring case is collected, so all case
                    // variants of the name are removed, not only the first.
                    if (oldSpritePair.Name.ToUpper() == spriteName.ToUpper())
                    {
                        oldSpritePairs.AddLast(oldSpritePair);
                        removed = true;
                    }
                }

                foreach (SpritePair pair in oldSpritePairs)
                {
                    oldSpritePair = pair;
                    spritePairList.Remove(oldSpritePair);
                }
            }

            // True when at least one entry matched. An unknown name leaves the list as it was and
            // returns false.
            return removed;
        }

        public static bool AddFontPair(FontPair fontPair)
        {
            lock (fontPairList)
            {
                foreach (FontPair pair in fontPairList)
                {
                    // Font names follow the same rule as sprites: a clash ignoring case refuses
                    // the pair and returns false.
                    if (pair.Name.ToUpper() == fontPair.Name.ToUpper())
                        return false;
                }
                fontPairList.AddLast(fontPair);
            }

            return true;
        }

        /// <summary>
        /// The duplicate check comes before the load, and the load runs outside the font list
        /// lock, for the same reason as in AddSpritePair.
        /// </summary>
        public static bool AddFontPair(string fontName, string fontFileName)
        {
            lock (fontPairList)
            {
                foreach (FontPair pair in fontPairList)
                {
                    if (pair.Name.ToUpper() == fontName.ToUpper())
                        return false;
                }
            }
            // As with sprites, a failed load adds nothing, and a name taken meanwhile makes the
            // inner overload return false.
            return AddFontPair(new FontPair(fontName, contentPath.Load<SpriteFont>(fontFileName)));
        }

        public static bool RemoveFontPair(string fontName)
        {
            bool removed = false;
            // Same two-pass removal as RemoveSpritePair, for the same enumerator reason.
            LinkedList<FontPair> oldFontPairs = new LinkedList<FontPair>();

            FontPair oldFontPair;
            lock (fontPairList)
            {
                foreach (FontPair pair in fontPairList)
                {
                    oldFontPair = pair;
                    // All fonts matching the name ignoring case are collected.
                    if (oldFontPair.Name.ToUpper() == fontName.ToUpper())
                    {
                        oldFontPairs.AddLast(oldFontPair);
                        removed = true;
                    }
                }
                foreach (FontPair pair in oldFontPairs)
                {
                    oldFontPair = pair;
                    fontPairList.Remove(oldFontPair);
                }
            }

            return removed;
        }

        /// <summary>
        /// Drains the pending-add queue and then the pending-remove queue, front to back. Each step
        /// locks the queue first and then the target list. An entry that is neither a SpritePair
        /// nor a FontPair is dropped without effect.
        /// </summary>
        public static void Update()
        {
            lock (waitingToBeAdded)
            {
                while (waitingToBeAdded.Count > 0)
                {
                    // The type test decides which list the pair joins; the head is read again for
                    // the cast rather than stored.
                    if (waitingToBeAdded.First.Value is SpritePair)
                    {
                        lock (spritePairList) { spritePairList.AddLast((SpritePair)waitingToBeAdded.First.Value); }
                    }
                    else if (waitingToBeAdded.First.Value is FontPair)
                    {
                        lock (fontPairList) { fontPairList.AddLast((FontPair)waitingToBeAdded.First.Value); }
                    }

                    // Removing the head after handling it moves the loop on; the loop ends once
                    // the queue is empty.
                    waitingToBeAdded.RemoveFirst();
                }
            }

            lock (waitingToBeAdded)
            {
                while (waitingToBeRemoved.Count > 0)
                {
                    if (waitingToBeRemoved.First.Value is SpritePair)
                    {
                        // LinkedList.Remove drops the first node equal to the queued pair and
                        // returns false, changing nothing, when none matches.
                        lock (spritePairList) { spritePairList.Remove((SpritePair)waitingToBeRemoved.First.Value); }
                    }
                    else if (waitingToBeRemoved.First.Value is FontPair)
                    {
                        lock (fontPairList) { fontPairList.Remove((FontPair)waitingToBeRemoved.First.Value); }
                    }

                    // Advances the removal queue the same way as the add queue above.
                    waitingToBeRemoved.RemoveFirst();
                }
            }
        }

        public static void Begin()
        {
            // Sorts the queued sprites by layerDepth before drawing them at End, so overlap
            // follows layerDepth rather than call order. Render states the batch changes are not
            // restored afterwards.
            scalableSpriteBatch.Begin(SpriteBlendMode.AlphaBlend, SpriteSortMode.FrontToBack, SaveStateMode.None);
        }

        public static void BeginPreserve3d()
        {
            // Immediate mode draws each sprite as it is submitted, in call order. SaveState
            // restores the device's render states at End, so 3D drawing after End finds the states
            // it had before Begin.
            scalableSpriteBatch.Begin(SpriteBlendMode.AlphaBlend, SpriteSortMode.Immediate, SaveStateMode.SaveState);
        }

        public static void End()
        {
            // Must follow Begin or BeginPreserve3d. In the sorted mode this is where the queued
            // sprites are actually drawn.
            scalableSpriteBatch.End();
        }

        public static void Draw(Texture2D texture, Rectangle destinationRectangle, Color color)
        {
            // The Texture2D overloads pass every argument to the batch unchanged and add no lookup
            // or null test of their own.
            scalableSpriteBatch.Draw(texture, destinationRectangle, color);
        }

        public static void Draw(Texture2D texture, Vector2 position, Color color)
        {
            scalableSpriteBatch.Draw(texture, position, color);
        }

        public static void Draw(Texture2D texture, Rectangle destinationRectangle, Nullable<Rectangle> sourceRectangle, Color color)
        {
            scalableSpriteBatch.Draw(texture, destinationRectangle, sourceRectangle, color);
        }

        public static void Draw(Texture2D texture, Vector2 position, Nullable<Rectangle> sourceRectangle, Color color)
        {
            scalableSpriteBatch.Draw(texture, position, sourceRectangle, color);
        }

        public static void Draw(Texture2D texture, Rectangle destinationRectangle, Nullable<Rectangle> sourceRectangle, Color color, float rotation, Vector2 origin, SpriteEffects effects, float layerDepth)
        {
            scalableSpriteBatch.Draw(texture, destinationRectangle, sourceRectangle, color, rotation, origin, effects, layerDepth);
        }

        public static void Draw(Texture2D texture, Vector2 position, Nullable<Rectangle> sourceRectangle, Color color, float rotation, Vector2 origin, float scale, SpriteEffects effects, float layerDepth)
        {
            scalableSpriteBatch.Draw(texture, position, sourceRectangle, color, rotation, origin, scale, effects, layerDepth);
        }

        public static void Draw(Texture2D texture, Vector2 position, Nullable<Rectangle> sourceRectangle, Color color, float rotation, Vector2 origin, Vector2 scale, SpriteEffects effects, float layerDepth)
        {
            scalableSpriteBatch.Draw(texture, position, sourceRectangle, color, rotation, origin, scale, effects, layerDepth);
        }

        /// <summary>
        /// The font is used as given; no registered name is involved.
        /// </summary>
        public static void DrawString(SpriteFont spriteFont, string text, Vector2 position, Color color)
        {
            scalableSpriteBatch.DrawString(spriteFont, text, position, color);
        }

        public static void DrawString(SpriteFont spriteFont, System.Text.StringBuilder text, Vector2 position, Color color)
        {
            scalableSpriteBatch.DrawString(spriteFont, text, position, color);
        }

        public static void DrawString(SpriteFont spriteFont, string text, Vector2 position, Color color, float rotation, Vector2 origin, float scale, SpriteEffects effects, float layerDepth)
        {
            scalableSpriteBatch.DrawString(spriteFont, text, position, color, rotation, origin, scale, effects, layerDepth);
        }

        public static void DrawString(SpriteFont spriteFont, string text, Vector2 position, Color color, float rotation, Vector2 origin, Vector2 scale, SpriteEffects effects, float layerDepth)
        {
            scalableSpriteBatch.DrawString(spriteFont, text, position, color, rotation, origin, scale, effects, layerDepth);
        }

        public static void DrawString(SpriteFont spriteFont, System.Text.StringBuilder text, Vector2 position, Color color, float rotation, Vector2 origin, float scale, SpriteEffects effects, float layerDepth)
        {
            scalableSpriteBatch.DrawString(spriteFont, text, position, color, rotation, origin, scale, effects, layerDepth);
        }

        public static void DrawString(SpriteFont spriteFont, System.Text.StringBuilder text, Vector2 position, Color color, float rotation, Vector2 origin, Vector2 scale, SpriteEffects effects, float layerDepth)
        {
            scalableSpriteBatch.DrawString(spriteFont, text, position, color, rotation, origin, scale, effects, layerDepth);
        }

        /// <summary>
        /// Draws at the front (depth 1): its callers, the minimap's rooms and the HUD's symbols,
        /// draw over a background.
        /// </summary>
        public static void Draw(string textureName, Vector2 position)
        {
            // A null source rectangle draws the whole texture, white leaves it untinted, and
            // rotation 0 with scale 1 keeps its size and direction.
            Draw(textureName, position, null, Color.White, 0f, Vector2.Zero, 1f, SpriteEffects.None, 1f);
        }

        public static void Draw(string textureName, Rectangle destinationRectangle, Color color)
        {
            // A name missing from the list, or differing from it in case, leaves tempTexture null,
            // and the call draws nothing.
            GetSpriteByName(textureName, out tempTexture);

            if (tempTexture != null)
                scalableSpriteBatch.Draw(tempTexture, destinationRectangle, color);
        }

        public static void Draw(string textureName, Vector2 position, Color color)
        {
            GetSpriteByName(textureName, out tempTexture);

            if (tempTexture != null)
                scalableSpriteBatch.Draw(tempTexture, position, color);
        }

        public static void Draw(string textureName, Rectangle destinationRectangle, Nullable<Rectangle> sourceRectangle, Color color)
        {
            GetSpriteByName(textureName, out tempTexture);

            if (tempTexture != null)
                scalableSpriteBatch.Draw(tempTexture, destinationRectangle, sourceRectangle, color);
        }

        public static void Draw(string textureName, Vector2 position, Nullable<Rectangle> sourceRectangle, Color color)
        {
            GetSpriteByName(textureName, out tempTexture);

            if (tempTexture != null)
                scalableSpriteBatch.Draw(tempTexture, position, sourceRectangle, color);
        }

        public static void Draw(string textureName, Rectangle destinationRectangle, Nullable<Rectangle> sourceRectangle, Color color, float rotation, Vector2 origin, SpriteEffects effects, float layerDepth)
        {
            // Same lookup and silent skip as the overloads above, with full control over rotation,
            // origin, effects and depth.
            GetSpriteByName(textureName, out tempTexture);

            if (tempTexture != null)
                scalableSpriteBatch.Draw(tempTexture, destinationRectangle, sourceRectangle, color, rotation, origin, effects, layerDepth);
        }

        public static void Draw(string textureName, Vector2 position, Nullable<Rectangle> sourceRectangle, Color color, float rotation, Vector2 origin, float scale, SpriteEffects effects, float layerDepth)
        {
            GetSpriteByName(textureName, out tempTexture);

            if (tempTexture != null)
                scalableSpriteBatch.Draw(tempTexture, position, sourceRectangle, color, rotation, origin, scale, effects, layerDepth);
        }

        public static void Draw(string textureName, Vector2 position, Nullable<Rectangle> sourceRectangle, Color color, float rotation, Vector2 origin, Vector2 scale, SpriteEffects effects, float layerDepth)
        {
            // The Vector2 scale here stretches width and height separately, where the float
            // overload scales both equally.
            GetSpriteByName(textureName, out tempTexture);

            if (tempTexture != null)
                scalableSpriteBatch.Draw(tempTexture, position, sourceRectangle, color, rotation, origin, scale, effects, layerDepth);
        }

        public static void DrawString(string fontName, string text, Vector2 position, Color color)
        {
            // Looked up by exact name; an unknown or differently cased font name draws no text and
            // raises no error.
            SpriteFont font = GetFontByName(fontName);

            if (font != null)
                scalableSpriteBatch.DrawString(font, text, position, color);
        }

        public static void DrawString(string fontName, System.Text.StringBuilder text, Vector2 position, Color color)
        {
            // The StringBuilder form passes the builder itself to the batch, with the same silent
            // skip on an unknown font.
            SpriteFont font = GetFontByName(fontName);

            if (font != null)
                scalableSpriteBatch.DrawString(font, text, position, color);
        }

        public static void DrawString(string fontName, string text, Vector2 position, Color color, float rotation, Vector2 origin, float scale, SpriteEffects effects, float layerDepth)
        {
            SpriteFont font = GetFontByName(fontName);

            if (font != null)
                scalableSpriteBatch.DrawString(font, text, position, color, rotation, origin, scale, effects, layerDepth);
        }

        public static void DrawString(string fontName, string text, Vector2 position, Color color, float rotation, Vector2 origin, Vector2 scale, SpriteEffects effects, float layerDepth)
        {
            SpriteFont font = GetFontByName(fontName);

            if (font != null)
                scalableSpriteBatch.DrawString(font, text, position, color, rotation, origin, scale, effects, layerDepth);
        }

        public static void DrawString(string fontName, System.Text.StringBuilder text, Vector2 position, Color color, float rotation, Vector2 origin, float scale, SpriteEffects effects, float layerDepth)
        {
            // Each DrawString overload repeats the lookup on every call, so the cost grows with
            // the number of registered fonts.
            SpriteFont font = GetFontByName(fontName);

            if (font != null)
                scalableSpriteBatch.DrawString(font, text, position, color, rotation, origin, scale, effects, layerDepth);
        }

        public static void DrawString(string fontName, System.Text.StringBuilder text, Vector2 position, Color color, float rotation, Vector2 origin, Vector2 scale, SpriteEffects effects, float layerDepth)
        {
            // Same as above, with a Vector2 scale that can differ on each axis.
            SpriteFont font = GetFontByName(fontName);

            if (font != null)
                scalableSpriteBatch.DrawString(font, text, position, color, rotation, origin, scale, effects, layerDepth);
        }
    }
}
