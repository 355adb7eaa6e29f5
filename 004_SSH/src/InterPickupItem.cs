/*
 * Represents a loose item on the map that the player can pick up, and that can be thrown or swung
 * once held. Update moves the item each frame while a throw or swing is active, spawns a fresh
 * copy where a throw runs out, and removes the item when a swing ends. DoCollision handles picking
 * up, equipping or swapping potions, keeping bodies apart, and dealing damage once. StartThrow and
 * StartSwing arm these states. Sprites are registered once per process through a static flag
 * shared by all instances.
 */
using System;
using Microsoft.Xna.Framework;
using System.Collections.Generic;
using Microsoft.Xna.Framework.Graphics;

namespace SSH
{
    class InterPickupItem : Interactable
    {
        /// <summary>
        /// Shared by all instances and set by LoadSprites after the first registration.
        /// </summary>
        private static bool isLoaded = false;

        public PickupItem ItemType
        {
            get
            {
                return itemType;
            }
        }

        private Direction throwDirection;
        // Starts past zero and is replaced by StartThrow before any throw, so an item that was never
        // thrown does not take the bounce path.
        private float flyTime = 2.0f;
        private bool isThrown = false;

        private bool isSwung;
        private Direction swingDirection;
        private float swingTime;
        /// <summary>
        /// Never reset after construction, so an instance deals damage at most once.
        /// </summary>
        private bool dealtDamage;

        private PickupItem itemType;

        public InterPickupItem(string name, Vector2 location, PickupItem itemType)
            : base(name, location)
        {
            this.itemType = itemType;
            Initialize();
        }

        public InterPickupItem(string name, Vector2 location, string itemType)
            : base(name, location)
        {
            // Matching is case-insensitive, and any name not listed here, including the skull
            // types, falls to None.
            switch (itemType.ToUpper())
            {
                case "NONE":
                    this.itemType = PickupItem.None;
                    break;
                case "STONE":
                    this.itemType = PickupItem.Stone;
                    break;
                case "TRIDENT":
                    this.itemType = PickupItem.Trident;
                    break;
                case "KEY":
                    this.itemType = PickupItem.Key;
                    break;
                case "HEALTHPOTION":
                    this.itemType = PickupItem.HealthPotion;
                    break;
                case "MANAPOTION":
                    this.itemType = PickupItem.ManaPotion;
                    break;

                default:
                    this.itemType = PickupItem.None;
                    break;
            }
            Initialize();
        }
        private void Initialize()
        {
            if (!isLoaded)
            {
                LoadSprites();
            }
            isSwung = false;
            // Swing time starts positive, so an item that was never swung is not removed by the
            // swingTime check in Update.
            swingTime = 0.5f;
            swingDirection = Direction.Center;

            dealtDamage = false;

            switch (itemType)
            {
                case PickupItem.Stone:
                    mySprite = new AnimatedSprite(true, false, true, 1, 40, 1f, "Stone");
                    origin = new Vector2(20, 20);
                    break;
                case PickupItem.Trident:
                    mySprite = new AnimatedSprite(true, false, true, 1, 40, 1f, "Trident");
                    origin = new Vector2(0, 0);
                    break;
                case PickupItem.Key:
                    mySprite = new AnimatedSprite(true, false, true, 1, 40, 1f, "Key");
                    origin = new Vector2(20, 34);
                    break;
                case PickupItem.HealthPotion:
                    // Potions use a 20-pixel frame size, where the other items use 40.
                    mySprite = new AnimatedSprite(true, false, true, 1, 20, 1f, "HpPotionSmall");
                    origin = new Vector2(20, 20);
                    break;
                case PickupItem.ManaPotion:
                    mySprite = new AnimatedSprite(true, false, true, 1, 20, 1f, "ManaPotionSmall");
                    origin = new Vector2(20, 20);
                    break;
                case PickupItem.BkSkull:
                    mySprite = new AnimatedSprite(true, false, true, 1, 40, 1f, "BkSkull");
                    origin = new Vector2(20, 35);
                    break;
                case PickupItem.LjSkull:
                    mySprite = new AnimatedSprite(true, false, true, 1, 40, 1f, "LjSkull");
                    origin = new Vector2(20, 35);
                    break;
                case PickupItem.OnSkull:
                    mySprite = new AnimatedSprite(true, false, true, 1, 40, 1f, "OnSkull");
                    origin = new Vector2(20, 35);
                    break;
                case PickupItem.SdSkull:
                    mySprite = new AnimatedSprite(true, false, true, 1, 40, 1f, "SdSkull");
                    origin = new Vector2(20, 35);
                    break;
                // None and any unlisted value leave the item without a sprite.
                default:
                    mySprite = null;
                    origin = Vector2.Zero;
                    break;
            }
        }

