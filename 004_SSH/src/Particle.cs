/*
 * Models a single sprite particle that moves, spins, grows and fades over a fixed lifetime. On
 * each Update, gravity is added to velocity, velocity to position, and the per-call rates to
 * rotation and scale. Lifetime advances by the elapsed seconds, alpha is set from the share of
 * life remaining, and IsDying is raised when the lifetime is used up. Both Draw overloads use the
 * elapsed fraction of the lifetime as the layer depth, either directly or mapped into a given
 * range.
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
    class Particle
    {
        protected bool isDying;
        public bool IsDying
        {
            get
            {
                return isDying;
            }
            set
            {
                isDying = value;
            }
        }

        protected Vector2 position;
        public Vector2 Position
        {
            get
            {
                return position;
            }
            set
            {
                position = value;
            }
        }

        protected Vector2 velocity;
        public Vector2 Velocity
        {
            get
            {
                return velocity;
            }
            set
            {
                velocity = value;
            }
        }

        protected float scale;
        public float Scale
        {
            get
            {
                return scale;
            }
            set
            {
                scale = value;
            }
        }

        protected float rateOfScaling;
        public float RateOfScaling
        {
            get
            {
                return rateOfScaling;
            }
            set
            {
                rateOfScaling = value;
            }
        }

        protected float rotation;
        public float Rotation
        {
            get
            {
                return rotation;
            }
            set
            {
                rotation = value;
            }
        }

        protected float angularVelocity;
        public float AngularVelocity
        {
            get
            {
                return angularVelocity;
            }
            set
            {
                angularVelocity = value;
            }
        }

        protected Vector2 origin;
        public Vector2 Origin
        {
            get
            {
                return origin;
            }
            set
            {
                origin = value;
            }
        }

        protected float currentLifetime;
        public float CurrentLifetime
        {
            get
            {
                return currentLifetime;
            }
            set
            {
                currentLifetime = value;
            }
        }

        protected float maxLifetime;
        public float MaxLifetime
        {
            get
            {
                return maxLifetime;
            }
            set
            {
                maxLifetime = value;
            }
        }

        protected string spriteName;
        public string SpriteName
        {
            get
            {
                return spriteName;
            }
            set
            {
                spriteName = value;
            }
        }

        /// <summary>
        /// Fraction of the lifetime already elapsed, or 0 when maxLifetime is 0 to avoid dividing
        /// by zero. For example, 0.5 seconds into a 2-second life gives 0.25.
        /// </summary>
        public float LayerDepth
        {
            get
            {
                if (maxLifetime != 0)
                    return currentLifetime / maxLifetime;
                else return 0;
            }
        }

        protected Color alphaColor;
        /// <summary>
        /// Creates a motionless particle at scale 1 with no rotation and a zero origin.
        /// </summary>
        public Particle(Vector2 position, float maxLifetime, string spriteName)
            : this(position, Vector2.Zero, 1.0f, 0f, 0f, 0f, Vector2.Zero, maxLifetime, spriteName)
        { }
        /// <summary>
        /// Creates a static particle with the given scale, rotation and origin, and no velocity or
        /// growth.
        /// </summary>
        public Particle(Vector2 position, float scale, float rotation, Vector2 origin, float maxLifetime, string spriteName)
            : this(position, Vector2.Zero, scale, 0f, rotation, 0f, origin, maxLifetime, spriteName)
        { }
        public Particle(Vector2 position, Vector2 velocity, float scale, float rateOfScaling, float rotation, float angularVelocity, Vector2 origin, float maxLifetime, string spriteName)
        {
            IsDying = false;
            this.Position = position;
            this.Velocity = velocity;
            this.Scale = scale;
            this.RateOfScaling = rateOfScaling;
            this.Rotation = rotation;
            this.AngularVelocity = angularVelocity;
            this.Origin = origin;
            currentLifetime = 0;
            this.MaxLifetime = maxLifetime;
            this.SpriteName = spriteName;
            alphaColor = Color.White;
        }

        /// <summary>
        /// Movement, spin and growth are applied once per call, not scaled by elapsed time, so
        /// their speed depends on the frame rate. Lifetime, by contrast, uses real seconds.
        /// </summary>
        public virtual void Update(GameTime gameTime, Vector2 gravity)
        {
            velocity += gravity;
            position += velocity;
            rotation += angularVelocity;
            scale += rateOfScaling;

            currentLifetime += (float)gameTime.ElapsedGameTime.TotalSeconds;

            // Alpha falls linearly with age. A quarter of the way through, it is (1 − 0.25) × 255
            // = 191.
            alphaColor.A = (Byte)((1 - (currentLifetime / maxLifetime)) * 255);
            if (currentLifetime >= maxLifetime)
                isDying = true;
        }

        public virtual void Draw(GameTime gameTime)
        {
            // Rotation is stored in degrees and converted to radians for drawing.
            SpriteManager.Draw(spriteName, position, null, alphaColor, MathHelper.ToRadians(rotation), origin, scale, SpriteEffects.None, LayerDepth);
        }

        public virtual void Draw(float minDepth, float maxDepth)
        {
            // Maps LayerDepth into the given range. For example, a range of 0.2 to 0.6 at a
            // LayerDepth of 0.5 gives 0.4.
            SpriteManager.Draw(spriteName, position, null, alphaColor, MathHelper.ToRadians(rotation),
                                origin, scale, SpriteEffects.None, minDepth + (maxDepth - minDepth) * LayerDepth);
            
        }
    }
}
