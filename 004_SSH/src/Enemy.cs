/*
 * Supplies the shared behavior of every enemy: stats, target selection, movement helpers and
 * per-player hit cooldowns. Each Update first checks whether the enemy has bumped 25 or more times
 * and, if so, forces a 0.75 second walk in a rotated direction. Otherwise it calls the subclass's
 * Think, unless the enemy is stunned or scared, in which case only the sprite play mode is set.
 * Think implementations pick a player with the Aquire methods, steer with FollowDirection,
 * FleeDirection or the Wander methods, and move by calculatedMoveSpeed times the shared per-frame
 * Entity.timing. Death outside a room change pays xpWorth to every present player and may drop
 * Mana Goo.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace SSH
{
    public abstract class Enemy : Entity
    {
        //Enemies can measure and compare players, either by strength or proximity.
        //They will automatically disregard players who are not in the game (dead).

        //You can extend the abstract enemy class to make enemy templates that are ready-made for the various shenanigans.

        protected int level;
        /// <summary>
        /// Paid in full to each present player when the enemy dies other than by a room change.
        /// </summary>
        protected int xpWorth;
        /// <summary>
        /// Last known position for each player slot, written by GetPlayerLoc; a slot keeps its old
        /// value when its argument is null.
        /// </summary>
        protected Vector2[] playerLoc = new Vector2[4];
        /// <summary>
        /// Seconds left, per player slot, during which that player cannot damage this enemy; Update
        /// lowers every entry each frame, so the values drift below zero.
        /// </summary>
        protected float[] invincibilityTimes = new float[4];
        /// <summary>
        /// Player slot that FollowDirection and FleeDirection steer relative to; the Aquire methods
        /// overwrite it.
        /// </summary>
        protected PlayerIndex target;
        protected float aggroDistance;

        /// <summary>
        /// Countdown to the next wander direction change; starting at zero makes the first Wander
        /// call choose a direction at once.
        /// </summary>
        private float currentWanderTime;
        private float maxWanderTime;
        protected Vector2 moveDirection;
        protected bool animateWalking;
        /// <summary>
        /// After a screen-edge bounce, startResetTime blocks further edge bounces until resetTime
        /// has counted down one second, so an enemy still past the edge is not reversed again on
        /// every frame.
        /// </summary>
        private float resetTime;
        private bool startResetTime;
        /// <summary>
        /// Index into triedThisWay for the unstick routine in Update.
        /// </summary>
        private int whichWay = 0;
        /// <summary>
        /// Seconds left of a forced walk in goDirection; while it is positive, Think is not called.
        /// </summary>
        private float findTime;
        /// <summary>
        /// Once it reaches 25, Update starts the unstick walk; it is zeroed on every frame of that
        /// walk.
        /// </summary>
        private int bumpTimes;

        private Direction goDirection;
        /// <summary>
        /// One flag per step of the unstick cycle, all cleared together once whichWay reaches 4.
        /// </summary>
        private bool[] triedThisWay = new bool[4];

        public static bool isLoaded = false;

        /// <summary>
        /// Called from Update only when no forced walk is running and the enemy has neither Stun
        /// nor Scared.
        /// </summary>
        public abstract void Think(GameTime gametime);

        public abstract void HurtPlayer(Entity otherEntity);

        /// <summary>
        /// Builds a new list on every read, holding only the EnemyAttack type.
        /// </summary>
        protected override LinkedList<System.Type> CollisionExceptions
        {
            get
            {
                LinkedList<System.Type> exceptions = new LinkedList<Type>();
                exceptions.AddLast(typeof(EnemyAttack));
                return exceptions;
            }
        }

        /// <summary>
        /// If an index >= 0 is given, this checks if the player is invincible in their name, only for their bullets, attacks, etc.
        /// If -1 to -4, or whatever, is given, you will always be hurt by the player, for monster/monster differences.
        /// </summary>
        public bool CanBeDamagedByPlayer(int? playerIndex)
        {
            // A null index, or one outside 0 to 3, always allows damage. For example, slot 2 with
            // 0.3 seconds left returns false, and with -0.1 left it returns true.
            if(playerIndex != null && playerIndex < 4 && playerIndex >= 0)
            {
                if(invincibilityTimes[playerIndex.Value] <= 0)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            else
            {
                return true;
            }
        }

        public int BumpTimes
        {
            get
            {
                return this.bumpTimes;
            }
            set
            {
                this.bumpTimes = value;
            }
        }

        public int Level
        {
            get
            {
                return this.level;
            }
            set
            {
                // Zero or negative levels are stored as 1.
                if(value < 1) value = 1;
                this.level = value;
            }
        }

        public float[] InvincibilityTimes
        {
            get
            {
                return this.invincibilityTimes;
            }
            // Replaces the array itself; Update decrements indices 0 to 3, so any new array needs
            // at least four entries.
            set
            {
                this.invincibilityTimes = value;
            }
        }

        protected int XpWorth
        {
            get
            {
                return this.xpWorth;
            }
        }

        public float AggroDistance
        {
            get
            {
                return this.aggroDistance;
            }
            set
            {
                this.aggroDistance = value;
            }
        }

        ///<summary> Constructors </summary>
        public Enemy(string name) : this(name, Vector2.Zero, Vector2.Zero, null){}
        public Enemy(string name, Vector2 location) : this(name, location, Vector2.Zero, null){}
        public Enemy(string name, Vector2 location, Vector2 origin) : this(name, location, origin, null){}
        public Enemy(string name, Vector2 location, AnimatedSprite mySprite) : this(name, location, Vector2.Zero, mySprite){}
        public Enemy(string name, float locationX, float locationY) : this(name, new Vector2(locationX, locationY), Vector2.Zero, null){}
        public Enemy(string name, float locationX, float locationY, float originX, float originY) : this(name, new Vector2(locationX, locationY), new Vector2(originX, originY), null){}
        public Enemy(string name, float locationX, float locationY, AnimatedSprite mySprite) : this(name, new Vector2(locationX, locationY), Vector2.Zero, mySprite){}
        public Enemy(string name, float locationX, float locationY, float originX, float originY, AnimatedSprite mySprite) : this(name, new Vector2(locationX, locationY), new Vector2(originX, originY), mySprite){}

        /// <summary>
        /// Every stat starts at 1; subclass constructors run after this one and overwrite the
        /// values they need.
        /// </summary>
        public Enemy(string name, Vector2 location, Vector2 origin, AnimatedSprite mySprite) : base(name, location, origin, mySprite)
        {
            this.hp = 1;
            this.maxHp = 1;
            this.atk = 1;
            this.armor = 1;
            this.magic = 1;
            this.resistance = 1;
            this.moveSpeed = 1;

            this.level = 1;
            for(int i = 0; i < 4; i++) this.invincibilityTimes[i] = 0;

            this.aggroDistance = 1;
            this.resetTime = 1;
            this.maxWanderTime = 3;
            this.currentWanderTime = 0;
            this.moveDirection = Vector2.Zero;
            this.animateWalking = true;
            this.target = PlayerIndex.One;
            this.bumpTimes = 0;
            this.findTime = 0;

            for(int i = 0; i < 4; i++)
            {
                this.triedThisWay[i] = false;
            }

            // Registers the HP bar sprite pairs once for all enemies.
            if (!isLoaded)
            {
                LoadSprites();
            }
        }

        public static void LoadSprites()
        {
            if(!isLoaded)
            {
                SpriteManager.AddSpritePair("HpBarOuterLarge", "Assets\\Sprites\\Icons\\HpBarOuterLarge");
                SpriteManager.AddSpritePair("HpBarInnerLarge", "Assets\\Sprites\\Icons\\HpBarInnerLarge");
                isLoaded = true;
            }
        }

        public override void Update(GameTime gameTime)
        {
            base.Update(gameTime);
            // Unstick routine: it sets a 0.75 second forced walk. If the current triedThisWay slot
            // is unmarked, it turns goDirection one step clockwise and marks the slot; if the slot
            // is already marked, it only advances whichWay, so that walk uses goDirection
            // unrotated. Because the forced walk below zeroes bumpTimes, this block runs once per
            // 25 bumps.
            if (bumpTimes >= 25)
            {
                findTime = .75f;
                // After four rounds the cycle starts over with all slots cleared.
                if (whichWay >= 4)
                {
                    whichWay = 0;
                    for (int i = 0; i < 4; i++)
                    {
                        this.triedThisWay[i] = false;
                    }
                }
                // Every facing runs the same steps, so the outcome does not depend on
                // FourWayFacing.
                switch(this.FourWayFacing)
                {
                    case Direction.Up:
                        if(!triedThisWay[whichWay])
                        {
                            this.goDirection = this.nextDirection(this.goDirection);
                            this.triedThisWay[whichWay] = true;
                        }
                        else
                        {
                            whichWay++;
                        }
                        break;
                    case Direction.Right:
                        if (!triedThisWay[whichWay])
                        {
                            this.goDirection = this.nextDirection(this.goDirection);
                            this.triedThisWay[whichWay] = true;
                        }
                        else
                        {
                            whichWay++;
                        }
                        break;
                    case Direction.Left:
                        if (!triedThisWay[whichWay])
                        {
                            this.goDirection = this.nextDirection(this.goDirection);
                            this.triedThisWay[whichWay] = true;
                        }
                        else
                        {
                            whichWay++;
                        }
                        break;
                    default:
                        if (!triedThisWay[whichWay])
                        {
                            this.goDirection = this.nextDirection(this.goDirection);
                            this.triedThisWay[whichWay] = true;
                        }
                        else
                        {
                            whichWay++;
                        }
                        break;
                }
            }

            if(findTime <= 0)
            {
                if (!HasBuff(BuffsDebuffs.Stun) && !HasBuff(BuffsDebuffs.Scared))
                {
                    Think(gameTime);
                }
                else
                {
                    HandleSpritePlayMode();
                }
                // Keeps goDirection equal to the current facing, so the next unstick rotation
                // starts from where the enemy last faced.
                this.goDirection = this.FourWayFacing;
            }
            else if (findTime > 0)
            {
                // Zeroing the bump count here stops the unstick block from re-arming during the
                // walk.
                this.bumpTimes = 0;
                this.WalkDirection(this.goDirection);
                this.findTime -= Entity.timing;
            }

            if (startResetTime)
            {
                this.resetTime -= Entity.timing;
                if (this.resetTime <= 0)
                {
                    this.resetTime = 1;
                    this.startResetTime = false;
                }
            }
            // Runs every frame, even during a forced walk or a stun, so cooldowns keep expiring.
            for (int i = 0; i < 4; i++) this.invincibilityTimes[i] -= Entity.timing;
        }

        public override void Draw()
        {
            base.Draw();
        }

        public virtual void Attack()
        {
        }

        /// <summary> Gives a direction from an enemy to the target. </summary>
        public virtual Vector2 FleeDirection(float? fleeRadius = null)
        {
            // Returns the unit vector from the target player toward this enemy; for example, an
            // enemy at (10,0) and a player at (0,0) give (1,0). With a fleeRadius, a player at or
            // beyond that distance yields zero, and a missing target always yields zero.
            if(myEM.GetPlayer((int)target) != null)
            {
                if (fleeRadius != null && Vector2.Distance(this.ScreenOrigin, myEM.GetPlayer((int)target).ScreenOrigin) >= fleeRadius)
                {
                    return Vector2.Zero;
                }
                else
                {
                    Vector2 dirVec = new Vector2();
                    dirVec.X = this.ScreenOrigin.X - myEM.GetPlayer((int)target).ScreenOrigin.X;
                    dirVec.Y = this.ScreenOrigin.Y - myEM.GetPlayer((int)target).ScreenOrigin.Y;
                    dirVec.Normalize();
                    return dirVec;
                }
            }
            return Vector2.Zero;
        }

        /// <summary> Gives a direction to go from an enemy to the target. </summary>
        public virtual Vector2 FollowDirection(float followRadius = 0)
        {
            // Returns zero when the target slot is empty or the player is within followRadius;
            // otherwise it returns the unit vector toward the player, so going from (0,0) to (3,4)
            // gives (0.6,0.8).
            if(myEM.GetPlayer((int)target) == null || Vector2.Distance(this.ScreenOrigin, myEM.GetPlayer((int)target).ScreenOrigin) <= followRadius)
            {
                return Vector2.Zero;
            }
            else
            {
                Vector2 dirVec = myEM.GetPlayer((int)target).ScreenOrigin - this.ScreenOrigin;
                dirVec.Normalize();
                return dirVec;
            }
        }

        /// <summary> Returns the player dummy if there are no players. Also sets the enemy's target to the player.</summary>
        public virtual PlayerCharacter AquireStrongTarget()
        {
            //Start with the dummy target, so if there are no players in the game, we'll return that dummy instead of null.
            PlayerCharacter strongTarget = PlayerCharacter.MakeDummy(this.ScreenOrigin);
            // Starts at 0 with a strict comparison, so a player whose attack plus magic is 0 is
            // never chosen and ties keep the lower slot. With no qualifying player, the dummy is
            // returned and target is left unchanged.
            float totalAttack = 0f;
            for (int i = 0; i < 4; i++)
            {
                if (myEM.GetPlayer(i) != null)
                {
                    float nextAttack = myEM.GetPlayer(i).calculatedAtk + myEM.GetPlayer(i).calculatedMagic;
                    if (nextAttack > totalAttack)
                    {
                        totalAttack = nextAttack;
                        strongTarget = myEM.GetPlayer(i);
                        this.target = (PlayerIndex)i;
                    }
                }
            }

            return strongTarget;
        }

        /// <summary> Returns the player dummy if there are no players. Also sets the enemy's target to the player.</summary>
        public virtual PlayerCharacter AquireWeakTarget()
        {
            //Start with the dummy target, so if there are no players in the game, it'll return that dummy.
            PlayerCharacter weakTarget = PlayerCharacter.MakeDummy(this.ScreenOrigin);
            // The lowest Hp to MaxHp ratio wins, starting from 101. Ties keep the lower slot, and
            // with no present player the dummy is returned and target is left unchanged.
            float percHealth = 101f;
            for (int i = 0; i < 4; i++)
            {
                if (myEM.GetPlayer(i) != null)
                {
                    float nextPercHealth = (myEM.GetPlayer(i).Hp / myEM.GetPlayer(i).MaxHp);
                    if (nextPercHealth < percHealth)
                    {
                        percHealth = nextPercHealth;
                        weakTarget = myEM.GetPlayer(i);
                        this.target = (PlayerIndex)i;
                    }
                }
            }
            return weakTarget;
        }

        /// <summary> Returns the player dummy if there are no players. Also sets the enemy's target to the player.</summary>
        public virtual PlayerCharacter AquireCloseTarget()
        {
            //Start with the dummy target, so if there are no players in the game, it'll return that dummy.
            PlayerCharacter closestTarget = PlayerCharacter.MakeDummy(this.ScreenOrigin);
            // Measured between Location values, not screen origins; players 10000 or more away are
            // never picked.
            float shortestDistance = 10000f;
            for (int i = 0; i < 4; i++)
            {
                if (myEM.GetPlayer(i) != null)
                {
                    if ((Vector2.Distance(this.Location, myEM.GetPlayer(i).Location) < shortestDistance))
                    {
                        closestTarget = myEM.GetPlayer(i);
                        shortestDistance = Vector2.Distance(this.Location, myEM.GetPlayer(i).Location);
                        this.target = (PlayerIndex)i;
                    }
                }
            }

            return closestTarget;
        }

        /// <summary>
        /// Each non-null argument overwrites the matching slot of playerLoc, in player order one to
        /// four.
        /// </summary>
        public void GetPlayerLoc(Vector2? p1Loc, Vector2? p2Loc, Vector2? p3Loc, Vector2? p4Loc)
        {
            if (p1Loc != null)
            {
                playerLoc[0] = p1Loc.Value;
            }
            if (p2Loc != null)
            {
                playerLoc[1] = p2Loc.Value;
            }
            if (p3Loc != null)
            {
                playerLoc[2] = p3Loc.Value;
            }
            if (p4Loc != null)
            {
                playerLoc[3] = p4Loc.Value;
            }
        }

        /// <summary>
        /// Used by Update in place of Think while the enemy is stunned or scared.
        /// </summary>
        public virtual void HandleSpritePlayMode()
        {
            if (animateWalking)
                this.mySprite.MyPlayMode = AnimatedSprite.PlayMode.Playing;
            else
                this.mySprite.MyPlayMode = AnimatedSprite.PlayMode.Paused;
        }

        /// <summary> Enemy's wander somewhat randomly, and bounce off the walls of the screen. </summary>
        public void WanderFourWay()
        {
            // Every maxWanderTime seconds, 3 by default, a new direction is drawn; a zero vector
            // stops the walk animation.
            this.currentWanderTime -= Entity.timing;
            if (currentWanderTime <= 0)
            {
                moveDirection = GetNewWanderDirection(true);
                if (moveDirection != Vector2.Zero)
                    animateWalking = true;
                else
                    animateWalking = false;
                currentWanderTime = maxWanderTime;
            }
            if (moveDirection != Vector2.Zero)
            {
                // Normalizing keeps the speed equal to calculatedMoveSpeed whatever length the new
                // direction had; at speed 30 and a timing of 0.02 seconds, the step is 0.6.
                moveDirection.Normalize();
                this.location += moveDirection * this.calculatedMoveSpeed * Entity.timing;
            }


            // Edge bounces: passing a side buffer reverses X, and passing the top or 720 reverses
            // Y; either one starts the one second lockout. Scenery contact, checked only when
            // neither bounce fires, draws a fresh four-way direction.
            if (!startResetTime && (ScreenOrigin.X <= GameOptions.GAME_SCREEN_LEFT_BAR_BUFFER ||
                                   ScreenOrigin.X >= GameOptions.GAME_SCREEN_RIGHT_BAR_BUFFER))
            {
                moveDirection = new Vector2(-moveDirection.X, moveDirection.Y);
                startResetTime = true;
            }
            else if (!startResetTime && (ScreenOrigin.Y >= 720 ||
                                        ScreenOrigin.Y <= 0))
            {
                moveDirection = new Vector2(moveDirection.X, -moveDirection.Y);
                startResetTime = true;
            }
            else if (CollisionManager.CollisionCheck(this, myEM.GetAllByType(typeof(Scenery)), false))
            {
                moveDirection = GetNewWanderDirection(true);
            }

            // Facing follows moveDirection, so a bounce or a new direction also turns the sprite.
            this.facing = Entity.Get4WayDirection(moveDirection);
        }

        /// <summary> Enemy's wander somewhat randomly, and bounce off the walls of the screen. </summary>
        public void WanderEightWay()
        {
            // Takes the same steps as WanderFourWay, except that directions may be diagonal and
            // facing is taken in eight ways.
            this.currentWanderTime -= Entity.timing;
            if (currentWanderTime <= 0)
            {
                moveDirection = GetNewWanderDirection(false);
                if (moveDirection != Vector2.Zero)
                    animateWalking = true;
                else
                    animateWalking = false;
                currentWanderTime = maxWanderTime;
            }
            if (moveDirection != Vector2.Zero)
            {
                moveDirection.Normalize();
                this.location += moveDirection * this.calculatedMoveSpeed * Entity.timing;
            }

            if (!startResetTime && (ScreenOrigin.X <= GameOptions.GAME_SCREEN_LEFT_BAR_BUFFER ||
                                    ScreenOrigin.X >= GameOptions.GAME_SCREEN_RIGHT_BAR_BUFFER))
            {
                moveDirection = new Vector2(-moveDirection.X, moveDirection.Y);
                startResetTime = true;
            }
            else if (!startResetTime && (ScreenOrigin.Y >= 720 ||
                                        ScreenOrigin.Y <= 0))
            {
                moveDirection = new Vector2(moveDirection.X, -moveDirection.Y);
                startResetTime = true;
            }
            else if (CollisionManager.CollisionCheck(this, myEM.GetAllByType(typeof(Scenery)), false))
            {
                moveDirection = GetNewWanderDirection(false);
            }

            this.facing = Entity.Get8WayDirection(moveDirection);
        }

        public override void DoCollision(Entity otherEntity)
        {
            // A player is damaged through the subclass's HurtPlayer and then pushed away; another
            // enemy is only pushed away; other entities have no effect here.
            if (otherEntity is PlayerCharacter)
            {
                HurtPlayer((PlayerCharacter)otherEntity);
                PushAway(otherEntity, true);
            }
            else if(otherEntity is Enemy)
            {
                
                PushAway(otherEntity, true);
            }
        }

        public override void Die(bool fromRoomChange)
        {
            // base.Die runs first, and the rewards below apply only to deaths that are not room
            // changes.
            base.Die(fromRoomChange);

            if (!fromRoomChange)
            {
                for (int i = 0; i < 4; i++)
                {
                    if (myEM.GetPlayer(i) != null)
                    {
                        myEM.GetPlayer(i).IncrementXp(xpWorth);
                    }
                }

                //Chance to drop Mana Goo
                float dropChance = (float)RandomManagement.randomizer.Next(0, 10);
                // Next(0, 10) returns 0 to 9, so only 7, 8 or 9 pass, a 3 in 10 chance; the goo is
                // placed at the enemy's location.
                if(dropChance > 6)
                {
                    ManaGoo goo = new ManaGoo("name", this.location);
                    myEM.AddEntity(goo, true);
                }
            }
        }

        /// <summary>
        /// Moves one frame's worth of calculatedMoveSpeed along a single axis, with screen Y
        /// growing downward, so Up subtracts from Y. Any other Direction value leaves both position
        /// and facing unchanged.
        /// </summary>
        public void WalkDirection(Direction wayToGo)
        {
            switch(wayToGo)
            {
                case Direction.Up:
                    facing = Direction.Down;
                    this.location.Y -= (this.calculatedMoveSpeed) * Entity.timing;
                    break;
                case Direction.Right:
                    facing = Direction.Right;
                    this.location.X += (this.calculatedMoveSpeed) * Entity.timing;
                    break;
                case Direction.Down:
                    facing = Direction.Up;
                    this.location.Y += (this.calculatedMoveSpeed) * Entity.timing;
                    break;
                case Direction.Left:
                    facing = Direction.Left;
                    this.location.X -= (this.calculatedMoveSpeed) * Entity.timing;
                    break;
            }
        }

        /// <summary>
        /// Turns clockwise: Up to Right, Right to Down, Down to Left, Left to Up; any other value
        /// gives Right.
        /// </summary>
        public Direction nextDirection(Direction curDir)
        {
            Direction newDir = Direction.Right;
            switch (curDir)
            {
                case Direction.Up:
                    newDir = Direction.Right;
                    break;
                case Direction.Right:
                    newDir = Direction.Down;
                    break;
                case Direction.Down:
                    newDir = Direction.Left;
                    break;
                case Direction.Left:
                    newDir = Direction.Up;
                    break;
            }
            return newDir;
        }

    }
}
