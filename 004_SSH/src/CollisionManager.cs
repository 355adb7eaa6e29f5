using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace SSH
{
    public static class CollisionManager
    {
        /// <summary>
        /// This function check for a collision between the two entities using their respective GameObjects.
        /// </summary>
        public static bool CollisionCheck(AnimatedSprite spriteOne, Vector2 posOne, AnimatedSprite spriteTwo, Vector2 posTwo)
        {
            // A missing sprite never collides.
            if (spriteOne == null || spriteTwo == null)
                return false;

            Rectangle entityOneBoundingBox = new Rectangle((int)posOne.X, (int)posOne.Y,
                spriteOne.FrameWidth, spriteOne.FrameHeight);
            Rectangle entityTwoBoundingBox = new Rectangle((int)posTwo.X, (int)posTwo.Y,
                spriteTwo.FrameWidth, spriteTwo.FrameHeight);

            // The bounding-box test rules out most pairs before any per-pixel work.
            if (!entityOneBoundingBox.Intersects(entityTwoBoundingBox))
                return false;

            // The overlap rectangle is in screen coordinates; each pixel is mapped back into both
            // sprites' masks.
            int top = Math.Max(entityOneBoundingBox.Top, entityTwoBoundingBox.Top);
            int right = Math.Min(entityOneBoundingBox.Right, entityTwoBoundingBox.Right);
            int bottom = Math.Min(entityOneBoundingBox.Bottom, entityTwoBoundingBox.Bottom);
            int left = Math.Max(entityOneBoundingBox.Left, entityTwoBoundingBox.Left);

            // Now that we have our intersecting rectangle, calculate which pixels in the vertex data array falls within the intersecting rectangle, for both EntityA and EntityB.
            // Then, do a pixel-by-pixel check between the two.
            Rectangle intersectingRectangle = new Rectangle(left, top,
                right - left, bottom - top);
            Color[] colorDataOne = spriteOne.hitBoxColorData;
            Color[] colorDataTwo = spriteTwo.hitBoxColorData;

            // Both sprites need hit masks; a sprite without one never collides pixel by pixel.
            if (colorDataOne == null || colorDataTwo == null)
                return false;

            for (int y = 0; y < intersectingRectangle.Height; y++)
            {
                // Check every pixel in one row of the intersecting rectangle.
                for (int x = 0; x < intersectingRectangle.Width; x++)
                {
                    // Account for the difference between the two rectangles.
                    int yInScreenCoords = y + intersectingRectangle.Top;
                    int xInScreenCoords = x + intersectingRectangle.Left;

                    int yOffsetOne = yInScreenCoords - entityOneBoundingBox.Top;
                    int xOffsetOne = xInScreenCoords - entityOneBoundingBox.Left;

                    int yOffsetTwo = yInScreenCoords - entityTwoBoundingBox.Top;
                    int xOffsetTwo = xInScreenCoords - entityTwoBoundingBox.Left;

                    // Masks are row-major per frame: offset (4,2) in a 60-wide frame is index 124.
                    int entityOneColorDataIndex = spriteOne.FrameWidth * yOffsetOne + xOffsetOne;
                    int entityTwoColorDataIndex = spriteTwo.FrameWidth * yOffsetTwo + xOffsetTwo;

                    byte alphaValue = colorDataOne[entityOneColorDataIndex].A;
                    byte otherEntityAlphaValue = colorDataTwo[entityTwoColorDataIndex].A;

                    // Increasing the alpha requirement increases how clearly images must overlap to
                    // trigger a collision. This helps prevent "near misses" from registering as
                    // collisions due to the bounding box being in the way.
                    if (alphaValue >= 150 && otherEntityAlphaValue >= 150)
                    {
                        // Then both pixels are not fully transparent, so a collision occured.
                        return true;
                    }
                }
            }
            // If every pixel of the bounding box overlap between these two has been checked, and no pixels
            // collided, then there is no pixel-perfect collision.
            return false;
        }

        public static bool CollisionCheck(Entity entityOne, Entity entityTwo, bool enactSideEffects)
        {
            bool toReturn = false;
            if (entityOne == entityTwo)
            {
                return false;
            }
            else if (entityOne.IsException(entityTwo) && entityTwo.IsException(entityOne))
                return false;
            else
            {
                // Now actually check for the collision.
                toReturn = CollisionCheck(entityOne.MySprite, entityOne.Location,
                    entityTwo.MySprite, entityTwo.Location);

                // If there's a collision, and we want side effects, invoke DoCollision on each object.
                if (toReturn && enactSideEffects)
                {
                    // Both sides get the callback, so each handles its own reaction to the hit.
                    entityOne.DoCollision(entityTwo);
                    entityTwo.DoCollision(entityOne);
                }

                return toReturn;
            }
        }

        public static bool CollisionCheck(Entity entity, LinkedList<Entity> entityList, bool enactSideEffects)
        {
            bool toReturn = false;

            foreach (Entity curr in entityList)
            {
                // Checks every entry even after a hit, so every colliding pair gets its side
                // effects.
                if (CollisionCheck(entity, curr, enactSideEffects))
                    toReturn = true;
            }
            return toReturn;
        }

        public static bool CollisionCheck(LinkedList<Entity> entityList, Entity entity, bool enactSideEffects)
        {
            return CollisionCheck(entity, entityList, enactSideEffects);
        }

        public static bool CollisionCheck(LinkedList<Entity> listOne, LinkedList<Entity> listTwo, bool enactSideEffects)
        {
            bool toReturn = false;
            foreach (Entity currOne in listOne)
            {
                foreach (Entity currTwo in listTwo)
                {
                    if (CollisionCheck(currOne, currTwo, enactSideEffects))
                        toReturn = true;
                }
            }
            return toReturn;
        }

        /// <summary>
        /// Checks each unordered pair once, so side effects run once per pair; fewer than two
        /// entries gives false.
        /// </summary>
        public static bool CollisionCheck(LinkedList<Entity> entityList, bool enactSideEffects)
        {
            bool toReturn = false;
            if (entityList.Count >= 2)
            {
                LinkedListNode<Entity> firstObject = entityList.First;
                LinkedListNode<Entity> remainingObjects = firstObject.Next;

                while (firstObject != null)
                {
                    while (remainingObjects != null)
                    {
                        if (CollisionCheck(firstObject.Value, remainingObjects.Value, enactSideEffects))
                            toReturn = true;
                        remainingObjects = remainingObjects.Next;
                    }
                    firstObject = firstObject.Next;
                    if (firstObject != null)
                        remainingObjects = firstObject.Next;
                }
            }
            return toReturn;
        }

        /// <summary>
        /// This function returns a LinkedList of CollisionObjects that collide with the object passed in. The object passed in
        /// should not, of course, be passed in the list it checks collisions in.
        /// Return value is guaranteed not to be null, if it returns at all.
        /// </summary>
        public static LinkedList<Entity> GetColliders(Entity entityOne, LinkedList<Entity> possibleColliders)
        {
            // Checks only, with no side effects; an empty input gives an empty list.
            LinkedList<Entity> toReturn = new LinkedList<Entity>();
            foreach (Entity curr in possibleColliders)
            {
                if (CollisionCheck(entityOne, curr, false))
                    toReturn.AddLast(curr);
            }
            return toReturn;
        }
    }
}
