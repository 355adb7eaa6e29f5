using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace SSH
{
    /// <summary>
    /// An interactable entity that restores one point of mana when the player picks it up.
    /// </summary>
    public class ManaGoo : Interactable
    {
        /// <summary>
        /// The count is shared by every ManaGoo and never resets, so each new instance's name gets
        /// a different suffix.
        /// </summary>
        static int count = 0;

        public ManaGoo(string name, Vector2 location)
            : base(name, location)
        {
            count++;
            // With "goo" passed in, the first instance is named "goo1" and the second "goo2".
            this.name += count.ToString();
            origin = Vector2.Zero;

            mySprite = new AnimatedSprite(false, true, true, 10, 20, 7f, "ManaGoo");

            // The drawn position sits 10 pixels right and down from the given location, with the
            // origin at the sprite's top-left.
            this.location = location + new Vector2(10, 10);
        }

        public override string ToScriptFormat()
        {
            // This export reads the shifted position, so the tile it writes may differ from the
            // one the goo was placed on.
            return "Managoo," + name.ToString() + "," + (int)ScreenToTile(location).X + "," + (int)ScreenToTile(location).Y + ",1,4,";
        }

        //
        // Pickup collision, restores a point of the player's mana.
        //
        public override void DoCollision(Entity otherEntity)
        {
            // Only the player picks the goo up; any other entity that touches it leaves it in
            // place.
            if (otherEntity is PlayerCharacter)
            {
                PlayerCharacter p = (PlayerCharacter)otherEntity;                

                p.RestoreMana(1);                

                Die(false);
            }
        }
    }
}
