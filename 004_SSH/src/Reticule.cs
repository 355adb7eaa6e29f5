/*
 * Draws a two-layer animated targeting marker, a base tinted with BaseColor under a green or red
 * top, and keeps it inside the play area. It also finds the entity nearest to the marker. Setting
 * MyDisplayMode swaps the top layer's sprite or hides both layers. MyEM must be assigned before
 * GetNearestEntity is called, because that method reads players and entities from it.
 */
using System;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace SSH
{
    public class Reticule
    {
        public enum DisplayMode { None = 0, Green = 1, Red = 2 }
        private AnimatedSprite baseSprite;
        private AnimatedSprite topSprite;

        private Vector2 location;
        private Vector2 origin;

        private EntityManager myEM;

        private DisplayMode myDisplayMode;
        private Color baseColor;

        private static bool isLoaded = false;

        /// <summary>
        /// location is the top-left corner and origin the centre of the 40-pixel frame, so setting
        /// ScreenOrigin to (100, 100) puts location at (80, 80).
        /// </summary>
        public Vector2 ScreenOrigin
        {
            get { return location + origin; }
            set { location = value - origin; }
        }
        public EntityManager MyEM { get { return myEM; } set { myEM = value; } }
        public DisplayMode MyDisplayMode
        {
            get { return myDisplayMode; }
            set
            {
                // The top sprite's name changes only when the mode actually changes. None keeps
                // the last colour's sprite, and Draw then skips both layers.
                if (myDisplayMode != value)
                {
                    if (value == DisplayMode.Green) topSprite.SpritePairname = "ReticuleGreen";
                    else if (value == DisplayMode.Red) topSprite.SpritePairname = "ReticuleRed";
                }
                myDisplayMode = value;
            }
        }
        public Color BaseColor { get { return baseColor; } set { baseColor = value; } }

        public Reticule()
        {
            location = Vector2.Zero;
            origin = new Vector2(20, 20);
            myDisplayMode = DisplayMode.Green;
            baseColor = Color.White;
            if (!isLoaded)
            {
                LoadSprites();
            }
            baseSprite = new AnimatedSprite(isStatic: false,
                                            loop: true,
                                            hasHitBox: false,
                                            numFrames: 4,
                                            frameWidth: 40,
                                            fps: 10,
                                            spritePairName: "ReticuleBase");
            topSprite = new AnimatedSprite(isStatic: false,
                                           loop: true,
                                           hasHitBox: false,
                                           numFrames: 4,
                                           frameWidth: 40,
                                           fps: 10,
                                           spritePairName: "ReticuleGreen");
            
        }

        public static void LoadSprites()
        {
            if (!isLoaded)
            {
                SpriteManager.AddSpritePair("ReticuleBase", "Assets\\Sprites\\Misc\\TargetingReticuleBase");
                SpriteManager.AddSpritePair("ReticuleRed", "Assets\\Sprites\\Misc\\TargetingReticuleRed");
                SpriteManager.AddSpritePair("ReticuleGreen", "Assets\\Sprites\\Misc\\TargetingReticuleGreen");

                isLoaded = true;
            }
        }

        public void Update(GameTime gameTime)
        {
            baseSprite.Update(gameTime);
            topSprite.Update(gameTime);

            // Clamping works on ScreenOrigin, the centre. For a centre Y of 730, location.Y
            // becomes 700, which brings the centre back to 720; X is held between the two side bar
            // buffers.
            if (ScreenOrigin.X < GameOptions.GAME_SCREEN_LEFT_BAR_BUFFER)
                location.X = GameOptions.GAME_SCREEN_LEFT_BAR_BUFFER - origin.X;
            else if (ScreenOrigin.X > GameOptions.GAME_SCREEN_RIGHT_BAR_BUFFER)
                location.X = GameOptions.GAME_SCREEN_RIGHT_BAR_BUFFER - origin.X;

            if (ScreenOrigin.Y < 0)
                location.Y = -origin.Y;
            else if (ScreenOrigin.Y > 720)
                location.Y = 720 - origin.Y;
        }

        public void Draw()
        {
            if (myDisplayMode != DisplayMode.None && baseSprite != null)
            {
                // The position is cut to whole pixels. The two layers get separate layer depths,
                // and only the base takes the tint.
                Vector2 drawLoc = new Vector2((int)location.X, (int)location.Y);
                baseSprite.Draw(drawLoc, null, baseColor, 0f, Vector2.Zero, 1f, 0.3f);
                topSprite.Draw(drawLoc, null, Color.White, 0f, Vector2.Zero, 1f, 0.675f);
            }
        }

        /// <summary>
        /// A null type means any Entity. Players are checked before EntityList, and only a strictly
        /// shorter distance replaces the best so far, so ties go to the earlier one. Anything 9999
        /// or more away is never picked, and null comes back when nothing matches.
        /// </summary>
        public Entity GetNearestEntity(Type t)
        {
            if (t == null) t = typeof(Entity);
            float minDist = 9999;
            float dist = 0;

            Entity potentialTarget = null;

            for (int i = 0; i < 4; i++)
            {
                if (myEM.GetPlayer(i) != null)
                {
                    dist = Vector2.Distance(ScreenOrigin, myEM.GetPlayer(i).ScreenOrigin);
                    if (t.IsInstanceOfType(myEM.GetPlayer(i)))
                    {
                        if (dist < minDist)
                        {
                            minDist = dist;
                            potentialTarget = myEM.GetPlayer(i);
                        }
                    }
                }
            }
            foreach (Entity entity in myEM.EntityList)
            {
                dist = Vector2.Distance(ScreenOrigin, entity.ScreenOrigin);
                if (t.IsInstanceOfType(entity))
                {
                    if (dist < minDist)
                    {
                        minDist = dist;
                        potentialTarget = entity;
                    }
                }
            }

            return potentialTarget;
        }
    }

}
