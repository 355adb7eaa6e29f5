/*
 * An enemy that stays hidden until a player comes within 200 units. It then becomes visible, locks
 * onto that player and lunges toward it at 2.5 times its speed for one second of game time. After
 * that it crawls after the player at normal speed. Think does the detection and movement and sets
 * facing, hasLunged and lungeOver. Update reads those flags to pick the lunge or crawl sheet for
 * the current facing. Once the snake is crawling, Update plays the crawl animation back and forth.
 */
using System;
using System.Linq;
using System.Text;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace SSH {
    class Snake : Enemy{
        #region Fields

        /// <summary>
        /// This is an index into playerLoc, set when the snake is triggered.
        /// </summary>
        int playerTarget;
        /// <summary>
        /// This counts down in seconds during the lunge, and lungeOver is set once it reaches 0.
        /// </summary>
        double lungeTime = 1;
        bool lungeOver = false;
        bool drawMe = false;
        bool hasLunged = false;
        /// <summary>
        /// The flag is static, so every snake shares it and the sprite pairs are registered only
        /// once.
        /// </summary>
        public static bool isLoaded = false;
        #endregion

        #region Constructor/Loader
        public Snake(string name, Vector2 location)
            : base(name, location) {
                this.origin = new Vector2(15f, 15f);
                this.moveSpeed = 100;
                this.maxHp = 20;
                this.hp = this.MaxHp;
                this.atk = 10;
                this.magic = 0;
                this.armor = 2;
                this.resistance = 3;
                this.xpWorth = 8;
                if ( !isLoaded) {
                    LoadSprites();
                }
                // The snake starts on a 3-frame lunge sheet. Update uses the frame count of 3 to
                // recognise this sprite.
                mySprite = new AnimatedSprite(false, false, true, 3, 30, 3, "SnakeLungeDown");
        }
        public static void LoadSprites() {
            if ( !isLoaded) {
                SpriteManager.AddSpritePair("SnakeLungeUp", @"Assets\Sprites\EnemySheets\SnakeLungeUp");
                SpriteManager.AddSpritePair("SnakeLungeDown", @"Assets\Sprites\EnemySheets\SnakeLungeDown");
                SpriteManager.AddSpritePair("SnakeLungeRight", @"Assets\Sprites\EnemySheets\SnakeLungeRight");
                SpriteManager.AddSpritePair("SnakeCrawlUp", @"Assets\Sprites\EnemySheets\SnakeSpritesUp");
                SpriteManager.AddSpritePair("SnakeCrawlDown", @"Assets\Sprites\EnemySheets\SnakeSpritesDown");
                SpriteManager.AddSpritePair("SnakeCrawlRight", @"Assets\Sprites\EnemySheets\SnakeSpritesRight");
                isLoaded = true;
            }
        }
        #endregion
        #region Methods
        public override void Update(GameTime gameTime) {
            base.Update(gameTime);
            if (!lungeOver && hasLunged) {
                if (facing == Direction.Up) {
                    this.mySprite.SpritePairname = "SnakeLungeDown";
                }
                else if (facing == Direction.Down) {
                    this.mySprite.SpritePairname = "SnakeLungeUp";
                }
                else if (facing == Direction.Right) {
                    this.mySprite.SpritePairname = "SnakeLungeRight";
                    this.mySprite.FlipX = false;
                }
                else if (facing == Direction.Left) {
                    this.mySprite.SpritePairname = "SnakeLungeRight";
                    this.mySprite.FlipX = true;
                }
            }
            // When the lunge ends, the 3-frame sprite is replaced by a 5-frame crawl sprite, so
            // this swap runs only once.
            if (this.mySprite.NumFrames == 3 && lungeOver) {
                this.mySprite = new AnimatedSprite(false, true,true, 5,  30, 10, "SnakeCrawlUp");
            
            }
            if (lungeOver && hasLunged) {
                if (facing == Direction.Up) {
                    this.mySprite.SpritePairname = "SnakeCrawlDown";
                }
                else if (facing == Direction.Down) {
                    this.mySprite.SpritePairname = "SnakeCrawlUp";
                }
                else if (facing == Direction.Right) {
                    this.mySprite.SpritePairname = "SnakeCrawlRight";
                    this.mySprite.FlipX = false;
                }
                else if (facing == Direction.Left) {
                    this.mySprite.SpritePairname = "SnakeCrawlRight";
                    this.mySprite.FlipX = true;
                }
            }

            // The crawl bounces between ends: at the last frame (4) it reverses, and at frame 0 it
            // plays forward again.
            if (lungeOver) {
                if (this.mySprite.CurrentFrame == 4) {
                    mySprite.Reverse();
                }
                else if (this.mySprite.CurrentFrame == 0) {
                    mySprite.Play();
                }
            }
            KeepOnScreen();
        }

        public override void Draw() {
            // The snake is not drawn until Think finds a player in range.
            if(drawMe) base.Draw();
        }

        public override void Think(GameTime gameTime) {
            
            // This holds only this frame's elapsed seconds. It is assigned, not added up.
            timing = (float)(gameTime.ElapsedGameTime.TotalSeconds);
            if (!hasLunged) {
                // All four slots are checked even after a match, so if several players are in
                // range, the highest index becomes the target.
                for (int i = 0; i < 4; i++) {
                    if (Vector2.Distance(this.Location, playerLoc[i]) <= 200) {
                            // The hiss plays only for the first player found in this pass, because
                            // hasLunged is set right after.
                            if (!hasLunged && Vector2.Distance(this.Location, playerLoc[i]) <= 300) AudioManager.Play("Snake_Hiss");
                        hasLunged = true;
                        playerTarget = i;
                        this.drawMe = true;
                    }
                }

            }
            else {
                Vector2 target = Vector2.Zero;
                // The direction runs from the snake's location plus its origin to the player. With
                // the player at (200,100), the snake at (100,100) and origin (15,15), the
                // direction is (85,-15) before normalising.
                target.X = playerLoc[playerTarget].X - this.Location.X - this.origin.X;
                target.Y = playerLoc[playerTarget].Y - this.Location.Y - this.origin.Y;
                target.Normalize();
                facing = Entity.Get4WayDirection(target);

                if (!lungeOver) {
                    // At a calculatedMoveSpeed of 100 and a 1/60 s frame, a lunge step is about
                    // 4.17 units and a crawl step is about 1.67.
                    this.location += target * this.calculatedMoveSpeed * timing * 2.5f;
                    lungeTime -= gameTime.ElapsedGameTime.TotalSeconds;
                    if (lungeTime <= 0) lungeOver = true;
                }
                else {
                    this.location += target * this.calculatedMoveSpeed * timing;
                }
            }
        }
        /// <summary>
        /// Generates a scriptable line that can be parsed by EnemyFactory to create a copy of this enemy.
        /// </summary>
        /// <returns>The script line describing this enemy.</returns>
        public override string ToScriptFormat() {
            // A snake named S1 at tile (3,7) with level 2 gives "Snake,S1,3,7,1,4,2".
            StringBuilder output = new StringBuilder();
            // The level is its own field after "1,4", so level 3 gives "...,1,4,3".
            output.Append("Snake,").Append(this.Name).Append(",").Append(this.NearestTileCoords.X).Append(",").Append(this.NearestTileCoords.Y).Append(",1,4,").Append(this.level);
            return output.ToString();
        }
        /// <summary>
        /// Deals physical damage to the entity that was hit.
        /// </summary>
        /// <param name="otherEntity">The entity being hurt</param>
        public override void HurtPlayer(Entity otherEntity) {

                // The snake's hit deals only physical damage, with no extra effect.
                DealPhysDamage(otherEntity);
                
        } 
        #endregion
    }
}
