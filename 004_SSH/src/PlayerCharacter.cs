/*
 * Provides the shared base for the four playable classes: a factory builds the concrete subclass,
 * the constructor pulls level-based stats and registers every class's sprite sheets once, and
 * per-frame work is split between HandleInput and Update. HandleInput reads one gamepad to move,
 * throw, drop, pick up, swing a carried item, drink a potion, or forward face-button edges and
 * targeting to the abstract hooks that subclasses implement. Update counts down the attack, swing
 * and invincibility timers and rebuilds or renames the sprite to match. The flags isAttacking,
 * isSwinging, isTargeting and threwSomething are set on one side and cleared on the other, and
 * together they decide whether movement input is read at all. Experience is stored per class in a
 * player profile, and the level and stats are rebuilt from it.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.GamerServices;

namespace SSH
{
    public abstract class PlayerCharacter : Entity
    {
        /// <summary>
        /// Input service taken from the game's service container in the constructor; every gamepad
        /// and button read in HandleInput goes through it.
        /// </summary>
        protected IInputHandler input;
        /// <summary>
        /// Set by Die when the death is not a room change; once it is true, Update takes the dying
        /// branch instead of running timers and the base update.
        /// </summary>
        protected bool isDying;
        protected int level;
        protected int experience;
        protected EquipItem equippedItem;
        protected string equippedItemName;
        protected PickupItem heldItem;
        protected AnimatedSprite heldItemSprite;
        protected string heldItemName;
        protected bool tryPickup;
        protected bool isAttacking;
        /// <summary>
        /// Seconds left in the current attack. Update subtracts the frame time each frame and keeps
        /// isAttacking true while it stays positive, then rebuilds the walk sprite the first frame
        /// it runs out.
        /// </summary>
        protected float atkTime;
        /// <summary>
        /// Seconds of damage immunity left. Update lowers it every frame while alive, so it can
        /// fall below zero; CanBeDamaged and the flicker in Draw only compare it against
        /// thresholds.
        /// </summary>
        protected float invincibilityTime;
        protected bool isTargeting;
        protected Reticule myReticule;
        /// <summary>
        /// Button whose targeting behaviour runs each frame while isTargeting is set. The
        /// constructor, the stun reset and the dying branch all put it back to 0, which is not a
        /// real button.
        /// </summary>
        protected Buttons targetingButton;
        protected bool isSwinging;
        /// <summary>
        /// Seconds the carried-item swing pose is held. It is reset to 0.25 whenever a swing ends
        /// or is cancelled.
        /// </summary>
        protected float swingTime;
        protected PlayerClass myClass;
        protected int[] attackDescriptionCooldown;
        /// <summary>
        /// Game used by MakeDummy. Each constructor call overwrites it, so at least one
        /// PlayerCharacter must have been built before MakeDummy is called.
        /// </summary>
        private static Game playerGame;
        /// <summary>
        /// Shared by all instances so that LoadPlayerSprites registers the sprite pairs only once
        /// per run, however many players are created.
        /// </summary>
        private static bool spritesAreLoaded = false;
        /// <summary>
        /// Blocks pickup while LeftShoulder stays down after a drop. HandleInput clears it only on
        /// a frame where LeftShoulder is up, so the button has to be released before the next
        /// pickup can start.
        /// </summary>
        public bool JustDropped;

        #region Accessors
        public bool IsDying
        {
            get { return isDying; }
        }

        /// <summary>
        /// Gets (and can set) PlayerCharacter's Class
        /// </summary>
        public PlayerClass MyClass
        {
            // Derived from the runtime subclass, not from the stored field. Any subclass other
            // than Beekeeper, Lumberjack or Oncologist reports Scubadiver. Its ToString() is also
            // the prefix of every sprite key built in this class, so the enum names must match the
            // names registered in LoadPlayerSprites.
            get
            {
                if (this is Beekeeper)
                    return PlayerClass.Beekeeper;
                else if (this is Lumberjack)
                    return PlayerClass.Lumberjack;
                else if (this is Oncologist)
                    return PlayerClass.Oncologist;
                else
                    return PlayerClass.Scubadiver;
            }
            set
            {
                myClass = value;
            }
        }

        /// <summary>
        /// Gets (and can set) PlayerCharacter's Equipped Item
        /// </summary>
        public EquipItem EquippedItem
        {
            get { return equippedItem; }
            set { equippedItem = value; }
        }

        /// <summary>
        /// Gets (and can set) PlayerCharacter's Equipped Item's Name in SOT
        /// </summary>
        public string EquippedItemName
        {
            get { return equippedItemName; }
            set { equippedItemName = value; }
        }

        /// <summary>
        /// Gets (and can set) PlayerCharacter's Held Item
        /// </summary>
        public PickupItem HeldItem
        {
            get { return heldItem; }
            // Assigning here also rebuilds the sprite drawn above the player's head, with the
            // asset named after the item. None clears the sprite, so Draw and the throw and swing
            // code only touch heldItemSprite while something is carried. An enum value not listed
            // keeps the previous sprite.
            set
            {
                heldItem = value;
                switch (heldItem)
                {
                    case PickupItem.None:
                        heldItemSprite = null;
                        break;
                    case PickupItem.Stone:
                        heldItemSprite = new AnimatedSprite(true, false,
                            true, 1, TILESIZE, 1.0f, "Stone");
                        break;
                    case PickupItem.Trident:
                        heldItemSprite = new AnimatedSprite(true, false,
                            true, 1, TILESIZE, 1.0f, "Trident");
                        break;
                    case PickupItem.Key:
                        heldItemSprite = new AnimatedSprite(true, false,
                            true, 1, TILESIZE, 1.0f, "Key");
                        break;
                    case PickupItem.BkSkull:
                        heldItemSprite = new AnimatedSprite(true, false,
                            true, 1, TILESIZE, 1.0f, "BkSkull");
                        break;
                    case PickupItem.LjSkull:
                        heldItemSprite = new AnimatedSprite(true, false,
                            true, 1, TILESIZE, 1.0f, "LjSkull");
                        break;
                    case PickupItem.OnSkull:
                        heldItemSprite = new AnimatedSprite(true, false,
                            true, 1, TILESIZE, 1.0f, "OnSkull");
                        break;
                    case PickupItem.SdSkull:
                        heldItemSprite = new AnimatedSprite(true, false,
                            true, 1, TILESIZE, 1.0f, "SdSkull");
                        break;
                }
            }
        }

        /// <summary>
        /// Gets (and can set) the name of PlayerCharacter's Held Item
        /// </summary>
        public string HeldItemName
        {
            get { return heldItemName; }
            set { heldItemName = value; }
        }

        /// <summary>
        /// Gets whether PlayerCharacter is attempting a Pickup action
        /// </summary>
        public bool TryPickup
        {
            get { return tryPickup; }
        }

        /// <summary>
        /// Gets and sets isAttacking
        /// </summary>
        public bool IsAttacking
        {
            get { return isAttacking; }
            set { isAttacking = value; }
        }

        public float InvincibilityTime
        {
            get { return invincibilityTime; }
            set { invincibilityTime = value; }
        }

        /// <summary>
        /// The place where my attacks will begin (if no targeting, in 4way)
        /// </summary>
        public Vector2 AttackStartLocation4Way
        {
            // Starts at ScreenOrigin and moves one TILESIZE along the facing direction after
            // Make4Way snaps it to a cardinal axis, so a diagonal facing still starts the attack
            // on a straight side.
            get
            {
                Vector2 result = ScreenOrigin;
                result += Make4Way(GetVectorOfDirection(facing)) * TILESIZE;
                return result;
            }
        }

        /// <summary>
        /// The place where my attacks will begin, in 8way only
        /// </summary>
        public Vector2 AttackStartLocation8Way
        {
            // Same as the 4-way version but keeps the diagonal facing vector, so the start point
            // can sit on a diagonal.
            get
            {
                Vector2 result = ScreenOrigin;
                result += GetVectorOfDirection(facing) * TILESIZE;
                return result;
            }
        }

        /// <summary>
        /// The place where held items will be dropped or thrown
        /// </summary>
        public Vector2 ItemDropLocation
        {
            // Moves from ScreenOrigin by TILESIZE - 10 along the facing vector, then 10 pixels up
            // (screen Y grows downward). The drop point lands a little short of a full tile and
            // slightly above the body's centre.
            get
            {
                Vector2 result = ScreenOrigin;
                result += GetVectorOfDirection(facing) * (TILESIZE - 10);
                result.Y -= 10;
                return result;
            }
        }

        public override bool CanBeDamaged
        {
            // Damage is accepted only once the invincibility countdown has reached zero or gone
            // below it.
            get
            {
                if (invincibilityTime <= 0)
                    return true;
                else
                    return false;
            }
        }

        /// <summary>
        /// Gets (and can set) the EntityManager.  In PlayerCharacters case,
        /// it also needs to update its reticule manager when set
        /// </summary>
        public override EntityManager MyEM
        {
            get { return base.MyEM; }
            // The reticule must share the player's EntityManager. The setter forwards the new
            // manager to it, which depends on myReticule having been created in the constructor
            // first.
            set
            {
                base.MyEM = value;
                myReticule.MyEM = value;
            }
        }


        /// <summary>
        /// Gets the level of this PlayerCharacter
        /// </summary>
        public int Level
        {
            get { return level; }
        }


        /// <summary>
        /// Gets the Experience of this PlayerCharacter
        /// </summary>
        public int Experience
        {
            get { return experience; }
        }
        #endregion

        #region constructors
        /// <summary>
        /// The convenience constructors all chain to the four-argument constructor, filling in
        /// missing location or origin values with Vector2.Zero.
        /// </summary>
        protected PlayerCharacter(Game game, string name)
            : this(game, name, Vector2.Zero, Vector2.Zero)
        {
        }
        protected PlayerCharacter(Game game, string name, Vector2 location)
            : this(game, name, location, Vector2.Zero)
        {
        }
        protected PlayerCharacter(Game game, string name,
            float locationX, float locationY)
            : this(game, name, new Vector2(locationX, locationY), Vector2.Zero)
        {
        }
        protected PlayerCharacter(Game game, string name,
            float locationX, float locationY, float originX, float originY)
            : this(game, name, new Vector2(locationX, locationY),
            new Vector2(originX, originY))
        {
        }
        // used for animation
        protected bool canSwing = true;

        // used for thrown item animation
        protected bool threwSomething = false;

        /// <summary>
        /// This is the base constructor.  It is not meant to be used without
        /// subclasses.
        /// 
        /// PlayerCharacter instantiates some local PlayerCharacter
        /// information, like input handling, and initializes attributes
        /// to predefined values.  In particular note that Level
        /// is set to 1.
        /// 
        /// Finally, it gets from GameOptions the character stats for its class
        /// assigned to 1.
        /// </summary>
        protected PlayerCharacter(Game game, string name,
            Vector2 location, Vector2 origin)
            : base(name, location, origin)
        {
            // get my local input handler
            input =
                (IInputHandler)game.Services.GetService(typeof(IInputHandler));
            // The game is kept in a static field so MakeDummy can build a character later without
            // being handed a Game.
            playerGame = game;

            // first set local variables to default values that may be overwritten.
            isDying = false;
            level = 1;
            // The origin given to the base constructor is replaced here with a fixed point: half a
            // tile across and 34 pixels down.
            this.origin = new Vector2(TILESIZE_OVER_TWO, 34f);
            facing = Direction.Down;
            equippedItem = EquipItem.None;
            equippedItemName = null;
            heldItem = PickupItem.None;
            heldItemSprite = null;
            heldItemName = null;
            tryPickup = false;
            // Starting as true means the shoulder button must be seen released once before the
            // first pickup can begin.
            JustDropped = true;
            invincibilityTime = 0;
            myReticule = new Reticule();
            targetingButton = 0; // not a real button
            isSwinging = false;
            swingTime = 0.25f;

            // finally, get my Character Stats for that level
            GetCharacterStats();
            hp = maxHp;

            // and lastly, load the sprites
            if (!spritesAreLoaded)
                LoadPlayerSprites();
        }
        #endregion

        /// <summary>
        /// Given player creation information, will create
        /// the REAL playerclass, e.g. "Scubadiver" rather
        /// than the bow type representing Scubadiver
        /// 
        /// returns null in case of failure
        /// </summary>
        /// <param name="game">XNA game</param>
        /// <param name="myClass">name of class</param>
        /// <param name="name">player's gamertag or class name</param>
        /// <returns></returns>
        public static PlayerCharacter MakePlayerCharacter(
            Game game, PlayerClass myClass, string name)
        {
            // Stays null if myClass is not one of the four listed values, so callers must check
            // the result for null.
            PlayerCharacter result = null;

            switch (myClass)
            {
                case PlayerClass.Beekeeper:
                    result = new Beekeeper(game, name);
                    break;
                case PlayerClass.Lumberjack:
                    result = new Lumberjack(game, name);
                    break;
                case PlayerClass.Oncologist:
                    result = new Oncologist(game, name);
                    break;
                case PlayerClass.Scubadiver:
                    result = new Scubadiver(game, name);
                    break;
            }

            return result;
        }

        /// <summary>
        /// Creates a beekeeper (or other character) so that you can access the environment
        /// It's not rendered, and has no collision, but can be sent to
        /// out-of-play places and have its methods used.
        /// </summary>
        /// <returns></returns>
        public static PlayerCharacter MakeDummy(Vector2 screenOrigin)
        {
            // Builds an unnamed Beekeeper only to reach instance members from another position. It
            // relies on playerGame, which was set by an earlier constructor call.
            PlayerCharacter result = new Beekeeper(playerGame, "");
            result.ScreenOrigin = screenOrigin;
            return result;
        }

        #region loading
        /// <summary>
        /// Static method, loads all the sprites needed for (all)
        /// Player Characters into SpriteManager.
        /// </summary>
        /// <returns></returns>
        public static void LoadPlayerSprites()
        {
            // Each pair links a key to a content asset path. Keys for the base walk, carry and
            // swing poses follow the pattern class name + Up/Down/Right (+Carry/Swing), which
            // Update and HandleInput rebuild from MyClass.ToString(). There is no Left sheet
            // because left-facing poses reuse Right with FlipX.
            if (!spritesAreLoaded)
            {
                // Beekeeper
                SpriteManager.AddSpritePair("BeekeeperUp",
                    @"Assets\Sprites\PlayerCharacterSheets\Beekeeper\BeekeeperUp");
                SpriteManager.AddSpritePair("BeekeeperDown",
                    @"Assets\Sprites\PlayerCharacterSheets\Beekeeper\BeekeeperDown");
                SpriteManager.AddSpritePair("BeekeeperRight",
                    @"Assets\Sprites\PlayerCharacterSheets\Beekeeper\BeekeeperRight");
                SpriteManager.AddSpritePair("BeekeeperUpCarry",
                    @"Assets\Sprites\PlayerCharacterSheets\Beekeeper\BeekeeperUpCarry");
                SpriteManager.AddSpritePair("BeekeeperDownCarry",
                    @"Assets\Sprites\PlayerCharacterSheets\Beekeeper\BeekeeperDownCarry");
                SpriteManager.AddSpritePair("BeekeeperRightCarry",
                    @"Assets\Sprites\PlayerCharacterSheets\Beekeeper\BeekeeperRightCarry");
                SpriteManager.AddSpritePair("BeekeeperUpSwing",
                    @"Assets\Sprites\PlayerCharacterSheets\Beekeeper\BeekeeperUpSwing");
                SpriteManager.AddSpritePair("BeekeeperDownSwing",
                    @"Assets\Sprites\PlayerCharacterSheets\Beekeeper\BeekeeperDownSwing");
                SpriteManager.AddSpritePair("BeekeeperRightSwing",
                    @"Assets\Sprites\PlayerCharacterSheets\Beekeeper\BeekeeperRightSwing");
                SpriteManager.AddSpritePair("BeekeeperHoneyUp",
                    @"Assets\Sprites\PlayerCharacterSheets\Beekeeper\BeekeeperHoneyWandUp");
                SpriteManager.AddSpritePair("BeekeeperHoneyDown",
                    @"Assets\Sprites\PlayerCharacterSheets\Beekeeper\BeekeeperHoneyWandDown");
                SpriteManager.AddSpritePair("BeekeeperHoneyRight",
                    @"Assets\Sprites\PlayerCharacterSheets\Beekeeper\BeekeeperHoneyWandRight");

                // Lumberjack
                SpriteManager.AddSpritePair("LumberjackUp",
                    @"Assets\Sprites\PlayerCharacterSheets\Lumberjack\LumberjackUp");
                SpriteManager.AddSpritePair("LumberjackDown",
                    @"Assets\Sprites\PlayerCharacterSheets\Lumberjack\LumberjackDown");
                SpriteManager.AddSpritePair("LumberjackRight",
                    @"Assets\Sprites\PlayerCharacterSheets\Lumberjack\LumberjackRight");
                SpriteManager.AddSpritePair("LumberjackUpSwing",
                    @"Assets\Sprites\PlayerCharacterSheets\Lumberjack\LumberjackUpSwing");
                SpriteManager.AddSpritePair("LumberjackDownSwing",
                    @"Assets\Sprites\PlayerCharacterSheets\Lumberjack\LumberjackDownSwing");
                SpriteManager.AddSpritePair("LumberjackRightSwing",
                    @"Assets\Sprites\PlayerCharacterSheets\Lumberjack\LumberjackRightSwing");
                SpriteManager.AddSpritePair("LumberjackUpCarry",
                    @"Assets\Sprites\PlayerCharacterSheets\Lumberjack\LumberjackUpCarry");
                SpriteManager.AddSpritePair("LumberjackDownCarry",
                    @"Assets\Sprites\PlayerCharacterSheets\Lumberjack\LumberjackDownCarry");
                SpriteManager.AddSpritePair("LumberjackRightCarry",
                    @"Assets\Sprites\PlayerCharacterSheets\Lumberjack\LumberjackRightCarry");
                // These Lumberjack keys use a short prefix, so the class-name pattern used
                // elsewhere in this class never produces them.
                SpriteManager.AddSpritePair("LjAxeTossRight",
                    @"Assets\Sprites\PlayerCharacterSheets\Lumberjack\LumberjackTossRight");
                SpriteManager.AddSpritePair("LjAxeTossDown",
                    @"Assets\Sprites\PlayerCharacterSheets\Lumberjack\LumberjackTossDown");
                SpriteManager.AddSpritePair("LjAxeTossUp",
                    @"Assets\Sprites\PlayerCharacterSheets\Lumberjack\LumberjackTossUp");
                SpriteManager.AddSpritePair("LjAttackRight",
                    @"Assets\Sprites\PlayerCharacterSheets\Lumberjack\LumberjackAttackRight");
                SpriteManager.AddSpritePair("LjAttackDown",
                    @"Assets\Sprites\PlayerCharacterSheets\Lumberjack\LumberjackAttackDown");
                SpriteManager.AddSpritePair("LjAttackUp",
                    @"Assets\Sprites\PlayerCharacterSheets\Lumberjack\LumberjackAttackUp");
                SpriteManager.AddSpritePair("LjChargeRight",
                    @"Assets\Sprites\PlayerCharacterSheets\Lumberjack\LumberjackChargeRight");
                SpriteManager.AddSpritePair("LjChargeUp",
                    @"Assets\Sprites\PlayerCharacterSheets\Lumberjack\LumberjackChargeUp");
                SpriteManager.AddSpritePair("LjChargeDown",
                    @"Assets\Sprites\PlayerCharacterSheets\Lumberjack\LumberjackChargeDown");

                // Oncologist
                SpriteManager.AddSpritePair("OncologistUp",
                    @"Assets\Sprites\PlayerCharacterSheets\Oncologist\OncologistUp");
                SpriteManager.AddSpritePair("OncologistDown",
                    @"Assets\Sprites\PlayerCharacterSheets\Oncologist\OncologistDown");
                SpriteManager.AddSpritePair("OncologistRight",
                    @"Assets\Sprites\PlayerCharacterSheets\Oncologist\OncologistRight");
                SpriteManager.AddSpritePair("OncologistUpSwing",
                    @"Assets\Sprites\PlayerCharacterSheets\Oncologist\OncologistUpSwing");
                SpriteManager.AddSpritePair("OncologistDownSwing",
                    @"Assets\Sprites\PlayerCharacterSheets\Oncologist\OncologistDownSwing");
                SpriteManager.AddSpritePair("OncologistRightSwing",
                    @"Assets\Sprites\PlayerCharacterSheets\Oncologist\OncologistRightSwing");
                SpriteManager.AddSpritePair("OncologistUpCarry",
                    @"Assets\Sprites\PlayerCharacterSheets\Oncologist\OncologistUpCarry");
                SpriteManager.AddSpritePair("OncologistDownCarry",
                    @"Assets\Sprites\PlayerCharacterSheets\Oncologist\OncologistDownCarry");
                SpriteManager.AddSpritePair("OncologistRightCarry",
                    @"Assets\Sprites\PlayerCharacterSheets\Oncologist\OncologistRightCarry");
                SpriteManager.AddSpritePair("OncologistHurlUp",
                    @"Assets\Sprites\PlayerCharacterSheets\Oncologist\OncologistScienceHurlUp");
                SpriteManager.AddSpritePair("OncologistHurlDown",
                    @"Assets\Sprites\PlayerCharacterSheets\Oncologist\OncologistScienceHurlDown");
                SpriteManager.AddSpritePair("OncologistHurlRight",
                    @"Assets\Sprites\PlayerCharacterSheets\Oncologist\OncologistScienceHurlRight");
                SpriteManager.AddSpritePair("OncologistSyringeUp",
                    @"Assets\Sprites\PlayerCharacterSheets\Oncologist\OncologistSyringeStabUp");
                SpriteManager.AddSpritePair("OncologistSyringeDown",
                    @"Assets\Sprites\PlayerCharacterSheets\Oncologist\OncologistSyringeStabDown");
                SpriteManager.AddSpritePair("OncologistSyringeRight",
                    @"Assets\Sprites\PlayerCharacterSheets\Oncologist\OncologistSyringeStabRight");
                SpriteManager.AddSpritePair("OncologistXRayUp",
                    @"Assets\Sprites\PlayerCharacterSheets\Oncologist\OncologistXRayUp");
                SpriteManager.AddSpritePair("OncologistXRayDown",
                    @"Assets\Sprites\PlayerCharacterSheets\Oncologist\OncologistXRayDown");
                SpriteManager.AddSpritePair("OncologistXRayRight",
                    @"Assets\Sprites\PlayerCharacterSheets\Oncologist\OncologistXRayRight");
                SpriteManager.AddSpritePair("OncologistGhostMode",
                    @"Assets\Sprites\AttackAnimationSheets\OncologistGhostMode");
                SpriteManager.AddSpritePair("OncologistReading",
                    @"Assets\Sprites\PlayerCharacterSheets\Oncologist\OncologistReading");

                // Scubadiver
                SpriteManager.AddSpritePair("ScubadiverUp",
                    @"Assets\Sprites\PlayerCharacterSheets\Scubadiver\ScubadiverUp");
                SpriteManager.AddSpritePair("ScubadiverDown",
                    @"Assets\Sprites\PlayerCharacterSheets\Scubadiver\ScubadiverDown");
                SpriteManager.AddSpritePair("ScubadiverRight",
                    @"Assets\Sprites\PlayerCharacterSheets\Scubadiver\ScubadiverRight");
                SpriteManager.AddSpritePair("ScubadiverUpSwing",
                    @"Assets\Sprites\PlayerCharacterSheets\Scubadiver\ScubadiverUpSwing");
                SpriteManager.AddSpritePair("ScubadiverDownSwing",
                    @"Assets\Sprites\PlayerCharacterSheets\Scubadiver\ScubadiverDownSwing");
                SpriteManager.AddSpritePair("ScubadiverRightSwing",
                    @"Assets\Sprites\PlayerCharacterSheets\Scubadiver\ScubadiverRightSwing");
                SpriteManager.AddSpritePair("ScubadiverRightCarry",
                    @"Assets\Sprites\PlayerCharacterSheets\Scubadiver\ScubadiverRightCarry");
                SpriteManager.AddSpritePair("ScubadiverUpCarry",
                    @"Assets\Sprites\PlayerCharacterSheets\Scubadiver\ScubadiverUpCarry");
                SpriteManager.AddSpritePair("ScubadiverDownCarry",
                    @"Assets\Sprites\PlayerCharacterSheets\Scubadiver\ScubadiverDownCarry");
                // Like the Lumberjack extras, these Scubadiver keys use their own prefix instead
                // of the class name.
                SpriteManager.AddSpritePair("SdRightAtk",
                    @"Assets\Sprites\PlayerCharacterSheets\Scubadiver\ScubadiverRightAttack");
                SpriteManager.AddSpritePair("SdUpAtk",
                    @"Assets\Sprites\PlayerCharacterSheets\Scubadiver\ScubadiverUpAttack");
                SpriteManager.AddSpritePair("SdDownAtk",
                    @"Assets\Sprites\PlayerCharacterSheets\Scubadiver\ScubadiverDownAttack");
                SpriteManager.AddSpritePair("SdPoundAtk",
                    @"Assets\Sprites\PlayerCharacterSheets\Scubadiver\ScubadiverPound");
                SpriteManager.AddSpritePair("SdTauntUp",
                    @"Assets\Sprites\PlayerCharacterSheets\Scubadiver\ScubadiverTauntUp");
                SpriteManager.AddSpritePair("SdTauntDown",
                    @"Assets\Sprites\PlayerCharacterSheets\Scubadiver\ScubadiverTauntDown");
                SpriteManager.AddSpritePair("SdTauntRight",
                    @"Assets\Sprites\PlayerCharacterSheets\Scubadiver\ScubadiverTauntRight");
                SpriteManager.AddSpritePair("SdBombPlant",
                    @"Assets\Sprites\PlayerCharacterSheets\Scubadiver\ScubadiverBombPlant");

                // The flag is set only after every pair is registered, so later constructors skip
                // this whole block.
                spritesAreLoaded = true;
            }
        }
        #endregion

        /// <summary>
        /// Basic functions, decrement timers, animate sprites, keep on screen.
        /// While alive, also calls the parent's update.
        /// </summary>
        /// <param name="gameTime">XNA's Game Time Object</param>
        public override void Update(GameTime gameTime)
        {
            // Get current timing info
            timing = (float)gameTime.ElapsedGameTime.TotalSeconds;

            // Update My Reticule
            myReticule.Update(gameTime);

            // The alive path runs the timers and the base update. The else branch runs once death
            // has started and never calls base.Update.
            if (!isDying)
            {

                // Update Timers
                atkTime -= timing;
                // While atkTime is positive the attack flag is held true, which stops HandleInput
                // from reading movement. The first frame it reaches zero or less, the flag drops
                // and the sprite is rebuilt as a plain 4-frame walk sheet at 5 fps for the current
                // 4-way facing.
                if (atkTime > 0)
                {
                    isAttacking = true;
                }
                else if (isAttacking)
                {
                    isAttacking = false;
                    switch (FourWayFacing)
                    {
                        // Left reuses the Right sheet and passes two extra constructor arguments
                        // that the other directions omit.
                        case Direction.Left:
                            mySprite = new AnimatedSprite(
                                false, true, true, 4,
                                TILESIZE, 5.0f,
                                this.MyClass.ToString() + "Right", true, false);
                            break;

                        case Direction.Right:
                            mySprite = new AnimatedSprite(
                                false, true, true, 4,
                                TILESIZE, 5.0f,
                                this.MyClass.ToString() + "Right");
                            break;

                        case Direction.Up:
                            mySprite = new AnimatedSprite(
                                false, true, true, 4,
                                TILESIZE, 5.0f,
                               this.MyClass.ToString() + "Up");
                            break;

                        default:
                            mySprite = new AnimatedSprite(
                                false, true, true, 4,
                                TILESIZE, 5.0f,
                                this.MyClass.ToString() + "Down");
                            break;
                    }
                }
                else if (heldItem != PickupItem.None)
                {
                    // check for updating facing while carrying item
                    switch (FourWayFacing)
                    {
                        case Direction.Right:
                            mySprite.SpritePairname = this.MyClass.ToString() + "RightCarry";
                            mySprite.FlipX = false;
                            break;
                        case Direction.Left:
                            mySprite.SpritePairname = this.MyClass.ToString() + "RightCarry";
                            mySprite.FlipX = true;
                            break;
                        case Direction.Up:
                            mySprite.SpritePairname = this.MyClass.ToString() + "UpCarry";
                            break;
                        case Direction.Down:
                            mySprite.SpritePairname = this.MyClass.ToString() + "DownCarry";
                            break;
                    }
                }

                // check for swing animation updates
                if (isSwinging)
                {
                    switch (FourWayFacing)
                    {
                        case Direction.Right:
                            mySprite.SpritePairname =
                                this.MyClass.ToString() + "RightSwing";
                            mySprite.Fps = 8f;
                            mySprite.FlipX = false;
                            break;
                        case Direction.Left:
                            mySprite.SpritePairname =
                                this.MyClass.ToString() + "RightSwing";
                            mySprite.Fps = 8f;
                            mySprite.FlipX = true;
                            break;
                        case Direction.Up:
                            mySprite.SpritePairname =
                                this.MyClass.ToString() + "UpSwing";
                            mySprite.Fps = 8f;
                            break;
                        case Direction.Down:
                            mySprite.SpritePairname =
                                this.MyClass.ToString() + "DownSwing";
                            mySprite.Fps = 8f;
                            break;
                    }
                    if (swingTime <= 0)
                    {
                        isSwinging = false;
                        swingTime = 0.25f;
                        mySprite.Fps = 5f;
                    }
                    else
                    {
                        swingTime -= timing;
                    }
                }

                invincibilityTime -= timing;

                // pickup timer resets for that entity to detect collision again
                tryPickup = false;

                // update held Item Sprite if exists
                if (heldItemSprite != null)
                    heldItemSprite.Update(gameTime);

                // keep on screen, check for status effects
                KeepOnScreen();
                // Scared and Stun cancel any attack, targeting or swing in progress, hide the
                // reticule and hold the sprite on its first frame. HandleInput also refuses new
                // actions while either is active.
                if (HasBuff(BuffsDebuffs.Scared) || HasBuff(BuffsDebuffs.Stun)) {
                    isAttacking = false;
                    atkTime = 0;
                    isTargeting = false;
                    myReticule.MyDisplayMode = Reticule.DisplayMode.None;
                    targetingButton = 0;
                    isSwinging = false;
                    swingTime = 0.25f;
                    mySprite.GoToFrame(0);
                    mySprite.NumFrames = 4; // if stunlocked, idle
                }
                base.Update(gameTime);
            }
            else
            {
                // Dying order: clear the action flags, face down, hide the reticule, then drop the
                // held item, the equipped item and the class skull at the player's position
                // without any scenery check, and finally clear this player's slot in the manager's
                // player list.
                isAttacking = false;
                isSwinging = false;
                isTargeting = false;
                facing = Direction.Down;
                KeepOnScreen();
                myReticule.MyDisplayMode = Reticule.DisplayMode.None;
                targetingButton = 0;
                // drop anything you're carrying before dying
                this.tryPickup = false;
                DropHeldItem(ScreenOrigin, false);
                DropEquipItem(ScreenOrigin, false);
                DropSkull();
                RemoveMe();
            }

            // check if you did a threw animation
            if (threwSomething)
            {
                // The throw reuses the swing sheet at 8 fps. When the animation reaches frame 3,
                // the walk sheet for the current 4-way facing comes back at 5 fps, and the
                // threwSomething flag that blocked input is cleared.
                if (mySprite.CurrentFrame == 3)
                {
                    threwSomething = false;
                    mySprite.Fps = 5.0f;
                    switch (FourWayFacing)
                    {
                        case Direction.Down:
                            mySprite.SpritePairname = this.MyClass.ToString() + "Down";
                            mySprite.FlipX = false;
                            break;
                        case Direction.Left:
                            mySprite.SpritePairname = this.MyClass.ToString() + "Right";
                            mySprite.FlipX = true;
                            break;
                        case Direction.Right:
                            mySprite.SpritePairname = this.MyClass.ToString() + "Right";
                            mySprite.FlipX = false;
                            break;
                        case Direction.Up:
                            mySprite.SpritePairname = this.MyClass.ToString() + "Up";
                            mySprite.FlipX = false;
                            break;
                    }
                }
            }
        }

        /// <remarks>
        /// OVERRIDE FOR EACH CLASS, CALL THIS BASE AS WELL!
        /// </remarks>
        public virtual void HandleInput(GameTime gameTime, PlayerIndex controllerNumber)
        {
            // Subclass overrides are expected to call this base version too. It does nothing while
            // the player is dying, attacking, swinging, mid-throw, Scared or Stunned, except read
            // the left stick and button releases during targeting.
            timing = (float)gameTime.ElapsedGameTime.TotalSeconds;

            // first, make sure you're not dying, attacking, targeting, or swinging
            if (!isDying && !isAttacking && !isTargeting && !isSwinging &&
                !HasBuff(BuffsDebuffs.Scared) && !HasBuff(BuffsDebuffs.Stun) &&
                !threwSomething)
            {
                // READ MOVEMENT INPUT, DON'T ALLOW IF CARRYING
                // CARRYING CHANGES SPRITES IN 4WAY

                Vector2 direction = input.GamePads[(int)controllerNumber].ThumbSticks.Left;
                // An Oncologist that is reading cannot move; a zero direction sends it to the idle
                // branch below, which also leaves its reading animation running.
                if ((this is Oncologist) && ((Oncologist)this).IsReading)
                    direction = Vector2.Zero;
                if (direction != Vector2.Zero)
                {
                    // update the movement sprite unless facing changes/move stops
                    if ((HeldItem == PickupItem.None && this.MyClass != PlayerClass.Oncologist) ||
                        (HeldItem == PickupItem.None && this.MyClass == PlayerClass.Oncologist &&
                         !((Oncologist)this).isGhostMode))
                    {
                        switch (Get4WayDirection(direction))
                        {
                            case Direction.Down:
                                mySprite.SpritePairname = this.MyClass.ToString() + "Down";
                                mySprite.FlipX = false;
                                break;
                            case Direction.Left:
                                mySprite.SpritePairname = this.MyClass.ToString() + "Right";
                                mySprite.FlipX = true;
                                break;
                            case Direction.Right:
                                mySprite.SpritePairname = this.MyClass.ToString() + "Right";
                                mySprite.FlipX = false;
                                break;
                            case Direction.Up:
                                mySprite.SpritePairname = this.MyClass.ToString() + "Up";
                                mySprite.FlipX = false;
                                break;
                        }
                    }
                    // update the facing (in 8 way)
                    facing = Get8WayDirection(direction);

                    // also account for analog input on sticks
                    float movementStrength = Vector2.Distance(direction, Vector2.Zero) * 1.25f;
                    if (movementStrength > 1.0f) movementStrength = 1.0f;
                    direction = Make8Way(direction) * movementStrength;
                    direction.Y = -direction.Y;

                    // and account for movement speed and frame movement
                    Vector2 newLocation = location + direction * calculatedMoveSpeed * timing;

                    // keep on the "screen"
                    float leftBorder = GameOptions.GAME_SCREEN_LEFT_BAR_BUFFER;
                    float rightBorder = GameOptions.GAME_SCREEN_RESOLUTION_X - leftBorder;
                    float topBorder = 0;
                    float bottomBorder = GameOptions.GAME_SCREEN_RESOLUTION_Y;
                    if (newLocation.X < leftBorder)
                    {
                        newLocation.X = leftBorder;
                        AssembleMessage("P" + ((int)controllerNumber + 1).ToString() + " READY TO GO LEFT",
                            "ENTMNGR");
                    }
                    else if (newLocation.X + mySprite.FrameWidth > rightBorder)
                    {
                        newLocation.X = rightBorder - mySprite.FrameWidth;
                        AssembleMessage("P" + ((int)controllerNumber + 1).ToString() + " READY TO GO RIGHT",
                            "ENTMNGR");
                    }
                    if (newLocation.Y < topBorder)
                    {
                        newLocation.Y = topBorder;
                        AssembleMessage("P" + ((int)controllerNumber + 1).ToString() + " READY TO GO UP",
                            "ENTMNGR");
                    }
                    else if (newLocation.Y + mySprite.FrameHeight > bottomBorder)
                    {
                        newLocation.Y = bottomBorder - mySprite.FrameHeight;
                        AssembleMessage("P" + ((int)controllerNumber + 1).ToString() + " READY TO GO DOWN",
                            "ENTMNGR");
                    }
                    location = newLocation;
                }
                else
                {
                    // keep still when reading
                    if (mySprite.CurrentFrame != 0 && !(this is Oncologist && ((Oncologist)this).IsReading))
                        mySprite.GoToFrame(0);
                }

                // READ RIGHT SHOULDER INPUT (USING)
                if (input.ButtonHandler.IsButtonDown(controllerNumber, Buttons.RightShoulder))
                {
                    // Holding RightShoulder with an item throws it. The thrown entity starts where
                    // Draw shows the held sprite: centred on ScreenOrigin and 50 pixels up. With a
                    // 32x32 sprite that is 16 left and 66 up from the origin.
                    if (heldItem != PickupItem.None)
                    {
                        InterPickupItem throwItem =
                            new InterPickupItem(heldItemName, ItemDropLocation,
                            heldItem);
                        throwItem.StartThrow(FourWayFacing);
                        throwItem.Location =
                            new Vector2(
                            (int)ScreenOrigin.X +
                            (-0.5f * heldItemSprite.FrameWidth),
                            (int)ScreenOrigin.Y - 50 -
                            (0.5f * heldItemSprite.FrameHeight));
                        myEM.AddEntity(throwItem);
                        // The name is cleared before HeldItem is set to None, and the HeldItem
                        // setter is what clears the overhead sprite.
                        HeldItemName = null;
                        HeldItem = PickupItem.None;
                        threwSomething = true;

                        // steal animation from swing for threw animation
                        switch(FourWayFacing)
                        {
                            case Direction.Right:
                                mySprite.SpritePairname = 
                                    this.MyClass.ToString() + "RightSwing";
                                mySprite.Fps = 8f;
                                mySprite.FlipX = false;
                                break;
                            case Direction.Left:
                                mySprite.SpritePairname =
                                    this.MyClass.ToString() + "RightSwing";
                                mySprite.Fps = 8f;
                                mySprite.FlipX = true;
                                break;
                            case Direction.Up:
                                mySprite.SpritePairname =
                                    this.MyClass.ToString() + "UpSwing";
                                mySprite.Fps = 8f;
                                break;
                            case Direction.Down:
                                mySprite.SpritePairname =
                                    this.MyClass.ToString() + "DownSwing";
                                mySprite.Fps = 8f;
                                break;
                        }
                    }
                    else
                    {
                        // With nothing held, a potion is used only on the press edge, so a
                        // RightShoulder still held down from a throw will not also drink one. A
                        // health potion restores 20 hp and a mana potion 3 mana, and either is
                        // then consumed.
                        if (input.ButtonHandler.WasButtonPressed(controllerNumber, Buttons.RightShoulder)) {
                            // No item, means drink the potion.
                            if (equippedItem == EquipItem.HealthPotion)
                            {
                                incHp(20);
                                equippedItem = EquipItem.None;
                                AudioManager.Play("potionDrink");
                            }
                            else if (equippedItem == EquipItem.ManaPotion)
                            {
                                RestoreMana(3);
                                equippedItem = EquipItem.None;
                                AudioManager.Play("potionDrink");
                            }
                        }
                    }
                }

                // READ LEFT SHOULDER INPUT (PICKUP AND DROP)
                if (input.ButtonHandler.IsButtonDown(controllerNumber, Buttons.LeftShoulder))
                {
                    // pick up (probably)
                    if (heldItem == PickupItem.None && !JustDropped)
                        tryPickup = true; // resolve tryPickup in collision manager
                    // drop
                    else if (heldItem != PickupItem.None)
                    {
                        if (input.ButtonHandler.WasButtonPressed(controllerNumber, Buttons.LeftShoulder))
                        {
                            // If scenery blocks the drop point, DropHeldItem keeps the item, but
                            // the sprite below is still switched to the walk sheet.
                            this.DropHeldItem(ItemDropLocation, true);

                            //update sprites for facing after drop
                            switch (Facing) {
                                case Direction.Down:
                                    mySprite.SpritePairname = this.MyClass.ToString() + "Down";
                                    mySprite.FlipX = false;
                                    break;
                                case Direction.Left:
                                    mySprite.SpritePairname = this.MyClass.ToString() + "Right";
                                    mySprite.FlipX = true;
                                    break;
                                case Direction.Right:
                                    mySprite.SpritePairname = this.MyClass.ToString() + "Right";
                                    mySprite.FlipX = false;
                                    break;
                                case Direction.Up:
                                    mySprite.SpritePairname = this.MyClass.ToString() + "Up";
                                    mySprite.FlipX = false;
                                    break;
                                default:
                                    mySprite.SpritePairname = this.MyClass.ToString() + "Down";
                                    mySprite.FlipX = false;
                                    break;
                            }
                        }
                    }

                }
                else {
                    JustDropped = false;
                }

                // READ A BUTTON INPUT (ATTACK)
                if (input.ButtonHandler.IsButtonDown(controllerNumber, Buttons.A) &&
                    heldItem != PickupItem.None && !isSwinging && canSwing)
                {
                    // The swing entity starts at the same overhead offset as the held sprite. Draw
                    // hides the held sprite while isSwinging, so the item is not shown twice.
                    InterPickupItem swingItem =
                        new InterPickupItem("swingItem", Location,
                            heldItem);
                    swingItem.StartSwing(FourWayFacing);
                    swingItem.Location =
                        new Vector2(
                            (int)ScreenOrigin.X +
                            (-0.5f * heldItemSprite.FrameWidth),
                            (int)ScreenOrigin.Y - 50 -
                            (0.5f * heldItemSprite.FrameHeight));
                    myEM.AddEntity(swingItem, true);
                    isSwinging = true;
                    canSwing = false;
                }
                else if (heldItem == PickupItem.None)
                {
                    // With empty hands, at most one press edge is forwarded per frame, checked in
                    // the order A, X, Y, B. Separately, at most one held button is forwarded, in
                    // the order A, B, X, Y.
                    if (input.ButtonHandler.WasButtonPressed(controllerNumber, Buttons.A))
                    {
                        ButtonPressedAction(Buttons.A);
                    }
                    else if (input.ButtonHandler.WasButtonPressed(controllerNumber, Buttons.X))
                    {
                        ButtonPressedAction(Buttons.X);
                    }
                    else if (input.ButtonHandler.WasButtonPressed(controllerNumber, Buttons.Y))
                    {
                        ButtonPressedAction(Buttons.Y);
                    }
                    else if (input.ButtonHandler.WasButtonPressed(controllerNumber, Buttons.B))
                    {
                        ButtonPressedAction(Buttons.B);
                    }
                    // maybe just held button options
                    if (input.ButtonHandler.WasButtonHeld(controllerNumber, Buttons.A))
                    {
                        ButtonHeldAction(Buttons.A);
                    }
                    else if (input.ButtonHandler.WasButtonHeld(controllerNumber, Buttons.B))
                    {
                        ButtonHeldAction(Buttons.B);
                    }
                    else if (input.ButtonHandler.WasButtonHeld(controllerNumber, Buttons.X))
                    {
                        ButtonHeldAction(Buttons.X);
                    }
                    else if (input.ButtonHandler.WasButtonHeld(controllerNumber, Buttons.Y))
                    {
                        ButtonHeldAction(Buttons.Y);
                    }
                }
            }
            // or if you're targeting...
            else if (!isAttacking && isTargeting)
            {
                // do movement readings while isTargeting but not isAttacking
                //      update facing in 8 way

                Vector2 direction = input.GamePads[(int)controllerNumber].ThumbSticks.Left;
                if (direction != Vector2.Zero)
                {
                    direction.Normalize();
                    // also account for analog input on sticks
                    float movementStrength =
                        Vector2.Distance(direction, Vector2.Zero) * 1.25f;
                    if (movementStrength > 1.0f) movementStrength = 1.0f;
                    direction = Make8Way(direction) * movementStrength;
                    direction.Y = -direction.Y;
                    myReticule.ScreenOrigin +=
                        direction * moveSpeed * timing;
                    Vector2 linefromscreen =
                        myReticule.ScreenOrigin - ScreenOrigin;
                    // Y is flipped back so the screen-space offset matches the stick convention
                    // that Get4WayDirection and Get8WayDirection take.
                    linefromscreen.Y = -linefromscreen.Y;
                    Direction dir = Get4WayDirection(linefromscreen);
                    facing = Get8WayDirection(linefromscreen);
                    switch (dir)
                    {
                        case Direction.Down:
                            mySprite.SpritePairname = this.MyClass.ToString() + "Down";
                            mySprite.FlipX = false;
                            break;
                        case Direction.Left:
                            mySprite.SpritePairname = this.MyClass.ToString() + "Right";
                            mySprite.FlipX = true;
                            break;
                        case Direction.Right:
                            mySprite.SpritePairname = this.MyClass.ToString() + "Right";
                            mySprite.FlipX = false;
                            break;
                        case Direction.Up:
                            mySprite.SpritePairname = this.MyClass.ToString() + "Up";
                            mySprite.FlipX = false;
                            break;
                    }

                }

                // take action if button down
                TargetingAction(targetingButton, controllerNumber);

                // see if button released
                if (input.ButtonHandler.WasButtonReleased(controllerNumber, Buttons.A))
                {
                    ButtonNegativeEdge(Buttons.A);
                }
                else if (input.ButtonHandler.WasButtonReleased(controllerNumber, Buttons.X))
                {
                    ButtonNegativeEdge(Buttons.X);
                }
                else if (input.ButtonHandler.WasButtonReleased(controllerNumber, Buttons.Y))
                {
                    ButtonNegativeEdge(Buttons.Y);
                }
                else if (input.ButtonHandler.WasButtonReleased(controllerNumber, Buttons.B))
                {
                    ButtonNegativeEdge(Buttons.B);
                }

            }
            // if you released 'A', allow another swing animation
            if (input.ButtonHandler.WasButtonReleased(controllerNumber, Buttons.A) &&
                !isSwinging)
                canSwing = true;

        }

        /// <summary>
        /// Basic Draw
        /// </summary>
        public override void Draw()
        {
            // The parameterless override draws as controller zero.
            Draw((PlayerIndex)0);
        }
        public void Draw(PlayerIndex controllerNumber)
        {
            Vector2 drawLocation;

            if (mySprite != null)
            {

                // The position is truncated to whole pixels before drawing.
                drawLocation = new Vector2(
                        (float)(int)location.X,
                        (float)(int)location.Y);
                Color color = Color.White;
                // After a hit the body flickers: while more than 0.2 s of invincibility remains,
                // it is drawn at alpha 150 whenever the tenths digit is even. For example 0.45
                // gives 4, drawn faint, and 0.55 gives 5, drawn solid. The flicker stops for the
                // last 0.2 s.
                if (invincibilityTime > 0.2f && (int)(invincibilityTime * 10) % 2 == 0)
                    color = new Color(Color.White, (byte)150);
                mySprite.Draw(drawLocation, null, color, 0.0f,
                    Vector2.Zero, 1f, drawDepth);
            }
            if (heldItemSprite != null && !isSwinging)
            {
                drawLocation = new Vector2((float)(int)ScreenOrigin.X,
                    (float)(int)ScreenOrigin.Y);
                // The held item is centred horizontally on ScreenOrigin and raised 50 pixels plus
                // half its height, at a depth just off the body's depth.
                heldItemSprite.Draw(
                    drawLocation +
                    new Vector2((float)(int)(-0.5f * heldItemSprite.FrameWidth),
                    (float)(int)(-50 - 0.5f * heldItemSprite.FrameHeight)), null,
                    Color.White, 0.0f, Vector2.Zero, 1f, drawDepth + 0.0001f);
            }
            if (isTargeting)
            {
                myReticule.Draw();
            }
        }

        /// <summary>
        /// Gets the gamertag of PlayerX and saves the name string
        /// 
        /// defaults to the class name in case
        /// no account is signed in for that player
        /// </summary>
        /// <param name="controllerNumber">PlayerX being used</param>
        public void AssignGamerTagToName(PlayerIndex controllerNumber)
        {
            bool gamertagAssigned = false;
            // If more than one signed-in gamer matched the index, the last one found would win.
            // With no match the class name is used, so name is never left unset.
            foreach (SignedInGamer i in SignedInGamer.SignedInGamers)
            {
                if (i.PlayerIndex == controllerNumber)
                {
                    name = i.Gamertag;
                    gamertagAssigned = true;
                }
            }
            // in case an account isn't logged on yet
            if (!gamertagAssigned)
            {
                name = MyClass.ToString();
            }
        }

        /// <summary>
        /// Given the PlayerX being used, and a POSSIBLE SignedInGamer object,
        /// attempts to choose the data from saved information if it exists.
        /// 
        /// Takes info from story, checks for saved data.  If found,
        /// overwrites the default info (top level player white/red,
        /// and saved over the settings
        /// 
        /// config settings (i.e. joystick settings) will be for
        /// signed in account only
        /// 
        /// </summary>
        /// <param name="controllerNumber">PlayerX in question</param>
        /// <returns>T/F for whether data is saved for this PlayerX</returns>
        public bool LoadDataFromSavedProfile(PlayerIndex controllerNumber)
        {
            // The signed-in gamer is found by controller index only to decide whether loading
            // applies; the profile itself is looked up by the current name.
            SignedInGamer player = null;

            foreach (SignedInGamer i in SignedInGamer.SignedInGamers)
            {
                if (i.PlayerIndex == controllerNumber)
                {
                    player = i;
                }
            }

            // if the player is signed in:
            if (player != null)
            {
                // return it to default @ level 1.  Only stats are saved
                // (xp was earned by TLP)
                if (StorageManager.LoadPlayerData(name) != null)
                {
                    // Only the experience for this character's class is read. The level is
                    // recomputed from it, and stats and full hp are applied even when no profile
                    // exists, so a signed-in player without saved data starts at the current level
                    // with fresh stats.
                    PlayerData data = StorageManager.LoadPlayerData(name).Value;
                    switch (MyClass)
                    {
                        case PlayerClass.Beekeeper:
                            experience = data.beekeeperXp;
                            break;
                        case PlayerClass.Lumberjack:
                            experience = data.lumberjackXp;
                            break;
                        case PlayerClass.Oncologist:
                            experience = data.oncologistXp;
                            break;
                        case PlayerClass.Scubadiver:
                            experience = data.scubadiverXp;
                            break;
                    }
                    level = GameOptions.PLAYER_LEVEL_FROM_XP(experience);
                }
                GetCharacterStats();
                hp = maxHp;

                // True means the player is signed in, not that saved data was found.
                return true;
            }
            else
                return false;
        }

        /// <summary>
        /// Saves PlayerX's Information for future use, the Data being from
        /// this object.
        /// 
        /// Returns false only if the attempt to save has failed
        /// </summary>
        /// <param name="controllerNumber">PlayerX</param>
        /// <returns>T/F says whether saving succeeded or not</returns>
        public bool SaveData(PlayerIndex controllerNumber)
        {
                // An existing record for this name is loaded first, so the experience of the other
                // classes is kept and only this class's field is overwritten before saving.
                PlayerData data = new PlayerData(name);
                if (StorageManager.LoadPlayerData(name) != null)
                    data = StorageManager.LoadPlayerData(name).Value;
                switch (MyClass)
                {
                    case PlayerClass.Beekeeper:
                        data.beekeeperXp = experience;
                        break;
                    case PlayerClass.Lumberjack:
                        data.lumberjackXp = experience;
                        break;
                    case PlayerClass.Oncologist:
                        data.oncologistXp = experience;
                        break;
                    case PlayerClass.Scubadiver:
                        data.scubadiverXp = experience;
                        break;
                }
                return StorageManager.SavePlayerData(data);
        }



        /// <summary>
        /// Given the current level, assigns stats from game options 
        /// for that level
        /// </summary>
        public void GetCharacterStats()
        {
            GetCharacterStats(level);
        }

        /// <summary>
        /// Given a level, assigns level # specified stats to current
        /// character stat variables
        /// 
        /// OPTIONS:
        /// MAXHP
        /// ARMOR
        /// ATK
        /// MAGIC
        /// RESISTANCE
        /// MOVESPEED
        /// 
        /// Also Changes the level member variable
        /// </summary>
        /// <param name="characterLevel">level to set stats</param>
        public void GetCharacterStats(int characterLevel)
        {
            // The level is updated even when no stats exist for it. Each stat is overwritten only
            // if GameOptions has an entry for this class and level, so a missing entry keeps the
            // previous value.
            level = characterLevel;

            if (GameOptions.PLAYER_STAT(MyClass, "MAXHP", level) != null)
                maxHp = (float)GameOptions.PLAYER_STAT(MyClass, "MAXHP", level);

            if (GameOptions.PLAYER_STAT(MyClass, "ATK", level) != null)
                atk = (int)GameOptions.PLAYER_STAT(MyClass, "ATK", level);

            if (GameOptions.PLAYER_STAT(MyClass, "ARMOR", level) != null)
                armor = (int)GameOptions.PLAYER_STAT(MyClass, "ARMOR", level);

            if (GameOptions.PLAYER_STAT(MyClass, "MAGIC", level) != null)
                magic = (int)GameOptions.PLAYER_STAT(MyClass, "MAGIC", level);

            if (GameOptions.PLAYER_STAT(MyClass, "RESISTANCE", level) != null)
                resistance = (int)GameOptions.PLAYER_STAT(MyClass, "RESISTANCE", level);

            if (GameOptions.PLAYER_STAT(MyClass, "MOVESPEED", level) != null)
                moveSpeed = (float)GameOptions.PLAYER_STAT(MyClass, "MOVESPEED", level);
        }


        protected override void ExecuteSingleMessage(string message)
        {
        }

        public override string ToScriptFormat()
        {
            // not saveable atm, take this out of scripted room
            return "";
        }

        public override void DoCollision(Entity otherEntity)
        {
            // Only other players are pushed apart here; other entity types are left to their own
            // collision handling.
            if (otherEntity is PlayerCharacter)
            {
                PushAway(otherEntity, true);
            }
        }


        /// <summary>
        /// Adds Xp to this PlayerCharacter and levels them up
        /// if they meet the number required for the next level.
        /// 
        /// At most one level is gained per call.
        /// </summary>
        /// <param name="xpToAdd">How much XP to add</param>
        public void IncrementXp(int xpToAdd)
        {
            // Zero or negative amounts are ignored. As an example, if level 2 needed 100 XP, going
            // from 90 to 130 would raise the level to 2, reload stats and refill hp. A gain large
            // enough for several levels still raises only one per call, and the next positive call
            // can raise another.
            if (xpToAdd > 0)
            {
                experience += xpToAdd;
                if (GameOptions.PLAYER_XP_REQUIRED(level + 1) != null &&
                    experience >= (int)GameOptions.PLAYER_XP_REQUIRED(level + 1))
                {
                    level++;
                    GetCharacterStats();
                    hp = maxHp;
                }
            }
        }


        /// <summary>
        /// Restores Mana for those players with it.
        /// <remarks>
        /// If not overridden, mana restored events will do nothing.
        /// </remarks>
        /// </summary>
        /// <param name="amountOfMana"></param>
        public virtual void RestoreMana(int amountOfMana)
        {
        }

        /// <summary>
        /// Normal Removal from list
        /// </summary>
        protected override void RemoveMe()
        {
            // The first four entries of the manager's player array are scanned, and the slot
            // holding this instance is set to null. The player is removed by clearing its slot,
            // not by any other removal call.
            PlayerCharacter[] players = myEM.GetPlayers();
            for (int i = 0; i < 4; i++)
            {
                if (players[i] == this)
                {
                    players[i] = null;
                }
            }
        }


        /// <summary>
        /// Initiates Dying (UNLESS transferring rooms).
        /// </summary>
        /// <param name="fromRoomChange">false means that it is a death taking place</param>
        public override void Die(bool fromRoomChange)
        {
            // A room change is not a death, so it leaves the player untouched. A real death sets
            // isDying and freezes the Down sheet; the next Update then takes the dying branch.
            if (!fromRoomChange) {
                isDying = true;
                mySprite.SpritePairname = this.MyClass.ToString() + "Down";
                mySprite.Stop();
            }
        }

        /// <summary>
        /// Drops whatever the current held item is.  If there wasn't anything
        /// to start with, nothing happens.
        /// </summary>
        protected void DropHeldItem(Vector2 dropLocation, bool CheckSceneryCollision)
        {
            // The item is built with ItemDropLocation and then moved to dropLocation. With the
            // scenery check on, a drop point that overlaps scenery keeps the item in hand;
            // otherwise the item enters the manager and the hands are emptied.
            if (heldItem != PickupItem.None) {
                InterPickupItem droppedInterItem =
                    new InterPickupItem(heldItemName, ItemDropLocation,heldItem);
                droppedInterItem.ScreenOrigin = dropLocation;
                if (CheckSceneryCollision)
                {
                    // loads all scenery list for collision detect
                    LinkedList<Entity> elements = myEM.GetAllByType(typeof(Scenery));

                    // drop if no scenery collision
                    if (!CollisionManager.CollisionCheck(droppedInterItem, elements, false))
                    {
                        myEM.AddEntity(droppedInterItem, true);
                        HeldItem = PickupItem.None;
                        heldItemName = null;
                        JustDropped = true;
                    }
                }
                else // just the drag, please
                {
                    myEM.AddEntity(droppedInterItem, true);
                    HeldItem = PickupItem.None;
                    heldItemName = null;
                    JustDropped = true;
                }
            }
        }

        /// <summary>
        /// Drops whatever the current equipped item is.  If there's nothing there,
        /// nothing happens.
        /// </summary>
        protected void DropEquipItem(Vector2 dropLocation, bool CheckSceneryCollision)
        {
            if (equippedItem != EquipItem.None)
            {
                // The cast to PickupItem assumes the EquipItem values match the PickupItem values.
                // The same scenery rule as DropHeldItem decides whether the item leaves the
                // player.
                InterPickupItem droppedInterItem =
                    new InterPickupItem(equippedItemName, ItemDropLocation, 
                    (PickupItem)equippedItem);
                droppedInterItem.ScreenOrigin = dropLocation;
                if (CheckSceneryCollision)
                {
                    // loads all scenery list for collision detect
                    LinkedList<Entity> elements = myEM.GetAllByType(typeof(Scenery));

                    // drop if no scenery collision
                    if (!CollisionManager.CollisionCheck(droppedInterItem, elements, false))
                    {
                        myEM.AddEntity(droppedInterItem, true);
                        EquippedItem = EquipItem.None;
                        equippedItemName = null;
                        JustDropped = true;
                    }
                }
                else // just the drag, please
                {
                    myEM.AddEntity(droppedInterItem, true);
                    EquippedItem = EquipItem.None;
                    equippedItemName = null;
                    JustDropped = true;
                }
            }
        }

        /// <summary>
        /// When you die, drop YOUR class skull.  This is always allowed; skulls
        /// don't mess anything up at all, they're just for display, no problems there.
        /// 
        /// This method also plays the player's death sound
        /// </summary>
        protected void DropSkull()
        {
            PickupItem skullToUse;
            // The skull and death sound are chosen by subclass; any class other than the first
            // three gets the Scubadiver skull and the "Bubbling" sound. The skull is always placed
            // at ScreenOrigin with no scenery check, and the held-item fields are cleared as well.
            if (this is Beekeeper)
            {
                skullToUse = PickupItem.BkSkull;
                AudioManager.Play("beekeeperDeath");
            }
            else if (this is Lumberjack)
            {
                skullToUse = PickupItem.LjSkull;
                AudioManager.Play("lumberjackDeath");
            }
            else if (this is Oncologist)
            {
                skullToUse = PickupItem.OnSkull;
                AudioManager.Play("oncologistDeath");
            }
            else
            {
                skullToUse = PickupItem.SdSkull;
                AudioManager.Play("Bubbling");
            }
            InterPickupItem droppedInterItem = 
                new InterPickupItem(name + "'s Skull", ItemDropLocation, skullToUse);
            droppedInterItem.ScreenOrigin = ScreenOrigin;

            myEM.AddEntity(droppedInterItem, true);
            HeldItem = PickupItem.None;
            heldItemName = null;
            JustDropped = true;

        }
        /// <summary>
        /// The "ButtonPressedAction" for nothing held and the button
        /// is PRESSED, so it's just a positive edge and occurs at most
        /// a single time between negative edges (because its the positive
        /// edge)
        /// </summary>
        protected abstract void ButtonPressedAction(Buttons buttonPressed);

        /// <summary>
        /// The "ButtonAction" for nothing held and the button is
        /// BEING HELD DOWN, so active potentially frame over and
        /// frame over
        /// </summary>
        protected abstract void ButtonHeldAction(Buttons buttonHeld);

        /// <summary>
        /// The "ButtonNegativeEdge" for nothing held and the button
        /// is NO LONGER PRESSED (released), so its just a negative edge
        /// and occurs at most a single time between positive edges (because
        /// its the negative edge)
        /// </summary>
        protected abstract void ButtonNegativeEdge(Buttons buttonPressed);

        /// <summary>
        /// The "TargetingAction" for nothing held and the button
        /// is activating with a cursor
        /// </summary>
        protected abstract void TargetingAction(Buttons buttonHeld, PlayerIndex controllerNumber);
    }
}
