/*
 * Places static scenery, such as fences and trees, that players, enemies and most interactables
 * can't pass through. The constructor picks a sprite sheet, frame and origin from a
 * case-insensitive type name, and the draw depth is recomputed whenever the location changes
 * through the property. ToScriptFormat writes the object back as one line of text. Sprite sheets
 * are registered once per process through a static flag.
 */
using System;
using Microsoft.Xna.Framework;
using System.Collections.Generic;
using Microsoft.Xna.Framework.Graphics;

namespace SSH
{
    public class Scenery : Entity
    {
        private string sceneryType;

        /// <summary>
        /// Builds a new list on each read, so changes made by a caller never carry over to the next
        /// read.
        /// </summary>
        protected override LinkedList<Type> CollisionExceptions
        {
            get
            {
                LinkedList<Type> result = new LinkedList<Type>();
                result.AddLast(typeof(Scenery));
                result.AddLast(typeof(Attack));
                result.AddLast(typeof(EnemyAttack));
                return result;
            }
        }
        /// <summary>
        /// Going through this setter rather than the field keeps the draw depth in step with the
        /// position.
        /// </summary>
        public Vector2 Location
        {
            get
            {
                return location;
            }
            set
            {
                location = value;
                UpdateDrawDepth();
            }
        }

        /// <summary>
        /// Shared by all instances; LoadSprites sets it after registering the sheets once.
        /// </summary>
        private static bool isLoaded = false;

        public Scenery(string name, string sceneryType, Vector2 location)
            : base(name, location)
        {
            #region Initialization
            if (!isLoaded)
            {
                LoadSprites();
            }
            facing = Direction.Center;
            // Stored as given, so ToScriptFormat writes the original casing even though matching
            // ignores case.
            this.sceneryType = sceneryType;
            switch (sceneryType.ToUpper())
            {
                // An unknown type leaves the sprite unset but still gets a draw depth below.
                default:
                    break;
                // The corner sheet has four frames, in the order upper-left, upper-right,
                // lower-left, lower-right.
                case "FENCE_UPPER_LEFT_CORNER":
                    origin = new Vector2(20, 34);
                    mySprite = new AnimatedSprite(true, false, true, 4, 40, 1f, "FenceCorners");
                    mySprite.GoToFrame(0);
                    break;
                case "FENCE_UPPER_RIGHT_CORNER":
                    origin = new Vector2(20, 34);
                    mySprite = new AnimatedSprite(true, false, true, 4, 40, 1f, "FenceCorners");
                    mySprite.GoToFrame(1);
                    break;
                case "FENCE_LOWER_LEFT_CORNER":
                    origin = new Vector2(20, 34);
                    mySprite = new AnimatedSprite(true, false, true, 4, 40, 1f, "FenceCorners");
                    mySprite.GoToFrame(2);
                    break;
                case "FENCE_LOWER_RIGHT_CORNER":
                    origin = new Vector2(20, 34);
                    mySprite = new AnimatedSprite(true, false, true, 4, 40, 1f, "FenceCorners");
                    mySprite.GoToFrame(3);
                    break;

                // Each straight fence sheet has three frames: 0 is the left end, 1 the middle and
                // 2 the right end. The middle piece's origin X is half the frame width, here 20 of
                // 40.
                case "FENCE_MIDDLE":
                    origin = new Vector2(20, 34);
                    mySprite = new AnimatedSprite(true, false, true, 3, 40, 1f, "FenceSheet1x1");
                    mySprite.GoToFrame(1);
                    break;
                // End pieces use origin X 37 on the left and 3 on the right at every size, with Y
                // 34 at the one-tile size.
                case "FENCE_LEFT":
                    origin = new Vector2(37, 34);
                    mySprite = new AnimatedSprite(true, false, true, 3, 40, 1f, "FenceSheet1x1");
                    mySprite.GoToFrame(0);
                    break;
                case "FENCE_RIGHT":
                    origin = new Vector2(3, 34);
                    mySprite = new AnimatedSprite(true, false, true, 3, 40, 1f, "FenceSheet1x1");
                    mySprite.GoToFrame(2);
                    break;

                // Sizes 2, 4 and 8 scale the frame width to 80, 160 and 320. Middle pieces keep Y
                // 34 with X at half the width, while end pieces put Y six units above the frame
                // bottom, for example 80 − 6 = 74.
                case "FENCE_MIDDLE_2":
                    origin = new Vector2(40, 34);
                    mySprite = new AnimatedSprite(true, false, true, 3, 80, 1f, "FenceSheet2x2");
                    mySprite.GoToFrame(1);
                    break;
                case "FENCE_LEFT_2":
                    origin = new Vector2(37, 74);
                    mySprite = new AnimatedSprite(true, false, true, 3, 80, 1f, "FenceSheet2x2");
                    mySprite.GoToFrame(0);
                    break;
                case "FENCE_RIGHT_2":
                    origin = new Vector2(3, 74);
                    mySprite = new AnimatedSprite(true, false, true, 3, 80, 1f, "FenceSheet2x2");
                    mySprite.GoToFrame(2);
                    break;

                case "FENCE_MIDDLE_4":
                    origin = new Vector2(80, 34);
                    mySprite = new AnimatedSprite(true, false, true, 3, 160, 1f, "FenceSheet4x4");
                    mySprite.GoToFrame(1);
                    break;
                case "FENCE_LEFT_4":
                    origin = new Vector2(37, 154);
                    mySprite = new AnimatedSprite(true, false, true, 3, 160, 1f, "FenceSheet4x4");
                    mySprite.GoToFrame(0);
                    break;
                case "FENCE_RIGHT_4":
                    origin = new Vector2(3, 154);
                    mySprite = new AnimatedSprite(true, false, true, 3, 160, 1f, "FenceSheet4x4");
                    mySprite.GoToFrame(2);
                    break;

                case "FENCE_MIDDLE_8":
                    origin = new Vector2(160, 34);
                    mySprite = new AnimatedSprite(true, false, true, 3, 320, 1f, "FenceSheet8x8");
                    mySprite.GoToFrame(1);
                    break;
                case "FENCE_LEFT_8":
                    origin = new Vector2(37, 314);
                    mySprite = new AnimatedSprite(true, false, true, 3, 320, 1f, "FenceSheet8x8");
                    mySprite.GoToFrame(0);
                    break;
                case "FENCE_RIGHT_8":
                    origin = new Vector2(3, 314);
                    mySprite = new AnimatedSprite(true, false, true, 3, 320, 1f, "FenceSheet8x8");
                    mySprite.GoToFrame(2);
                    break;

                // Both trees share a two-frame sheet, with frame 0 green and frame 1 pink, and
                // they use the same origin.
                case "TREE_GREEN":
                    origin = new Vector2(40, 90);
                    mySprite = new AnimatedSprite(true, false, true, 2, 80, 1f, "TreeSheet");
                    mySprite.GoToFrame(0);
                    break;
                case "TREE_PINK":
                    origin = new Vector2(40, 90);
                    mySprite = new AnimatedSprite(true, false, true, 2, 80, 1f, "TreeSheet");
                    mySprite.GoToFrame(1);
                    break;
            }
            // Depth is set once here, so later moves must go through the Location setter to
            // refresh it.
            UpdateDrawDepth();
            #endregion
        }

