namespace SSH
{
    using System.Collections.Generic;
    using Microsoft.Xna.Framework;

    /// <summary>
    /// This is the Oncologist's healing potion.
    /// </summary>
    class OncologistHealingPotion : Attack
    {
        /// <summary>
        /// Timer used for regular updates.
        /// </summary>
        private float splashTimer;

        /// <summary>
        /// Timer to delay finishing the dissipation animation before removing the potion.
        /// </summary>
        private float dieTimer;

        /// <summary>
        /// Whether or not the potion is still flying toward its target.
        /// </summary>
        private bool isFlying;

        /// <summary>
        /// Whether or not the potion is dissapating.
        /// </summary>
        private bool isDying;

        /// <summary>
        /// The speed at which the potion travels.
        /// </summary>
        private float speed;

        /// <summary>
        /// The particle queue at the bottom representing the puddle.
        /// </summary>
        private ParticleEmitter sparkleEmitter;

        /// <summary>
        /// The queue containing information regarding when each entity will be affected again.
        /// </summary>
        private LinkedList<OncologistHealingPotion.EntityTimerBundle> targetsHealed =
            new LinkedList<OncologistHealingPotion.EntityTimerBundle>();

        /// <summary>
        /// Creates a new OncologistHealingPotion.
        /// </summary>
        /// <param name="source">The source of the attack.</param>
        /// <param name="name">The name of the attack.</param>
        /// <param name="screenOrigin">The origin of the attack.</param>
        /// <param name="myDirection">Cardinal direction of travel.</param>
        /// <param name="target">The place the potion should target.</param>
        public OncologistHealingPotion(Oncologist source, string name, Vector2 screenOrigin,
            Direction myDirection, Vector2 target)
            : base(source, name, myDirection, DamageType.MagicalAndHealing)
        {
            // constructor sets certain bool values
            this.splashTimer = 0;
            // A potion starts in flight. It then sits on the ground for
            // ONCOLOGIST_HEAL_SPLASH_TIME seconds and spends 0.7 seconds dissipating before it is
            // removed.
            this.dieTimer = 0;
            this.isFlying = true;
            this.isDying = false;

            // set the origin, velocity and lifetime of the attack
            this.origin = new Vector2(6, 6);
            // Velocity stays zero here; Update fills it in each frame while the potion is flying.
            this.velocity = Vector2.Zero;
            // The potion ends itself through Die once the dissipation timer runs out.
            this.lifeTime = 50;

            // set the screen origin and where it is to travel
            this.ScreenOrigin = screenOrigin;
            // Update reads the destination back through LocationTarget.
            this.locationTarget = target;

            // depends on magic stat
            this.damage = this.mySource.calculatedMagic * 1.0f;

            // set whether it should stay with the player
            this.stayWithPlayer = false;

            // set the sprites for the flying potion
            mySprite = new AnimatedSprite(
                false,
                true,
                false,
                2,
                13,
                5f,
                "OncologistHealPotion");

            // set the speed of the projectile
            this.speed = 200;

            // create the sparkle particles that will be emitted when the potion lands
            this.sparkleEmitter = 
                new ParticleEmitter(ScreenOrigin, new Vector2(0, -5), 0.5f, 0, 0, 0, new Vector2(10, 10), "OncologistHealParticle", 1.0f);
            // The emitter is created now but only switched on when the potion lands.
            sparkleEmitter.randomizeAll();

            // Fifteen sparkle particles per second are emitted while the puddle is active.
            this.sparkleEmitter.ParticlesPerSecond = 15;

            // The throw sound plays once, when the potion is created.
            AudioManager.Play("oncologistHurl");
        }

