/*
 * Drives a bear enemy through three states: asleep, awake and chasing, and mid-swipe. Think runs
 * the state machine and its timers, moves the bear and spawns slash attacks into the entity
 * manager. Update only picks the walking or sleeping sprite to match the state, then keeps the
 * bear on screen. The two share isAwake, isAttacking and prevHealth: Think records health at the
 * end of each call, so a later drop below it reads as a hit that wakes the bear. ToScriptFormat
 * writes the bear back out as one comma-separated script line.
 */
using System.Linq;
using System.Text;
using Microsoft.Xna.Framework;

namespace SSH
{
    /// <summary>
    /// The walk sprite is told apart from the sleep sprite by frame count alone, 4 against 1, so
    /// Update rebuilds a sprite only when that count disagrees with isAwake.
    /// </summary>
    class Bear:Enemy
    {
        private const double dangerDistance = 200;
        private const float slashDistance = 150f;

        /// <summary>
        /// Seconds. Think sends the bear back to sleep once currentAwakeTime, which sums
        /// ElapsedGameTime.TotalSeconds, passes this value.
        /// </summary>
        private const double maxAwakeTime = 10;
        /// <summary>
        /// Seconds the bear must stay asleep before Think will wake it by damage or proximity. The
        /// constructor starts currentDownTime at this value, so a new bear can wake on its first
        /// Think.
        /// </summary>
        private const double minDownTime = 5;
        private double currentAwakeTime; //How long bear has been awake. If this exceeds a limit, bear goes to sleep.
        /// <summary>
        /// Seconds asleep since the last sleep began; Think stops adding to it once it reaches
        /// minDownTime.
        /// </summary>
        private double currentDownTime;
        private bool isAwake;

        /// <summary>
        /// Health as of the end of the last Think; a current hp below it means damage was taken
        /// since then.
        /// </summary>
        private float prevHealth;

        /// <summary>
        /// Seconds left before another slash is allowed. It starts at 2 but is reloaded with 3
        /// after each cooldown, so only the first cooldown lasts 2 seconds.
        /// </summary>
        private float slashTimer;
        /// <summary>
        /// True from the start of a slash until slashTimer runs out; while true, no new slash can
        /// start.
        /// </summary>
        private bool recharging;
        /// <summary>
        /// While true, Think only counts down attackTime and Update skips all sprite switching, so
        /// the swipe animation plays through and the bear does not move.
        /// </summary>
        private bool isAttacking;
        /// <summary>
        /// Seconds the swipe state lasts; reset to 1 when it ends.
        /// </summary>
        private float attackTime;

        /// <summary>
        /// Static, so it is shared by all bears and the sprite pairs are registered only once.
        /// </summary>
        private static bool isLoaded = false;

        /// <summary>
        /// Starts the bear asleep with the one-frame sleep sprite, full health and fixed stats.
        /// LoadSprites runs before the sprite is built, so the BearSleep name is already
        /// registered.
        /// </summary>
        public Bear(string name, Vector2 location)
            : base(name, location)
        {
            currentAwakeTime = 0;
            currentDownTime = minDownTime;
            isAwake = false;

            origin = new Vector2(40, 70);

            moveSpeed = 60;
            maxHp = 150;
            hp = MaxHp;

            atk = 50;
            magic = 0;
            armor = 10;
            resistance = 15;

            xpWorth = 15;

            // A player within 100 of the bear's ScreenOrigin wakes it in Think, but only once
            // minDownTime has passed.
            AggroDistance = 100;

            slashTimer = 2;
            recharging = false;

            isAttacking = false;
            attackTime = 1;

            if (!isLoaded) { LoadSprites(); }

            mySprite = new AnimatedSprite(isStatic: false,
                                       loop: true,
                                       hasHitBox: true,
                                       numFrames: 1,
                                       frameWidth: 80,
                                       fps: 10,
                                       spritePairName: "BearSleep");
        }

        /// <summary>
        /// Registers every bear and slash sprite pair by name; the names here must match the
        /// spritePairName strings used in Update and Think.
        /// </summary>
        public static void LoadSprites()
        {
            // Guarded by isLoaded, so a call from any bear's constructor or a direct call
            // registers nothing a second time.
            if (!isLoaded)
            {
                SpriteManager.AddSpritePair("BearWalkDown", "Assets\\Sprites\\EnemySheets\\BearDown");
                SpriteManager.AddSpritePair("BearWalkUp", "Assets\\Sprites\\EnemySheets\\BearUp");
                SpriteManager.AddSpritePair("BearWalkRight", "Assets\\Sprites\\EnemySheets\\BearRight");
                SpriteManager.AddSpritePair("BearSleep", "Assets\\Sprites\\EnemySheets\\BearSleep");
                SpriteManager.AddSpritePair("BearAtkDown", "Assets\\Sprites\\EnemySheets\\BearSwipeDown");
                SpriteManager.AddSpritePair("SlashDown", "Assets\\Sprites\\EnemyAttackSheets\\SlashDown");
                SpriteManager.AddSpritePair("BearAtkRight", "Assets\\Sprites\\EnemySheets\\BearSwipeRight");
                SpriteManager.AddSpritePair("SlashRight", "Assets\\Sprites\\EnemyAttackSheets\\SlashRight");
                SpriteManager.AddSpritePair("BearAtkUp", "Assets\\Sprites\\EnemySheets\\BearSwipeUp");

                isLoaded = true;
            }
        }

