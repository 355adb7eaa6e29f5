/*
 * Holds one sprite strip, with frames laid side by side in a single row of a texture fetched from
 * SpriteManager by name, and steps through those frames over time to animate it. Update advances
 * or rewinds the current frame from elapsed game time according to the play mode. Every Draw
 * overload turns the flip flags into SpriteEffects and draws the current frame's slice. When hit
 * box data is enabled, the texture's lower half holds a same-sized hit box frame under each drawn
 * frame. ResetHitBoxDatas copies these into per-frame color arrays, already mirrored to match the
 * flips, which CollisionManager reads through hitBoxColorData for pixel checks. Any change to
 * size, frame count, flip or texture name rebuilds those arrays.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace SSH
{
    public class AnimatedSprite
    {
        /// <summary>
        /// Only Playing and Reverse move the frame in Update; Paused and Stopped both hold it, and
        /// Stop also rewinds to frame 0.
        /// </summary>
        public enum PlayMode { Playing, Paused, Stopped, Reverse };

        /// <summary>
        /// Picks the current frame's slice from the top row of the strip, e.g. frameWidth 60 and
        /// currentFrame 2 give (120, 0, 60, frameHeight).
        /// </summary>
        private Rectangle drawSourceRectangle
        {
            get 
            {
                int currFrameXPos = frameWidth * currentFrame;
                Rectangle drawRect = new Rectangle(currFrameXPos, 0, frameWidth, frameHeight);
                return drawRect;
            }
        }

        /// <summary>
        /// Static, so one value is shared by every sprite and overwritten by each Update call
        /// before it is used.
        /// </summary>
        private static float timing;

        private PlayMode myPlayMode;
        public PlayMode MyPlayMode
        {
            get { return myPlayMode; }
            set { myPlayMode = value;   }
        }

        private bool isStatic;
        public bool IsStatic
        {
            get { return isStatic; }
        }

        private bool loop;
        public bool Loop
        {
            get { return loop;  }
            set { loop = value; }
        }

        private bool hasHitBox; //whether the sprite below it has hitbox data
        public bool HasHitBox
        {
            get { return hasHitBox; }
        }

        /// <summary>
        /// Changing a flip rebuilds the hit box arrays because the mirroring is baked into them
        /// rather than applied when they are read.
        /// </summary>
        private bool flipX;
        public bool FlipX
        {
            get { return flipX; }
            set 
            { 
                if(flipX != value)
                {
                    flipX = value;
                    ResetHitBoxDatas();
                }
            }
        }

        private bool flipY;
        public bool FlipY
        {
            get { return flipY; }
            set 
            { 
                if(flipY != value)
                {
                    flipY = value;
                    ResetHitBoxDatas();
                }
            }
        }

        private int numFrames;
        public int NumFrames
        {
            get { return numFrames; }
            set 
            {
                // Keeps the current frame inside the new count by wrapping, e.g. frame 4 with a
                // new count of 3 becomes 1.
                if (value != numFrames)
                {
                    numFrames = value;
                    if (currentFrame >= numFrames)
                    {
                        currentFrame %= numFrames;
                    }
                    ResetHitBoxDatas();
                }
            }
        }

        /// <summary>
        /// Unlike GoToFrame, this setter neither range-checks the value nor resets the frame timer.
        /// </summary>
        private int currentFrame;
        public int CurrentFrame
        {
            get { return currentFrame; }
            set { currentFrame = value; }
        }

        private int frameWidth;
        public int FrameWidth
        {
            get { return frameWidth; }
            set
            {
                if (frameWidth != value)
                {
                    frameWidth = value;
                    ResetHitBoxDatas();
                }
            }
        }

        private int frameHeight;
        public int FrameHeight
        {
            get { return frameHeight; }
        }

        /// <summary>
        /// Defaults to 1 frame per second; the setter ignores negative values, so a negative rate
        /// in the constructor keeps this default.
        /// </summary>
        private float fps = 1;
        public float Fps
        {
            get { return fps; }
            set 
            {
                if (value >= 0)
                    fps = value;
            }
        }

        /// <summary>
        /// Seconds gathered toward the next frame step; Update subtracts one frame interval per
        /// step, so any leftover carries over.
        /// </summary>
        private float timeSinceLastFrame;
        public float TimeSinceLastFrame
        {
            get { return timeSinceLastFrame;    }
        }

        private string spritePairName;
        public string SpritePairname
        {
            get { return spritePairName;    }
            set 
            {
                if (spritePairName != value)
                {
                    spritePairName = value;
                    ResetHitBoxDatas();
                }
            }
        }

        /// <summary>
        /// Same column as the drawn frame but one frameHeight lower, which is where the hit box
        /// frame sits in the texture.
        /// </summary>
        public Rectangle hitBoxSourceRectangle
        {
            get
            {
                int currFrameXPos = frameWidth * currentFrame;
                Rectangle colorSourceRect = new Rectangle(currFrameXPos, frameHeight,
                                        frameWidth, frameHeight);
                return colorSourceRect;
            }
        }
        /// <summary>
        /// One row-major array of frameWidth * frameHeight colors per frame, already flipped; null
        /// when the sprite has no hit box.
        /// </summary>
        private Color[][] hitBoxDatas;
        public Color[] hitBoxColorData 
        { 
            get
            {
                if (hitBoxDatas == null)
                    return null;
                return hitBoxDatas[currentFrame];
            }
        }

        public AnimatedSprite(bool isStatic, bool loop, bool hasHitBox, int numFrames, int? frameWidth, float fps, string spritePairName)
            : this(isStatic, loop, hasHitBox, numFrames, frameWidth, fps, spritePairName, false, false)
        {
        }

        /// <summary>
        /// Fields are set directly here rather than through their setters, so the hit box arrays
        /// are built only once, at the end.
        /// </summary>
        public AnimatedSprite(bool isStatic, bool loop, bool hasHitBox, int numFrames, int? frameWidth, float fps, string spritePairName, bool flipX, bool flipY)
        {
            myPlayMode = PlayMode.Playing;
            this.isStatic = isStatic;
            this.loop = loop;
            this.hasHitBox = hasHitBox;
            this.flipX = flipX;
            this.flipY = flipY;
            this.numFrames = numFrames;
            this.currentFrame = 0;
            this.timeSinceLastFrame = 0;
            this.spritePairName = spritePairName;
            // Goes through the property so a negative fps is rejected.
            this.Fps = fps;
            // A null width means the whole texture width is treated as a single frame.
            if (frameWidth.HasValue)
            {
                this.frameWidth = frameWidth.Value;
            }
            else
            {
                this.frameWidth = SpriteManager.GetSpriteByName(spritePairName).Width;
            }
            // Must come after frameWidth is known, since it also sets frameHeight and slices the
            // frames by width.
            ResetHitBoxDatas();
        }

        public void Update(GameTime gameTime)
        {
            // Elapsed time is captured before the static check, but only animated sprites use it.
            timing = (float)gameTime.ElapsedGameTime.TotalSeconds;

            if (isStatic) //can't change the current frame if one doesn't exist.
                return;

            if (myPlayMode == PlayMode.Playing) //progress forwards
            {
                // Without looping, playback stops gathering time once the last frame is reached,
                // so the sprite stays on it.
                if (loop || currentFrame < numFrames - 1)
                {
                    this.timeSinceLastFrame += timing;
                    // At most one frame is stepped per call, even if the elapsed time covers
                    // several intervals. With fps 8 the interval is 0.125 s; at about 0.016 s per
                    // call the eighth call reaches 0.128, steps a frame and keeps 0.003. With fps
                    // 0 the interval is infinite, so the frame never changes.
                    if (timeSinceLastFrame >= (1.0 / fps))
                    {
                        timeSinceLastFrame -= (1 / fps);
                        currentFrame++;
                        if (loop && currentFrame >= numFrames)
                        {
                            currentFrame = 0;
                        }
                    }
                }
            }
            else if (myPlayMode == PlayMode.Paused)
            {
                return; //no change during pause.
            }
            else if (myPlayMode == PlayMode.Stopped)
            {
                return; //no change during stop.
            }
            else if (myPlayMode == PlayMode.Reverse) //progress backwards
            {
                // Mirrors forward play: without looping it halts on frame 0, and with looping it
                // wraps from 0 to the last frame.
                if (loop || currentFrame > 0)
                {
                    this.timeSinceLastFrame += timing;
                    if (timeSinceLastFrame >= (1.0 / fps))
                    {
                        timeSinceLastFrame -= (1 / fps);
                        currentFrame--;
                        if (loop && currentFrame < 0)
                        {
                            currentFrame = numFrames - 1;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Each flip combination maps to its SpriteEffects value; with both flags set, the two
        /// flags are OR'ed together.
        /// </summary>
        public void Draw(Rectangle destinationRectangle, Color color)
        {
            if(!flipX && !flipY)
                SpriteManager.Draw(spritePairName, destinationRectangle, drawSourceRectangle, color);
            else if(flipX && !flipY)
                SpriteManager.Draw(spritePairName, destinationRectangle, drawSourceRectangle, color,
                    0, Vector2.Zero, SpriteEffects.FlipHorizontally, 1);
            else if (!flipX && flipY)
                SpriteManager.Draw(spritePairName, destinationRectangle, drawSourceRectangle, color,
                    0, Vector2.Zero, SpriteEffects.FlipVertically, 1);
            else
                SpriteManager.Draw(spritePairName, destinationRectangle, drawSourceRectangle, color,
                    0, Vector2.Zero, SpriteEffects.FlipHorizontally | SpriteEffects.FlipVertically, 1);
        }
        public void Draw(Vector2 position, Color color)
        {
            if (!flipX && !flipY)
                SpriteManager.Draw(spritePairName, position, drawSourceRectangle, color);
            else if (flipX && !flipY)
                SpriteManager.Draw(spritePairName, position, drawSourceRectangle, color,
                    0, Vector2.Zero, 1, SpriteEffects.FlipHorizontally, 1);
            else if (!flipX && flipY)
                SpriteManager.Draw(spritePairName, position, drawSourceRectangle, color,
                    0, Vector2.Zero, 1, SpriteEffects.FlipVertically, 1);
            else
                SpriteManager.Draw(spritePairName, position, drawSourceRectangle, color,
                    0, Vector2.Zero, 1, SpriteEffects.FlipHorizontally | SpriteEffects.FlipVertically, 1);
        }
        /// <summary>
        /// The optional rectangle is relative to the current frame and is offset by the frame's
        /// position, e.g. frame (120, 0) plus (10, 5, 20, 20) gives (130, 5, 20, 20); its size is
        /// passed on unclipped.
        /// </summary>
        public void Draw(Rectangle destinationRectangle, Rectangle? sourceRectangle, Color color)
        {
            Rectangle combinedSource;
            if (sourceRectangle != null)
            {
                combinedSource = new Rectangle(drawSourceRectangle.X + sourceRectangle.GetValueOrDefault().X,
                    drawSourceRectangle.Y + sourceRectangle.GetValueOrDefault().Y,
                    sourceRectangle.GetValueOrDefault().Width, sourceRectangle.GetValueOrDefault().Height);
            }
            else
            {
                combinedSource = drawSourceRectangle;
            }
            if (!flipX && !flipY)
                SpriteManager.Draw(spritePairName, destinationRectangle, combinedSource, color);
            else if (flipX && !flipY)
                SpriteManager.Draw(spritePairName, destinationRectangle, combinedSource, color,
                    0, Vector2.Zero, SpriteEffects.FlipHorizontally, 1);
            else if (!flipX && flipY)
                SpriteManager.Draw(spritePairName, destinationRectangle, combinedSource, color,
                    0, Vector2.Zero, SpriteEffects.FlipVertically, 1);
            else
                SpriteManager.Draw(spritePairName, destinationRectangle, combinedSource, color,
                    0, Vector2.Zero, SpriteEffects.FlipHorizontally | SpriteEffects.FlipVertically, 1);
        }
        public void Draw(Vector2 position, Rectangle? sourceRectangle, Color color)
        {
            Rectangle combinedSource;
            if (sourceRectangle != null)
            {
                combinedSource = new Rectangle(drawSourceRectangle.X + sourceRectangle.GetValueOrDefault().X,
                    drawSourceRectangle.Y + sourceRectangle.GetValueOrDefault().Y,
                    sourceRectangle.GetValueOrDefault().Width, sourceRectangle.GetValueOrDefault().Height);
            }
            else
            {
                combinedSource = drawSourceRectangle;
            }
            if (!flipX && !flipY)
                SpriteManager.Draw(spritePairName, position, combinedSource, color);
            else if (flipX && !flipY)
                SpriteManager.Draw(spritePairName, position, combinedSource, color,
                    0, Vector2.Zero, 1, SpriteEffects.FlipHorizontally, 1);
            else if (!flipX && flipY)
                SpriteManager.Draw(spritePairName, position, combinedSource, color,
                    0, Vector2.Zero, 1, SpriteEffects.FlipVertically, 1);
            else
                SpriteManager.Draw(spritePairName, position, combinedSource, color,
                    0, Vector2.Zero, 1, SpriteEffects.FlipHorizontally | SpriteEffects.FlipVertically, 1);
        }
        /// <summary>
        /// Passes rotation, origin and layer depth through unchanged; only the source rectangle and
        /// the flip effects are computed here.
        /// </summary>
        public void Draw(Rectangle destinationRectangle, Rectangle? sourceRectangle, Color color, 
            float rotation, Vector2 origin, float layerDepth)
        {
            Rectangle combinedSource;
            if (sourceRectangle != null)
            {
                combinedSource = new Rectangle(drawSourceRectangle.X + sourceRectangle.GetValueOrDefault().X,
                    drawSourceRectangle.Y + sourceRectangle.GetValueOrDefault().Y, 
                    sourceRectangle.GetValueOrDefault().Width, sourceRectangle.GetValueOrDefault().Height);
            }
            else
            {
                combinedSource = drawSourceRectangle;
            }
            if (!flipX && !flipY)
                SpriteManager.Draw(spritePairName, destinationRectangle, combinedSource, color,
                    rotation, origin, SpriteEffects.None, layerDepth);
            else if (flipX && !flipY)
                SpriteManager.Draw(spritePairName, destinationRectangle, combinedSource, color,
                    rotation, origin, SpriteEffects.FlipHorizontally, layerDepth);
            else if (!flipX && flipY)
                SpriteManager.Draw(spritePairName, destinationRectangle, combinedSource, color,
                    rotation, origin, SpriteEffects.FlipVertically, layerDepth);
            else
                SpriteManager.Draw(spritePairName, destinationRectangle, combinedSource, color,
                    rotation, origin, SpriteEffects.FlipHorizontally | SpriteEffects.FlipVertically, layerDepth);
        }
        public void Draw(Vector2 position, Rectangle? sourceRectangle, Color color, 
            float rotation, Vector2 origin, float scale, float layerDepth)
        {
            Rectangle combinedSource;
            if (sourceRectangle != null)
            {
                combinedSource = new Rectangle(drawSourceRectangle.X + sourceRectangle.GetValueOrDefault().X,
                    drawSourceRectangle.Y + sourceRectangle.GetValueOrDefault().Y, 
                    sourceRectangle.GetValueOrDefault().Width, sourceRectangle.GetValueOrDefault().Height);
            }
            else
            {
                combinedSource = drawSourceRectangle;
            }
            if (!flipX && !flipY)
                SpriteManager.Draw(spritePairName, position, combinedSource, color,
                    rotation, origin, scale, SpriteEffects.None, layerDepth);
            else if (flipX && !flipY)
                SpriteManager.Draw(spritePairName, position, combinedSource, color,
                    rotation, origin, scale, SpriteEffects.FlipHorizontally, layerDepth);
            else if (!flipX && flipY)
                SpriteManager.Draw(spritePairName, position, combinedSource, color,
                    rotation, origin, scale, SpriteEffects.FlipVertically, layerDepth);
            else
                SpriteManager.Draw(spritePairName, position, combinedSource, color,
                    rotation, origin, scale, SpriteEffects.FlipHorizontally | SpriteEffects.FlipVertically, layerDepth);
        }
        public void Draw(Vector2 position, Rectangle? sourceRectangle, Color color,
            float rotation, Vector2 origin, Vector2 scale, float layerDepth)
        {
            Rectangle combinedSource;
            if (sourceRectangle != null)
            {
                combinedSource = new Rectangle(drawSourceRectangle.X + sourceRectangle.GetValueOrDefault().X,
                    drawSourceRectangle.Y + sourceRectangle.GetValueOrDefault().Y,
                    sourceRectangle.GetValueOrDefault().Width, sourceRectangle.GetValueOrDefault().Height);
            }
            else
            {
                combinedSource = drawSourceRectangle;
            }
            if (!flipX && !flipY)
                SpriteManager.Draw(spritePairName, position, combinedSource, color,
                    rotation, origin, scale, SpriteEffects.None, layerDepth);
            else if (flipX && !flipY)
                SpriteManager.Draw(spritePairName, position, combinedSource, color,
                    rotation, origin, scale, SpriteEffects.FlipHorizontally, layerDepth);
            else if (!flipX && flipY)
                SpriteManager.Draw(spritePairName, position, combinedSource, color,
                    rotation, origin, scale, SpriteEffects.FlipVertically, layerDepth);
            else
                SpriteManager.Draw(spritePairName, position, combinedSource, color,
                    rotation, origin, scale, SpriteEffects.FlipHorizontally | SpriteEffects.FlipVertically, layerDepth);
        }

        /// <summary>
        /// Draws the sheet's hit box slice; the flip here comes from SpriteEffects, not from the
        /// mirrored arrays.
        /// </summary>
        public void DrawHitBox(Vector2 position, Color color)
        {
            if (!flipX && !flipY)
                SpriteManager.Draw(spritePairName, position, hitBoxSourceRectangle, color,
                    0, Vector2.Zero, 1, SpriteEffects.None, 1);
            else if (flipX && !flipY)
                SpriteManager.Draw(spritePairName, position, hitBoxSourceRectangle, color,
                    0, Vector2.Zero, 1, SpriteEffects.FlipHorizontally, 1);
            else if (!flipX && flipY)
                SpriteManager.Draw(spritePairName, position, hitBoxSourceRectangle, color,
                    0, Vector2.Zero, 1, SpriteEffects.FlipVertically, 1);
            else
                SpriteManager.Draw(spritePairName, position, hitBoxSourceRectangle, color,
                    0, Vector2.Zero, 1, SpriteEffects.FlipHorizontally | SpriteEffects.FlipVertically, 1);
        }

        private Texture2D hitBoxTexture;
        /// <summary>
        /// Builds a texture from the cached per-frame hit box colors of the current frame, so the
        /// drawn pixels are exactly what collision checks read.
        /// </summary>
        public void DrawHitBoxByData(GraphicsDevice g, Vector2 position, Color color)
        {
            if (hitBoxDatas != null)
            {
                // The texture is made on the first call, and again only when the frame size changes;
                // other calls refill it.
                if (hitBoxTexture == null || hitBoxTexture.Width != frameWidth || hitBoxTexture.Height != frameHeight)
                    hitBoxTexture = new Texture2D(g,frameWidth,frameHeight);
                hitBoxTexture.SetData(hitBoxColorData);
                hitBoxTexture.SetData(hitBoxDatas[currentFrame]);
                // Drawn with SpriteEffects.None because the stored data is already mirrored, so
                // applying a flip again would undo it.
                SpriteManager.Draw(hitBoxTexture, position, null, color,
                    0, Vector2.Zero, 1, SpriteEffects.None, 1);
            }
        }

        public void Play()
        {
            myPlayMode = PlayMode.Playing;
        }

        public void Pause()
        {
            myPlayMode = PlayMode.Paused;
        }

        /// <summary>
        /// Unlike Pause, this rewinds to frame 0 and clears the gathered time, so playing again
        /// starts from the first frame.
        /// </summary>
        public void Stop()
        {
            myPlayMode = PlayMode.Stopped;
            GoToFrame(0);
            timeSinceLastFrame = 0;
        }

        public void Reverse()
        {
            myPlayMode = PlayMode.Reverse;
        }

        /// <summary>
        /// Resets to frame 0 through GoToFrame, which also clears the frame timer, and then resumes
        /// forward play.
        /// </summary>
        public void Reset()
        {
            GoToFrame(0);
            Play();
        }
        /// <summary>
        /// Moves by a signed number of frames and restarts the frame timer.
        /// </summary>
        public void AdvanceFrames(int frames)
        {
            if (!loop)
            {
                // Without looping, a move that would land outside 0..numFrames-1 is ignored
                // entirely rather than clamped.
                if (currentFrame + frames <= numFrames - 1 && currentFrame + frames >= 0)
                {
                    currentFrame = currentFrame + frames;
                    timeSinceLastFrame = 0;
                }
            }
            else
            {
                // With looping, the result is wrapped into range by repeated adding or
                // subtracting. With 3 frames, frame 1 plus 7 gives 8, then 5, then 2; frame 1
                // minus 5 gives -4, then -1, then 2.
                currentFrame += frames;
                timeSinceLastFrame = 0;
                while(currentFrame >= numFrames)
                    currentFrame -= numFrames;
                while(currentFrame < 0)
                    currentFrame += numFrames;
            }
        }
        /// <summary>
        /// A frame outside 0..numFrames-1 is ignored, leaving both the frame and the timer
        /// unchanged.
        /// </summary>
        public void GoToFrame(int frame)
        {
            if (frame >= 0 && frame <= numFrames - 1)
            {
                currentFrame = frame;
                timeSinceLastFrame = 0;
            }
        }

        /// <summary>
        /// Sets frameHeight and rebuilds the per-frame hit box arrays from the texture's pixels.
        /// </summary>
        private void ResetHitBoxDatas()
        {
            // With hit boxes the texture is two rows tall, so a frame is half its height, e.g. a
            // 180x120 sheet gives frames 60 high.
            if (hasHitBox)
            {
                if(SpriteManager.GetSpriteByName(spritePairName) != null)
                    frameHeight = SpriteManager.GetSpriteByName(spritePairName).Height / 2;
            }
            else
            {
                frameHeight = SpriteManager.GetSpriteByName(spritePairName).Height;
            }

            if (hasHitBox)
            {
                hitBoxDatas = new Color[numFrames][];
                Texture2D mySpriteTexture = SpriteManager.GetSpriteByName(spritePairName);
                // Reads the whole texture once, as a row-major color array, before slicing out the
                // frames.
                Color[] colorData = new Color[mySpriteTexture.Width * mySpriteTexture.Height];
                mySpriteTexture.GetData(colorData);

                int x = 0;
                int y = 0;
                int hitBoxYPos = 0;
                for (int t = 0; t < numFrames; t++)
                {
                    // Each frame gets its own freshly allocated array, so earlier arrays are not
                    // reused after a rebuild.
                    hitBoxDatas[t] = new Color[frameWidth * frameHeight];
                    for (y = 0; y < frameHeight; y++)
                    {
                        for (int i = 0; i < frameWidth; i++)
                        {
                            // Flipping only changes where a pixel is written; the source read
                            // position always uses the unflipped i and y.
                            if (flipX)
                                x = (frameWidth - 1) - i;
                            else
                                x = i;
                            
                            if (flipY)
                                hitBoxYPos = (frameHeight - 1) - y;
                            else
                                hitBoxYPos = y;

                            int index = frameWidth * hitBoxYPos + x;
                            // Reads from the lower half at row frameHeight + y and column
                            // frameWidth * t + i. For a 180-wide sheet, frame 1 at y 0 and i 0
                            // reads index 180 * 60 + 60 = 10860. With flipX, that pixel is stored
                            // at x 59 in the frame's array.
                            int colorDataIndex = mySpriteTexture.Width * (frameHeight + y) + frameWidth * t + i;

                            // A read past the end of the texture's data yields a transparent pixel
                            // instead, which never counts as a hit.
                            if (t < hitBoxDatas.Length && index < hitBoxDatas[t].Length && colorDataIndex < colorData.Length)
                            {
                                hitBoxDatas[t][index] = colorData[colorDataIndex];
                            }
                            else
                                hitBoxDatas[t][index] = Color.Transparent;
                        }
                    }
                }
            }
            else
            {
                hitBoxDatas = null;
            }
        }
    }
}
