/*
 * A gate entity that blocks players, enemies and other non-door interactables, and opens either
 * when a player carrying a key touches it or when enough ACTIVATED messages arrive. Incoming
 * messages go through ExecuteSingleMessage, which updates the activator count or the toggle lock
 * and then calls handleActivation to apply the open rule for the door's OpenType. Update resets
 * the count at the start of every call. ToScriptFormat writes the door's state in the same field
 * order that the level importer reads to rebuild it. determineSprite picks a sheet registered by
 * LoadSprites from the facing, the key flag and the size.
 */
using System;
using System.Linq;
using System.Text;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace SSH
{
    public class Door : Interactable
    {
        public enum OpenType { OpenOnce, Toggle, Key, RequiresHold }

        bool isOpen;

        OpenType openType;

        /// <summary>
        /// How many ACTIVATED messages must be counted since the last reset before the door opens
        /// or toggles.
        /// </summary>
        int requiredActivators;

        int currentActivators;

        /// <summary>
        /// Set after a Toggle door flips; it blocks further flips until a DEACTIVATED message
        /// clears it, so a held activator toggles the door only once.
        /// </summary>
        bool toggleLock;

        /// <summary>
        /// Number of tiles the door spans, always 1, 2 or 3 after construction.
        /// </summary>
        public int doorSize;

        public override Direction Facing
        {
            get
            { return facing; }
            set
            {
                facing = value;
            }
        }

        public Door(string name, Vector2 location, bool isOpen, OpenType openType, int reqActivators,
            Direction facing, int size)
            : base(name, location)
        {
            origin = new Vector2(20, 30);
            this.isOpen = isOpen;
            this.openType = openType;
            requiredActivators = reqActivators;
            currentActivators = 0;
            toggleLock = false;
            // Any size outside 1 to 3 falls back to 1, so determineSprite only builds sheet names
            // that LoadSprites registered.
            if (size == 1 || size == 2 || size == 3) doorSize = size;
            else doorSize = 1;

            if (!isLoaded)
            {
                LoadSprites();
            }

            // Facing, openType and doorSize must be set before determineSprite, because all three
            // choose the sprite sheet.
            Facing = facing;
            determineSprite();
            // A door that starts open jumps to its last frame, which shows it fully open. Pausing
            // stops the animation until Play or Reverse is called.
            if (this.isOpen)
            {
                mySprite.GoToFrame(mySprite.NumFrames - 1);
            }
            mySprite.Pause();

        }

        static bool isLoaded = false;

        public static void LoadSprites() //Tell SpriteManager to hold the Sprite for this class
        {
            if (!isLoaded)
            {
                SpriteManager.AddSpritePair("DownDoor", "Assets\\Sprites\\OtherEntitySheets\\DownGate");
                SpriteManager.AddSpritePair("DownDoor2", "Assets\\Sprites\\OtherEntitySheets\\DownGate2");
                SpriteManager.AddSpritePair("DownDoor3", "Assets\\Sprites\\OtherEntitySheets\\DownGate3");
                SpriteManager.AddSpritePair("DownKeyDoor", "Assets\\Sprites\\OtherEntitySheets\\DownKeyGate");
                SpriteManager.AddSpritePair("DownKeyDoor2", "Assets\\Sprites\\OtherEntitySheets\\DownKeyGate2");
                SpriteManager.AddSpritePair("DownKeyDoor3", "Assets\\Sprites\\OtherEntitySheets\\DownKeyGate3");
                SpriteManager.AddSpritePair("LeftDoor", "Assets\\Sprites\\OtherEntitySheets\\LeftGate");
                SpriteManager.AddSpritePair("LeftDoor2", "Assets\\Sprites\\OtherEntitySheets\\LeftGate2");
                SpriteManager.AddSpritePair("LeftDoor3", "Assets\\Sprites\\OtherEntitySheets\\LeftGate3");
                SpriteManager.AddSpritePair("LeftKeyDoor", "Assets\\Sprites\\OtherEntitySheets\\LeftKeyGate");
                SpriteManager.AddSpritePair("LeftKeyDoor2", "Assets\\Sprites\\OtherEntitySheets\\LeftKeyGate2");
                SpriteManager.AddSpritePair("LeftKeyDoor3", "Assets\\Sprites\\OtherEntitySheets\\LeftKeyGate3");
                SpriteManager.AddSpritePair("RightDoor", "Assets\\Sprites\\OtherEntitySheets\\RightGate");
                SpriteManager.AddSpritePair("RightDoor2", "Assets\\Sprites\\OtherEntitySheets\\RightGate2");
                SpriteManager.AddSpritePair("RightDoor3", "Assets\\Sprites\\OtherEntitySheets\\RightGate3");
                SpriteManager.AddSpritePair("RightKeyDoor", "Assets\\Sprites\\OtherEntitySheets\\RightKeyGate");
                SpriteManager.AddSpritePair("RightKeyDoor2", "Assets\\Sprites\\OtherEntitySheets\\RightKeyGate2");
                SpriteManager.AddSpritePair("RightKeyDoor3", "Assets\\Sprites\\OtherEntitySheets\\RightKeyGate3");

                // The static flag makes every door share one registration, so the sheets are added
                // only once however many doors are built.
                isLoaded = true;
            }
        }

        public override void Update(GameTime gameTime)
        {
            // Only ACTIVATED messages handled after this reset count toward requiredActivators.
            currentActivators = 0;
            base.Update(gameTime);
        }

        public override string ToScriptFormat()
        {
            int open;
            if (isOpen) open = 1;
            else open = 0;


            // Fields are verb, name, tile X, tile Y, the fixed player range 1 to 4, open flag,
            // OpenType, required activators, facing and size. The importer reads open, type,
            // required, facing and size back from fields 6 to 10.
            return "Door," + name.ToString() + "," + NearestTileCoords.X + "," + NearestTileCoords.Y + ",1,4," + open +
                "," + (int)openType + "," + requiredActivators + "," + (int)facing + "," + doorSize;
        }

        public override void DoCollision(Entity otherEntity)
        {
            // A Key door opens only when touched by a player holding a Key, and the key is used up
            // when it opens.
            if (otherEntity is PlayerCharacter && openType == OpenType.Key)
            {
                PlayerCharacter temp = (PlayerCharacter)otherEntity;
                if (temp.HeldItem == PickupItem.Key)
                {
                    mySprite.Play();
                    isOpen = true;
                    temp.HeldItem = PickupItem.None;
                }
            }

            // Doors never push other doors, so doors that touch or overlap do not shove each
            // other.
            if (otherEntity is PlayerCharacter || otherEntity is Enemy || (otherEntity is Interactable && !(otherEntity is Door)))
            {
                KeepOff(otherEntity);
            }
        }

        protected override void ExecuteSingleMessage(string message)
        {
            base.ExecuteSingleMessage(message);
            // The base handling runs first. The contents are compared ignoring case.
            if (GetMessageContents(message).ToUpper() == "ACTIVATED")
            {
                currentActivators++;
            }
            else if (GetMessageContents(message).ToUpper() == "DEACTIVATED")
            {
                toggleLock = false;
            }
            // This runs for every message, not only for activation messages, so a RequiresHold
            // door re-checks its count on each one.
            handleActivation();
        }

        private void handleActivation()
        {
            switch (openType)
            {
                case OpenType.Key:
                    break;
                case OpenType.OpenOnce:
                    // The door opens once the count reaches the requirement and nothing here
                    // closes it again. For example, with a requirement of 2, the first ACTIVATED
                    // gives 1 and the door stays shut, while the second gives 2 and it opens.
                    if (!(currentActivators < requiredActivators))
                    {
                        mySprite.Play();
                        isOpen = true;
                    }
                    break;
                // While the count is below the requirement the animation is reversed and the door
                // reported closed, so it stays open only while enough activators keep reporting.
                case OpenType.RequiresHold:
                    if (!(currentActivators < requiredActivators))
                    {
                        mySprite.Play();
                        isOpen = true;
                    }
                    else
                    {
                        mySprite.Reverse();
                        isOpen = false;
                    }
                    break;
                case OpenType.Toggle:
                    // The door flips between open and closed when the threshold is reached and no
                    // lock is set.
                    if (currentActivators >= requiredActivators && !toggleLock)
                    {
                        if (!isOpen)
                        {
                            mySprite.Play();
                            isOpen = true;
                        }
                        else
                        {
                            mySprite.Reverse();
                            isOpen = false;
                        }
                        toggleLock = true;
                    }
                    break;
            }
        }

        public void determineSprite()
        {
            StringBuilder temp = new StringBuilder();

            switch (facing)
            {
                case Direction.Left:
                    temp.Append("Left");
                    break;
                case Direction.Right:
                    temp.Append("Right");
                    break;
                default:
                    temp.Append("Down");
                    break;
            }

            if (openType == OpenType.Key)
                temp.Append("Key");

            temp.Append("Door");

            // The name is built from its parts. For example, a left-facing Key door of size 3
            // gives "LeftKeyDoor3". Up and Center facings fall back to the Down sheets.
            if (doorSize > 1)
            {
                temp.Append(doorSize.ToString());
            }

            // The size passed to AnimatedSprite is 40 for left or right doors and 40 per tile
            // otherwise. For example, a size-3 down door gets 120.
            float size = 40;
            if (facing == Direction.Right || facing == Direction.Left) size = 40;
            else size = 40 * doorSize;

            mySprite = new AnimatedSprite(false, false, true, 5, (int)size, 10, temp.ToString());
        }
    }
}
