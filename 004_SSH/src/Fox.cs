/*
 * Defines an enemy that chases a target chosen by AquireWeakTarget and reacts when it touches a
 * player. If the player has a potion equipped, the fox takes it. Otherwise it flees for a fixed
 * time. DoCollision sets stolenItem or hasHitPlayer; Update turns a stolen item into hasStolenItem
 * and picks the facing sprite; Think reads those flags to choose between chasing and fleeing and
 * counts down the flee timer. A fox holding an item flees with no time limit. It drops the item as
 * a pickup if it dies other than by a room change.
 */
using Microsoft.Xna.Framework;
using System;
using System.Text;


namespace SSH
{
    class Fox : Enemy
    {
        /// <summary>
        /// Set once stolenItem is not None and never cleared here, so a fox that has stolen keeps
        /// fleeing for the rest of its life.
        /// </summary>
        bool hasStolenItem;
        bool hasHitPlayer;
        /// <summary>
        /// Shared by all foxes, so the sprite pairs are registered only by the first fox created.
        /// </summary>
        private static bool isLoaded = false;
        /// <summary>
        /// Seconds left to flee after hitting a player. Think restores it to 1.5 once it runs out.
        /// </summary>
        public float runAwayTime;

        private PickupItem stolenItem;

        public Fox(String name, Vector2 location)
            : base(name, location)
        {
            stolenItem = PickupItem.None;
            hasStolenItem = false;
            hasHitPlayer = false;
            runAwayTime = 1.5f;

            moveSpeed = 110f;
            maxHp = 45.0f;
            hp = MaxHp;
            atk = 11.0f;
            magic = 0f;
            armor = 3f;
            resistance = 5f;
            xpWorth = 8;

            this.origin = new Vector2(30f, 34f);

            if (!isLoaded)
                LoadSprites();

            // The fox starts on the right-facing sheet with 6 frames at 10 fps, matching the Right
            // case in Update.
            this.mySprite = new AnimatedSprite(false, true, true, 6, 60, 10f, "FoxRight");
        }

        public static void LoadSprites()
        {
            if (!isLoaded)
            {
                SpriteManager.AddSpritePair("FoxRight", @"Assets\Sprites\EnemySheets\FoxRight");
                SpriteManager.AddSpritePair("FoxDown", @"Assets\Sprites\EnemySheets\FoxDown");
                SpriteManager.AddSpritePair("FoxUp", @"Assets\Sprites\EnemySheets\FoxUp");

                isLoaded = true;
            }
        }

        /// <summary>
        /// update foxes
        /// </summary>
        /// <param name="gameTime"></param>
        public override void Update(GameTime gameTime)
        {
            // KeepOnScreen runs only while the fox holds no item, so a fleeing thief is not held
            // on screen.
            if (stolenItem != PickupItem.None)
            {
                hasStolenItem = true;
            }
            else
            {
                KeepOnScreen();
            }

            // Direction is manipulated through velocity and AdvancePosition()
            // FourWayFacing is used to set the facing sprite
            switch (this.FourWayFacing)
            {
                // Left reuses the right-facing sheet with FlipX set.
                case Direction.Right:
                    this.mySprite.SpritePairname = "FoxRight";
                    this.mySprite.NumFrames = 6;
                    this.mySprite.FlipX = false;
                    this.mySprite.Fps = 10f;
                    break;
                case Direction.Left:
                    this.mySprite.SpritePairname = "FoxRight";
                    this.mySprite.FlipX = true;
                    this.mySprite.NumFrames = 6;
                    this.mySprite.Fps = 10f;
                    break;
                case Direction.Up:
                    this.mySprite.SpritePairname = "FoxDown";
                    this.mySprite.NumFrames = 4;
                    this.mySprite.Fps = 7f;
                    break;
                case Direction.Down:
                    this.mySprite.SpritePairname = "FoxUp";
                    this.mySprite.NumFrames = 4;
                    this.mySprite.Fps = 7f;
                    break;
            }
            base.Update(gameTime);
        }


