/*
 * A wave attack that stays with the Scubadiver and deals no damage. It takes its sprite and anchor
 * point from the facing direction, and it scares each enemy it touches.
 */
using Microsoft.Xna.Framework;
namespace SSH {
    /// <summary>
    /// ScubadiverTaunt: a wave ability that scares the enemies it touches.
    /// </summary>
    public class ScubadiverTaunt : Attack {
        public ScubadiverTaunt(Scubadiver source, string name, Vector2 screenOriginPos, Direction thisDirection)
            : base(source, name, thisDirection, DamageType.None) {
            stayWithPlayer = true;
            // Left reuses "SdWavesRight" and Down reuses "SdWavesUp", each with one trailing flag
            // set, and each gets its own origin. A direction outside these four cases sets neither
            // the sprite nor the origin here.
            switch (myDirection) {
                case Direction.Right:
                    mySprite = new AnimatedSprite(false, true, true, 5, 80, 10, "SdWavesRight", false, false);
                    origin = new Vector2(0, 70);
                    break;
                case Direction.Left:
                    mySprite = new AnimatedSprite(false, true, true, 5, 80, 10, "SdWavesRight", true, false);
                    origin = new Vector2(90, 70);
                    break;
                case Direction.Up:
                    mySprite = new AnimatedSprite(false, true, true, 5, 120, 10, "SdWavesUp", false, false);
                    origin = new Vector2(60, 100);
                    break;
                case Direction.Down:
                    mySprite = new AnimatedSprite(false, true, true, 5, 120, 10, "SdWavesUp", false, true);
                    origin = new Vector2(55, 0);
                    break; 
            }
            velocity = Vector2.Zero;
            lifeTime = 1.5f;
            ScreenOrigin = screenOriginPos;
            this.damage = 0;
            AudioManager.Play("foghorn");
        }
        public override void DoCollision(Entity otherEntity) {
         
            // The base collision runs first, and the scare is added after it.
            base.DoCollision(otherEntity);
            if (otherEntity is Enemy) {
                // Each enemy touched gets the Scared buff with a 2.5f value. Other entities get
                // only the base handling.
                otherEntity.SetBuff(BuffsDebuffs.Scared, true, 2.5f, Vector2.Zero);
            }
        }
    }
}
