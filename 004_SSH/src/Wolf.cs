/*
 * Drives a wolf enemy through a four-mode state machine run from Think. It wanders until a player
 * comes within 100 px, then either howls once to summon two wolves around its target or chases and
 * bites. Howling and biting each hold the wolf for one second before it resumes chasing, and a
 * finished bite starts a one-second cooldown. Update only picks the walk sheet for the current
 * facing, calculatedMoveSpeed doubles speed outside Walking, and ToScriptFormat writes the wolf
 * out as one comma-separated line.
 */
using System;
using System.Linq;
using System.Text;
using Microsoft.Xna.Framework;




namespace SSH
{
    class Wolf : Enemy
    {
        /// <summary>
        /// Walking wanders and Aggroed chases, while Howling and Attacking are one-second holds
        /// counted down in Think.
        /// </summary>
        enum WolfMode
        {
            Walking,
            Howling,
            Aggroed,
            Attacking
        }
        private WolfMode myState;

        /// <summary>
        /// Only wolves built with canHowl can howl; Howl clears it and builds its two wolves with
        /// false, so a pack howls at most once.
        /// </summary>
        private bool canHowl;
        /// <summary>
        /// Bite range in pixels, compared against the distance to each player's location.
        /// </summary>
        double attackDistance;
        float howlTime;
        float attackTime;
        /// <summary>
        /// Cooldown before the next bite; it counts down on every Aggroed chasing frame and may go
        /// negative, and is set to 1 s when a bite ends.
        /// </summary>
        float attackDelayTime;
        static bool isLoaded = false;
        public override float calculatedMoveSpeed
        {
            get
            {
                float ret;
                ret = base.calculatedMoveSpeed;
                // Every mode except Walking doubles the base value, e.g. a base of 60 becomes 120.
                if (myState != WolfMode.Walking)
                    ret = ret * 2;
                return ret;
            }
        }
        /// <summary>
        /// Every wolf gets the same fixed stats with hp starting at MaxHp, and the first wolf built
        /// registers the sprite sheets.
        /// </summary>
        public Wolf(string name, Vector2 location, bool canHowl) : base(name, location)
        {
            this.canHowl = canHowl;
            myState = WolfMode.Walking;
            moveDirection = Vector2.Zero;
            howlTime = 0f;
            attackTime = 0f;
            attackDelayTime = 0f;
            origin = new Vector2(30, 35);
            moveSpeed = 60f;
            maxHp = 90f;
            hp = MaxHp;
            atk = 13;
            magic = 0;
            armor = 7;
            resistance = 5;
            xpWorth = 11;
            AggroDistance = 100f;
            attackDistance = 40f;

            if (!isLoaded)
            {
                LoadSprites();
            }
            mySprite = new AnimatedSprite(false, true, true, 4, 60, 5f, "WolfWalkRight");
        }
        public static void LoadSprites()
        {
            if (!isLoaded)
            {
                SpriteManager.AddSpritePair("WolfWalkDown", "Assets\\Sprites\\EnemySheets\\WolfDown");
                SpriteManager.AddSpritePair("WolfWalkUp", "Assets\\Sprites\\EnemySheets\\WolfUp");
                SpriteManager.AddSpritePair("WolfWalkRight", "Assets\\Sprites\\EnemySheets\\WolfRight");
                SpriteManager.AddSpritePair("WolfHowlRight", "Assets\\Sprites\\EnemySheets\\WolfHowlRight");
                SpriteManager.AddSpritePair("WolfBiteDown", "Assets\\Sprites\\EnemySheets\\WolfBiteDown");
                SpriteManager.AddSpritePair("WolfBiteUp", "Assets\\Sprites\\EnemySheets\\WolfBiteUp");
                SpriteManager.AddSpritePair("WolfBiteRight", "Assets\\Sprites\\EnemySheets\\WolfBiteRight");
                SpriteManager.AddSpritePair("BiteDown", "Assets\\Sprites\\EnemyAttackSheets\\BiteDown");
                SpriteManager.AddSpritePair("BiteUp", "Assets\\Sprites\\EnemyAttackSheets\\BiteUp");
                SpriteManager.AddSpritePair("BiteRight", "Assets\\Sprites\\EnemyAttackSheets\\BiteRight");
                isLoaded = true;
            }
        }
        public override void Update(GameTime gameTime)
        {
            // Only the moving modes pick a walk sheet from FourWayFacing; Howling and Attacking
            // keep the sheet set when they began.
            if (myState == WolfMode.Walking || myState == WolfMode.Aggroed)
            {
                if (FourWayFacing == Direction.Down)
                {
                    mySprite.SpritePairname = "WolfWalkUp";
                    mySprite.FlipX = false;
                }
                else if (FourWayFacing == Direction.Up)
                {
                    mySprite.SpritePairname = "WolfWalkDown";
                    mySprite.FlipX = false;
                }
                else if (FourWayFacing == Direction.Right)
                {
                    mySprite.SpritePairname = "WolfWalkRight";
                    mySprite.FlipX = false;
                }
                else if (FourWayFacing == Direction.Left)
                {
                    mySprite.SpritePairname = "WolfWalkRight";
                    mySprite.FlipX = true;
                }
            }

            KeepOnScreen();

            base.Update(gameTime);
        }
        public override void Draw()
        {
            base.Draw();
        }
        public override void Think(GameTime gameTime)
        {
            if (myState == WolfMode.Walking)
            {
                WanderEightWay();
                // All four players are checked without a break, so when several are in range the
                // highest index becomes the target.
                for (int i = 0; i < 4; i++)
                {
                    if (Vector2.Distance(ScreenOrigin, playerLoc[i])
                        <= AggroDistance)
                    {
                        target = (PlayerIndex)i;
                        myState = WolfMode.Aggroed;
                    }
                }
            }
            else if(myState == WolfMode.Aggroed)
            {
                // A wolf that can still howl howls on its first Aggroed think instead of chasing;
                // the others chase.
                if (canHowl)
                    Howl();
                else
                {
                    // The direction is normalised only when non-zero, since normalising a zero
                    // vector gives no unit vector; a zero direction also pauses the walk
                    // animation.
                    moveDirection = FollowDirection(30f);
                    if (moveDirection != Vector2.Zero)
                        moveDirection.Normalize();
                    if (moveDirection != Vector2.Zero)
                        animateWalking = true;
                    else
                        animateWalking = false;

                    // Movement scales with frame time: at the doubled speed of 120 and a 1/60 s
                    // frame the wolf moves 2 px.
                    location += moveDirection * calculatedMoveSpeed * timing;
                    facing = Get4WayDirection(moveDirection);
                    // The check requires attackDelayTime <= 0. Once Attack switches to Attacking
                    // the delay is not reset until the bite ends, so the loop stops at the first
                    // player bitten.
                    for (int i = 0; i < 4; i++)
                    {
                        if (Vector2.Distance(ScreenOrigin, playerLoc[i])
                            <= attackDistance
                            && attackDelayTime <= 0)
                        {
                            target = (PlayerIndex)i;
                            Attack(Get4WayDirection(FollowDirection(1)));
                            break;
                        }
                    }
                    attackDelayTime -= timing;
                }
            }
            else if(myState == WolfMode.Howling)
            {
                // After the one-second howl the wolf returns to Aggroed with a fresh looping walk
                // sprite matched to its facing.
                howlTime -= timing;
                if(howlTime <= 0)
                {
                    myState = WolfMode.Aggroed;
                    mySprite = new AnimatedSprite(false, true, true, 4, 60, 5f, "WolfWalkRight");
                    if (FourWayFacing == Direction.Down)
                    {
                        mySprite.SpritePairname = "WolfWalkUp";
                        mySprite.FlipX = false;
                    }
                    else if (FourWayFacing == Direction.Up)
                    {
                        mySprite.SpritePairname = "WolfWalkDown";
                        mySprite.FlipX = false;
                    }
                    else if (FourWayFacing == Direction.Right)
                    {
                        mySprite.SpritePairname = "WolfWalkRight";
                        mySprite.FlipX = false;
                    }
                    else if (FourWayFacing == Direction.Left)
                    {
                        mySprite.SpritePairname = "WolfWalkRight";
                        mySprite.FlipX = true;
                    }
                }
            }
            else if(myState == WolfMode.Attacking)
            {
                attackTime -= timing;
                // When the bite's second is up the wolf resumes chasing with a walk sprite and
                // must wait another second before biting again.
                if(attackTime <= 0)
                {
                    myState = WolfMode.Aggroed;
                    mySprite = new AnimatedSprite(false, true, true, 4, 60, 5f, "WolfWalkRight");
                    if (FourWayFacing == Direction.Down)
                    {
                        mySprite.SpritePairname = "WolfWalkUp";
                        mySprite.FlipX = false;
                    }
                    else if (FourWayFacing == Direction.Up)
                    {
                        mySprite.SpritePairname = "WolfWalkDown";
                        mySprite.FlipX = false;
                    }
                    else if (FourWayFacing == Direction.Right)
                    {
                        mySprite.SpritePairname = "WolfWalkRight";
                        mySprite.FlipX = false;
                    }
                    else if (FourWayFacing == Direction.Left)
                    {
                        mySprite.SpritePairname = "WolfWalkRight";
                        mySprite.FlipX = true;
                    }
                    attackDelayTime = 1f;
                }
            }
        }
        public void Howl()
        {
            // Distance and angle are measured from the target player to this wolf; Atan2 gives
            // radians, which are converted and truncated to whole degrees.
            float distance = Vector2.Distance(ScreenOrigin, myEM.GetPlayer((int)target).ScreenOrigin);
            int angle = (int)MathHelper.ToDegrees((float)Math.Atan2(ScreenOrigin.Y - myEM.GetPlayer((int)target).ScreenOrigin.Y, ScreenOrigin.X - myEM.GetPlayer((int)target).ScreenOrigin.X));
            Vector2 pos1, pos2;
            pos1 = Vector2.Zero;
            pos2 = Vector2.Zero;
            // The two spawn points lie on a circle of that radius around the player at 120° and
            // 240° past the wolf, so the three wolves are evenly spaced: a wolf 100 px right of
            // the player (0°) gets partners 100 px away at 120° and 240°.
            int angle1 = angle + 120;
            int angle2 = angle1 + 120;
            pos1.X = (float)(myEM.GetPlayer((int)target).ScreenOrigin.X + distance * 1 * Math.Cos(MathHelper.ToRadians(angle1)));
            pos1.Y = (float)(myEM.GetPlayer((int)target).ScreenOrigin.Y + distance * 1 * Math.Sin(MathHelper.ToRadians(angle1)));
            pos2.X = (float)(myEM.GetPlayer((int)target).ScreenOrigin.X + distance * 1 * Math.Cos(MathHelper.ToRadians(angle2)));
            pos2.Y = (float)(myEM.GetPlayer((int)target).ScreenOrigin.Y + distance * 1 * Math.Sin(MathHelper.ToRadians(angle2)));
            // Spawned wolves cannot howl, and their location is the computed point offset by (-30,
            // -20).
            myEM.AddEntity(new Wolf(Name + "Spawn1", new Vector2(pos1.X - 30, pos1.Y - 20), false));
            myEM.AddEntity(new Wolf(Name + "Spawn2", new Vector2(pos2.X - 30, pos2.Y - 20), false));
            canHowl = false;
            myState = WolfMode.Howling;
            howlTime = 1f;
            mySprite = new AnimatedSprite(false, false, true, 2, 60, 5f, "WolfHowlRight");
            // The howl sheet is mirrored when facing Left or Down.
            if (Facing == Direction.Left || Facing == Direction.Down)
            {
                mySprite.FlipX = true;
            }
            AudioManager.Play("Wolf_Howl");
        }
        /// <summary>
        /// Switches to Attacking, swaps in a bite pose and spawns a separate EnemyAttack carrying
        /// calculatedAtk as physical damage at a direction-dependent offset from Location; Think
        /// then counts attackTime down to end the hold.
        /// </summary>
        public void Attack(Direction attackDirection)
        {
            myState = WolfMode.Attacking;
            AnimatedSprite attackSprite;
            Vector2 attackLocation;
            switch (attackDirection)
            {
                case Direction.Down:
                    // The default branch covers Left and any other direction, mirroring the
                    // right-facing sheets and placing the bite 20 px left of Location, while Right
                    // places it 40 px right.
                    attackSprite = new AnimatedSprite(false, false, true, 4, 40, 25f, "BiteUp");
                    attackLocation = new Vector2(this.Location.X + 10, this.Location.Y - 10);
                    mySprite = new AnimatedSprite(false, false, true, 2, 60, 5f, "WolfBiteUp");
                    break;
                case Direction.Up:
                    attackSprite = new AnimatedSprite(false, false, true, 4, 40, 25f, "BiteDown");
                    attackLocation = new Vector2(this.Location.X + 10, this.Location.Y + 10);
                    mySprite = new AnimatedSprite(false, false, true, 2, 60, 5f, "WolfBiteDown");
                    break;
                case Direction.Right:
                    attackSprite = new AnimatedSprite(false, false, true, 4, 40, 25f, "BiteRight");
                    attackLocation = new Vector2(this.Location.X + 40, this.Location.Y);
                    mySprite = new AnimatedSprite(false, false, true, 2, 60, 5f, "WolfBiteRight");
                    break;
                default:
                    attackSprite = new AnimatedSprite(false, false, true, 4, 40, 25f, "BiteRight", true, false);
                    attackLocation = new Vector2(this.Location.X - 20, this.Location.Y);
                    mySprite = new AnimatedSprite(false, false, true, 2, 60, 5f, "WolfBiteRight", true, false);
                    break;
            }
            var attack = new EnemyAttack(Name + "Bite", attackLocation, calculatedAtk, DamageType.Physical, 1, attackDirection, attackSprite);
            AudioManager.Play("Wolf_Bite");
            myEM.AddEntity(attack, true);
            attackTime = 1f;
        }
        /// <summary>
        /// Walking animates only while moving, Aggroed always animates, and Howling and Attacking
        /// are set to Paused.
        /// </summary>
        public override void HandleSpritePlayMode()
        {
            if(myState == WolfMode.Walking)
            {
                if (animateWalking)
                    mySprite.MyPlayMode = AnimatedSprite.PlayMode.Playing;
                else
                    mySprite.MyPlayMode = AnimatedSprite.PlayMode.Paused;
            }
            else if (myState == WolfMode.Aggroed)
                mySprite.MyPlayMode = AnimatedSprite.PlayMode.Playing;
            else
                mySprite.MyPlayMode = AnimatedSprite.PlayMode.Paused;
        }
        /// <summary>
        /// Empty override, so touching the wolf does nothing here; its damage comes through the
        /// EnemyAttack that Attack spawns.
        /// </summary>
        public override void HurtPlayer(Entity otherEntity)
        {
        }

        /// <summary>
        /// Produces Wolf,name,tileX,tileY,1,4,level,TRUE or FALSE with canHowl upper-cased, e.g.
        /// Wolf,W1,3,5,1,4,2,TRUE.
        /// </summary>
        public override string ToScriptFormat()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("Wolf," + Name + ",")
                .Append(NearestTileCoords.X + ",")
                .Append(NearestTileCoords.Y + ",")
                .Append(1 + ",")
                .Append(4 + ",");
            sb.Append(level + ",");
            sb.Append(canHowl.ToString().ToUpper());
            return sb.ToString();
        }
    }
}
