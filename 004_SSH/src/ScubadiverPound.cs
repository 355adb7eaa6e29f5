/*
 * A physical attack with zero velocity, placed at the given screen position for one second. It
 * deals the scubadiver's calculated attack plus 5 and plays the pound sound when created. After
 * the base collision handling, it puts an ArmorReduce debuff on each enemy it touches.
 */
using Microsoft.Xna.Framework;

namespace SSH
{
    public class ScubadiverPound: Attack
    {
        public ScubadiverPound(Scubadiver source, string name, Vector2 screenOriginPos, Direction thisDirection) : base(source, name, thisDirection, DamageType.Physical)
        {
            stayWithPlayer = false;
            velocity = Vector2.Zero;
            origin = new Vector2(65, 0);
            lifeTime = 1.0f;
            ScreenOrigin = screenOriginPos;
            damage = source.calculatedAtk + 5;
            // Add a sprite
            mySprite = new AnimatedSprite(false, false, true, 11, 120, 15, "SdPoundCracks");
            AudioManager.Play("pound");
        }
        public override void DoCollision(Entity otherEntity)
        {
            base.DoCollision(otherEntity);
            if(otherEntity is Enemy)
            {
                otherEntity.SetBuff(BuffsDebuffs.ArmorReduce, true, 5, .5f);
            }
        }
    }
}
