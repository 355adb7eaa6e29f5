/*
 * A player character whose three attacks each spend their own wedge count, kept between 0 and 8:
 * the A swing spends AValue, the X charge spends BValue and the Y axe throw spends XValue. Wedges
 * decay on a timer in Update and come back through RestoreMana or a charge that hits an enemy. A
 * combined total of 6 unlocks a yodel that grants Courage and empties all three counts. While
 * charging, HandleInput replaces normal control with a fixed-speed dash; Update times the dash
 * out, and DoCollision ends it early on an enemy hit.
 */
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace SSH
{
    public class Lumberjack : PlayerCharacter
    {
        /// <summary>
        /// Wedge counts stay in 0..8 through the property setters, so spending at 0 stays at 0 and
        /// gains past 8 are lost.
        /// </summary>
        private int aValue;
        private int bValue;
        private int xValue;

        /// <summary>
        /// The first field holds seconds since wedges were last restored. The second counts seconds
        /// toward the next decay tick once the 3-second grace period has passed.
        /// </summary>
        private float timeToInitialDecrease;
        private float timeToContinuedDecrease;

        private bool isCharging;
        /// <summary>
        /// chargeTime counts down the current dash and is 2 s when full. chargeCooldown counts down
        /// only while not charging and starts at 0, so the first charge is available at once.
        /// </summary>
        private float chargeTime =  0;
        private float chargeCooldown = 0;
        private Direction chargeDirection;

        /// <summary>
        /// Grows by elapsed seconds every Update and is never reset here; it is exposed read-only
        /// through YodelPulse.
        /// </summary>
        private float yodelPulse;

        #region Properties

        public int AValue
        {
            get { return aValue; }
            set
            {
                if (value > 8)
                    value = 8;
                else if (value < 0)
                    value = 0;
                aValue = value;
            }
        }
        public int BValue
        {
            get { return bValue; }
            set
            {
                if (value > 8)
                    value = 8;
                else if (value < 0)
                    value = 0;
                bValue = value;
            }
        }
        public int XValue
        {
            get { return xValue; }
            set
            {
                if (value > 8)
                    value = 8;
                else if (value < 0)
                    value = 0;
                xValue = value;
            }
        }
        public int TotalWedges
        {
            // Ranges from 0 to 24; for example, 3 + 2 + 1 = 6 is enough for YodelAvailable.
            get { return aValue + xValue + bValue; }
        }
        public bool YodelAvailable
        {
            get { return TotalWedges >= 6; }
        }
        public float YodelPulse
        {
            get { return yodelPulse; }
        }

        public float TimeToInitialDecrease
        {
            get { return timeToInitialDecrease; }
            set
            {
                if (value < 0)
                    value = 0;
                timeToInitialDecrease = value;
            }
        }
        public float TimeToContinuedDecrease
        {
            get { return timeToContinuedDecrease; }
            set
            {
                if (value < 0)
                    value = 0;
                timeToContinuedDecrease = value;
            }
        }
        #endregion

        public Lumberjack(Game game, string name)
            : base(game, name)
        {
            mySprite = new AnimatedSprite(false, true, true, 4, 40, 5, "LumberjackDown");

            AValue = 0;
            BValue = 0;
            XValue = 0;
            TimeToInitialDecrease = 0;
            TimeToContinuedDecrease = 0;

            isCharging = false;
            chargeTime = 2f;
        }

        public override void Update(GameTime gameTime)
        {
            // Entity.timing is a shared static set from this frame's elapsed seconds, and the
            // later reads of timing below use it.
            Entity.timing = (float)gameTime.ElapsedGameTime.TotalSeconds;
            yodelPulse += timing;

            // Decay tool wedges over time.
            TimeToInitialDecrease += timing;
            // After a restore, the first decay comes about 4 s later (3 s grace plus 1 s), then
            // one per second. Subtracting 1 rather than zeroing keeps leftover time, so a long
            // frame does not lose it.
            if (TimeToInitialDecrease >= 3f)
            {
                TimeToContinuedDecrease += timing;
                if (TimeToContinuedDecrease >= 1f)
                {
                    TimeToContinuedDecrease -= 1f;
                    AValue -= 1;
                    BValue -= 1;
                    XValue -= 1;
                }
            }
            else
            {
                // Until the grace period runs out, the continued timer is held at 0, so it starts
                // fresh when decay begins.
                TimeToContinuedDecrease = 0;
            }

            if (isCharging)
            {
                chargeTime -= (float)gameTime.ElapsedGameTime.TotalSeconds;
                // A full dash lasts 2 s at 300 px/s, about 600 px. Then the walking sprite comes
                // back and a 3 s cooldown starts.
                if (chargeTime <= 0)
                {
                    isCharging = false;
                    chargeTime = 2f;  //reset to default
                    mySprite = new AnimatedSprite(false, true, true, 4, 40, 5, "LumberjackDown");
                    chargeCooldown = 3;
                }
            }
            else
            {
                // Cooldown keeps falling below zero while idle, which is harmless because the X
                // press only checks for <= 0.
                chargeCooldown -= timing;
            }
            // Setting chargeTime to zero ends a charge in progress on the next Update, by way of the
            // normal reset path.
            if (isCharging && (HasBuff(BuffsDebuffs.Scared) || HasBuff(BuffsDebuffs.Stun)))
            {
                chargeTime = 0;
            }

            base.Update(gameTime);
        }

        public override void HandleInput(GameTime gameTime, PlayerIndex controllerNumber)
        {
            // While charging, base.HandleInput is not called, so movement comes only from the dash
            // and steering below.
            if (!isCharging)
                base.HandleInput(gameTime, controllerNumber);
            else
            {
                switch (chargeDirection)
                {
                    case Direction.Right:
                        location.X += (float)(gameTime.ElapsedGameTime.TotalSeconds) * 300f;
                        break;
                    case Direction.Left:
                        location.X -= (float)(gameTime.ElapsedGameTime.TotalSeconds) * 300f;
                        break;
                    case Direction.Up:
                        location.Y -= (float)(gameTime.ElapsedGameTime.TotalSeconds) * 300f;
                        break;
                    case Direction.Down:
                        location.Y += (float)(gameTime.ElapsedGameTime.TotalSeconds) * 300f;
                        break;
                }
                // Steering runs perpendicular to the dash at 75 px/s, a quarter of dash speed.
                // Only the stick's sign counts, not how far it is pushed. Stick up is positive Y,
                // so it subtracts from screen Y.
                if (chargeDirection == Direction.Left || chargeDirection == Direction.Right)
                {
                    if (input.GamePads[(int)controllerNumber].ThumbSticks.Left.Y > 0f)
                        location.Y -= (float)(gameTime.ElapsedGameTime.TotalSeconds) * 75f;
                    else if (input.GamePads[(int)controllerNumber].ThumbSticks.Left.Y < 0f)
                        location.Y += (float)(gameTime.ElapsedGameTime.TotalSeconds) * 75f;
                }
                else if (chargeDirection == Direction.Up || chargeDirection == Direction.Down)
                {
                    if (input.GamePads[(int)controllerNumber].ThumbSticks.Left.X > 0f)
                        location.X += (float)(gameTime.ElapsedGameTime.TotalSeconds) * 75f;
                    else if (input.GamePads[(int)controllerNumber].ThumbSticks.Left.X < 0f)
                        location.X -= (float)(gameTime.ElapsedGameTime.TotalSeconds) * 75f;
                }
            }
        }

        protected override void ButtonPressedAction(Buttons buttonPressed)
        {
            if (buttonPressed == Buttons.A)
            {
                Attack temp;
                // Left reuses the right-facing sprite, mirrored through FlipX.
                switch (FourWayFacing)
                {
                    case Direction.Right:
                        mySprite = new AnimatedSprite(false, false, true, 5, 40, 15f, "LjAttackRight");
                        break;
                    case Direction.Left:
                        mySprite = new AnimatedSprite(false, false, true, 5, 40, 15f, "LjAttackRight");
                        mySprite.FlipX = true;
                        break;
                    case Direction.Down:
                        mySprite = new AnimatedSprite(false, false, true, 5, 40, 15f, "LjAttackDown");
                        break;
                    case Direction.Up:
                        mySprite = new AnimatedSprite(false, false, true, 5, 40, 15f, "LjAttackUp");
                        break;
                }
                // The melee swing uses the four-way facing and start point, and atkTime follows
                // the attack's own lifetime.
                temp = new LumberjackMelee(this, "LjAxe", AttackStartLocation4Way, FourWayFacing);
                myEM.AddEntity(temp, true);
                isAttacking = true;
                atkTime = temp.LifeTime;
                
                // The swing still happens at 0 wedges; the setter just keeps AValue at 0.
                AValue -= 1;
            }
            else if (buttonPressed == Buttons.X) //charge
            {
                // The charge is gated only by cooldown, not by BValue.
                if (chargeCooldown <= 0f)
                {
                    AudioManager.Play("lumberjackCharge");

                    if (GameOptions.COMBAT_TEXT_SHOW_ATK_DESCRIPTIONS)
                        myEM.AddCombatText(GameOptions.LUMBERJACK_TEXT_COLOR, "Charge", CombatTextStartLocation);

                    switch (FourWayFacing)
                    {
                        case Direction.Right:
                            chargeDirection = Direction.Right;
                            mySprite = new AnimatedSprite(false, true, true, 6, 50, 15f, "LjChargeRight");
                            isCharging = true;
                            break;
                        case Direction.Left:
                            chargeDirection = Direction.Left;
                            mySprite = new AnimatedSprite(false, true, true, 6, 50, 15f, "LjChargeRight");
                            mySprite.FlipX = true;
                            isCharging = true;
                            break;
                        case Direction.Up:
                            chargeDirection = Direction.Up;
                            mySprite = new AnimatedSprite(false, true, true, 4, 50, 10f, "LjChargeUp");
                            isCharging = true;
                            break;
                        case Direction.Down:
                            chargeDirection = Direction.Down;
                            mySprite = new AnimatedSprite(false, true, true, 6, 40, 15f, "LjChargeDown");
                            isCharging = true;
                            break;
                    }
                    // BValue is spent before any hit, so the charge damage in DoCollision uses the
                    // reduced count.
                    BValue -= 1;
                }
            }
            else if (buttonPressed == Buttons.Y)
            {
                if (GameOptions.COMBAT_TEXT_SHOW_ATK_DESCRIPTIONS)
                    myEM.AddCombatText(GameOptions.LUMBERJACK_TEXT_COLOR, "Axe Throw", CombatTextStartLocation);

                Attack temp;
                switch (FourWayFacing)
                {
                    case Direction.Right:
                        mySprite = new AnimatedSprite(false, false, true, 5, 40, 15f, "LjAxeTossRight");
                        break;
                    case Direction.Left:
                        mySprite = new AnimatedSprite(false, false, true, 5, 40, 15f, "LjAxeTossRight", true, false);
                        break;
                    case Direction.Down:
                        mySprite = new AnimatedSprite(false, false, true, 5, 50, 15f, "LjAxeTossDown");
                        break;
                    case Direction.Up:
                        mySprite = new AnimatedSprite(false, false, true, 5, 40, 15f, "LjAxeTossUp");
                        break;
                }
                // The thrown axe uses the eight-way facing and start point, while its sprite was
                // picked from the four-way facing. atkTime is a fixed 0.75 s.
                temp = new LumberjackAxeThrow(this, "LjThrown", AttackStartLocation8Way, facing);
                myEM.AddEntity(temp, true);
                isAttacking = true;
                atkTime = .25f * 3;
                
                XValue -= 1;
            }
            else if (buttonPressed == Buttons.RightShoulder)
            {
                if (YodelAvailable)
                {
                    if (GameOptions.COMBAT_TEXT_SHOW_ATK_DESCRIPTIONS)
                        myEM.AddCombatText(GameOptions.LUMBERJACK_TEXT_COLOR, "Yodel", CombatTextStartLocation);

                    LumberjackYodel temp = new LumberjackYodel(this, "LjYodel", ScreenOrigin, facing);
                    myEM.AddEntity(temp, true);
                    isAttacking = true;
                    atkTime = temp.LifeTime;

                    // Courage lasts the yodel's lifetime plus 4 s, using the yodel's multiplier.
                    // All wedges are then emptied, so the next yodel needs a total of 6 again.
                    SetBuff(BuffsDebuffs.Courage, true, temp.LifeTime + 4f, temp.CourageMult);
                    AValue = 0;
                    BValue = 0;
                    XValue = 0;
                }
            }
        }

        protected override void ButtonNegativeEdge(Buttons buttonPressed)
        {
            if (buttonPressed == Buttons.A)
            {
            }
            else if (buttonPressed == Buttons.X) //charge
            {
            }
            else if (buttonPressed == Buttons.Y)
            {
            }
            else if (buttonPressed == Buttons.RightShoulder)
            {
            }
        }

        protected override void ButtonHeldAction(Buttons buttonHeld)
        {
            if (buttonHeld == Buttons.A)
            {
            }
            else if (buttonHeld == Buttons.X) //charge
            {
            }
            else if (buttonHeld == Buttons.Y)
            {
            }
            else if (buttonHeld == Buttons.RightShoulder)
            {
            }
        }

        protected override void TargetingAction(Buttons buttonHeld, PlayerIndex controllerNumber)
        { }

        /// <summary>
        /// Each wedge gets the full amount, clamped at 8, and both decay timers restart, which
        /// gives another 3 s grace period.
        /// </summary>
        public override void RestoreMana(int amountOfMana)
        {
            AValue += amountOfMana;
            BValue += amountOfMana;
            XValue += amountOfMana;
            TimeToInitialDecrease = 0;
            TimeToContinuedDecrease = 0;
        }

        public override void DoCollision(Entity otherEntity)
        {
            base.DoCollision(otherEntity);

            if (otherEntity is Enemy && isCharging)
            {
                AudioManager.Play("lumberjackImpact");
                // The character gets 0.25 s of invincibility after impact.
                invincibilityTime = .25f;
                // Damage scales with BValue from 0.5x to 2x attack: 0 wedges gives 0.5, 4 gives
                // 0.5 + 0.75 = 1.25, and 8 gives 2.0.
                float damage = calculatedAtk * (.5f + 1.5f * (bValue / 8f));
                DealPhysDamage(otherEntity, damage);
                otherEntity.SetBuff(BuffsDebuffs.Stun, true, 1f, null);
                // The dash then ends on the next Update through the normal reset path. The hit
                // refunds one A and one X wedge and restarts the decay grace period.
                chargeTime = 0;
                AValue += 1;
                XValue += 1;
                TimeToInitialDecrease = 0;
                TimeToContinuedDecrease = 0;
            }
        }
        
    }
}
