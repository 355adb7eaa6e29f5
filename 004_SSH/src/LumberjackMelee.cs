/*
 * Builds the Lumberjack's axe swing, a stationary physical attack that stays with the player for
 * 0.8 s. Its damage scales with the Lumberjack's AValue, and enemy contact raises the B and X
 * values and resets their decrease timers.
 */
using Microsoft.Xna.Framework;

namespace SSH
{
    public class LumberjackMelee : Attack
    {
        public LumberjackMelee(Lumberjack source, string name, Vector2 screenOriginPos, Direction thisDirection) : base(source, name, thisDirection, DamageType.Physical)
        {
            stayWithPlayer = true;
            // Each direction picks its own origin and sheet; Left mirrors the Right sheet through
            // the two extra constructor flags.
            switch (myDirection)
            {
                case Direction.Up:
                    origin = new Vector2(20, 13);
                    mySprite = new AnimatedSprite(false, false, true, 5, 40, 15f, "LjAxeUp");
                    break;
                case Direction.Down:
                    origin = new Vector2(20, 35);
                    mySprite = new AnimatedSprite(false, false, true, 5, 40, 15f, "LjAxeDown");
                    break;
                case Direction.Right:
                    origin = new Vector2(20, 34);
                    mySprite = new AnimatedSprite(false, false, true, 5, 20, 15f, "LjAxeRight");
                    break;
                case Direction.Left:
                    origin = new Vector2(0, 34);
                    mySprite = new AnimatedSprite(false, false, true, 5, 20, 15f, "LjAxeRight", true, false);
                    break;

            }
            velocity = Vector2.Zero;
            lifeTime = 0.8f;
            ScreenOrigin = screenOriginPos;
            // The multiplier runs from 0.5 at AValue 0 to 2.0 at AValue 8; AValue 4 gives 0.5 +
            // 1.5 × 0.5 = 1.25 times calculatedAtk.
            damage = mySource.calculatedAtk * (0.5f + 1.5f * (source.AValue / 8.0f));
            AudioManager.Play("Axe_Swing");
        }
        public override void DoCollision(Entity otherEntity)
        {
            if(mySource is Lumberjack && otherEntity is Enemy)
            {
                Lumberjack lJack = (Lumberjack)this.mySource;
                Enemy thisEnemy = (Enemy)otherEntity;
                // B and X only rise when this player can damage the enemy, but the two decrease
                // timers are reset on contact with any enemy.
                if(thisEnemy.CanBeDamagedByPlayer(mySource.MyPlayerIndex))
                {
                    lJack.BValue += 1;
                    lJack.XValue += 1;
                }
                lJack.TimeToInitialDecrease = 0.0f;
                lJack.TimeToContinuedDecrease = 0.0f;
            }
            base.DoCollision(otherEntity);
        }
    }
}