        public static void LoadSprites()
        {
            // Guarded again here because LoadSprites is public and can be called before any item
            // exists.
            if (!isLoaded)
            {
                SpriteManager.AddSpritePair("Stone", "Assets\\Sprites\\OtherEntitySheets\\Stone");
                SpriteManager.AddSpritePair("Key", "Assets\\Sprites\\OtherEntitySheets\\Key");
                SpriteManager.AddSpritePair("HpPotionSmall", "Assets\\Sprites\\Icons\\HealthPotSmall");
                SpriteManager.AddSpritePair("ManaPotionSmall", "Assets\\Sprites\\Icons\\ManaPotSmall");
                SpriteManager.AddSpritePair("ManaGoo", "Assets\\Sprites\\OtherEntitySheets\\ManaGoo");
                SpriteManager.AddSpritePair("BkSkull", "Assets\\Sprites\\OtherEntitySheets\\BkSkull");
                SpriteManager.AddSpritePair("LjSkull", "Assets\\Sprites\\OtherEntitySheets\\LjSkull");
                SpriteManager.AddSpritePair("OnSkull", "Assets\\Sprites\\OtherEntitySheets\\OncSkull");
                SpriteManager.AddSpritePair("SdSkull", "Assets\\Sprites\\OtherEntitySheets\\ScubaSkull");

                isLoaded = true;
            }
        }
        public override void Update(GameTime gameTime)
        {
            KeepOnScreen();
            if (isThrown)
            {
                // Throws move at 250 units per second, and Left and Right also drift downward at
                // 45 per second. At about 1/60 second per frame, that is roughly 4.2 units per
                // frame, so a 0.5-second throw covers about 125 units.
                switch (throwDirection)
                {
                    case Direction.Center:
                        location.Y += 250 * timing;
                        break;
                    case Direction.Down:
                        location.Y += 250 * timing;
                        break;
                    case Direction.Up:
                        location.Y -= 250 * timing;
                        break;
                    case Direction.Left:
                        location.X -= 250 * timing;
                        location.Y += 45 * timing;
                        break;
                    case Direction.Right:
                        location.X += 250 * timing;
                        location.Y += 45 * timing;
                        break;
                }
                // flyTime only counts down while the item is thrown, so it holds its value once a
                // throw stops.
                flyTime -= timing;
            }
            // When a throw runs its full time, a new item with the same name and type is added at
            // the landing spot. Resetting flyTime to 0.5 with isThrown false keeps this from
            // repeating on later frames.
            if (flyTime <= 0)
            {
                flyTime = 0.5f;
                isThrown = false;
                InterPickupItem bouncedPickup = new InterPickupItem(name, location, itemType);
                myEM.AddEntity(bouncedPickup);
            }

            if (isSwung)
            {
                // Swing speeds differ by direction: Down is 200, Up is 75, and Left and Right are
                // 175 on both axes. A full 0.25-second swing to the right therefore moves about 44
                // units right and 44 down.
                switch (swingDirection)
                {
                    case Direction.Down:
                        location.Y += 200 * timing;
                        break;
                    case Direction.Up:
                        location.Y -= 75 * timing;
                        break;
                    case Direction.Left:
                        location.X -= 175 * timing;
                        location.Y += 175 * timing;
                        break;
                    case Direction.Right:
                        location.X += 175 * timing;
                        location.Y += 175 * timing;
                        break;
                }
                swingTime -= timing;
            }
            // swingTime only falls while the item is swung, so this removes the item at the end of
            // a swing.
            if (swingTime <= 0)
            {
                RemoveMe();
            }

            base.Update(gameTime);
        }
        public override string ToScriptFormat()
        {
            // Writes the type, the name, the tile coordinates, two fixed fields and the item
            // type's enum name, for example InterPickupItem,name,3,5,1,4,Stone.
            return "InterPickupItem," + name.ToString() + "," + (int)Entity.ScreenToTile(location).X + "," + (int)Entity.ScreenToTile(location).Y + ",1,4," + itemType;
        }