        /// <summary>
        /// Updates the position and animation data.
        /// </summary>
        /// <param name="gameTime">The elapsed game time.</param>
        public override void Update(GameTime gameTime)
        {
            // The base update runs first, and the potion then adjusts its own state afterward.
            base.Update(gameTime);

            // if it's still flying update location appropriately
            if (this.isFlying)
            {
                // The potion counts as arrived within 5 pixels of the target. The 5-pixel
                // threshold also keeps the vector passed to Normalize from being zero.
                if (Vector2.Distance(this.ScreenOrigin, this.LocationTarget) >= 5f)
                {
                    // calculate the direction of travel and send to target
                    this.velocity = this.locationTarget - this.ScreenOrigin;
                    // The direction is recomputed every frame, so the potion always heads straight
                    // at the target at a constant 200 pixels per second.
                    this.velocity.Normalize();
                    this.velocity *= this.speed;
                }

                // upon reaching the target, stand still and play the breaking animation
                else
                {
                    // On landing, the potion stops, switches to the ground-circle sprite and
                    // starts the splash timer, all in the same frame.
                    this.velocity = Vector2.Zero;
                    this.isFlying = false;

                    // change the sprite to a ground circle for the splash damage
                    this.mySprite = new AnimatedSprite(
                        false,
                        false,
                        true,
                        3,
                        80,
                        5f,
                        "OncologistHealGroundCircle");

                    // set the amount of time the potion will 'do its thing' on the ground
                    this.splashTimer = GameOptions.ONCOLOGIST_HEAL_SPLASH_TIME;

                    // reorganize the origin and draw location
                    Vector2 newLoc = this.ScreenOrigin;
                    // The draw origin is changed while the position is held constant, so the
                    // sprite swap does not move the potion's logical location.
                    this.origin = new Vector2(40, 75);
                    this.ScreenOrigin = newLoc;

                    // move partciles to ground and start the emitter, these are healing though
                    this.sparkleEmitter.Position = this.ScreenOrigin;
                    // The emitter is moved onto the landing point before it is activated, so the
                    // first particles appear on the ground.
                    this.origin = new Vector2(40, 0);
                    this.sparkleEmitter.IsActivated = true;

                    // The break sound plays once, on the frame the potion lands.
                    AudioManager.Play("oncologistBreak");
                }
            }

            // if it's being played, determine if it should stay or die
            else if (!this.isDying)
            {
                // update the timers that because they are not receiving damage
                foreach (OncologistHealingPotion.EntityTimerBundle bundle in this.targetsHealed)
                {
                    // Every player's heal cooldown counts down only while the puddle is active.
                    bundle.timer -= Entity.timing;
                }

                // if it's still alive subtract from the timer
                if (this.splashTimer >= 0)
                {
                    // The timer is checked with >= 0, so the puddle lasts until the timer goes
                    // negative, which is slightly longer than ONCOLOGIST_HEAL_SPLASH_TIME.
                    this.splashTimer -= Entity.timing;

                    // The sparkle sound is requested on every frame the puddle is active.
                    AudioManager.Play("oncologistSparkle");
                }

                // once the splash timer is up, stop the particle emitter and set the 'die' animation
                else
                {
                    // Turning off emission and reversing the animation lets the puddle shrink back
                    // during the 0.7-second dissipation window.
                    this.sparkleEmitter.IsActivated = false;
                    this.isDying = true;
                    this.dieTimer = 0.7f;
                    // Playing the ground-circle animation in reverse makes the dissipation look
                    // like the landing run backward.
                    this.mySprite.Reverse();
                }
            }

            // else if it's time to die, start to let the animation finish
            else
            {
                // update timer for die animation
                if (this.dieTimer > 0)
                {
                    // The potion is removed on the first frame after dieTimer drops to 0 or below.
                    this.dieTimer -= Entity.timing;
                }

                // once animation is complete, kill the potion
                else
                {
                    // The potion removes itself by calling Die with false.
                    this.Die(false);
                }
            }

            // update the particle emitters
            this.sparkleEmitter.Update(gameTime);
        }

        /// <summary>
        /// Draws the attack.
        /// </summary>
        public override void Draw()
        {
            // draw the potion and especially the healing particles coming from the ground
            base.Draw();
            // The particles are drawn within the entity depth band, so they sort among entities,
            // above tiles and below the HUD.
            this.sparkleEmitter.Draw(GameOptions.GAME_SCREEN_ENTITY_DEPTH_MIN,
                GameOptions.GAME_SCREEN_ENTITY_DEPTH_MAX);
        }
        
        /// <summary>
        /// Deal damage to things that can be healed and also attempt to poison enemies.
        /// </summary>
        /// <param name="otherEntity">The enemy to be damaged.</param>
        public override void DoCollision(Entity otherEntity)
        {
            // if it's an enemy is can be damaged and poisoned
            if (otherEntity is Enemy)
            {
                // Poison is applied only when the enemy is not already poisoned, so the effect is
                // not refreshed or stacked on repeat contact. The base collision, which applies
                // the damage, still runs on every contact.
                if (!otherEntity.HasBuff(BuffsDebuffs.Poison))
                    otherEntity.SetBuff(BuffsDebuffs.Poison, true, 5, calculatedMagic);

                // Enemies receive the base collision on every contact, with no per-target
                // cooldown.
                base.DoCollision(otherEntity);
            }

            // if it's the player, it can be healed
            else if (otherEntity is PlayerCharacter)
            {
                // if it's recently been healed by the target, don't do anything
                bool hasBeenHealed = false;
                // A player counts as recently healed if any of their entries still has time left;
                // entries whose timer has run out stay in the list but are ignored.
                foreach (OncologistHealingPotion.EntityTimerBundle bundle in this.targetsHealed)
                {
                    if (bundle.theEntity == otherEntity && bundle.timer > 0)
                        hasBeenHealed = true;
                }

                // if the entity hasn't been healed recently, heal and add it to the heal-blacklist
                if (!hasBeenHealed)
                {
                    // Each heal adds a 1-second lockout for that player, so a player standing in
                    // the puddle is healed at most about once per second.
                    this.targetsHealed.AddLast(new OncologistHealingPotion.EntityTimerBundle(otherEntity, 1.0f));
                    base.DoCollision(otherEntity);
                }
            }
        }

        /// <summary>
        /// Represents an entity that has been healed -- prevents double healing.
        /// </summary>
        private class EntityTimerBundle
        {
            /// <summary>
            /// The entity that has been healed.
            /// </summary>
            public Entity theEntity;

            /// <summary>
            /// The duration before the entity will be healable again.
            /// </summary>
            public float timer;

            /// <summary>
            /// Creates a new EntityTimerBundle.
            /// </summary>
            /// <param name="theEntity">The entity that has been healed.</param>
            /// <param name="timer">The duration before the entity will be healable again.</param>
            public EntityTimerBundle(Entity theEntity, float timer)
            {
                // The timer holds the seconds left until this entity can be healed again, and
                // Update lowers it by Entity.timing each frame.
                this.theEntity = theEntity;
                this.timer = timer;
            }
        }
    }
}
