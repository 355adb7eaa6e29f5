/*
 * Implements a 0.3-second needle attack of type MagicalAndHealing that stays with the caster,
 * using a sprite and origin chosen by direction. On contact with an enemy it applies poison and
 * the base collision. A player character gets the base collision only the first time it is
 * touched, and never if it is the caster, because targetsHealed records who has been handled.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace SSH
{
    public class OncologistSyringe : Attack
    {
        /// <summary>
        /// Seeded with the caster in the constructor, so the caster never receives the effect.
        /// </summary>
        private LinkedList<Entity> targetsHealed = new LinkedList<Entity>();
        public OncologistSyringe(Oncologist source, String name, Vector2 screenOriginPos, Direction thisDirection)
            : base(source, name, thisDirection, DamageType.MagicalAndHealing)
        {
            this.stayWithPlayer = true;
            switch(myDirection)
            {
                case Direction.Right:
                    mySprite = new AnimatedSprite(false, false, true, 2, 40, 10f, "OncologistSyringeNeedleRight");
                    origin = new Vector2(20f, 34f);
                    break;
                case Direction.Left:
                    mySprite = new AnimatedSprite(false, false, true, 2, 40, 10f, "OncologistSyringeNeedleRight", true, false);
                    origin = new Vector2(20f, 34f);
                    break;
                case Direction.Up:
                    mySprite = new AnimatedSprite(false, false, true, 2, 40, 10f, "OncologistSyringeNeedleUp");
                    origin = new Vector2(20f, 33f);
                    break;
                case Direction.Down:
                    mySprite = new AnimatedSprite(false, false, true, 2, 40, 10f, "OncologistSyringeNeedleDown");
                    origin = new Vector2(20f, 35f);
                    break;
            }

            this.velocity = Vector2.Zero;
            lifeTime = 0.3f;
            this.ScreenOrigin = screenOriginPos;

            // For example, a calculatedMagic of 4 gives a damage of 5.
            damage = mySource.calculatedMagic + 1;
            targetsHealed.AddLast(source);
            
        }

        public override void DoCollision(Entity otherEntity)
        {
            if(otherEntity is Enemy)
            {
                // Poison lasts 5 seconds at a strength of calculatedMagic. Enemies get it, and the
                // base collision, on every contact.
                otherEntity.SetBuff(SSH.BuffsDebuffs.Poison, true, 5.0f, calculatedMagic);
                base.DoCollision(otherEntity);
            }
            else if(otherEntity is PlayerCharacter)
            {
                Boolean shouldHeal = false;
                // shouldHeal becomes true when the player is already in the list. Only players not
                // yet listed get the base collision, and they are then added so later contacts
                // skip them.
                foreach(Entity currEntity in targetsHealed)
                {
                    if (currEntity == otherEntity)
                        shouldHeal = true;
                }

                if(!shouldHeal)
                {
                    targetsHealed.AddLast(otherEntity);
                    base.DoCollision(otherEntity);
                }
            }

        }
    
        
    }
}
