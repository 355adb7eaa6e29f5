/*
 * A stationary landmine that deals no damage, lives for 20 seconds and plays a click when it is
 * created. After the base collision handling, touching any Enemy makes it beep, die and spawn a
 * ScubadiverExplosion 17 units up and left of its origin. This is the same offset the Scubadiver
 * uses when it detonates mines by button.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace SSH
{
    public class ScubadiverBomb : Attack
    {
        public ScubadiverBomb(Scubadiver source, string name, Vector2 screenOriginPos, Direction thisDirection)
            : base(source, name, thisDirection, DamageType.None)
        {
            this.stayWithPlayer = false;
            this.velocity = Vector2.Zero;
            this.lifeTime = 20f;
            this.ScreenOrigin = screenOriginPos;
            this.damage = 0;

            this.mySprite = new AnimatedSprite(false, true, true, 2, 15, 2f, "SdBomb");
            AudioManager.Play("landmineClick");
        }

        public override void DoCollision(Entity otherEntity)
        {
            base.DoCollision(otherEntity);

            if (otherEntity is Enemy)
            {
                AudioManager.Play("landmineBeep");
                Die(false);
                Attack atk = new ScubadiverExplosion((Scubadiver)mySource, "SdExplosion", ScreenOrigin + new Vector2(-17, -17), Direction.Down);
                myEM.AddEntity(atk);
            }
        }
    }
}
