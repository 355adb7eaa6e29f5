/*
 * Implements a lumberjack's thrown-axe attack. For its first 0.4 seconds the axe is hidden and
 * stays with its source; after that it detaches and moves in its direction at speed 200. It plays
 * a throw sound once after half a second. When it touches an enemy it raises the lumberjack's
 * AValue and BValue and zeroes the lumberjack's two decrease timers.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace SSH
{
    public class LumberjackAxeThrow : Attack
    {
        private Boolean hasPlayedSound = false;
        /// <summary>
        /// Countdown in seconds before the throw sound plays. hasPlayedSound keeps the sound from
        /// repeating.
        /// </summary>
        private float soundDelay = 0.5f;
        public LumberjackAxeThrow(Lumberjack source, String name, Vector2 screenOriginPos, Direction thisDirection)
            : base(source, name, thisDirection, DamageType.Physical)
        {
            mySprite = new AnimatedSprite(false, true, true, 8, 40, 15f, "LJmeleeSheet");
            this.stayWithPlayer = true;
            switch (myDirection)
            {
                case Direction.Right:
                    origin = new Vector2(35f, 38f);
                    break;
                case Direction.Left:
                    origin = new Vector2(-10f, 38f);
                    mySprite.FlipX = true;
                    break;
                case Direction.Down:
                    origin = new Vector2(20f, 45f);
                    break;
                case Direction.Up:
                    origin = new Vector2(25f, 15f);
                    break;
            }

            this.velocity = Vector2.Zero;
            drawMe = false;
            lifeTime = 3f;
            this.ScreenOrigin = screenOriginPos;
            
            // Damage scales from half to full calculatedAtk as XValue goes from 0 to 8. For
            // example, an attack of 20 with an XValue of 4 gives 20 × 0.75 = 15.
            damage = mySource.calculatedAtk * (0.5f + 0.5f * (source.XValue / 8f));
           
        }

        public override void Update(GameTime gameTime)
        {
            base.Update(gameTime);
            // Once 0.4 seconds have passed, this block runs on every update and sets the same
            // velocity and flags again.
            if ((currentTime >= 0.4f))
            {
                this.stayWithPlayer = false;
                this.velocity = Entity.GetVectorOfDirection(myDirection) * 200;
                drawMe = true;
            }
            soundDelay -= Entity.timing;
            if (soundDelay < 0 && !hasPlayedSound)
            {
                AudioManager.Play("lumberjackThrow");
                hasPlayedSound = true;
            }
        }

        public override void DoCollision(Entity otherEntity)
        {
            // The counters rise only if the enemy can be damaged by this player, but the decrease
            // timers are zeroed on contact with any enemy.
            if ((mySource is Lumberjack) && otherEntity is Enemy)
            {
                Lumberjack ljSource = (Lumberjack)mySource;
                Enemy thisEnemy = (Enemy)otherEntity;
                if (thisEnemy.CanBeDamagedByPlayer(mySource.MyPlayerIndex))
                {
                    ljSource.AValue += 1;
                    ljSource.BValue += 1;
                }
                ljSource.TimeToInitialDecrease = 0;
                ljSource.TimeToContinuedDecrease = 0;
            }
            // The base collision runs for every entity touched, not only enemies.
            base.DoCollision(otherEntity);
        }
    }
}
