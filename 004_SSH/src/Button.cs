/*
 * Acts as a floor switch that reports its state as text messages to a named target. A collision
 * with a player, or with a pickup item of type Stone, marks it pressed and shows frame 1. The next
 * Update turns that flag into a message and then clears it, so the button stays held only while
 * such a collision recurs between updates. Each held update queues Activated, the first update
 * after release queues one Deactivated, and leaving the room queues Deactivated as well.
 */
using System.Linq;
using System.Text;
using Microsoft.Xna.Framework;

namespace SSH
{
    class Button : Interactable
    {
        private string messageTarget;
        private bool isPressed;
        private bool wasPressed;

        /// <summary>
        /// Shared by all buttons, so the sprite pair is registered at most once.
        /// </summary>
        private static bool isLoaded = false;

        public Button(string name, Vector2 location, string messageTarget) : base(name, location)
        {
            this.origin = Vector2.Zero;
            this.isPressed = false;
            this.wasPressed = false;

            this.messageTarget = messageTarget;

            if (!isLoaded)
            {
                LoadSprites();
            }
            this.mySprite = new AnimatedSprite(true, false, true, 2, 40, 1f, "Button");
        }

        public static void LoadSprites()
        {
            if(!isLoaded)
            {
                SpriteManager.AddSpritePair("Button", "Assets\\Sprites\\OtherEntitySheets\\Button");
                isLoaded = true;
            }
        }

        public override void Update(GameTime gameTime)
        {
            base.Update(gameTime);
            if(isPressed)
            {
                StringBuilder tmp = new StringBuilder();
                // With name b1 and target door1 this builds SRC:BUTTON/b1|TGT:door1|MSG:Activated.
                tmp.Append("SRC:BUTTON/").Append(this.name).Append("|TGT:").Append(this.messageTarget).Append("|MSG:Activated");
                string parsedStr = tmp.ToString();

                this.messages.AddLast(parsedStr);
            }
            else if(!isPressed && wasPressed)
            {
                StringBuilder tmp = new StringBuilder();
                tmp.Append("SRC:BUTTON/").Append(this.name).Append("|TGT:").Append(this.messageTarget).Append("|MSG:Deactivated");
                string parsedStr = tmp.ToString();

                this.messages.AddLast(parsedStr);
            }
            // Recording the previous state before clearing is what lets the release case fire for
            // exactly one update.
            wasPressed = isPressed;
            isPressed = false;
            mySprite.GoToFrame(0);
        }

        public override string ToScriptFormat()
        {
            StringBuilder tmp = new StringBuilder();
            tmp.Append("Button" + ",");
            tmp.Append(this.name);
            tmp.Append("," + (int)Entity.ScreenToTile(this.location).X);
            tmp.Append("," + (int)Entity.ScreenToTile(this.location).Y);
            // Gives a line such as Button,b1,3,5,1,4,door1, with the tile coordinates truncated to
            // integers.
            tmp.Append(",1,4,");
            tmp.Append(this.messageTarget);
            return tmp.ToString();
        }

        public override void DoCollision(Entity otherEntity)
        {
            if(otherEntity is PlayerCharacter ||
                (otherEntity is InterPickupItem && ((InterPickupItem)otherEntity).ItemType == PickupItem.Stone))
            {
                isPressed = true;
                mySprite.GoToFrame(1);
            }
        }

        public override void Die(bool fromRoomChange)
        {
            // Only a room change sends Deactivated here, and it does so whether or not the button
            // was pressed.
            if(fromRoomChange)
            {
                StringBuilder tmp = new StringBuilder();
                tmp.Append("SRC:BUTTON/").Append(this.name).Append("|TGT:").Append(this.messageTarget).Append("|MSG:Deactivated");
                string parsedStr = tmp.ToString();

                this.messages.AddLast(parsedStr);
            }
            base.Die(fromRoomChange);
        }

    }
}
