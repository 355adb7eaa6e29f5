/*
 * Runs a boss enemy as a mode state machine. Think reads the cooldown timers and the current
 * MaybeBadgerMode and picks one action: waiting, walking toward a target, winding up a spin that
 * pulls players in and flings them, a dig-burrow-rise charge, or a two-slash swipe. Update runs
 * the base update and counts every timer down by the same timing value. It also picks the sprite
 * and sound for the current mode, applies and decays knock-back on players, and falls back to
 * Waiting when no player slot holds a player. Each mode resets a timer when it starts, and Think
 * ends the mode once that timer drops below a threshold just under its reset value, so every mode
 * lasts a fixed span.
 */
using System;
using System.Linq;
using System.Text;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace SSH
{
    /// <summary>
    /// Timers and badgerMode belong to each instance, while playerVelocities and isLoaded are
    /// static and shared by every badger.
    /// </summary>
    class MaybeBadger: Enemy
    {
        /// <summary>
        /// LoadSprites sets this after registering the sprite pairs, so the registration runs once
        /// for all badgers.
        /// </summary>
        private static bool isLoaded = false;
        /// <summary>
        /// Aggroed mode starts the spin wind-up only when the closest target is within this radius
        /// and spinAttackCoolDown has reached zero.
        /// </summary>
        private static float spinAttackDistance = 50;
        /// <summary>
        /// Index passed to GetBadgerCue; Think rerolls it in 0..4 on every call before any cue is
        /// chosen.
        /// </summary>
        private int nextCue = RandomManagement.randomizer.Next(0, 4);
        /// <summary>
        /// Source rectangle for the inner HP bar; Update narrows its Width with remaining health,
        /// and the 20-pixel height stays fixed.
        /// </summary>
        private Rectangle innerHpRect = new Rectangle(0, 0, 700, 20);
        //Times for attacking
        private float spinAttackCoolDown;
        /// <summary>
        /// Counts down every Update. In Aggroed mode, at or below zero (and with no spin available)
        /// the badger starts digging. It is reset to 10 when burrowing begins and to 2 when a spin
        /// ends.
        /// </summary>
        private float burrowAttackCoolDown;
        /// <summary>
        /// Unit vector fixed when digging finishes; the badger follows it for the whole burrow
        /// without re-aiming.
        /// </summary>
        private Vector2 burrowDirection;
        /// <summary>
        /// SwipeAttack sets this to 5; Swiping lasts until it drops below 4, and a new swipe needs
        /// it at or below 0.
        /// </summary>
        private float swipeAttackCoolDown;
        /// <summary>
        /// Aggroed mode may swipe only when the closest target is within this distance.
        /// </summary>
        private float swipeAttackRange;
        /// <summary>
        /// Idle delay before Waiting turns into Aggroed; reset to 2 whenever all four player slots
        /// are empty.
        /// </summary>
        private float waitTime;

        /// <summary>
        /// Knock-back velocity per player slot 0..3. The spin sets it to length 500 when it flings
        /// a player, and Update decays it. A nonzero entry also stops the spin from pulling that
        /// player again.
        /// </summary>
        private static Vector2[] playerVelocities = new Vector2[4];
        /// <summary>
        /// Waiting idles, Aggroed walks and chooses attacks, Charging winds up the spin, Spinning
        /// pulls and flings players, and Swiping waits out a slash. Digging, Burrowing and Rising
        /// form the underground charge in that order.
        /// </summary>
        private enum MaybeBadgerMode { Waiting, Aggroed, Charging, Spinning, Swiping, Digging, Burrowing, Rising};
        /// <summary>
        /// The badger cannot be damaged for the whole Spinning mode; every other mode defers to the
        /// base rule.
        /// </summary>
        public override bool CanBeDamaged
        {
            get
            {
                if (badgerMode == MaybeBadgerMode.Spinning)
                    return false;
                else
                    return base.CanBeDamaged;
            }
        }
        /// <summary>
        /// Ignores HP loss while spinning, matching CanBeDamaged, so a direct call cannot hurt the
        /// badger mid-spin either.
        /// </summary>
        public override void decHp(float value)
        {
            if(!(badgerMode == MaybeBadgerMode.Spinning))
                base.decHp(value);
        }
            
        /// <summary>
        /// Quadruples the base speed while Burrowing or Spinning; the burrow movement in Think
        /// reads this value, so the charge covers four times the walking distance per tick.
        /// </summary>
        public override float calculatedMoveSpeed
        {
            get
            {
                if (badgerMode == MaybeBadgerMode.Burrowing || badgerMode == MaybeBadgerMode.Spinning)
                {
                    return base.calculatedMoveSpeed * 4;
                }
                return base.calculatedMoveSpeed;
            }
        }
        /// <summary>
        /// Only Burrowing multiplies damage by four; the spin and the swipes read calculatedAtk
        /// outside that mode and get the base value.
        /// </summary>
        public override float calculatedAtk
        {
            get
            {
                if (badgerMode == MaybeBadgerMode.Burrowing)
                {
                    return base.calculatedAtk * 4;
                }
                return base.calculatedAtk;
            }
        }
        private MaybeBadgerMode badgerMode;
        /// <summary>
        /// Makes the whirlwind sound play once per spin; Think clears it when the spin ends.
        /// </summary>
        private bool hasPlayed;
        /// <summary>
        /// Rebuilt every Update from whether each of the four player slots returns a player.
        /// </summary>
        private bool[] playersDead;
        /// <summary>
        /// Emits sparkles 40 pixels above ScreenOrigin. Think turns it on while Waiting and off
        /// when the badger aggroes, and Update moves it with the badger.
        /// </summary>
        private ParticleEmitter sparkleEmitter;
        /// <summary>
        /// Sets fixed boss stats, starts in Waiting with a 2-unit delay, and opens with the flex
        /// animation and the taunt sound. The spin and burrow timers start at 10 and the swipe
        /// timer at 5, so the swipe is the first attack that can come ready.
        /// </summary>
        public MaybeBadger(string name, Vector2 location)
            : base(name, location)
        {
            origin = new Vector2(60, 110);
            moveSpeed = 100;
            maxHp = 350;
            hp = MaxHp;
            atk = 10;
            magic = 6;
            armor = 4;
            resistance = 6;
            xpWorth = 80;

            //Badger attack times
            spinAttackCoolDown = 10f;
            burrowAttackCoolDown = 10f;
            swipeAttackCoolDown = 5f;
            swipeAttackRange = 100f;
            waitTime = 2f;
            burrowDirection = Vector2.Zero;

            //Current Mode
            badgerMode = MaybeBadgerMode.Waiting;

            //playersDead check
            playersDead = new bool[4];

            // The first badger built registers all sprite pairs, including the MaybeBadgerFlex
            // pair named just below.
            if (!isLoaded)
            {
                LoadSprites();
            }
            // This flex animation shows only until the mode changes; after that Update replaces
            // the sprite pair every frame.
            mySprite = new AnimatedSprite(false, true, true, 4, 120, 5f, "MaybeBadgerFlex");
            mySprite.Play();
            //Start working sounds
            AudioManager.Play("badgerTaunt");

            //Particle Emitter
            sparkleEmitter = new ParticleEmitter(ScreenOrigin + new Vector2(0, -40), "MaybeBadgerSparkleParticle", 1f);
            // The settings after randomizeAll give a slow upward drift at 10 particles per second
            // with horizontal spread.
            sparkleEmitter.randomizeAll();
            sparkleEmitter.ParticleVelocity = new Vector2(0, -5);
            sparkleEmitter.ParticlesPerSecond = 10;
            sparkleEmitter.DegreeOfVelocityRandomizationX = 50;
        }

        /// <summary>
        /// Static, so it can run without an instance; the isLoaded check makes repeat calls do
        /// nothing.
        /// </summary>
        public static void LoadSprites()
        {
            if (!isLoaded)
            {
                //Walking Back sprites
                SpriteManager.AddSpritePair("MaybeBadgerWalkDown", "Assets/Sprites/EnemySheets/MaybeBadgerDown");
                SpriteManager.AddSpritePair("MaybeBadgerWalkUp", "Assets/Sprites/EnemySheets/MaybeBadgerUp");
                SpriteManager.AddSpritePair("MaybeBadgerWalkRight", "Assets/Sprites/EnemySheets/MaybeBadgerRight");

                //Burrow sprites
                SpriteManager.AddSpritePair("MaybeBadgerBurrowRight", "Assets/Sprites/EnemySheets/MaybeBadgerBurrowRight");
                SpriteManager.AddSpritePair("MaybeBadgerBurrowUp", "Assets/Sprites/EnemySheets/MaybeBadgerBurrowUp");
                SpriteManager.AddSpritePair("MaybeBadgerDig", "Assets/Sprites/EnemySheets/MaybeBadgerDig");
                SpriteManager.AddSpritePair("MaybeBadgerPop", "Assets/Sprites/EnemySheets/MaybeBadgerPop");

                //Swipe Sprites
                SpriteManager.AddSpritePair("MaybeBadgerSwipeDown", "Assets/Sprites/EnemySheets/MaybeBadgerSwipeDown");
                SpriteManager.AddSpritePair("MaybeBadgerSwipeUp", "Assets/Sprites/EnemySheets/MaybeBadgerSwipeUp");
                SpriteManager.AddSpritePair("MaybeBadgerSwipeRight", "Assets/Sprites/EnemySheets/MaybeBadgerSwipeRight");
                SpriteManager.AddSpritePair("SlashRight", "Assets/Sprites/EnemyAttackSheets/SlashRight");
                SpriteManager.AddSpritePair("SlashDown", "Assets/Sprites/EnemyAttackSheets/SlashDown");

                //Spin Sprites
                SpriteManager.AddSpritePair("MaybeBadgerWindUp", "Assets/Sprites/EnemySheets/MaybeBadgerWindUp");
                SpriteManager.AddSpritePair("MaybeBadgerTornado", "Assets/Sprites/EnemyAttackSheets/MaybeBadgerTornado");

                //MMMM yup
                SpriteManager.AddSpritePair("MaybeBadgerFlex", "Assets/Sprites/EnemySheets/MaybeBadgerFlex");
                //Particles
                SpriteManager.AddSpritePair("MaybeBadgerSparkleParticle", "Assets/Sprites/Particles/MaybeBadgerSparkleParticle");

                isLoaded = true;
            }
        }
        /// <summary>
        /// Timers drop here every frame whatever the mode, so Think's thresholds measure time since
        /// each timer was last reset. The mode branches only choose animation and sound. Think
        /// makes the mode changes, except the reset to Waiting below when no players remain.
        /// </summary>
        public override void Update(GameTime gameTime)
        {
            //Update HP and Statuses and whatnot
            base.Update(gameTime);
            //decrement atk and def cool downs
            spinAttackCoolDown -= timing;
            burrowAttackCoolDown -= timing;
            swipeAttackCoolDown -= timing;
            waitTime -= timing;

            // Scales the 700-pixel bar width by the hp/maxHp ratio.
            innerHpRect.Width = (int)(700 * (hp/maxHp));
            // update the sprite orientation 
            if (badgerMode == MaybeBadgerMode.Charging)
            {
                // Rewinds only on entering the wind-up, so the non-looping animation plays through
                // once instead of restarting every frame.
                if(mySprite.SpritePairname != "MaybeBadgerWindUp")
                    mySprite.GoToFrame(0);
                mySprite.SpritePairname = "MaybeBadgerWindUp";
                mySprite.Loop = false;
                mySprite.Fps = 8f;
                mySprite.FlipX = false;
                mySprite.FlipY = false;
            }
            else if (badgerMode == MaybeBadgerMode.Spinning)
            {
                mySprite.SpritePairname = "MaybeBadgerTornado";
                mySprite.Loop = true;
                mySprite.Fps = 10f;
                mySprite.FlipX = false;
                mySprite.FlipY = false;
                // The tornado settings are reapplied every frame, but hasPlayed lets the sound
                // start only once per spin.
                if (!hasPlayed)
                {
                    AudioManager.Play("WhirlWindAttack");
                    hasPlayed = true;
                }
            }
            else if (badgerMode == MaybeBadgerMode.Swiping)
            {
                // Facing Up selects the SwipeDown sheet and Down selects SwipeUp; Left reuses the
                // right-facing sheet mirrored with FlipX.
                switch (FourWayFacing)
                {
                    case Direction.Up:
                        {
                            mySprite.SpritePairname = "MaybeBadgerSwipeDown";
                            break;
                        }
                    case Direction.Right:
                        {
                            mySprite.SpritePairname = "MaybeBadgerSwipeRight";
                            mySprite.FlipX = false;
                            break;
                        }
                    case Direction.Left:
                        {
                            mySprite.SpritePairname = "MaybeBadgerSwipeRight";
                            mySprite.FlipX = true;
                            break;
                        }
                    case Direction.Down:
                        {
                            mySprite.SpritePairname = "MaybeBadgerSwipeUp";
                            break;
                        }
                }
                // Four frames at 3 per second; Think ends Swiping by its timer, not by the
                // animation frame.
                mySprite.Loop = false;
                mySprite.NumFrames = 4;
                mySprite.Fps = 3f;
            }
            else if (badgerMode == MaybeBadgerMode.Digging)
            {
                // Think waits for the last of these four frames before it starts the burrow.
                mySprite.SpritePairname = "MaybeBadgerDig";
                mySprite.Loop = false;
                mySprite.NumFrames = 4;
                mySprite.FlipX = false;
                mySprite.FlipY = false;
                mySprite.Fps = 3f;
            }
            else if (badgerMode == MaybeBadgerMode.Rising)
            {
                // Think returns to Aggroed when this non-looping animation reaches frame 3, the
                // last of its four frames.
                mySprite.SpritePairname = "MaybeBadgerPop";
                mySprite.Loop = false;
                mySprite.NumFrames = 4;
                mySprite.FlipX = false;
                mySprite.FlipY = false;
                mySprite.Fps = 3f;
            }
            else if (badgerMode == MaybeBadgerMode.Burrowing)
            {
                // Horizontal burrowing mirrors one right-facing sheet; vertical burrowing uses the
                // up sheet, flipped on Y for downward travel.
                if (FourWayFacing == Direction.Right)
                {
                    mySprite.SpritePairname = "MaybeBadgerBurrowRight";
                    mySprite.Loop = true;
                    mySprite.Fps = 5f;
                    mySprite.FlipX = false;
                    mySprite.FlipY = false;
                }
                else if (FourWayFacing == Direction.Left)
                {
                    mySprite.SpritePairname = "MaybeBadgerBurrowRight";
                    mySprite.Loop = true;
                    mySprite.Fps = 5f;
                    mySprite.FlipX = true;
                    mySprite.FlipY = false;
                }
                else if (FourWayFacing == Direction.Up)
                {
                    mySprite.SpritePairname = "MaybeBadgerBurrowUp";
                    mySprite.Loop = true;
                    mySprite.Fps = 5f;
                    mySprite.FlipX = false;
                    mySprite.FlipY = false;
                }
                else // Facing == EnemyFacing.Down
                {
                    mySprite.SpritePairname = "MaybeBadgerBurrowUp";
                    mySprite.Loop = true;
                    mySprite.Fps = 5f;
                    mySprite.FlipX = false;
                    mySprite.FlipY = true;
                }
                // Runs on every Update while Burrowing, not only when the burrow starts.
                AudioManager.Play("MaybeBadger_Charge");
            }
            else if (badgerMode == MaybeBadgerMode.Waiting)
            {
                // Non-looping flex at 2 frames per second; Think calls Play on it each tick while
                // Waiting.
                mySprite.SpritePairname = "MaybeBadgerFlex";
                mySprite.Loop = false;
                mySprite.Fps = 2f;
                mySprite.FlipX = false;
                mySprite.FlipY = false;
                
            }
            else
            {
                // Aggroed and not doing anything else
                if (Facing == Direction.Down)
                {
                    mySprite.SpritePairname = "MaybeBadgerWalkUp";
                    mySprite.Loop = true;
                    mySprite.Fps = 5f;
                    mySprite.FlipX = false;
                    mySprite.FlipY = false;
                }
                else if (Facing == Direction.Up)
                {
                    mySprite.SpritePairname = "MaybeBadgerWalkDown";
                    mySprite.Loop = true;
                    mySprite.Fps = 5f;
                    mySprite.FlipX = false;
                    mySprite.FlipY = false;
                }
                else if (Facing == Direction.Right)
                {
                    mySprite.SpritePairname = "MaybeBadgerWalkRight";
                    mySprite.Loop = true;
                    mySprite.Fps = 5f;
                    mySprite.FlipX = false;
                    mySprite.FlipY = false;
                }
                else if (Facing == Direction.Left)
                {
                    mySprite.SpritePairname = "MaybeBadgerWalkRight";
                    mySprite.Loop = true;
                    mySprite.Fps = 5f;
                    mySprite.FlipX = true;
                    mySprite.FlipY = false;
                }
            }
            //Check for speed on players
            for (int i = 0; i < 4; i++)
            {
                // Each active knock-back loses 500 units of speed per timing unit, stops at zero,
                // and keeps its direction. Example: a fresh 500-long fling with timing 0.02 drops
                // to 490 and moves the player 9.8 units. After about one timing unit in total it
                // reaches zero, and the spin can pull that player again.
                if (playerVelocities[i] != Vector2.Zero)
                {
                    float magnitude = Vector2.Distance(playerVelocities[i], Vector2.Zero);
                    magnitude -= 500 * timing;
                    if (magnitude <= 0)
                        magnitude = 0;
                    playerVelocities[i].Normalize();
                    playerVelocities[i] *= (magnitude);
                    // The velocity decays even when the slot is empty; only the move needs a
                    // player.
                    if (myEM.GetPlayer(i) != null)
                    {
                        myEM.GetPlayer(i).ScreenOrigin += (playerVelocities[i] * timing);
                    }
                }
            }
            //Check for players being dead
            for (int i = 0; i < 4; i++)
            {
                // A null slot counts as dead.
                if (myEM.GetPlayer(i) != null)
                {
                    playersDead[i] = false;
                }
                else
                {
                    playersDead[i] = true;
                }
            }

            // With no player in any slot, the badger resets to Waiting with a fresh 2-unit delay
            // and drops any attack in progress.
            if (playersDead[0] && playersDead[1] && playersDead[2] && playersDead[3])
            {
                badgerMode = MaybeBadgerMode.Waiting;
                waitTime = 2f;
                mySprite.SpritePairname = "MaybeBadgerWalkDown";
                mySprite.GoToFrame(1);
            }
            KeepOnScreen();
            sparkleEmitter.Update(gameTime);
            // Keeps the emitter 40 pixels above the badger as it moves.
            sparkleEmitter.Position = ScreenOrigin + new Vector2(0, -40);
        }
        /// <summary>
        /// Draws the base sprite, then the sparkles, then HUD parts at fixed screen positions: the
        /// title centred on x = 640 at y = 660, and the HP bar at y = 680 next to the left bar
        /// buffer.
        /// </summary>
        public override void Draw()
        {
            //Normal Sprite drawing
            base.Draw();
            sparkleEmitter.Draw(.4f, .6f);
            SpriteManager.DrawString("Tahoma",
             @"A Wolverine Maybe or Some Sort of Large Badger",
             new Vector2(640 - (int)(SpriteManager.GetFontByName("Tahoma").MeasureString(@"A Wolverine Maybe or Some Sort of Large Badger").X / 2), 660),
             Color.White, 0, Vector2.Zero, 1, SpriteEffects.None, 1);
            // Draws the same text in black one pixel right and down, at depth .9999 against the
            // white copy's 1, as a drop shadow.
            SpriteManager.DrawString("Tahoma",
             @"A Wolverine Maybe or Some Sort of Large Badger",
             new Vector2(640 - (int)(SpriteManager.GetFontByName("Tahoma").MeasureString(@"A Wolverine Maybe or Some Sort of Large Badger").X / 2) + 1, 661),
             Color.Black, 0, Vector2.Zero, 1, SpriteEffects.None, .9999f);

            SpriteManager.Draw("HpBarOuterLarge", new Vector2(GameOptions.GAME_SCREEN_LEFT_BAR_BUFFER + 10, 680), null, Color.White, 0, Vector2.Zero, 1, SpriteEffects.None, 1);
            // Passing innerHpRect as the source rectangle crops the inner bar to the width Update
            // computed, over the full-size outer frame.
            SpriteManager.Draw("HpBarInnerLarge", new Vector2(GameOptions.GAME_SCREEN_LEFT_BAR_BUFFER + 10, 680), innerHpRect, Color.White, 0, Vector2.Zero, Vector2.One, SpriteEffects.None, .9999f);
        }

        /// <summary>
        /// Runs one step of the state machine. Exactly one mode branch runs per call, and the
        /// timers it compares are the ones Update counts down.
        /// </summary>
        public override void Think(GameTime gameTime)
        {
            // Rerolled every call in 0..4, so any of the five cues GetBadgerCue knows can be
            // chosen when a sound plays.
            nextCue = RandomManagement.randomizer.Next(0, 5);
            //All the AI things
            // dude is waiting in idle mode for the players to show up
            if (badgerMode == MaybeBadgerMode.Waiting)
            {
                mySprite.Play();
                sparkleEmitter.IsActivated = true;
                // After the wait the badger aggroes, plays a random cue and stops the sparkles.
                if (waitTime <= 0)
                {
                    badgerMode = MaybeBadgerMode.Aggroed;
                    AudioManager.Play(GetBadgerCue(nextCue));
                    sparkleEmitter.IsActivated = false;
                }
            }
            //AI for spinning
            else if (badgerMode == MaybeBadgerMode.Charging)
            {
                //If spinCoolDown is last bit of windup, change to spinning
                mySprite.Play();
                // Attack sets the timer to 10, so the wind-up lasts until it drops below 9, about
                // one timing unit, before the spin starts.
                if (spinAttackCoolDown < 15 - 6)
                    badgerMode = MaybeBadgerMode.Spinning;
            }
            else if (badgerMode == MaybeBadgerMode.Spinning)
            {
                mySprite.Play();
                //Make sure any player within a certain arc is tossed back and other players move towards
                for (int i = 0; i < 4; i++)
                {
                    PlayerCharacter p = myEM.GetPlayer(i);
                    if (p != null)
                    {
                        // Only players without an active knock-back are pulled, so a flung player
                        // is not snatched back until its velocity decays to zero.
                        if (playerVelocities[i] == Vector2.Zero)
                        {
                            Vector2 revVect = ScreenOrigin - p.ScreenOrigin;
                            revVect.Normalize();
                            float c = Vector2.Distance(ScreenOrigin, p.ScreenOrigin);
                            // Pull speed grows as the player gets closer: at distance c = 100 it
                            // is 80 * 200 / 100 = 160, at c = 50 it is 240, and at c = 400 it is
                            // 100.
                            float speed = 80f * (100 + c) / c;

                            Vector2 nVect = p.ScreenOrigin + (revVect * (speed) * timing);
                            // If the step would carry the player past the badger into a different
                            // four-way sector, the player is instead caught at the badger's
                            // origin. The player is then flung in a random direction at speed 500,
                            // damaged and stunned.
                            if (Entity.Get4WayDirection(p.ScreenOrigin - ScreenOrigin) == Entity.Get4WayDirection(nVect - ScreenOrigin))
                            {
                                p.ScreenOrigin = nVect;
                            }
                            else
                            {
                                p.ScreenOrigin = ScreenOrigin;
                                // Next(-100, 100) gives -100..99, so each axis lies in [-1, 0.99].
                                // If both rolls are 0 the player is flung straight down instead.
                                playerVelocities[i] = new Vector2(RandomManagement.randomizer.Next(-100, 100) / 100.0f, RandomManagement.randomizer.Next(-100, 100) / 100.0f);
                                if (playerVelocities[i] == Vector2.Zero) playerVelocities[i] = Vector2.UnitY;
                                playerVelocities[i].Normalize();
                                playerVelocities[i] *= 500;
                                //Inflict Damage
                                DealPhysDamage(p, calculatedAtk);
                                //Stun Other Player
                                p.SetBuff(BuffsDebuffs.Stun, true, 1f, 1.0f);
                            }
                        }
                    }
                }
                // The spin ends once the timer drops below 5, about five units after Attack set it
                // to 10. The burrow timer is then set to 2, so a burrow can follow soon after.
                if (spinAttackCoolDown < 5)
                {
                    badgerMode = MaybeBadgerMode.Aggroed;
                    burrowAttackCoolDown = 2;
                    hasPlayed = false;
                }
            }
            else if (badgerMode == MaybeBadgerMode.Digging)
            {
                // Digging ends on the last frame of the dig animation. The burrow then aims once
                // at the weak target and resets its timer to 10.
                if (mySprite.CurrentFrame == mySprite.NumFrames - 1)
                {
                    badgerMode = MaybeBadgerMode.Burrowing;
                    burrowAttackCoolDown = 10.0f;
                    burrowDirection = (AquireWeakTarget().ScreenOrigin - ScreenOrigin);
                    burrowDirection.Normalize();
                    facing = Entity.Get4WayDirection(burrowDirection);
                }
            }
            else if (badgerMode == MaybeBadgerMode.Rising)
            {
                // Rising lasts until the pop animation reaches frame 3; Burrowing rewinds the
                // sprite to 0 before switching, so this wait starts from the first frame.
                if (mySprite.CurrentFrame == 3)
                    badgerMode = MaybeBadgerMode.Aggroed;
            }
            //AI for burrowing
            else if (badgerMode == MaybeBadgerMode.Burrowing)
            {
                // Moves along the fixed direction at four times base speed. Burrowing ends when
                // the timer drops below 9, about one timing unit after digging finished.
                location += burrowDirection * calculatedMoveSpeed * timing;
                facing = Entity.Get4WayDirection(burrowDirection);
                if (burrowAttackCoolDown < 10f - 1f)
                {
                    mySprite.GoToFrame(0);
                    badgerMode = MaybeBadgerMode.Rising;
                    AudioManager.Play(GetBadgerCue(nextCue));
                }
            }
            //AI for swiping
            else if (badgerMode == MaybeBadgerMode.Swiping)
            {
                // The badger stays still in Swiping until the swipe timer, set to 5, drops below
                // 4.
                if (swipeAttackCoolDown < 5f - 1)
                {
                    badgerMode = MaybeBadgerMode.Aggroed;
                }
            }
            //AI for aggroed with melee
            else if (badgerMode == MaybeBadgerMode.Aggroed)
            {
                // Attacks are checked in priority order each tick. First the spin, when the
                // closest target is within 50 and the spin is ready. Otherwise the burrow,
                // whenever its timer is up, whatever the distance. Otherwise the swipe, when the
                // closest target is within 100 and the swipe is ready.
                AquireWeakTarget();
                // Walks along FollowDirection(5) at the current speed; a zero result stops the
                // walk animation.
                Vector2 velocity = FollowDirection(5);
                location += velocity * calculatedMoveSpeed * timing;
                facing = Entity.Get4WayDirection(velocity);
                if (velocity == Vector2.Zero)
                {
                    mySprite.Stop();
                }
                else
                {
                    mySprite.Play();
                }
                //Spin Towards if in range
                if (Vector2.Distance(AquireCloseTarget().ScreenOrigin, ScreenOrigin) <= spinAttackDistance && spinAttackCoolDown <= 0)
                {
                    Attack();
                    //else if cooldown is down burrow.
                }
                else if (burrowAttackCoolDown <= 0)
                {
                    // Enters Digging with the dig animation rewound, so Think can wait for its
                    // last frame.
                    badgerMode = MaybeBadgerMode.Digging;
                    mySprite.GoToFrame(0);
                    //Dig under then appear
                }
                //Swipe under right conditions
                else if (Vector2.Distance(AquireCloseTarget().ScreenOrigin, ScreenOrigin) <= swipeAttackRange && swipeAttackCoolDown <= 0)
                {
                    //Swipe attack instead because cannot spin;
                    SwipeAttack(Entity.Get4WayDirection(FollowDirection(1)));
                    //Tauting sounds when I attack
                    AudioManager.Play(GetBadgerCue(nextCue));
                }
            }
        }

        /// <summary>
        /// Starts the spin sequence by setting the spin timer to 10 and entering Charging. Think
        /// moves to Spinning below 9 and back to Aggroed below 5.
        /// </summary>
        public override void Attack()
        {
            //Charge for spin
            spinAttackCoolDown = 10;
            //Start Wind up
            badgerMode = MaybeBadgerMode.Charging;
        }

        /// <summary>
        /// Enters Swiping, resets the swipe timer to 5, and spawns two EnemyAttack entities with
        /// the current calculatedAtk facing the given direction.
        /// </summary>
        public void SwipeAttack(Direction fourWayDirection)
        {
            badgerMode = MaybeBadgerMode.Swiping;
            swipeAttackCoolDown = 5;
            int o = 3;
            AnimatedSprite aS, aS2;
            // Offsets from Location place the pair side by side across the swing. Up and Down put
            // them 100 apart in X, at Y + 120 for Up and at Y for Down. Right and Left put them
            // 100 apart in Y, at X + 100 for Right and X - 20 for Left. Any direction other than
            // Up, Right or Left takes the default case.
            switch (fourWayDirection)
            {
                case Direction.Up:
                {
                    aS = new AnimatedSprite(false, false, true, o, 100, 5f, "SlashDown", false, false);
                    aS2 = new AnimatedSprite(false, false, true, o, 100, 5f, "SlashDown", true, false);
                    EnemyAttack eA = new EnemyAttack("MaybeBadgerSwipe1", new Vector2(Location.X - 50, Location.Y + 120), calculatedAtk, DamageType.Physical, 1.0, fourWayDirection, aS);
                    EnemyAttack eA2 = new EnemyAttack("MaybeBadgerSwipe2", new Vector2(Location.X + 50, Location.Y + 120), calculatedAtk, DamageType.Physical, 1.0, fourWayDirection, aS2);
                    myEM.AddEntity(eA);
                    myEM.AddEntity(eA2);
                    break;
                }
                case Direction.Right:
                {
                    aS = new AnimatedSprite(false, false, true, o, 40, 5f, "SlashRight", false, true);
                    aS2 = new AnimatedSprite(false, false, true, o, 40, 5f, "SlashRight", false, false);
                    EnemyAttack eA = new EnemyAttack("MaybeBadgerSwipe1", new Vector2(Location.X + 100, Location.Y - 40), calculatedAtk, DamageType.Physical, 1.0, fourWayDirection, aS);
                    EnemyAttack eA2 = new EnemyAttack("MaybeBadgerSwipe2", new Vector2(Location.X + 100, Location.Y + 60), calculatedAtk, DamageType.Physical, 1.0, fourWayDirection, aS2);
                    myEM.AddEntity(eA);
                    myEM.AddEntity(eA2);
                    break;
                }
                case Direction.Left:
                {
                    aS = new AnimatedSprite(false, false, true, o, 40, 5f, "SlashRight", true, true);
                    aS2 = new AnimatedSprite(false, false, true, o, 40, 5f, "SlashRight", true, false);
                    EnemyAttack eA = new EnemyAttack("MaybeBadgerSwipe1", new Vector2(Location.X - 20, Location.Y - 40), calculatedAtk, DamageType.Physical, 1.0, fourWayDirection, aS);
                    EnemyAttack eA2 = new EnemyAttack("MaybeBadgerSwipe2", new Vector2(Location.X - 20, Location.Y + 60), calculatedAtk, DamageType.Physical, 1.0, fourWayDirection, aS2);
                    myEM.AddEntity(eA);
                    myEM.AddEntity(eA2);
                    break;
                }
                default: // down
                {
                    aS = new AnimatedSprite(false, false, true, 3, 100, 5f, "SlashDown", false, true);
                    aS2 = new AnimatedSprite(false, false, true, 3, 100, 5f, "SlashDown", true, true);
                    EnemyAttack eA = new EnemyAttack("MaybeBadgerSwipe1", new Vector2(Location.X - 50, Location.Y), calculatedAtk, DamageType.Physical, 1.0, fourWayDirection, aS);
                    EnemyAttack eA2 = new EnemyAttack("MaybeBadgerSwipe2", new Vector2(Location.X + 50, Location.Y), calculatedAtk, DamageType.Physical, 1.0, fourWayDirection, aS2);
                    myEM.AddEntity(eA);
                    myEM.AddEntity(eA2);
                    break;
                }
            }
        }

        /// <summary>
        /// Contact damage passes no explicit amount, while the spin passes calculatedAtk.
        /// </summary>
        public override void HurtPlayer(Entity otherEntity)
        {
            DealPhysDamage(otherEntity);

        }

        /// <summary>
        /// Writes a comma-separated record: the type name, Name, the nearest tile X and Y, then the
        /// fixed values 1 and 4.
        /// </summary>
        public override string ToScriptFormat()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("MaybeBadger,").Append(Name).Append(",").Append(NearestTileCoords.X).Append(",").Append(NearestTileCoords.Y).Append(",1,4");
            return sb.ToString();
        }

        /// <summary>
        /// Runs the base death first; the defeat message to ENTMNGR is sent only when the death
        /// does not come from a room change.
        /// </summary>
        public override void Die(bool fromRoomChange)
        {
            base.Die(fromRoomChange);
            if (!fromRoomChange)
            {
                this.AssembleMessage("BOSS DEFEATED", "ENTMNGR", null, null, null);
            }
        }
        /// <summary>
        /// Maps indices 0 through 4 to five badger cue names; any other index keeps the empty
        /// initial string.
        /// </summary>
        private string GetBadgerCue(int cueIndex)
        {
            
            string toReturn = "";
            switch (cueIndex)
            {
                case 0:
                    {
                        toReturn = "badgerDangerzone";
                        break;
                    }
                case 1:
                    {
                        toReturn = "badgerKingdom";
                        break;
                    }
                case 2:
                    {
                        toReturn = "badgerLaugh";
                        break;
                    }
                case 3:
                    {
                        toReturn = "badgerPain";
                        break;
                    }
                case 4:
                    {
                        toReturn = "badgerTaunt";
                        break;
                    }
            }
            return toReturn;
        }
    }
}
