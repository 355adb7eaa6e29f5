using System;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Graphics;

namespace SSH
{
    /// <summary>
    /// Bee swarm that flies to a target point and back to its source, then adds bees to the nest
    /// for each hit.
    /// </summary>
    public class BeekeeperSwarm : Attack
    {
        /// <summary>
        /// Emitter used for the traveling bees of this attack.
        /// </summary>
        ParticleEmitter beeEmitter;

        /// <summary>
        /// Boomerangs back to the source once true.
        /// </summary>
        bool hasBoomeranged = false;

        /// <summary>
        /// Sets the overall speed of the bees.
        /// </summary>
        float flightSpeed = 100;

        /// <summary>
        /// Counts the amount of hits against enemies.
        /// </summary>
        int targetsStruck = 0;

        /// <summary>
        /// Forewarns the attack (and emitter) to close-up and die.
        /// </summary>
        bool isDying = false;

        /// <summary>
        /// Constructor for parent class.
        /// </summary>
        /// <param name="source">Source (has to be a Beekeeper type explicitly).</param>
        /// <param name="name">Name of attack (must be unique).</param>
        /// <param name="screenOriginPos">Starting location of particle effects.</param>
        /// <param name="thisDirection">Direction character is facing.</param>
        /// <param name="locationTarget">Target also direction the bees travel in.</param>
        public BeekeeperSwarm(Beekeeper source, string name, Vector2 screenOriginPos, Direction thisDirection, Vector2 locationTarget) :
            base(source, name, thisDirection, DamageType.Magical)
        {
            origin = new Vector2(30, 35);
            velocity = Vector2.Zero;
            // The long lifetime is meant to let the round trip finish; the swarm normally ends by
            // reaching the source.
            lifeTime = 50f;
            this.ScreenOrigin = screenOriginPos;
            this.locationTarget = locationTarget;

            // Damage is taken from the source's stats once, when the swarm is built.
            damage = mySource.calculatedMagic + 5;
            this.stayWithPlayer = false;

            mySprite = new AnimatedSprite(false, true, true, 3, 60, 8f, "BkBeeSwarm");

            // No need to load as part of the parent character (buzz cannot else be called).
            SpriteManager.AddSpritePair("BeeParticle", @"Assets\Sprites\Particles\BeeParticle");

            beeEmitter = new ParticleEmitter(this.ScreenOrigin, "BeeParticle", 1f);
            beeEmitter.IsActivated = true;
            beeEmitter.IsVelocityRandomized = true;
            beeEmitter.IsScaleRandomized = false;
            beeEmitter.IsRotationRandomized = false;
            beeEmitter.ParticleAngularVelocity = 0;
            beeEmitter.ParticleOrigin = new Vector2(10, 10);
            beeEmitter.Gravity = Vector2.Zero;
            beeEmitter.ParticleScale = 0.7f;
            beeEmitter.ParticleRateOfScaling = 0;
            beeEmitter.ParticlesPerSecond = 30f;

            AudioManager.Play("Wasps");
        }

        /// <summary>
        /// Update handles changing location and affects of the emitter (see Entity for generic code semantics).
        /// </summary>
        /// <param name="gameTime">clock</param>
        public override void Update(GameTime gameTime)
        {
            base.Update(gameTime);

            // First half hasn't made contact with ground target
            if (!hasBoomeranged)
            {
                // See Melee Update method for explanation of velocity code
                velocity = locationTarget - ScreenOrigin;

                // Within 3 pixels counts as arriving; speed grows over time, so a bigger step
                // could skip past this window.
                if (Vector2.Distance(locationTarget, ScreenOrigin) <= 3f)
                {
                    hasBoomeranged = true;
                }
            }

            // Second half is coming back to the player (boomerang concept)
            else
            {
                // The return trip follows the source's current position, so the swarm chases a
                // moving player.
                velocity = mySource.ScreenOrigin - ScreenOrigin;
                if (Vector2.Distance(mySource.ScreenOrigin, ScreenOrigin) <= 3f)
                {
                    // The nest reward is paid only once, even though the swarm may stay within 3
                    // pixels for several frames.
                    if (!isDying)
                    {
                        if (mySource is Beekeeper)
                        {
                            ((Beekeeper)mySource).NestBees += 2 * targetsStruck;
                        }

                        isDying = true;
                        // The emitter stops spawning, and the attack dies only after the last
                        // particles fade, so the bees don't vanish at once.
                        beeEmitter.IsActivated = false;
                    }
                }
            }

            if (isDying && beeEmitter.ParticleCount <= 0)
            {
                Die(false);
            }

            // The swarm of bees briefly speeds up over time
            flightSpeed += Entity.timing * 45f;

            // Location and velocity updates
            velocity.Normalize();
            velocity *= flightSpeed;

            // Graphical effects
            beeEmitter.ParticleRotation = MathHelper.ToDegrees((float)Math.Atan2(velocity.Y, velocity.X)) + 90;
            beeEmitter.Position = ScreenOrigin;
            beeEmitter.ParticleVelocity = velocity * Entity.timing * 0.5f;
            beeEmitter.Update(gameTime);
        }

        /// <summary>
        /// Draw method (see Update method of this class for other draw methods of derived classes).
        /// </summary>
        public override void Draw()
        {
            beeEmitter.Draw(0.4f, 0.6f);
        }

        /// <summary>
        /// Destroying enemies generates more bees for the beekeeper (via nest mechanics).
        /// </summary>
        /// <param name="otherEntity">Entity being hit.</param>
        public override void DoCollision(Entity otherEntity)
        {
            // A dying swarm neither counts hits nor deals damage.
            if (!isDying)
            {
                if (otherEntity is Enemy)
                {
                    Enemy enemy = (Enemy)otherEntity;

                    if (enemy.CanBeDamagedByPlayer(mySource.MyPlayerIndex))
                    {
                        // Only hits the source is allowed to damage count toward the nest reward.
                        this.targetsStruck++;

                        // Also speeds up the dawn of struck targets (both forward and return trips)
                        if (mySource is Beekeeper)
                        {
                            ((Beekeeper)mySource).LiveBees += 2;
                        }
                    }
                }

                base.DoCollision(otherEntity);
            }
        }

        public override void Die(bool fromRoomChange)
        {
            // Give back the bees that were supposed to boomerang to the nest if the bees die earlier
            if (fromRoomChange && !isDying)
            {
                if (mySource is Beekeeper)
                {
                    ((Beekeeper)mySource).NestBees += 2 * targetsStruck;
                }
            }

            base.Die(fromRoomChange);
        }
    }
}
