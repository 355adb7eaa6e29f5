/*
 * A short-lived damage area placed by an enemy: each Update counts its lifetime down in seconds
 * and removes it at zero. While it lives, every collision with a player character deals its damage
 * through the physical or magical path that its damage type selects. It does not die on a hit, so
 * it keeps dealing damage on each collision.
 */
using System;
using System.Collections.Generic;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Graphics;

namespace SSH
{
    /// <summary>
    /// This class represents enemy attacks (no attack animation).
    /// </summary>
    public class EnemyAttack : Entity
    {
        protected float damage;
        protected double lifeTime;
        protected Direction myDirection;
        protected DamageType damageType;

        /// <summary>
        /// An enemy attack cannot destroy scenery, attacks, enemies, or interactables.
        /// </summary>
        protected override LinkedList<Type> CollisionExceptions
        {
            get
            {
                // A fresh list is built on every read, so the five excluded types cannot be
                // changed through a shared instance.
                LinkedList<Type> CollisionExceptions = new LinkedList<Type>();

                CollisionExceptions.AddLast(typeof(Scenery));
                CollisionExceptions.AddLast(typeof(Attack));
                CollisionExceptions.AddLast(typeof(Enemy));
                CollisionExceptions.AddLast(typeof(Interactable));
                CollisionExceptions.AddLast(typeof(EnemyAttack));

                return CollisionExceptions;
            }
        }

        public EnemyAttack(string name, Vector2 location, float damage, DamageType damageType, double lifeTime, Direction myDirection, AnimatedSprite newSprite)
            : base(name, location)
        {
            this.damage = damage;
            this.damageType = damageType;
            this.lifeTime = lifeTime;
            this.myDirection = myDirection;
            this.origin = new Vector2(50, 42); // Offset 
            this.mySprite = newSprite;
        }

        public override void Update(GameTime gameTime)
        {
            base.Update(gameTime);
            // Entity.timing is a shared static that EnemyProjectile reads right after calling this
            // base Update to move itself, so it must be set here before any subclass step.
            Entity.timing = (float)gameTime.ElapsedGameTime.TotalSeconds;

            // The attack rectangle should stay active 
            lifeTime -= Entity.timing;

            // Example: a lifeTime of 0.5 at 60 updates per second (timing about 0.0167) reaches
            // zero after about 30 updates.
            if (lifeTime <= 0)
                this.Die(false);
        }

        protected override void ExecuteSingleMessage(string message)
        {
            
        }

        public override string ToScriptFormat()
        {
            return "";
        }

        public override void DoCollision(Entity otherEntity)
        {
            if (otherEntity is PlayerCharacter)
            {
                // Each healing variant takes the same damage path as its plain type;
                // DamageType.None and any other type deal nothing.
                if (this.damageType == DamageType.Physical || damageType == DamageType.PhysicalAndHealing)
                {
                    DealPhysDamage(otherEntity, damage);
                }

                else if (damageType == DamageType.Magical || damageType == DamageType.MagicalAndHealing)
                {
                    DealMagicDamage(otherEntity, damage);
                }
            }

            // Do not override the collision (no die() because it slows attacks down & 
            // enemy attacks collide too quickly to be spaced out)
        }
    }
}