        /// <summary>
        /// Runs after base.Update. While not attacking, it keeps the sprite in step with the sleep
        /// or awake state; KeepOnScreen runs in every case.
        /// </summary>
        public override void Update(GameTime gameTime)
        {
            base.Update(gameTime);

            if (!isAttacking)
            {
                if (isAwake)
                {
                    // Think zeroes currentAwakeTime on waking and adds elapsed time on each later
                    // chasing call, so the growl fires in the Update calls made before that first
                    // increment.
                    if (currentAwakeTime == 0) AudioManager.Play("Bear_Growl");

                    // A one-frame sleep sprite is replaced with the four-frame walk sheet; the
                    // frame-count check keeps the animation from restarting every frame.
                    if (mySprite.NumFrames != 4) mySprite = new AnimatedSprite(isStatic: false,
                                                                    loop: true,
                                                                    hasHitBox: true,
                                                                    numFrames: 4,
                                                                    frameWidth: 80,
                                                                    fps: 10,
                                                                    spritePairName: "BearWalkDown");

                    // Left reuses the right-facing sheet flipped horizontally, and Right clears
                    // any flip that Left left behind.
                    if (Facing == Direction.Down) mySprite.SpritePairname = "BearWalkUp";
                    else if (Facing == Direction.Up) mySprite.SpritePairname = "BearWalkDown";
                    else if (Facing == Direction.Right) { mySprite.SpritePairname = "BearWalkRight"; mySprite.FlipX = false; }
                    else if (Facing == Direction.Left) { mySprite.SpritePairname = "BearWalkRight"; mySprite.FlipX = true; }
                }
                else
                {
                    // Switching back to the single sleep frame happens only when the frame count
                    // shows a walking or swiping sprite is still set.
                    if (mySprite.NumFrames != 1)
                        mySprite = new AnimatedSprite(isStatic: false,
                                                      loop: true,
                                                      hasHitBox: true,
                                                      numFrames: 1,
                                                      frameWidth: 80,
                                                      fps: 10,
                                                      spritePairName: "BearSleep");

                    // Unlike the checks in Think, these wake-ups ignore minDownTime, so a hit or
                    // the Scared buff wakes the bear even during its rest; both timers are left
                    // unchanged.
                    if (prevHealth > hp) isAwake = true;
                    if (HasBuff(BuffsDebuffs.Scared)) isAwake = true;
                }
            }
            
            KeepOnScreen();
        }

        public override void Draw()
        {
            base.Draw();
        }

