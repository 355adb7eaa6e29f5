/*
 * Base for entities the player can interact with; it differs from Entity only in which types it
 * ignores when colliding. Every constructor forwards to the four-argument one, filling a missing
 * location or origin with Vector2.Zero and a missing sprite with null. That constructor passes
 * everything on to the Entity base.
 */
using System;
using System.Collections.Generic;

using Microsoft.Xna.Framework;

namespace SSH
{
    public abstract class Interactable : Entity
    {
        protected override LinkedList<Type> CollisionExceptions
        {
            get
            {
                // A new list is built on each read. Attack and EnemyAttack are skipped, and Attack
                // in turn lists Interactable among its own exceptions, so the two ignore each
                // other from both sides.
                LinkedList<Type> exceptions = new LinkedList<Type>();
                exceptions.AddLast(typeof(Attack));
                exceptions.AddLast(typeof(EnemyAttack));
                return exceptions;
            }
        }

        public Interactable(string name)
            :this(name, Vector2.Zero, Vector2.Zero, null)
        {
        }

        public Interactable(string name, Vector2 location)
            : this(name, location, Vector2.Zero, null)
        {
        }

        public Interactable(string name, Vector2 location, Vector2 origin)
            : this(name, location, origin, null)
        {
        }

        public Interactable(string name, Vector2 location, AnimatedSprite mySprite)
            : this(name, location, Vector2.Zero, mySprite)
        {
        }

        public Interactable(string name, float locationX, float locationY)
            : this(name, new Vector2(locationX, locationY), Vector2.Zero, null)
        {
        }

        public Interactable(string name, float locationX, float locationY, float originX, float originY)
            : this(name, new Vector2(locationX, locationY), new Vector2(originX, originY), null)
        {
        }

        public Interactable(string name, float locationX, float locationY, AnimatedSprite mySprite)
            : this(name, new Vector2(locationX, locationY), Vector2.Zero, mySprite)
        {
        }

        /// <summary>
        /// Separate float coordinates are packed into Vector2 values before forwarding.
        /// </summary>
        public Interactable(string name, float locationX, float locationY, float originX, float originY, AnimatedSprite mySprite)
            : this(name, new Vector2(locationX, locationY), new Vector2(originX, originY), mySprite)
        {
        }

        public Interactable(string name, Vector2 location, Vector2 origin, AnimatedSprite mySprite)
            : base(name, location, origin, mySprite)
        {
        }
    }
}
