using System;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Graphics;

namespace SSH
{
    /// <summary>
    /// Class representing a projectile fired by an enemy.
    /// </summary>
    public class EnemyProjectile : EnemyAttack
    {
        protected float velocity;

        /// <summary>
        /// A 2D velocity of the projectile, used in constructing a diagonal velocity while still moving at a constant rate.
        /// </summary>
        protected Vector2 diagonalVelocity;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="name">Name of the projectile attack (should be unique).</param>
        /// <param name="location">Location of the owner when firing the projectile.</param>
        /// <param name="velocity">Velocity speed of the projectile.</param>
        /// <param name="damage">Damage amount of the projectile.</param>
        /// <param name="damageType">Damage type of the damage amount.</param>
        /// <param name="lifeTime">Lifetime of the attack in seconds.</param>
        /// <param name="myDirection">Facing direction of the owner.</param>
        /// <param name="newSprite">Animated sprite of the projectile when traveling that direction.</param>
        public EnemyProjectile(string name, Vector2 location, float velocity, float damage, DamageType damageType, double lifeTime, Direction myDirection, AnimatedSprite newSprite) :
            base(name, location, damage, damageType, lifeTime, myDirection, newSprite)
        {
            this.velocity = velocity;
            this.diagonalVelocity = new Vector2();
        }

        public override void Update(GameTime gameTime)
        {
            base.Update(gameTime);

            if (myDirection == Direction.Up)
            {
                this.mySprite.FlipX = false;
                this.mySprite.FlipY = false;
                this.mySprite.GoToFrame(0);
                // Screen Y grows downward, so moving up subtracts.
                location.Y -= velocity * Entity.timing;
            }

            else if (myDirection == Direction.Down)
            {
                this.mySprite.FlipX = false;
                this.mySprite.FlipY = true;
                this.mySprite.GoToFrame(0);
                location.Y += velocity * Entity.timing;
            }

            else if (myDirection == Direction.Left)
            {
                this.mySprite.FlipX = true;
                this.mySprite.FlipY = false;
                this.mySprite.GoToFrame(1);
                // Left subtracts from X and is flipped, as UpLeft and DownLeft are.
                location.X -= velocity * Entity.timing;
            }

            else if (myDirection == Direction.Right)
            {
                this.mySprite.FlipX = false;
                this.mySprite.FlipY = false;
                this.mySprite.GoToFrame(1);
                location.X += velocity * Entity.timing;
            }

            else if (myDirection == Direction.UpRight)
            {
                this.mySprite.FlipX = false;
                this.mySprite.FlipY = false;
                this.mySprite.GoToFrame(2);
                // Diagonal movement builds up in diagonalVelocity and is normalized each frame, so
                // the step is always one pixel per frame. Velocity and frame time only affect the
                // heading, never the speed.
                diagonalVelocity.X += velocity * Entity.timing;
                diagonalVelocity.Y -= velocity * Entity.timing;
                // If the vector were zero, Normalize would produce NaN. It cannot be zero here
                // because each frame adds a non-zero amount when velocity and timing are non-zero.
                diagonalVelocity.Normalize();
                location += diagonalVelocity;
            }

            else if (myDirection == Direction.DownRight)
            {
                this.mySprite.FlipX = false;
                this.mySprite.FlipY = true;
                this.mySprite.GoToFrame(2);
                diagonalVelocity.X += velocity * Entity.timing;
                diagonalVelocity.Y += velocity * Entity.timing;
                diagonalVelocity.Normalize();
                location += diagonalVelocity;
            }

            else if (myDirection == Direction.UpLeft)
            {
                this.mySprite.FlipX = true;
                this.mySprite.FlipY = false;
                this.mySprite.GoToFrame(2);
                diagonalVelocity.X -= velocity * Entity.timing;
                diagonalVelocity.Y -= velocity * Entity.timing;
                diagonalVelocity.Normalize();
                location += diagonalVelocity;
            }

            else if (myDirection == Direction.DownLeft)
            {
                this.mySprite.FlipX = true;
                this.mySprite.FlipY = true;
                this.mySprite.GoToFrame(2);
                diagonalVelocity.X -= velocity * Entity.timing;
                diagonalVelocity.Y += velocity * Entity.timing;
                diagonalVelocity.Normalize();
                location += diagonalVelocity;
            }
        }
    }
}
