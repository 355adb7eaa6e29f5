/*
 * Defines the rabbit enemy, which wanders in eight directions with short stops until it is
 * damaged, then chases or flees. Update picks the sprite sheet from the facing, records damage,
 * calls KeepOnScreen only while unharmed, advances the pause timer, and finally calls
 * Enemy.Update, which runs Think. Think chooses by health: once attacked and above half health it
 * chases the nearest stored player location, below half it flees and removes itself once past the
 * play area, and otherwise it wanders.
 */
using System.Linq;
using System.Text;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace SSH
{
    class Rabbit: Enemy
    {
        #region Fields

        private bool hasBeenAttacked = false;
        private static bool isLoaded = false;

        private bool paused = false;
        /// <summary>
        /// Starts at 0, so the first pause ends on the next frame; later pauses last 0.2 seconds
        /// after the reset below.
        /// </summary>
        private float pauseTime = 0;
        /// <summary>
        /// Seconds of movement before the next pause, reset to 1 each time a pause begins.
        /// </summary>
        private float timeToNextPause = 1;

        #endregion
        #region Constructor and Loading

        public Rabbit(string name, Vector2 location) : base(name, location)
        {
            // Overrides the base defaults; hp starts full at 40.
            this.origin = new Vector2(15, 15);
            this.moveSpeed = 30;
            this.maxHp = 40;
            this.hp = MaxHp;
            this.atk = 9;
            this.magic = 0;
            this.armor = 5;
            this.resistance = 4;
            this.xpWorth = 8;

            if (!isLoaded)
            {
                LoadSprites();
            }
            this.mySprite = new AnimatedSprite(false, true, true, 4, 40, 4f, "RabbitRight");
        }

        public static void LoadSprites()
        {
            if (!isLoaded)
            {
                SpriteManager.AddSpritePair("RabbitRight", "Assets\\Sprites\\EnemySheets\\RabbitRight");
                SpriteManager.AddSpritePair("RabbitUp", "Assets\\Sprites\\EnemySheets\\RabbitUp");
                SpriteManager.AddSpritePair("RabbitDown", "Assets\\Sprites\\EnemySheets\\RabbitDown");
                isLoaded = true;
            }
        }

        #endregion
        #region Update and Draw
        public override void Update(GameTime gameTime)
        {
            switch(this.FourWayFacing)
            {
                case Direction.Down:
                    this.mySprite.SpritePairname = "RabbitUp";
                    break;
                case Direction.Up:
                    this.mySprite.SpritePairname = "RabbitDown";
                    break;
                case Direction.Left:
                    this.mySprite.SpritePairname = "RabbitRight";
                    // Left reuses the right-facing sheet, mirrored.
                    this.mySprite.FlipX = true;
                    break;
                case Direction.Right:
                    this.mySprite.SpritePairname = "RabbitRight";
                    this.mySprite.FlipX = false;
                    break;
            }
            isAttacked();
            // Called only while hasBeenAttacked is false, so a damaged rabbit, including a fleeing
            // one, no longer goes through KeepOnScreen.
            if(!hasBeenAttacked) KeepOnScreen();

            if (paused)
            {
                this.pauseTime -= Entity.timing;
                if (this.pauseTime <= 0)
                {
                    this.paused = false;
                    this.pauseTime = .2f;
                    this.mySprite.Play();
                }
            }
            else
            {
                timeToNextPause -= Entity.timing;
                if(timeToNextPause <= 0)
                {
                    this.paused = true;
                    this.timeToNextPause = 1;
                    this.mySprite.Pause();
                    this.mySprite.CurrentFrame = 0;
                }
            }

            base.Update(gameTime);
        }

        public override void Think(GameTime gameTime)
        {
            // Sets the shared Entity.timing from this frame's elapsed seconds before any movement
            // uses it.
            Entity.timing = (float)gameTime.ElapsedGameTime.TotalSeconds;
            //If you've been hit, start chasing player, own your turf
            if(hasBeenAttacked && hp > MaxHp / 2)
            {
                //Find the one closest (Not necessarily the target)
                float dist = 1000000;
                // Picks the nearest stored location of a player in the game.
                for(int i = 0; i < 4; i++)
                {
                    // Compares distances to playerLoc entries, so the pick depends on the
                    // positions last passed to GetPlayerLoc rather than live ones.
                    if(myEM.GetPlayer(i) != null && dist > Vector2.Distance(this.Location, playerLoc[i]))
                    {
                        this.target = (PlayerIndex)i;
                        dist = Vector2.Distance(this.Location, playerLoc[i]);
                    }
                }

                // A follow radius of 0.1 stops the chase only when the rabbit is practically on
                // top of the player.
                this.location += (this.FollowDirection(.1f)) * this.calculatedMoveSpeed * Entity.timing;
                this.facing = Entity.Get4WayDirection(this.FollowDirection(.1f) * this.calculatedMoveSpeed * Entity.timing);
            }
            else if(hp < MaxHp / 2)
            {
                //Flee
                this.location += (this.FleeDirection(null)) * this.calculatedMoveSpeed * Entity.timing;
                // With MaxHp 40, hp 19 flees, while hp of exactly 20 falls through to wandering
                // even after a hit. Removal happens once location leaves 260 to 1020 in X or -20
                // to 740 in Y.
                if(this.location.X > 1020 || this.location.X < 260 || this.location.Y < -20 || this.location.Y > 740)
                    this.RemoveMe();
                this.facing = Entity.Get4WayDirection(this.FleeDirection(null) * this.calculatedMoveSpeed * Entity.timing);
            }
            else
            {
                //Wander
                if(!paused)
                {
                    WanderEightWay();
                    // A zero wander direction freezes the animation on frame 0.
                    if (this.moveDirection == Vector2.Zero)
                    {
                        this.mySprite.Pause();
                        this.mySprite.CurrentFrame = 0;
                    }
                }
                else
                {
                    this.mySprite.Play();
                }
                
            }
        }


        public override string ToScriptFormat()
        {
            StringBuilder tmp = new StringBuilder();
            tmp.Append("Rabbit" + ",");
            tmp.Append(this.Name);
            tmp.Append("," + this.NearestTileCoords.X);
            tmp.Append("," + this.NearestTileCoords.Y);
            // Gives a line such as Rabbit,r1,4,7,1,4,2, ending with the level.
            tmp.Append(",1,4," + this.level);
            return tmp.ToString();
        }
        #endregion

        public override void HurtPlayer(Entity otherEntity)
        {
            DealPhysDamage(otherEntity);
        }

        public void isAttacked()
        {
            if(hp < maxHp)
            {
                this.hasBeenAttacked = true;
                // Any health below maximum marks the rabbit as attacked and raises its speed from
                // 30 to 100; nothing here resets either one.
                this.moveSpeed = 100;
            }
        }
    }
}
