/*
 * An enemy that wanders until a player comes within 150 units in the direction it faces, then
 * snarls for one second and charges in a straight line at 300 units per second. Think stores the
 * frame time in timing, moves the deer and checks for aggro. Update picks the sprite sheet for the
 * current state and facing, and runs the timers that move it from snarling to charging to walking.
 * A charge ends after two seconds, on leaving the screen or touching scenery, or on hitting a
 * player, and is followed by a three-second cooldown before it can aggro again.
 */
using System.Linq;
using System.Text;

namespace SSH
{
    class Deer : Enemy
    {
        /// <summary>
        /// Walking, Aggroed and Attacking form a cycle, with Aggroed as the snarl before a charge.
        /// </summary>
        enum DeerState
        {
            Walking,
            Aggroed,
            Attacking,
            
        }
        static bool isLoaded = false;
        DeerState myState = DeerState.Walking;
        /// <summary>
        /// Compared with myState at the start of Update so the animation restarts from frame 0 on
        /// each state change.
        /// </summary>
        DeerState prevState = DeerState.Walking;
        /// <summary>
        /// Set once when the deer aggroes and kept for the whole charge, so the charge does not
        /// turn.
        /// </summary>
        Direction chargeDirection;
        /// <summary>
        /// Seconds left in a charge; reset to 2 once the cooldown ends.
        /// </summary>
        float chargeTime = 2.0f;
        float cooldownTime = 3.0f;
        /// <summary>
        /// Seconds of snarling before the charge; reset to 1 as the charge starts.
        /// </summary>
        float snarlTime = 1.0f;
        bool onCooldown = false;
        /// <summary>
        /// Makes the snarl sound play only once per aggro.
        /// </summary>
        bool hasSnarled = false;

        public Deer(string name, Microsoft.Xna.Framework.Vector2 location) : base(name, location)
        {
            moveDirection = Microsoft.Xna.Framework.Vector2.Zero;
            origin = new Microsoft.Xna.Framework.Vector2(45, 40);
            moveSpeed = 30;
            maxHp = 50;
            hp = MaxHp;
            atk = 20;
            magic = 0;
            armor = 5;
            resistance = 4;
            xpWorth = 8;
            // Sprites are registered on the first construction; LoadSprites checks the same flag.
            if (!isLoaded)
            {
                LoadSprites();
            }
            mySprite = new AnimatedSprite(false, true, true, 4, 55, 3f, "DeerWalkRight"); // Name is easy to write, but is obscure
        }

        public static void LoadSprites()
        {
            if (!isLoaded)
            {
                SpriteManager.AddSpritePair("DeerWalkDown", "Assets\\Sprites\\EnemySheets\\DeerDown");
                SpriteManager.AddSpritePair("DeerWalkUp", "Assets\\Sprites\\EnemySheets\\DeerUp");
                SpriteManager.AddSpritePair("DeerWalkRight", "Assets\\Sprites\\EnemySheets\\DeerRight");
                SpriteManager.AddSpritePair("DeerRightSnarl", "Assets\\Sprites\\EnemySheets\\DeerRightSnarl");
                SpriteManager.AddSpritePair("DeerUpSnarl", "Assets\\Sprites\\EnemySheets\\DeerUpSnarl");
                SpriteManager.AddSpritePair("DeerDownSnarl", "Assets\\Sprites\\EnemySheets\\DeerDownSnarl");
                SpriteManager.AddSpritePair("DeerRightCharge", "Assets\\Sprites\\EnemySheets\\DeerChargeRight");
                SpriteManager.AddSpritePair("DeerDownCharge", "Assets\\Sprites\\EnemySheets\\DeerChargeDown");
                SpriteManager.AddSpritePair("DeerUpCharge", "Assets\\Sprites\\EnemySheets\\DeerChargeUp");
                isLoaded = true;
            }
        }