        /// <summary>
        /// Each call takes one of two paths. When not attacking, it handles sleeping, waking,
        /// slashing, chasing and the slash cooldown; when attacking, it only waits out attackTime.
        /// prevHealth is refreshed at the end of both paths.
        /// </summary>
        public override void Think(GameTime gameTime)
        {
            // Frame length in seconds, used below to scale movement.
            timing = (float)gameTime.ElapsedGameTime.TotalSeconds;

            if (!isAttacking)
            {
                if (!isAwake)
                {
                    // After the bear falls asleep, currentDownTime restarts at 0 and climbs by
                    // elapsed time; with 1/60-second frames it takes 300 calls to reach the
                    // 5-second minDownTime.
                    if (currentDownTime >= minDownTime)
                    {
                        // A health drop since the last Think wakes the bear and lets
                        // AquireCloseTarget choose whom to chase.
                        if (prevHealth > hp)
                        {
                            isAwake = true;
                            AquireCloseTarget();
                            currentDownTime = 0;
                            currentAwakeTime = 0;
                        }

                        //Bear targets players that come within a certain distance.
                        for (int i = 0; i < 4; i++)
                        {
                            // All four player slots are checked with no break. If several are in
                            // range, the highest index becomes the target, overriding any target
                            // set by the damage check above.
                            if (Vector2.Distance(ScreenOrigin, (Vector2)playerLoc[i]) <= AggroDistance)
                            {
                                isAwake = true;
                                target = (PlayerIndex)i;
                                currentDownTime = 0;
                                currentAwakeTime = 0;
                            }
                        }
                    }
                    else
                    {
                        // Down time grows only while below minDownTime, so it stays near that
                        // value until a wake-up resets it.
                        currentDownTime += gameTime.ElapsedGameTime.TotalSeconds;
                    }
                }
                else
                {
                    //Emergency slash.
                    for (int i = 0; i < 4; i++)
                    {
                        // Distance here is measured from Location, while the aggro check uses
                        // ScreenOrigin. Because !recharging is part of the test and recharging is
                        // set inside, at most one slash starts per call, even if several players
                        // are within 150.
                        if (Vector2.Distance(Location, (Vector2)playerLoc[i]) <= slashDistance && !recharging)
                        {
                            // Setting isAttacking freezes movement and sprite switching from the
                            // next call on. The rest of this call still runs, so the bear can take
                            // one more chase step this frame.
                            isAttacking = true;
                            recharging = true;

                            // Each facing gets a four-frame, non-looping swipe sprite for the bear
                            // and a three-frame slash graphic carried by an EnemyAttack. The
                            // attack is placed at ScreenOrigin plus a per-direction offset and
                            // added to the entity manager.
                            switch (FourWayFacing)
                            {
                                case Direction.Up: { mySprite = new AnimatedSprite(isStatic: false,
                                                                                loop: false,
                                                                                hasHitBox: true,
                                                                                numFrames: 4,
                                                                                frameWidth: 80,
                                                                                fps: 5,
                                                                                spritePairName: "BearAtkDown");
                                                         AnimatedSprite bGraphic = new AnimatedSprite(isStatic: false,
                                                                                                      loop: false,
                                                                                                      hasHitBox: true,
                                                                                                      numFrames: 3,
                                                                                                      frameWidth: 100,
                                                                                                      fps: 3,
                                                                                                      spritePairName: "SlashDown");
                                                         EnemyAttack sAt = new EnemyAttack("bearAtk", Vector2.Zero, calculatedAtk, DamageType.Physical, .75, Facing, bGraphic);
                                                         sAt.ScreenOrigin = ScreenOrigin + new Vector2(-10f, 20f); myEM.AddEntity(sAt); break; }
                                case Direction.Right: { mySprite = new AnimatedSprite(isStatic: false,
                                                                                loop: false,
                                                                                hasHitBox: true,
                                                                                numFrames: 4,
                                                                                frameWidth: 80,
                                                                                fps: 5,
                                                                                spritePairName: "BearAtkRight");
                                                         AnimatedSprite bGraphic = new AnimatedSprite(isStatic: false,
                                                                                                      loop: false,
                                                                                                      hasHitBox: true,
                                                                                                      numFrames: 3,
                                                                                                      frameWidth: 40,
                                                                                                      fps: 3,
                                                                                                      spritePairName: "SlashRight");
                                                         EnemyAttack sAt = new EnemyAttack("bearAtk", Vector2.Zero, calculatedAtk, DamageType.Physical, .75, Facing, bGraphic);
                                                         sAt.ScreenOrigin = ScreenOrigin + new Vector2(60, -30f); myEM.AddEntity(sAt); break; }
                                case Direction.Left: { mySprite = new AnimatedSprite(isStatic: false,
                                                                                loop: false,
                                                                                hasHitBox: true,
                                                                                numFrames: 4,
                                                                                frameWidth: 80,
                                                                                fps: 5,
                                                                                spritePairName: "BearAtkRight");
                                                         AnimatedSprite bGraphic = new AnimatedSprite(isStatic: false,
                                                                                                      loop: false,
                                                                                                      hasHitBox: true,
                                                                                                      numFrames: 3,
                                                                                                      frameWidth: 40,
                                                                                                      fps: 3,
                                                                                                      spritePairName: "SlashRight");
                                                         // The left swipe reuses the right-facing bear and
                                                         // slash sheets, mirrored horizontally.
                                                         mySprite.FlipX = true; bGraphic.FlipX = true;
                                                         EnemyAttack sAt = new EnemyAttack("bearAtk", Vector2.Zero, calculatedAtk, DamageType.Physical, .75, Facing, bGraphic);
                                                         sAt.ScreenOrigin = ScreenOrigin + new Vector2(0, -30f); myEM.AddEntity(sAt); break; }
                                case Direction.Down: { mySprite = new AnimatedSprite(isStatic: false,
                                                                                loop: false,
                                                                                hasHitBox: true,
                                                                                numFrames: 4,
                                                                                frameWidth: 80,
                                                                                fps: 5,
                                                                                spritePairName: "BearAtkUp");
                                                         AnimatedSprite bGraphic = new AnimatedSprite(isStatic: false,
                                                                                                      loop: false,
                                                                                                      hasHitBox: true,
                                                                                                      numFrames: 3,
                                                                                                      frameWidth: 100,
                                                                                                      fps: 3,
                                                                                                      spritePairName: "SlashDown");
                                                         // The down slash reuses the SlashDown sheet flipped
                                                         // on both axes.
                                                         bGraphic.FlipY = true; bGraphic.FlipX = true;
                                                         EnemyAttack sAt = new EnemyAttack("bearAtk", Vector2.Zero, calculatedAtk, DamageType.Physical, .75, Facing, bGraphic);
                                                         sAt.ScreenOrigin = ScreenOrigin + new Vector2(0, -50f); myEM.AddEntity(sAt); break; }
                                // Center gets the same sprites as Up, with an offset of only one
                                // pixel down.
                                case Direction.Center: { mySprite = new AnimatedSprite(isStatic: false,
                                                                                loop: false,
                                                                                hasHitBox: true,
                                                                                numFrames: 4,
                                                                                frameWidth: 80,
                                                                                fps: 5,
                                                                                spritePairName: "BearAtkDown");
                                                         AnimatedSprite bGraphic = new AnimatedSprite(isStatic: false,
                                                                                                      loop: false,
                                                                                                      hasHitBox: true,
                                                                                                      numFrames: 3,
                                                                                                      frameWidth: 100,
                                                                                                      fps: 3,
                                                                                                      spritePairName: "SlashDown");
                                                         EnemyAttack sAt = new EnemyAttack("bearAtk", Vector2.Zero, calculatedAtk, DamageType.Physical, .75, Facing, bGraphic);
                                                         sAt.ScreenOrigin = ScreenOrigin + new Vector2(0f, 1f); myEM.AddEntity(sAt); break; }
                            }

                            // The sound plays once per slash, after whichever case ran.
                            AudioManager.Play("bearSlash");
                        }
                    }

                    //If the bear has been up for too long, he sleeps.
                    if (currentAwakeTime > maxAwakeTime)
                    {
                        // Zeroing currentDownTime starts the 5-second rest before Think can wake
                        // the bear again; Update switches to the sleep sprite on its next call.
                        isAwake = false;
                        currentAwakeTime = 0;
                        currentDownTime = 0;
                    }
                    else
                    {
                        // Chasing moves location by dir times calculatedMoveSpeed times the frame
                        // length. For example, a dir of (1, 0), a speed of 60 and a 0.5-second
                        // frame move the bear 30 pixels to the right. facing is set from the same
                        // direction, snapped to four ways.
                        Vector2 dir = FollowDirection(20);
                        facing = Get4WayDirection(dir);
                        location += dir * calculatedMoveSpeed * timing;
                        // Awake time only builds up on calls where the bear chases, and it is
                        // checked against the 10-second limit above.
                        currentAwakeTime += gameTime.ElapsedGameTime.TotalSeconds;
                    }
                }
                // The cooldown counts down only outside the attack state, so the second spent
                // swiping is not part of it. The first two slashes are therefore at least 3
                // seconds apart (1 second attacking plus 2 of cooldown), and later ones at least
                // 4.
                if (recharging)
                {
                    slashTimer -= (float)gameTime.ElapsedGameTime.TotalSeconds;
                }

                // Reaching zero ends the cooldown and reloads it with 3 seconds for the next one.
                if (slashTimer <= 0)
                {
                    recharging = false;
                    slashTimer = 3;
                }
            }
            else
            {
                // During a swipe only this timer advances; the sleep and awake timers and the
                // cooldown are all paused.
                attackTime -= (float)gameTime.ElapsedGameTime.TotalSeconds;
                if (attackTime <= 0)
                {
                    isAttacking = false;
                    attackTime = 1;
                    // Restoring the four-frame walk sprite lets Update keep it, since its
                    // frame-count check matches an awake bear.
                    mySprite = new AnimatedSprite(isStatic: false,
                                                  loop: true,
                                                  hasHitBox: true,
                                                  numFrames: 4,
                                                  frameWidth: 80,
                                                  fps: 10,
                                                  spritePairName: "BearWalkDown");
                }
            }
            // Recorded after every call, so a later hp below this value means the bear took damage
            // after this point.
            prevHealth = Hp;
        }
        public override void HurtPlayer(SSH.Entity otherEntity)
        {
            
        }

        /// <summary>
        /// For a bear named b1 at nearest tile (3, 7) with level 2, the result is
        /// Bear,b1,3,7,1,4,2.
        /// </summary>
        public override string ToScriptFormat()
        {
            StringBuilder strBuilder = new StringBuilder();
            // Writes type, name, tile x, tile y, then ",1,4" and the level, each its own field.
            strBuilder.Append("Bear,").Append(Name).Append(",")
                      .Append(NearestTileCoords.X).Append(",").Append(NearestTileCoords.Y).Append(",1,4,").Append(level);

            return strBuilder.ToString();
        }

        protected override void ExecuteSingleMessage(string message)
        {
        }
    }

}