        public override void DoCollision(Entity otherEntity)
        {
            // A thrown item can't be picked up mid-flight.
            if (otherEntity is PlayerCharacter && !isThrown)
            {
                PlayerCharacter player = (PlayerCharacter)otherEntity;
                // Pickup needs an empty hand and a pickup request from the player.
                if (player.HeldItem == PickupItem.None && player.TryPickup)
                {
                    if (itemType == PickupItem.Key || itemType == PickupItem.Stone || itemType == PickupItem.Trident || itemType == PickupItem.BkSkull
                        || itemType == PickupItem.LjSkull || itemType == PickupItem.OnSkull || itemType == PickupItem.SdSkull)
                    {
                        player.HeldItem = itemType;
                        player.HeldItemName = name;
                        RemoveMe();
                    }
                    else if (itemType == PickupItem.HealthPotion || itemType == PickupItem.ManaPotion)
                    {
                        if (player.EquippedItem == EquipItem.None)
                        {
                            // The cast between PickupItem and EquipItem goes by underlying enum
                            // value, so the potion entries of both enums must share values for
                            // this cast and the cast back below to agree.
                            player.EquippedItem = (EquipItem)itemType;
                            player.EquippedItemName = name;
                            RemoveMe();
                        }
                        else
                        {
                            // With a potion already equipped, the old one is rebuilt at the
                            // player's drop location and placed only if it overlaps no scenery.
                            // Otherwise nothing changes, and this item stays on the ground.
                            LinkedList<Entity> sceneryList = myEM.GetAllByType(typeof(Scenery));
                            InterPickupItem droppedItem = new InterPickupItem(player.EquippedItemName, player.ItemDropLocation, (PickupItem)player.EquippedItem);
                            droppedItem.ScreenOrigin = ScreenOrigin;
                            if (!CollisionManager.CollisionCheck(droppedItem, sceneryList, false))
                            {
                                myEM.AddEntity(droppedItem);
                                player.EquippedItem = (EquipItem)itemType;
                                player.EquippedItemName = name;
                                RemoveMe();
                                player.JustDropped = true;
                            }
                        }
                    }
                }
            }
            // Resting items push players and enemies off them, but a thrown or swung item does
            // not. Other pickup items are always pushed away.
            if (((otherEntity is Enemy) || (otherEntity is PlayerCharacter)) && isThrown == false && isSwung == false)
            {
                KeepOff(otherEntity);
            }
            else if (otherEntity is InterPickupItem)
			{
				PushAway(otherEntity, true);
			}

            // Stone and Trident hit for 5 physical damage and anything else for 1. Clearing
            // isThrown stops the flight and leaves flyTime above zero, so a throw that hits an
            // enemy spawns no landing copy.
            if ((isThrown || isSwung) && (otherEntity is Enemy) && dealtDamage == false)
            {
                if (itemType == PickupItem.Stone || itemType == PickupItem.Trident)
                {
                    DealPhysDamage(otherEntity, 5);
                }
                else
                {
                    DealPhysDamage(otherEntity, 1);
                }
                isThrown = false;
                dealtDamage = true;
            }
        }

        public void StartThrow(Direction flyDirection)
        {
            isThrown = true;
            throwDirection = flyDirection;
            // Sets the flight time to 0.5 seconds, which Update counts down by the frame time.
            flyTime = 0.5f;
        }
        public void StartSwing(Direction swingDirection)
        {
            isSwung = true;
            this.swingDirection = swingDirection;
            // A swing lasts 0.25 seconds, after which Update removes the item.
            swingTime = 0.25f;
        }
    }
}