        public override void Update(Microsoft.Xna.Framework.GameTime gameTime)
        {
            // In each state, one sheet serves both left and right, flipped for left at 55 pixels a
            // frame, and separate 32-pixel sheets serve up and down.
            if (myState != prevState)
            {
                mySprite.CurrentFrame = 0;
            }
            if (myState == DeerState.Walking)
            {
                switch (FourWayFacing)
                {
                    case Direction.Right:
                        mySprite.SpritePairname = "DeerWalkRight";
                        mySprite.FrameWidth = 55;
                        mySprite.FlipX = false;
                        break;
                    case Direction.Left:
                        mySprite.SpritePairname = "DeerWalkRight";
                        mySprite.FrameWidth = 55;
                        mySprite.FlipX = true;
                        break;
                    case Direction.Up:
                        mySprite.SpritePairname = "DeerWalkDown";
                        mySprite.FlipX = false;
                        mySprite.FrameWidth = 32;
                        break;
                    case Direction.Down:
                        mySprite.SpritePairname = "DeerWalkUp";
                        mySprite.FlipX = false;
                        mySprite.FrameWidth = 32;
                        break;
                }
            }
            else if (myState == DeerState.Aggroed)
            {
                switch (FourWayFacing)
                {
                    case Direction.Right:
                        mySprite.SpritePairname = "DeerRightSnarl";
                        mySprite.FrameWidth = 55;
                        mySprite.FlipX = false;
                        break;
                    case Direction.Left:
                        mySprite.SpritePairname = "DeerRightSnarl";
                        mySprite.FrameWidth = 55;
                        mySprite.FlipX = true;
                        break;
                    case Direction.Up:
                        mySprite.SpritePairname = "DeerDownSnarl";
                        mySprite.FlipX = false;
                        mySprite.FrameWidth = 32;
                        break;
                    case Direction.Down:
                        mySprite.SpritePairname = "DeerUpSnarl";
                        mySprite.FlipX = false;
                        mySprite.FrameWidth = 32;
                        break;
                }
            }
            else if (myState == DeerState.Attacking)
            {
                switch (FourWayFacing)
                {
                    case Direction.Right:
                        mySprite.SpritePairname = "DeerRightCharge";
                        mySprite.FrameWidth = 55;
                        mySprite.FlipX = false;
                        break;
                    case Direction.Left:
                        mySprite.SpritePairname = "DeerRightCharge";
                        mySprite.FrameWidth = 55;
                        mySprite.FlipX = true;
                        break;
                    case Direction.Up:
                        mySprite.SpritePairname = "DeerDownCharge";
                        mySprite.FlipX = false;
                        mySprite.FrameWidth = 32;
                        break;
                    case Direction.Down:
                        mySprite.SpritePairname = "DeerUpCharge";
                        mySprite.FlipX = false;
                        mySprite.FrameWidth = 32;
                        break;
                }
            }
            // A charge is cut to zero when WentTooFar reports the deer offscreen or touching
            // scenery. Either way the deer returns to walking with a three-second cooldown.
            if (myState == DeerState.Attacking)
            {
                if (WentTooFar()) // If the enemy is no longer onscreen
                {
                    chargeTime = 0;
                }
                chargeTime -= timing;
                if (chargeTime <= 0)
                {
                    myState = DeerState.Walking;
                    cooldownTime = 3.0f;
                    onCooldown = true;
                }
            }
            else if (myState == DeerState.Walking)
            {
                // The cooldown counts down only while walking; when it runs out, the charge timer
                // and snarl flag are reset and aggro is allowed again.
                cooldownTime -= timing;
                if (cooldownTime <= 0)
                {
                    chargeTime = 2.0f;
                    onCooldown = false;
                    hasSnarled = false;
                }
            }
            else if (myState == DeerState.Aggroed)
            {
                if (mySprite.CurrentFrame == 3)
                {
                    mySprite.CurrentFrame = 3;
                }
                // When snarlTime runs out, the state switches to Attacking.
                snarlTime -= timing;
                if (snarlTime <= 0)
                {
                    snarlTime = 1.0f;
                    myState = DeerState.Attacking;
                    // The charge sound plays once, as the charge starts.
                    AudioManager.Play("deerCharge");
                }

                if (!hasSnarled)
                {
                    AudioManager.Play("deerSnarl");
                    hasSnarled = true;
                }
            }
            prevState = myState;
            base.Update(gameTime);
        }

