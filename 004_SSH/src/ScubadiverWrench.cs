/*
 * Creates the Scubadiver's wrench strike, a stationary physical attack that stays with the player
 * for 0.5 s and deals the source's calculatedAtk.
 */
using Microsoft.Xna.Framework;

namespace SSH
{
    public class ScubadiverWrench : Attack
    {
        public ScubadiverWrench(Scubadiver source, string name, Vector2 screenOriginPos, Direction thisDirection) : base(source, name, thisDirection, DamageType.Physical)
        {
            // assign location and sprite based on direction
            stayWithPlayer = true;
            // The default branch covers Down and any other direction with the Down sheet; Left
            // reuses the Right sheet with the two extra flags and a zero X origin.
            switch (myDirection)
            {
                case Direction.Up:
                    mySprite = new AnimatedSprite(false, false, true, 3, 40, 8f, "SdWrenchUp");
                    origin = new Vector2(18, 10);
                    break;
                case Direction.Right:
                    mySprite = new AnimatedSprite(false, false, true, 3, 20, 8f, "SdWrenchRight");
                    origin = new Vector2(20, 34);
                    break;
                case Direction.Left:
                    mySprite = new AnimatedSprite(false, false, true, 3, 20, 8f, "SdWrenchRight", true, false);
                    origin = new Vector2(0, 34);
                    break;
                default:
                    mySprite = new AnimatedSprite(false, false, true, 3, 40, 8f, "SdWrenchDown");
                    origin = new Vector2(21, 34);
                    break;
            }
            lifeTime = 0.5f;
            velocity = Vector2.Zero;
            ScreenOrigin = screenOriginPos;
            // Damage is calculatedAtk unscaled, with no multiplier from other stats.
            damage = mySource.calculatedAtk;
            AudioManager.Play("Scuba_Attack");
        }
    }
}
