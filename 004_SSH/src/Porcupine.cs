/*
 * Porcupine is an enemy that wanders in four directions and, when a player comes close, fires a
 * volley of spines and then cools down. Think checks the four player positions and calls Attack,
 * which spawns the spines and sets two flags. Update counts those flags down with two timers:
 * fireTime (2 s) while waitingForSpikes is set and rechargeTime (4 s) while recharging is set,
 * resetting each when it runs out. While waitingForSpikes is set, Think stops wandering and
 * HandleSpritePlayMode pauses the animation. The sprite sheets are loaded once per process,
 * guarded by a static flag.
 */
using System.Linq;
using System.Xml.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Graphics;
using System.Text;

namespace SSH
{
    //Outputs:
    //Porcupine,PorcupineName,xIndex,yIndex,1,4 followed by Level
    class Porcupine : Enemy
    {
        private static bool isLoaded = false; 

        private bool recharging = false;
        private double rechargeTime = 4;

        private bool waitingForSpikes = false;
        private double fireTime = 2;

        private Vector2 center;

        private bool playSound = false;

        /// <summary>
        /// Porcupine is an enemy with a unique attack that shoots spines in random directions
        /// </summary>
        public Porcupine(string name, Vector2 location) : base(name, location)
        {
            

            // The spine spawn point sits at a fixed offset from location; Update recomputes it
            // every frame so it follows the porcupine.
            this.center = new Vector2(base.location.X + 9, base.location.Y + 20);

            base.origin = new Vector2(20f, 20f);

            base.moveSpeed = 75;

            base.maxHp = 50f;
            base.aggroDistance = 100f;

            base.hp = MaxHp;

            base.atk = 7f;
            base.magic = 12f;
            base.armor = 5f;
            base.resistance = 10f;
            base.xpWorth = 8;
            playSound = false;

            if (!isLoaded)
            {
                LoadSprites();
            }
            base.mySprite = new AnimatedSprite(false, true, true, 4, 40, 5f, "PorcupineDown");
            this.recharging = false;
            base.moveDirection = new Vector2(1, 0);
            base.animateWalking = false;

            this.waitingForSpikes = false;
        }

        public static void LoadSprites()
        {
            if (!isLoaded)
            {
                SpriteManager.AddSpritePair("PorcupineUp", @"Assets\Sprites\EnemySheets\PorcupineUp");
                SpriteManager.AddSpritePair("PorcupineRight", @"Assets\Sprites\EnemySheets\PorcupineRight");
                SpriteManager.AddSpritePair("PorcupineDown", @"Assets\Sprites\EnemySheets\PorcupineDown");
                SpriteManager.AddSpritePair("PorcSpike", @"Assets\Sprites\EnemyProjectileSheets\PorcupineSpines");
                isLoaded = true;
            }
        }

        public override void Update(GameTime gameTime)
        {

            if (base.facing == Direction.Up)
            {
                base.mySprite.SpritePairname = "PorcupineDown";
                mySprite.FlipX = false;
            }
            if (base.facing == Direction.Right)
            {
                base.mySprite.SpritePairname = "PorcupineRight";
                mySprite.FlipX = false;
            }
            if (base.facing == Direction.Down)
            {
                base.mySprite.SpritePairname = "PorcupineUp";
                mySprite.FlipX = false;
            }
            // Left has no sheet of its own and reuses PorcupineRight mirrored with FlipX.
            if (base.facing == Direction.Left)
            {
                base.mySprite.SpritePairname = "PorcupineRight";
                mySprite.FlipX = true;
            }

            //Update porc center 
            this.center = new Vector2(base.location.X + 9, base.location.Y + 20);

            if (waitingForSpikes)
            {
                // The needle sound plays once per volley, because playSound is only cleared when
                // the recharge ends in the block further down.
                this.fireTime -= (float)gameTime.ElapsedGameTime.TotalSeconds;

                //plays the spike sound effect right away
                if (!playSound)
                {
                    AudioManager.Play("Porcupine_Needles1");
                    playSound = true;
                }
            }
            // fireTime only falls while waitingForSpikes is set, so this reset ends the volley
            // pause after about 2 s. For example, an Attack at t=0 ends the pause near t=2 and
            // allows the next Attack near t=4.
            if (this.fireTime <= 0)
            {
                this.waitingForSpikes = false;
                this.fireTime = 2;
            }
            if (recharging)
            {
                rechargeTime -= gameTime.ElapsedGameTime.TotalSeconds;
            }

            if (this.rechargeTime <= 0)
            {
                this.recharging = false;
                this.rechargeTime = 4;
                playSound = false;
            }

            // The position is clamped before base.Update runs with it.
            this.KeepOnScreen();
            base.Update(gameTime);
        }

        public override void Think(GameTime gameTime)
        {
            //If the player is close and charged, fire the needles
            for (int i = 0; i < 4; i++)
            {
                // The distance is measured from Location, not from center, to each of the four
                // stored player positions.
                if (Vector2.Distance(this.Location, this.playerLoc[i]) <= this.AggroDistance)
                {
                    // Attack sets waitingForSpikes at once, so even if several players are in
                    // range, only one volley fires per Think.
                    if (!recharging && !this.waitingForSpikes)
                    {
                        Attack();
                    }
                }
            }

            //Decide which direction to charge
            if (!waitingForSpikes)
                WanderFourWay();
        }

        public override void HandleSpritePlayMode()
        {
            // The walk animation stays paused during the volley pause even if animateWalking is
            // set.
            if (!animateWalking || waitingForSpikes)
            {
                mySprite.MyPlayMode = AnimatedSprite.PlayMode.Paused;
            }
            else
            {
                mySprite.MyPlayMode = AnimatedSprite.PlayMode.Playing;
            }
        }

        public override void Attack()
        {
            // i runs over 1 to 9 except 5, and each value is cast to Direction, giving eight
            // directions. Next(0, 2) returns 0 or 1, so each direction gets a spine with a 1 in 2
            // chance, and a volley can hold anywhere from zero to eight spines.
            for (int i = 1; i <= 9; i++)
            {
                if (i != 5)
                {
                    int isFire = RandomManagement.randomizer.Next(0, 2);
                    if (isFire == 0)
                    {
                        // The projectile name joins "Porc" with the direction's name, and the
                        // spine starts at center.
                        EnemyProjectile myProj = new EnemyProjectile("Porc" + (SSH.Direction)i, this.center, 100, calculatedAtk, DamageType.Physical, 2.0, (SSH.Direction)i, new AnimatedSprite(true, false, true, 3, 20, 1f, "PorcSpike"));
                        myEM.AddEntity(myProj, true);
                    }
                }
            }

            // Both flags are set even when no spine was fired, so the full pause and cooldown
            // still apply.
            this.waitingForSpikes = true;
            this.recharging = true;
        
        }

        public override string ToScriptFormat()
        {
            StringBuilder outString = new StringBuilder();
            // 4 and the level are separate fields, for example "...,1,4,3".
            outString.Append("Porcupine,").Append(Name).Append(",").Append(NearestTileCoords.X).Append(",").Append(NearestTileCoords.Y).Append(",1,").Append(4).Append(",").Append(level);
            
            return outString.ToString();
        }

        public override void HurtPlayer(Entity otherEntity)
        {
            // Contact damage to the other entity is physical.
            base.DealPhysDamage(otherEntity);
        }
    }
}
