/*
 * A player character whose special moves run on a pressure meter held between 0 and 100. Button
 * presses spawn attack entities through the entity manager, set isAttacking and atkTime, and swap
 * in an attack animation. The landmine, ground pound and taunt each add pressure, and pushing it
 * past 100 clamps it and starts a cooldown that blocks new mines, pounds and taunts. Update drains
 * pressure by 10 once a second while not attacking and lifts the cooldown only when pressure
 * reaches zero; RestoreMana clears it directly.
 */
using System;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace SSH
{
    public class Scubadiver : PlayerCharacter
    {
        /// <summary>
        /// Pressure stays within 0 to 100: every increase is clamped at 100 and every decrease at
        /// 0.
        /// </summary>
        private int curPressure;
        /// <summary>
        /// timer starts at 0, so the first drain after construction happens on the first
        /// non-attacking update with pressure above zero. After that it is reset to a full second
        /// on each drain.
        /// </summary>
        private float timer;
        private bool onCooldown;
        private float cooldownTime;

        public int CurPressure
        {
            get { return curPressure; }
        }

        public bool OnCooldown
        {
            get { return onCooldown; }
        }

        public float CooldownTime
        {
            get { return cooldownTime; }
        }

        public Scubadiver(Game game, string name)
            : base(game, name)
        {
            mySprite = new AnimatedSprite(false, true, true, 4, 40, 5f, "ScubadiverDown");
            onCooldown = false;
            curPressure = 0;
        }

        public override void Update(GameTime gameTime)
        {
            // Set before the drain and cooldown steps, which use the same elapsed seconds, and
            // before base.Update.
            Entity.timing = (float)gameTime.ElapsedGameTime.TotalSeconds;

            // Pressure drains every second while not attacking
            if (curPressure > 0 && !isAttacking)
            {
                timer -= (float)gameTime.ElapsedGameTime.TotalSeconds;

                if (timer <= 0)
                {
                    timer = 1f;
                    // Example: pressure 20 with the timer run out drops to 10, then to 0 one
                    // second later if no attack starts in between.
                    curPressure -= 10;

                    if (curPressure < 0)
                        curPressure = 0;
                }
            }

            // Remove the cooldown if pressure reaches zero
            if (onCooldown && curPressure == 0)
            {
                // This check runs before the tick below, so cooldownTime does not advance on the
                // update where the cooldown ends.
                onCooldown = false;
                cooldownTime = 0;
            }

            // Tick up cooldown in seconds (reset to 0 when removing cooldown)
            if (onCooldown)
            {
                cooldownTime += (float)gameTime.ElapsedGameTime.TotalSeconds;
            }

            // The base update runs only after the pressure and cooldown bookkeeping.
            base.Update(gameTime);
        }

        public override void HandleInput(GameTime gameTime, PlayerIndex controllerNumber)
        {
            base.HandleInput(gameTime, controllerNumber);
        }

        protected override void ButtonPressedAction(Buttons buttonPressed)
        {
            Attack atk;
            // The wrench adds no pressure and is not blocked by the cooldown.
            if (buttonPressed == Buttons.A)
            {
                atk = new ScubadiverWrench(this, "SdWrench", AttackStartLocation4Way, FourWayFacing);
                myEM.AddEntity(atk, true);
                isAttacking = true;
                atkTime = atk.LifeTime;

                // Sets the animation (read the enum name)
                {
                    switch (FourWayFacing)
                    {
                        case Direction.Right:
                            mySprite = new AnimatedSprite(false, false, true, 3, 40, 8f, "SdRightAtk");
                            break;
                        case Direction.Left:
                            // Left reuses the right-facing attack sheet, passing two extra flags
                            // to the constructor.
                            mySprite = new AnimatedSprite(false, false, true, 3, 40, 8f, "SdRightAtk", true, false);
                            break;
                        case Direction.Up:
                            mySprite = new AnimatedSprite(false, false, true, 3, 40, 8f, "SdUpAtk");
                            break;
                        case Direction.Down:
                            mySprite = new AnimatedSprite(false, false, true, 3, 40, 8f, "SdDownAtk");
                            break;
                    }
                }
            }

            else if (buttonPressed == Buttons.B)
            {
                // Detonates all bombs on screen
                Boolean alreadyDetonated = false;

                Attack atkInner;
                Attack atkBomb;

                // Finding any bomb means this press only detonates, even while on cooldown; a new
                // mine is planted only when none exist.
                foreach (Entity e in myEM.EntityList)
                {
                    if (e is Attack)
                    {
                        atkInner = (Attack)e;

                        if (atkInner is ScubadiverBomb)
                        {
                            alreadyDetonated = true;
                            // Removal is queued rather than done while EntityList is being
                            // enumerated. The explosion uses the same offset from the bomb's
                            // origin as a mine triggered by an enemy.
                            myEM.QueueRemoval(e);
                            atkBomb = new ScubadiverExplosion(this, "SdExplosion", atkInner.ScreenOrigin + new Vector2(-17, -17), Direction.Down);
                            myEM.AddEntity(atkBomb);
                            AudioManager.Play("landmineBeep");
                            AudioManager.Play("landmineExplosion");
                        }
                    }
                }

                // Creating a bomb at the player if there are no bombs on the screen
                if (!alreadyDetonated && !onCooldown)
                {
                    // Limit on bomb usage
                    if (curPressure <= 100)
                    {
                        if (GameOptions.COMBAT_TEXT_SHOW_ATK_DESCRIPTIONS)
                            myEM.AddCombatText(GameOptions.SCUBADIVER_TEXT_COLOR, "Landmine", CombatTextStartLocation);

                        // The mine is placed at the character's origin, offset by (-10, -10).
                        atk = new ScubadiverBomb(this, "SdBomb", this.ScreenOrigin + new Vector2(-10, -10), Direction.Up);
                        myEM.AddEntity(atk, true);
                        isAttacking = true;
                        // Unlike the other moves, atkTime is a fixed half second here; the mine's
                        // own lifeTime is 20 seconds.
                        atkTime = 0.5f;

                        mySprite = new AnimatedSprite(false, false, true, 4, 40, 15f, "SdBombPlant");

                        // Increasing pressure
                        curPressure += 20;

                        // Only going past 100 starts the cooldown. From 80, a mine gives exactly
                        // 100 with no cooldown; the next mine reaches 120, is clamped to 100 and
                        // sets onCooldown.
                        if (curPressure > 100)
                        {
                            curPressure = 100;
                            onCooldown = true;
                        }
                    }
                }
            }

            else if (buttonPressed == Buttons.X && !onCooldown)
            {
                // Limit on mortar usage
                if (curPressure <= 100)
                {
                    if (GameOptions.COMBAT_TEXT_SHOW_ATK_DESCRIPTIONS)
                        myEM.AddCombatText(GameOptions.SCUBADIVER_TEXT_COLOR, "Ground Pound", CombatTextStartLocation);

                    // The pound spawns 40 units above the character's origin, using the four-way
                    // facing.
                    atk = new ScubadiverPound(this, "SdPound", this.ScreenOrigin + new Vector2(0, -40), FourWayFacing);
                    myEM.AddEntity(atk, true);
                    isAttacking = true;
                    atkTime = atk.LifeTime;

                    mySprite = new AnimatedSprite(false, false, true, 8, 40, 15f, "SdPoundAtk");

                    // Increasing pressure
                    curPressure += 30;

                    // Example: from zero, pounds give 30, 60, 90, then 120, which is clamped to
                    // 100 with the cooldown on.
                    if (curPressure > 100)
                    {
                        curPressure = 100;
                        onCooldown = true;
                    }
                }
            }
            else if (buttonPressed == Buttons.Y && !onCooldown)
            {
                // Limit on taunt usage
                if (curPressure <= 100)
                {
                    if (GameOptions.COMBAT_TEXT_SHOW_ATK_DESCRIPTIONS)
                        myEM.AddCombatText(GameOptions.SCUBADIVER_TEXT_COLOR, "Taunt", CombatTextStartLocation);

                    // Locked on to character origin
                    atk = new ScubadiverTaunt(this, "SdTaunting", ScreenOrigin, FourWayFacing);
                    myEM.AddEntity(atk, true);
                    isAttacking = true;
                    atkTime = atk.LifeTime;

                    // Sets the animation (read the enum name)
                    {
                        switch (FourWayFacing)
                        {
                            case Direction.Down:
                                mySprite = new AnimatedSprite(false, false, true, 4, 40, 3f, "SdTauntDown");
                                break;
                            case Direction.Up:
                                mySprite = new AnimatedSprite(false, false, true, 4, 40, 3f, "SdTauntUp");
                                break;
                            case Direction.Right:
                                mySprite = new AnimatedSprite(false, false, true, 4, 40, 3f, "SdTauntRight");
                                break;
                            case Direction.Left:
                                // Left reuses the right-facing taunt sheet and mirrors it with
                                // FlipX.
                                mySprite = new AnimatedSprite(false, false, true, 4, 40, 3f, "SdTauntRight");
                                mySprite.FlipX = true;
                                break;
                        }
                    }

                    // Increasing pressure
                    curPressure += 50;

                    // Two taunts from zero reach exactly 100 with no cooldown. A third reaches
                    // 150, is clamped to 100 and starts the cooldown.
                    if (curPressure > 100)
                    {
                        curPressure = 100;
                        onCooldown = true;
                    }
                }
            }
        }

        protected override void ButtonNegativeEdge(Buttons buttonPressed)
        {
            if (buttonPressed == Buttons.A)
            {

            }

            else if (buttonPressed == Buttons.B)
            {

            }

            else if (buttonPressed == Buttons.X)
            {

            }

            else if (buttonPressed == Buttons.Y)
            {

            }
        }

        protected override void ButtonHeldAction(Buttons buttonHeld)
        {
            if (buttonHeld == Buttons.A)
            {

            }

            else if (buttonHeld == Buttons.B)
            {

            }

            else if (buttonHeld == Buttons.X)
            {

            }

            else if (buttonHeld == Buttons.Y)
            {

            }
        }

        protected override void TargetingAction(Buttons buttonHeld, PlayerIndex controllerNumber)
        {
            // Placeholder if the scubadiver needs it
        }

        /// <summary>
        /// Restores the Scubadiver's mana (lowers pressure) using the passed integer.
        /// </summary>
        /// <param name="amountOfMana">Amount of mana restored; each unit lowers pressure by 10.</param>
        public override void RestoreMana(int amountOfMana)
        {
            // Example: restoring 3 lowers pressure by 30. The cooldown and its time are cleared even
            // if pressure stays above zero.
            curPressure -= amountOfMana * 10;

            // Clamped so that a large restore stops at zero instead of going negative.
            if (curPressure < 0)
            {
                curPressure = 0;
            }

            onCooldown = false;
            cooldownTime = 0;
        }
    }
}
