/*
 * Spawns and manages a stream of particles at a fixed rate from one position. The caller sets
 * particle properties and IsActivated, then calls Update each frame and one of the Draw overloads.
 * Update turns elapsed time into new Particle objects built from the current settings, optionally
 * randomizing velocity, scaling rate and angular velocity. It then updates every live particle
 * with the shared gravity and drops those reporting IsDying.
 */
using System.Collections.Generic;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace SSH
{
    class ParticleEmitter
    {
        //Required
        protected Vector2 position;
        /// <summary>
        /// Starting values handed to each new particle; velocity, scaling rate and angular velocity
        /// may be replaced by randomized values when it spawns.
        /// </summary>
        protected Vector2 particleVelocity;
        protected float particleScale;
        protected float particleRateOfScaling;
        protected float particleRotation;
        protected float particleAngularVelocity;
        protected Vector2 particleOrigin;
        protected float particleMaxLifetime;
        protected string spriteName;

        //Needed to implement particles
        protected float keepTime;
        /// <summary>
        /// Controls only spawning; particles already alive keep updating and drawing while this is
        /// false.
        /// </summary>
        protected bool isActivated;
        /// <summary>
        /// Spawn rate per second; the spawn loop reads it through ParticleTimeSpace.
        /// </summary>
        protected float particlesPerSecond;

        //Collection of particles
        protected LinkedList<Particle> particles;
        /// <summary>
        /// Holds particles found dying during the update loop so they can be removed after it,
        /// since a LinkedList cannot be changed while it is being enumerated.
        /// </summary>
        protected LinkedList<Particle> particlesToRemove;

        //Randomization functionality
        protected bool isVelocityRandomized;
        /// <summary>
        /// These degrees are divisors applied to random offsets, and larger values give a narrower
        /// spread; for example, 100 turns a velocity roll of -100 to 99 into -1 to 0.99.
        /// </summary>
        protected float degreeOfVelocityRandomizationX;
        protected float degreeOfVelocityRandomizationY;
        protected bool isScaleRandomized;
        protected float degreeOfScaleRandomization;
        protected bool isRotationRandomized;
        protected float degreeOfRotationRandomization;

        //Effecting particles
        protected Vector2 gravity;

        //Used for particle generation
        protected Vector2 newParticleVelocity;
        /// <summary>
        /// Scratch values for the particle currently being spawned, overwritten on every pass of
        /// the spawn loop.
        /// </summary>
        protected float newParticleRateOfScaling;
        protected float newParticleAngularVelocity;

        #region Getters and setters

        //Standard
        public float ParticlesPerSecond
        {
            get { return particlesPerSecond; }
            set { particlesPerSecond = value; }
        }
        public Vector2 Position
        {
            get { return position; }
            set { position = value; }
        }
        public Vector2 ParticleVelocity
        {
            get { return particleVelocity; }
            set { particleVelocity = value; }
        }
        public float ParticleScale
        {
            get { return particleScale; }
            set { particleScale = value; }
        }
        public float ParticleRateOfScaling
        {
            get { return particleRateOfScaling; }
            set { particleRateOfScaling = value; }
        }
        public float ParticleRotation
        {
            get { return particleRotation; }
            set { particleRotation = value; }
        }
        public float ParticleAngularVelocity
        {
            get { return particleAngularVelocity; }
            set { particleAngularVelocity = value; }
        }
        public Vector2 ParticleOrigin
        {
            get { return particleOrigin; }
            set { particleOrigin = value; }
        }
        public float ParticleMaxLifetime
        {
            get { return particleMaxLifetime; }
            set { particleMaxLifetime = value; }
        }
        public string SpriteName
        {
            get { return spriteName; }
            set { spriteName = value; }
        }

        //Used to activate the emitter
        public bool IsActivated
        {
            get { return isActivated; }
            set { isActivated = value; }
        }

        //Used to activate different kinds of randomization                        
        public bool IsVelocityRandomized
        {
            get { return isVelocityRandomized; }
            set { isVelocityRandomized = value; }
        }
        public float DegreeOfVelocityRandomizationX
        {
            get { return degreeOfVelocityRandomizationX; }
            set
            {
                // Zero is ignored and the old value kept, so the divisor used in Update never
                // becomes zero.
                if (value == 0f)
                    return;

                degreeOfVelocityRandomizationX = value;
            }
        }
        public float DegreeOfVelocityRandomizationY
        {
            get { return degreeOfVelocityRandomizationY; }
            set
            {
                if (value == 0f)
                    return;

                degreeOfVelocityRandomizationY = value;
            }
        }
        public bool IsScaleRandomized
        {
            get { return isScaleRandomized; }
            set { isScaleRandomized = value; }
        }
        public float DegreeOfScaleRandomization
        {
            get { return degreeOfScaleRandomization; }
            set
            {
                if (value == 0f)
                    return;

                degreeOfScaleRandomization = value;
            }
        }
        public bool IsRotationRandomized
        {
            get { return isRotationRandomized; }
            set { isRotationRandomized = value; }
        }
        public float DegreeOfRotationRandomization
        {
            get { return degreeOfRotationRandomization; }
            set
            {
                if (value == 0f)
                    return;

                degreeOfRotationRandomization = value;
            }
        }

        //Applies gravity
        public Vector2 Gravity
        {
            get { return gravity; }
            set { gravity = value; }
        }

        /// <summary>
        /// At the default 60 per second this is about 0.0167 seconds; a rate of zero gives
        /// infinity, so no particle ever spawns.
        /// </summary>
        public float ParticleTimeSpace //Amount of seconds that must pass before a new particle spawns
        {
            get { return 1f / particlesPerSecond; }
        }

        //Easy retrieval for total count
        public int ParticleCount
        {
            get { return particles.Count; }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Most basic constructor for quick particle implementation
        /// </summary>
        /// <param name="position"></param>
        /// <param name="spriteName"></param>
        /// <param name="particleMaxLifetime"></param>
        public ParticleEmitter(Vector2 position, string spriteName, float particleMaxLifetime)
            : this(position, Vector2.Zero, 1f, 0f, 0f, 0f, Vector2.Zero, spriteName, particleMaxLifetime)
        {
        }
        /// <summary>
        /// Main Constructor
        /// </summary>
        public ParticleEmitter(Vector2 position, Vector2 particleVelocity, float particleScale,
            float particleRateOfScaling, float particleRotation, float particleAngularVelocity,
            Vector2 particleOrigin, string spriteName, float particleMaxLifetime)
        {
            // These go through the property setters; the randomization degrees below are set on
            // the fields directly.
            Position = position;
            ParticleVelocity = particleVelocity;
            ParticleScale = particleScale;
            ParticleRateOfScaling = particleRateOfScaling;
            ParticleRotation = particleRotation;
            ParticleAngularVelocity = particleAngularVelocity;
            ParticleOrigin = particleOrigin;
            SpriteName = spriteName;
            ParticleMaxLifetime = particleMaxLifetime;

            // New emitters start idle; nothing spawns until IsActivated is set true.
            isActivated = false;

            particles = new LinkedList<Particle>();
            particlesToRemove = new LinkedList<Particle>();

            isVelocityRandomized = false;
            isScaleRandomized = false;
            isRotationRandomized = false;

            // Passed to every particle on each Update; the default points along positive Y.
            gravity = new Vector2(0f, 0.2f); //Gives a standard effect like 'Gravity'

            keepTime = 0f;
            particlesPerSecond = 60f; //Give a high rate of production; the user can adjust this themselves later

            // With each degree at 100, enabled randomization gives velocity offsets of -1 to 0.99,
            // scaling rates of -0.01, 0 or 0.01, and angular velocities of -5 to 4.99.
            degreeOfVelocityRandomizationX = 100;
            degreeOfVelocityRandomizationY = 100;
            degreeOfScaleRandomization = 100;
            degreeOfRotationRandomization = 100;
        }

        #endregion

        #region Basic Methods

        /// <summary>
        /// Updates the particle emitter with new intelligently generated particles each frame.
        /// Is 3rd in order of update
        /// (Screen -> Sprite -> Particle Emitter -> Particle)
        /// </summary>
        /// <param name="gameTime"></param>
        public virtual void Update(GameTime gameTime)
        {
            //Only produce new particles if activated
            if (this.IsActivated) //Only do stuff if activated
            {
                // Time accumulates only while activated, so a leftover fraction from before
                // deactivation is kept for when spawning resumes.
                keepTime += (float)gameTime.ElapsedGameTime.TotalSeconds;

                // One particle is spawned for each whole time space that has passed. For example,
                // at 60 per second a 0.04 second frame spawns two particles and leaves about
                // 0.0067 seconds for the next frame, so the average rate holds despite uneven
                // frames.
                while (keepTime >= this.ParticleTimeSpace) //While time to produce particle
                {
                    //Need to generate actual properties first for reusability
                    //Speed generation
                    if (isVelocityRandomized)
                        newParticleVelocity = new Vector2(particleVelocity.X + (RandomManagement.randomizer.Next(-100, 100) / DegreeOfVelocityRandomizationX),
                            particleVelocity.Y + (RandomManagement.randomizer.Next(-100, 100) / DegreeOfVelocityRandomizationY));
                    else
                        newParticleVelocity = particleVelocity;

                    //Scale generation
                    if (isScaleRandomized)
                        newParticleRateOfScaling = RandomManagement.randomizer.Next(-1, 2) / DegreeOfScaleRandomization;
                    else
                        newParticleRateOfScaling = particleRateOfScaling;

                    //Rotation generation
                    if (isRotationRandomized)
                        newParticleAngularVelocity = RandomManagement.randomizer.Next(-500, 500) / DegreeOfRotationRandomization;
                    else
                        newParticleAngularVelocity = particleAngularVelocity;

                    //Generate and add the particle
                    Particle p = new Particle(position, newParticleVelocity, particleScale,
                        newParticleRateOfScaling, particleRotation, newParticleAngularVelocity,
                        particleOrigin, particleMaxLifetime, spriteName);
                    // The particle takes position, scale, rotation, origin, lifetime and sprite
                    // from the emitter as they are at this moment. Randomized scaling and angular
                    // velocity replace the base values outright, while randomized velocity is an
                    // offset added to particleVelocity.
                    particles.AddLast(p);

                    // Subtracting instead of zeroing carries the remainder into the next check.
                    keepTime -= this.ParticleTimeSpace;
                }
            }

            //Then, no matter what, update particles
            foreach (Particle p in particles)
            {
                // Every particle receives the emitter's current gravity, so changing Gravity also
                // affects particles already alive.
                p.Update(gameTime, gravity);

                //Remove any dying particles while we're at it
                if (p.IsDying)
                    particlesToRemove.AddLast(p);
            }
            // Removal happens after the first loop finishes, when the particles list is no longer
            // being enumerated.
            foreach (Particle p in particlesToRemove)
            {
                particles.Remove(p);
            }
            // Cleared so the next Update does not try to remove the same particles again.
            particlesToRemove.Clear();
        }
        /// <summary>
        /// Draws all of the particles for the emitter
        /// </summary>
        public virtual void Draw(GameTime gameTime)
        {
            // Draws in list order, oldest particle first, since new ones are appended to the end.
            foreach (Particle p in particles)
            {
                p.Draw(gameTime);
            }
        }


        public virtual void Draw(float minDepth, float maxDepth)
        {
            // The depth range is passed unchanged to each particle.
            foreach (Particle p in particles)
            {
                p.Draw(minDepth, maxDepth);
            }
        }
        #endregion

        #region Other Useful Functions
        /// <summary>
        /// Turns on every kind of randomization
        /// </summary>
        public void randomizeAll()
        {
            // Only the flags change; the degree values stay as they were.
            isVelocityRandomized = true;
            isScaleRandomized = true;
            isRotationRandomized = true;
        }
        /// <summary>
        /// Turns off every kind of randomization
        /// </summary>
        public void randomizeNone()
        {
            // Turning randomization off leaves the degree values in place for the next time it is
            // enabled.
            isVelocityRandomized = false;
            isScaleRandomized = false;
            isRotationRandomized = false;
        }

        #endregion
    }
}