        /// <summary>
        /// think like a fox
        /// </summary>
        /// <param name="gameTime"></param>
        public override void Think(GameTime gametime)
        {
            // must seek out target before killing anyone
            this.AquireWeakTarget();
            // Chasing is the default. hasStolenItem is tested before hasHitPlayer, so a fox that
            // has stolen never drains runAwayTime.
            if (!hasStolenItem && !hasHitPlayer)
            {
                // The facing is taken from the same step vector that moves the fox: direction
                // times calculatedMoveSpeed times timing.
                this.facing = Entity.Get4WayDirection(this.FollowDirection() * this.calculatedMoveSpeed * Entity.timing);
                this.location += this.FollowDirection() * this.calculatedMoveSpeed * Entity.timing;
            }
            else if (hasStolenItem)
            {
                this.facing = Entity.Get4WayDirection(this.FleeDirection() * this.calculatedMoveSpeed * Entity.timing);
                this.location += this.FleeDirection() * this.calculatedMoveSpeed * Entity.timing;
            }
            else if (hasHitPlayer)
            {
                this.facing = Entity.Get4WayDirection(this.FleeDirection() * this.calculatedMoveSpeed * Entity.timing);
                this.location += this.FleeDirection() * this.calculatedMoveSpeed * Entity.timing;
                // The timer drains only in this branch. With a timing of 0.1, the 1.5 seconds last
                // 15 Think calls.
                runAwayTime -= Entity.timing;
            }
            // Clearing hasHitPlayer and restoring the timer lets the fox resume chasing on the
            // next Think.
            if (runAwayTime <= 0)
            {
                hasHitPlayer = false;
                runAwayTime = 1.5f;
            }

        }

        public override String ToScriptFormat()
        {
            StringBuilder returnString = new StringBuilder();

            // Produces "Fox,<name>,<tileX>,<tileY>,1,4,<level>". For example, a fox named f1 at
            // tile (3, 5) at level 2 gives "Fox,f1,3,5,1,4,2".
            returnString.Append("Fox,").Append(this.Name).Append(",")
                            .Append(this.NearestTileCoords.X).Append(",")
                            .Append(this.NearestTileCoords.Y).Append(",1,4,").Append(this.level);

            return returnString.ToString();
        }

        protected override void ExecuteSingleMessage(String message)
        {
           
        }

        public override void HurtPlayer(Entity otherEntity)
        {
            this.DealPhysDamage(otherEntity);
        }

        /// <summary>
        /// tell fox how to interact with otherEntities
        /// </summary>
        /// <param name="otherEntity"></param>
        public override void DoCollision(Entity otherEntity)
        {
            if (otherEntity is PlayerCharacter)
            {
                PlayerCharacter player = otherEntity as PlayerCharacter;
                // Only HealthPotion and ManaPotion have a PickupItem mapping here, but the
                // player's equipped item is cleared whatever it was.
                if (player.EquippedItem != EquipItem.None)
                {
                    // gets the item in a way that can be then added to the stolenItem pickup
                    switch(player.EquippedItem) // adds the stolen item to the fox.
                    {
                        case EquipItem.HealthPotion:
                            stolenItem = PickupItem.HealthPotion;
                            break;
                        case EquipItem.ManaPotion:
                            stolenItem = PickupItem.ManaPotion;
                            break;
                    }
                    player.EquippedItem = EquipItem.None; // removes the stolen item from the player
                }
                else
                {
                    hasHitPlayer = true;
                }
            }
            // The base collision runs after the steal check on every contact, with a player or
            // anything else.
            base.DoCollision(otherEntity);
        }

        /// <summary>
        /// if the fox was defeated before successfully returning the item then it drops it
        /// </summary>
        public override void Die(bool fromRoomChange)
        {
            // When fromRoomChange is true no drop is created, so leaving the room does not spawn
            // the item.
            if (hasStolenItem && !fromRoomChange)
            {
                InterPickupItem newDrop = new InterPickupItem("foxDrop", location, stolenItem);
                myEM.AddEntity(newDrop, true);
            }
            base.Die(fromRoomChange);
        }

    }
}