        public static void LoadSprites()
        {
            #region LoadSprites
            if (!isLoaded)
            {
                SpriteManager.AddSpritePair("FenceSheet1x1", "Assets\\Sprites\\OtherEntitySheets\\Fence1x1");
                SpriteManager.AddSpritePair("FenceSheet2x2", "Assets\\Sprites\\OtherEntitySheets\\Fence2x2");
                SpriteManager.AddSpritePair("FenceSheet4x4", "Assets\\Sprites\\OtherEntitySheets\\Fence4x4");
                SpriteManager.AddSpritePair("FenceSheet8x8", "Assets\\Sprites\\OtherEntitySheets\\Fence8x8");

                SpriteManager.AddSpritePair("FenceCorners", "Assets\\Sprites\\OtherEntitySheets\\FenceCorners");

                SpriteManager.AddSpritePair("TreeSheet", "Assets\\Sprites\\OtherEntitySheets\\Trees");
                isLoaded = true;
            }
            #endregion
        }
        /// <summary>
        /// Messages are accepted and ignored.
        /// </summary>
        protected override void ExecuteSingleMessage(string message)
        {

        }
        public override string ToScriptFormat()
        {
            // Writes the type, then the name, then the nearest tile coordinates, for example
            // Scenery,TREE_GREEN,tree1,4,7. This order differs from the constructor's
            // name-then-type parameters.
            return "Scenery," + sceneryType + "," + name + "," + NearestTileCoords.X + "," + NearestTileCoords.Y;
        }

        public override void DoCollision(Entity otherEntity)
        {
            // Players, enemies and interactables are pushed off, and doors are the one kind of
            // interactable let through.
            if(otherEntity is PlayerCharacter || otherEntity is Enemy || (otherEntity is Interactable && !(otherEntity is Door)))
            {
                KeepOff(otherEntity);
            }
        }
    }
}
