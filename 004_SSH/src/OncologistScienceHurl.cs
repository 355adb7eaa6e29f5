/*
 * A projectile the oncologist throws. It plays its sound when created, then flies in a straight
 * line from a start offset chosen by which of eight directions it faces. It deals physical damage
 * equal to three quarters of the source's calculated attack at creation time.
 */
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;

namespace SSH
{
    public class OncologistScienceHurl : Attack
    {
        public OncologistScienceHurl(Oncologist source, string name, Vector2 screenOriginPos, Direction thisDirection)
            : base(source, name, thisDirection, DamageType.Physical)
        {
            stayWithPlayer = false;

            // Each offset places the spawn point relative to the screen origin for that facing; a
            // direction outside these eight leaves origin unchanged.
            switch (myDirection)
            {
                case Direction.Up:
                    origin = new Vector2(20, -30);
                    break;
                case Direction.UpRight:
                    origin = new Vector2(35, -25);
                    break;
                case Direction.Right:
                    origin = new Vector2(80, 28);
                    break;
                case Direction.DownRight:
                    origin = new Vector2(60, 50);
                    break;
                case Direction.Down:
                    origin = new Vector2(0, 85);
                    break;
                case Direction.DownLeft:
                    origin = new Vector2(0, 80);
                    break;
                case Direction.Left:
                    origin = new Vector2(-50, 28);
                    break;
                case Direction.UpLeft:
                    origin = new Vector2(-30, 30);
                    break;
            } 
                AudioManager.Play("oncologistHurl");
            // A speed of 250 over a 1.5 s lifetime gives a range of 375 units if velocity is
            // applied per second.
            velocity = GetVectorOfDirection(myDirection) * 250;
            lifeTime = 1.5f;

            this.ScreenOrigin = screenOriginPos;

            damage = mySource.calculatedAtk * 0.75f;
            mySprite = new AnimatedSprite(false, true, true, 4, 20, 5, "OncologistScienceHurlProjectile");
        }
    } 

}