        public override void Draw()
        {
            base.Draw();
        }

        public override void Think(Microsoft.Xna.Framework.GameTime gameTime)
        {
            timing = (float)gameTime.ElapsedGameTime.TotalSeconds;

            if (myState == DeerState.Walking)
            {
                // The animation plays only while WanderFourWay has chosen a nonzero move
                // direction.
                WanderFourWay();
                if (moveDirection != Microsoft.Xna.Framework.Vector2.Zero) // If is moving, play the animation
                {
                    mySprite.Play();
                }
                else // Not moving, stop the animation
                {
                    mySprite.Pause();
                }
                // Aggro needs no cooldown, a player within 150 units of ScreenOrigin, and that
                // player's four-way direction matching the facing. When several players qualify,
                // the last in index order sets chargeDirection.
                for (int i = 0; i < 4; i++) // For all players
                {
                    if(!onCooldown && Microsoft.Xna.Framework.Vector2.Distance(ScreenOrigin, playerLoc[i]) <= 150)
                    {
                        if(Entity.Get4WayDirection(playerLoc[i] - ScreenOrigin) == FourWayFacing) // If the player is the same 4 way direction as the deer
                        {
                            myState = DeerState.Aggroed;
                            chargeDirection = Get4WayDirection(playerLoc[i] - ScreenOrigin);
                        }
                    }
                }
            }
            else if(myState == DeerState.Attacking)
            {
                // Each charge direction moves the deer 300 units per second along one axis, scaled
                // by timing.
                switch(chargeDirection)
                {
                    case Direction.Up:
                        location.Y += timing * 300;
                        break;
                    case Direction.Down:
                        location.Y -= timing * 300;
                        break;
                    case Direction.Right:
                        location.X += timing * 300;
                        break;
                    case Direction.Left:
                        location.X -= timing * 300;
                        break;
                }
            }
        }

        protected override void ExecuteSingleMessage(string message)
        {
            // Do nothing, nothing to do here.
        }

        /// <summary>
        /// Any contact deals physical damage once. A player hit during a charge takes it a second
        /// time, and the charge ends on the next Update.
        /// </summary>
        public override void HurtPlayer(Entity otherEntity)
        {
            DealPhysDamage(otherEntity);
            if(otherEntity is PlayerCharacter && myState == DeerState.Attacking)
            {
                DealPhysDamage(otherEntity);
                chargeTime = 0;
            }
        }

        /// <summary>
        /// Emits a comma-separated line: "Deer", the name, the nearest tile X and Y, the fixed
        /// fields 1 and 4, the level and a trailing comma.
        /// </summary>
        public override string ToScriptFormat()
        {
            StringBuilder toPrint = new StringBuilder();
            toPrint.Append("Deer,")
                .Append(Name)
                .Append(",")
                .Append(NearestTileCoords.X)
                .Append(",")
                .Append(NearestTileCoords.Y)
                .Append(",1,4,")
                .Append(this.level)
                .Append(",");
            return toPrint.ToString();
        }

        /// <summary>
        /// True when ScreenOrigin is at or past the left or right buffer, outside 0 to 720
        /// vertically, or colliding with any Scenery entity.
        /// </summary>
        public bool WentTooFar()
        {
            bool toReturn = false;

            if (ScreenOrigin.X <= GameOptions.GAME_SCREEN_LEFT_BAR_BUFFER || ScreenOrigin.X >= GameOptions.GAME_SCREEN_RIGHT_BAR_BUFFER) // If the enemy went offscreen
            {
                toReturn = true;
            }
            else if (ScreenOrigin.Y >= 720 || ScreenOrigin.Y <= 0)
            {
                toReturn = true;
            }
            else if (CollisionManager.CollisionCheck(this, myEM.GetAllByType(typeof(Scenery)), false)) // Or the player hit scenery
            {
                toReturn = true;
            }

            return toReturn;
        }
    }
}
