/*
 * Creates the Beekeeper's honey-wand attack, which stays at its spawn point for its first 0.6
 * seconds and then moves in its facing direction until its 0.9-second life ends. Any enemy it
 * touches gets the Sticky debuff, on top of the base attack's own collision handling.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace SSH
{
    public class BeekeeperHoneyWand : Attack
    {
        public BeekeeperHoneyWand(Beekeeper source, string name, Vector2 screenOriginPos, Direction thisDirection)
            : base(source, name, thisDirection, DamageType.Physical)
        {
            origin = new Vector2(20, 34);
            velocity = Vector2.Zero;
            lifeTime = 0.9f;
            ScreenOrigin = screenOriginPos;
            // Damage is taken straight from the source's calculated attack, with no multiplier.
            damage = source.calculatedAtk;
            stayWithPlayer = true;

            switch (myDirection)
            {
                case Direction.Up:
                    mySprite = new AnimatedSprite(false, false, true, 13, 40, 15f, "BkHoneyUp");
                    break;
                case Direction.Right:
                    mySprite = new AnimatedSprite(false, false, true, 13, 40, 15f, "BkHoneyRight");
                    break;
                case Direction.Left:
                    // Left reuses the right-facing sheet with the first flip flag set, so it needs
                    // no sheet of its own.
                    mySprite = new AnimatedSprite(false, false, true, 13, 40, 15f, "BkHoneyRight", true, false);
                    break;
                default:
                case Direction.Down:
                    mySprite = new AnimatedSprite(false, false, true, 13, 40, 15f, "BkHoneyDown");
                    break;
            }
            AudioManager.Play("HoneyWand");
        }

        public override void Update(GameTime gameTime)
        {
            base.Update(gameTime);
            // With a lifeTime of 0.9, this leaves 0.3 seconds of travel, with velocity set to the
            // direction vector scaled by 80.
            if(currentTime >= 0.6f)
            {
                stayWithPlayer = true;
                velocity = GetVectorOfDirection(myDirection) * 80;
            }
        }

        public override void DoCollision(Entity otherEntity)
        {
            base.DoCollision(otherEntity);
            if (otherEntity is Enemy)
            {
                otherEntity.SetBuff(BuffsDebuffs.Sticky, true, 3f, 0.6f);
            }
        }

    }
}
