/*
 * Runs the Beekeeper player character, whose resource is two bee counts: NestBees pays for
 * abilities and LiveBees limits the swarm, both held between 0 and 99. Update drains both while a
 * fountain is active and slowly regenerates them otherwise. A button press starts the honey attack
 * or begins reticule targeting. While the button is held, TargetingAction steers and colours the
 * reticule each frame, and ButtonNegativeEdge fires the shield or swarm on release. Holding Y
 * spawns the fountain and releasing Y ends it, while targetingButton and isTargeting are shared
 * across these handlers and cleared on each release.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Graphics;

namespace SSH
{
    public class Beekeeper : PlayerCharacter
    {
        /// <summary>
        /// Backing field; write through NestBees so the 0 to 99 clamp applies.
        /// </summary>
        private int nestBees;
        private int liveBees;
        /// <summary>
        /// Upper bound for both bee counts; static, so every Beekeeper shares it.
        /// </summary>
        private static int maxBees = 99;

        /// <summary>
        /// Set from the Y hold that spawns a fountain until Y is released; while set, Update drains
        /// bees instead of regenerating and HandleInput ignores everything but the Y release.
        /// </summary>
        private bool hasFountain;
        private BeekeeperFountain currentFountain;
        /// <summary>
        /// Seconds accumulated toward the next half-second drain tick; the remainder carries over
        /// rather than being discarded.
        /// </summary>
        private float fountainTime;
        /// <summary>
        /// Seconds accumulated toward the next regeneration tick, held at zero whenever LiveBees is
        /// 10 or more.
        /// </summary>
        private float regenTimer;

        #region Properties
        public int NestBees
        {
            get { return nestBees; }
            set
            {
                // Out-of-range values are clamped, not rejected: setting 120 stores 99 and setting
                // -3 stores 0, so subtracting a cost never leaves a negative count.
                if (value > maxBees)
                    value = maxBees;
                else if (value < 0)
                    value = 0;
                nestBees = value;
            }
        }
        public int LiveBees
        {
            get { return liveBees; }
            set
            {
                if (value > maxBees)
                    value = maxBees;
                else if (value < 0)
                    value = 0;
                liveBees = value;
            }
        }
        #endregion

        public Beekeeper(Game game, string name)
            : base(game, name)
        {
            mySprite = new AnimatedSprite(false, true, true, 4, 40, 5f, "BeekeeperDown");
            NestBees = 20;
            LiveBees = 20;
            hasFountain = false;
            currentFountain = null;
            fountainTime = 0f;
            regenTimer = 0f;
        }
        public override void Update(GameTime gameTime)
        {
            // timing must hold this frame's length in seconds before the drain and regeneration
            // timers below add it.
            timing = (float)gameTime.ElapsedGameTime.TotalSeconds;

            if(hasFountain)
            {
                fountainTime += timing;
                // Each full half second removes one nest bee and one live bee, so a fountain
                // started with 20 nest bees empties them in about 10 seconds.
                if (fountainTime >= 0.5f)
                {
                    fountainTime -= 0.5f;
                    NestBees -= 1;
                    LiveBees -= 1;
                }

                // Once the nest is empty the fountain is told to stop; hasFountain and
                // currentFountain are only cleared by the Y release in ButtonNegativeEdge.
                if (NestBees <= 0)
                {
                    currentFountain.StopFountain();
                }
            }
            else
            {
                // Regeneration only tops LiveBees up to 10: from 8, one bee of each kind arrives
                // after about 1.33 s and another after about 2.67 s, then the timer stays at zero.
                if (LiveBees < 10)
                {
                    regenTimer += timing;
                    if (regenTimer >= 1.3333334f)
                    {
                        LiveBees += 1;
                        NestBees += 1;
                        regenTimer -= 1.3333334f;
                    }
                }
                else
                    regenTimer = 0f;
            }


            base.Update(gameTime);
        }
        public override void HandleInput(GameTime gameTime, PlayerIndex controllerNumber)
        {
            // While a fountain is active the base handler is skipped, so only the Y release is
            // polled and passed on to end the fountain.
            if(!hasFountain)
            {
                base.HandleInput(gameTime, controllerNumber);
            }
            else // Check for button released if has fountain.
            {
                if (input.ButtonHandler.WasButtonReleased(controllerNumber, Buttons.Y))
                    this.ButtonNegativeEdge(Buttons.Y);
            }
        }
        protected override void ButtonPressedAction(Buttons buttonPressed)
        {
            if (buttonPressed == Buttons.A)
            {

                // A spawns the honey wand at the 4-way attack point and keeps the character
                // attacking for 0.8 s.
                Attack newAtk = new BeekeeperHoneyWand(this, "BkHoney", AttackStartLocation4Way, FourWayFacing);
                myEM.AddEntity(newAtk, true);
                isAttacking = true;
                atkTime = 0.8f;
                switch (FourWayFacing)
                {
                    // Left reuses the HoneyRight sheet, passing the two extra constructor flags
                    // instead of naming a left sheet.
                    case Direction.Left:
                        mySprite = new AnimatedSprite(false, false, true, 8, 40, 15f, "BeekeeperHoneyRight", true, false);
                        break;
                    case Direction.Right:
                        mySprite = new AnimatedSprite(false, false, true, 8, 40, 15f, "BeekeeperHoneyRight");
                        break;
                    case Direction.Up:
                        mySprite = new AnimatedSprite(false, false, true, 8, 40, 15f, "BeekeeperHoneyUp");
                        break;
                    default:
                        mySprite = new AnimatedSprite(false, false, true, 8, 40, 15f, "BeekeeperHoneyDown");
                        break;
                }
            }
            else if(buttonPressed == Buttons.B)
            {
                // A targetingButton of 0 means nothing is being aimed, so B cannot start while X
                // is targeting; the shield cost is checked here and again on release.
                if (targetingButton == 0 && NestBees >= GameOptions.BEEKEEPER_SHIELD_TOTAL_COST)
                {
                    isTargeting = true;
                    targetingButton = Buttons.B;
                    myReticule.ScreenOrigin = this.ScreenOrigin;
                    myReticule.MyDisplayMode = Reticule.DisplayMode.Green;
                    myReticule.BaseColor = Color.LightSalmon;
                }
            }
            else if(buttonPressed == Buttons.X)
            {
                // The swarm needs 5 nest bees to start aiming, and its reticule starts at the
                // 8-way attack point.
                if (NestBees >= 5 && targetingButton == 0)
                {
                    isTargeting = true;
                    targetingButton = Buttons.X;
                    myReticule.ScreenOrigin = this.AttackStartLocation8Way;
                    myReticule.MyDisplayMode = Reticule.DisplayMode.Green;
                    myReticule.BaseColor = Color.LightBlue;
                }
            }
            else if(buttonPressed == Buttons.Y)
            {
            }
        }
        protected override void ButtonNegativeEdge(Buttons buttonReleased)
        {
            // A release only acts if the same button started the targeting, so releasing B while X
            // is being aimed leaves the swarm targeting untouched.
            if(buttonReleased == Buttons.B && (int)targetingButton == (int)Buttons.B)
            {
                // Cost and a Green reticule are rechecked at release, because bees may have
                // drained meanwhile and TargetingAction turns the reticule Red when no player is
                // within 30 px.
                if (NestBees >= GameOptions.BEEKEEPER_SHIELD_TOTAL_COST && myReticule.MyDisplayMode == Reticule.DisplayMode.Green)
                {
                    NestBees -= GameOptions.BEEKEEPER_SHIELD_TOTAL_COST;
                    Entity nearestEntity;
                    nearestEntity = myReticule.GetNearestEntity(typeof(PlayerCharacter));
                    // Every BeekeeperShield already on the chosen target, whichever Beekeeper cast
                    // it, is killed first, so the target ends up with only the new shield.
                    foreach(Entity thisEntity in myEM.EntityList)
                    {
                        if(thisEntity is Attack)
                        {
                            Attack thisAttack = (Attack)thisEntity;
                            if (thisAttack is BeekeeperShield)
                            {
                                if (thisAttack.EntityTarget == nearestEntity)
                                {
                                    thisAttack.Die(false);
                                }
                            }
                        }
                    }
                    Attack shield = new BeekeeperShield(this, "BeeShield", nearestEntity.ScreenOrigin + new Vector2(0, 1), this.FourWayFacing, nearestEntity);
                    myEM.AddEntity(shield, true);
                    isAttacking = true;
                    atkTime = 0.25f;

                    if(GameOptions.COMBAT_TEXT_SHOW_ATK_DESCRIPTIONS)
                        myEM.AddCombatText(GameOptions.BEEKEEPER_TEXT_COLOR, "Bee Shield", CombatTextStartLocation);
                }
                // Targeting state is cleared whether or not the shield fired, so the next press
                // can start either ability.
                myReticule.MyDisplayMode = Reticule.DisplayMode.Green;
                isTargeting = false;
                targetingButton = 0;
            }
            else if(buttonReleased == Buttons.X && (int)targetingButton == (int)Buttons.X)
            {
                if(NestBees >= 5 && myReticule.MyDisplayMode == Reticule.DisplayMode.Green)
                {
                    // The swarm spends 5 of each count, e.g. 12 nest and 7 live bees become 7 and
                    // 2; the setters clamp at 0.
                    LiveBees -= 5;
                    NestBees -= 5;
                    Vector2 attackLocation = myReticule.ScreenOrigin;
                    // The swarm leaves from the 8-way attack point and is sent to where the
                    // reticule sat at release.
                    Attack swarm = new BeekeeperSwarm(this, "BeeSwarm", this.AttackStartLocation8Way, this.FourWayFacing, attackLocation);
                    myEM.AddEntity(swarm, true);
                    isAttacking = true;
                    atkTime = 0.25f;

                    if (GameOptions.COMBAT_TEXT_SHOW_ATK_DESCRIPTIONS)
                        myEM.AddCombatText(GameOptions.BEEKEEPER_TEXT_COLOR, "Swarm", CombatTextStartLocation);
                }
                myReticule.MyDisplayMode = Reticule.DisplayMode.Green;
                isTargeting = false;
                targetingButton = 0;
            }
            else if(buttonReleased == Buttons.Y)
            {
                // Releasing Y stops the fountain and clears both fields, returning Update to
                // regeneration and HandleInput to the base handler.
                if (hasFountain)
                {
                    currentFountain.StopFountain();
                    currentFountain = null;
                    hasFountain = false;
                }
            }
        }
        protected override void ButtonHeldAction(Buttons buttonHeld)
        {
            if(buttonHeld == Buttons.A)
            {
            }
            else if(buttonHeld == Buttons.B)
            {
            }
            else if(buttonHeld == Buttons.X)
            {
            }
            else if(buttonHeld == Buttons.Y)
            {
                // Holding Y with at least one nest bee spawns a fountain just above the origin and
                // sets hasFountain, which makes HandleInput bypass the base handler until Y is
                // released.
                if (NestBees > 0)
                {
                    BeekeeperFountain fountain = new BeekeeperFountain(this, "BkFountain", ScreenOrigin + new Vector2(0, -1), Direction.Center);
                    hasFountain = true;
                    currentFountain = fountain;
                    myEM.AddEntity(fountain, true);
                    facing = Direction.Down;
                    mySprite.SpritePairname = "BeekeeperDown";

                    if (GameOptions.COMBAT_TEXT_SHOW_ATK_DESCRIPTIONS)
                        myEM.AddCombatText(GameOptions.BEEKEEPER_TEXT_COLOR, "BEEEEEEEES", CombatTextStartLocation);
                }
            }
        }
        protected override void TargetingAction(Buttons buttonHeld, PlayerIndex controllerNumber)
        {
            if(buttonHeld == Buttons.B)
            {
                Vector2 stickInput = input.GamePads[(int)controllerNumber].ThumbSticks.Left;
                PlayerCharacter player;
                player = (PlayerCharacter)myReticule.GetNearestEntity(typeof(PlayerCharacter));
                // Within 30 px of the nearest player the reticule is Green and the shield can
                // fire; otherwise it is Red and the release does nothing.
                if(Vector2.Distance(myReticule.ScreenOrigin, player.ScreenOrigin) <= 30f)
                {
                    // With the stick at most half deflected, each call moves the reticule halfway
                    // to that player, so a 20 px gap becomes 10, then 5, homing in over a few
                    // frames.
                    if (Vector2.Distance(stickInput, Vector2.Zero) <= 0.5f)
                    {
                        myReticule.ScreenOrigin = (myReticule.ScreenOrigin + player.ScreenOrigin) / 2.0f;
                    }
                    myReticule.MyDisplayMode = Reticule.DisplayMode.Green;
                }else
                {
                    myReticule.MyDisplayMode = Reticule.DisplayMode.Red;
                }

                player = null;
            }
            else if (buttonHeld == Buttons.X)
            {
                // The swarm reticule is clamped to a 150 px circle around the Beekeeper: a
                // reticule at offset (300, 0) is pulled back to (150, 0).
                if(Vector2.Distance(myReticule.ScreenOrigin, this.ScreenOrigin)
                    >= 150f)
                {
                    Vector2 relativePos = myReticule.ScreenOrigin - ScreenOrigin;
                    relativePos.Normalize();
                    relativePos *= 150f;
                    myReticule.ScreenOrigin = ScreenOrigin + relativePos;
                }
                // Closer than 45 px is Red; LiveBees below 5 also forces Red, overriding the
                // distance result.
                if(Vector2.Distance(myReticule.ScreenOrigin, ScreenOrigin) <= 45f)
                {
                    myReticule.MyDisplayMode = Reticule.DisplayMode.Red;
                }
                else
                {
                    myReticule.MyDisplayMode = Reticule.DisplayMode.Green;
                }
                if(LiveBees < 5)
                    myReticule.MyDisplayMode = Reticule.DisplayMode.Red;

            }
        }

        public override void RestoreMana(int amountOfMana)
        {
            // One unit of mana restores 10 of each bee count, so 3 units add 30 before the 99 cap
            // applies.
            NestBees += amountOfMana * 10;
            LiveBees += amountOfMana * 10;
        }
    }
}
