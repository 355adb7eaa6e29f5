/*
 * Creates the Lumberjack's yodel, a magical attack that stays where it was spawned for half a
 * second. Its damage scales with three of the source's values. Player characters other than
 * Lumberjacks that it touches get a Courage buff, whose strength grows with the source's total
 * wedges. Hitting an enemy sets two of the source's timers to zero.
 */
using Microsoft.Xna.Framework;

namespace SSH
{
    public class LumberjackYodel : Attack
    {
        private float courageMult;
        public float CourageMult
        {
            get
            {
                return courageMult;
            }
        }
        public LumberjackYodel(Lumberjack source, string name, Vector2 screenOriginPos, Direction thisDirection)
            : base(source, name, thisDirection, DamageType.Magical)
        {
            #region Initialization
            stayWithPlayer = false;
            switch (myDirection)
            {
                case Direction.Right:
                    // Right and Left share one 80-pixel sheet, with Left flipped horizontally and
                    // its origin moved to the far side. Up and Down share a 120-pixel sheet, with
                    // Down flipped by the second flag.
                    mySprite = new AnimatedSprite(false, true, true, 5, 80, 10f, "LjYodelRight", false, false);
                    origin = new Vector2(0, 70);
                    break;
                case Direction.Left:
                    mySprite = new AnimatedSprite(false, true, true, 5, 80, 10f, "LjYodelRight", true, false);
                    origin = new Vector2(90, 70);
                    break;

                case Direction.Up:
                    mySprite = new AnimatedSprite(false, true, true, 5, 120, 10f, "LjYodelUp", false, false);
                    origin = new Vector2(60, 100);
                    break;
                case Direction.Down:
                    mySprite = new AnimatedSprite(false, true, true, 5, 120, 10f, "LjYodelUp", false, true);
                    origin = new Vector2(55, 0);
                    break;
            }
            velocity = Vector2.Zero;
            lifeTime = 0.5f;
            ScreenOrigin = screenOriginPos;

            // For example, magic 10 with A, B and X of 1, 2 and 3 gives 10 × 0.5 × 6 = 30.
            damage = mySource.calculatedMagic * 0.5f * (source.AValue + source.BValue + source.XValue);
            // Twelve wedges give 1.5, and 24 give 2.0.
            courageMult = 1f + 1f * (source.TotalWedges / 24f);
            //Play the Lumberjack yodel sound effect
            AudioManager.Play("lumberjackYodel");
            #endregion
        }

        public override void DoCollision(Entity otherEntity)
        {
            #region DoCollision
            base.DoCollision(otherEntity);
            if ((mySource as Lumberjack) != null && (otherEntity as Enemy) != null)
            {
                Lumberjack source = (Lumberjack)(mySource);
                source.TimeToInitialDecrease = 0;
                source.TimeToContinuedDecrease = 0;
            }
            // The Lumberjack check keeps the caster, and any other Lumberjack, from receiving the
            // Courage buff.
            if (otherEntity as PlayerCharacter != null && !(otherEntity is Lumberjack))
            {
                otherEntity.SetBuff(BuffsDebuffs.Courage, true, 4f, courageMult);
            }
            #endregion
        }
    }
}
