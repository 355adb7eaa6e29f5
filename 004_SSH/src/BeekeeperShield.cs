/*
 * Implements a Beekeeper attack that puts a two-layer bee shield on a target. The front layer is
 * the base sprite and the back layer is drawn just behind it in depth, with both following the
 * target's screen origin. The shield holds three charges. Each hit on an enemy that can be damaged
 * spends one charge and one of the beekeeper's live bees. When the shield dies, its remaining
 * charges go back to the beekeeper's nest.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace SSH
{
    public class BeekeeperShield : Attack
    {
        private AnimatedSprite myBackSprite;
        private int charges;

        public BeekeeperShield(Beekeeper source, string name, Vector2 screenOriginPos, Direction thisDirection, Entity entityTarget)
            : base(source, name, thisDirection, DamageType.Magical)
        {
            origin = new Vector2(30, 35);
            velocity = Vector2.Zero;
            lifeTime = 5f;
            ScreenOrigin = screenOriginPos;
            this.entityTarget = entityTarget;
            damage = mySource.calculatedMagic + 3;
            stayWithPlayer = false;
            charges = 3;

            // Both layers are looping 3-frame strips, 60 pixels wide at 8 fps, with hit box data,
            // so the front one takes part in pixel collision.
            mySprite = new AnimatedSprite(false, true, true, 3, 60, 8, "BkBeeShieldFront");
            myBackSprite = new AnimatedSprite(false, true, true, 3, 60, 8, "BkBeeShieldBack");

            AudioManager.Play("Wasps");
        }

        public override void Update(GameTime gameTime)
        {
            base.Update(gameTime);
            // The back layer is not the base sprite, so it is advanced here to keep it animating
            // in step with the front.
            myBackSprite.Update(gameTime);

            if (entityTarget != null)
            {
                ScreenOrigin = entityTarget.ScreenOrigin;
                location.Y += 1;
            }
        }

        public override void Draw()
        {
            base.Draw();
            Vector2 backPos = new Vector2((int)location.X, (int)location.Y);
            // Drawn at a depth 0.01 away from the front layer so the two layers sort apart.
            myBackSprite.Draw(backPos, null, Color.White, 0f, Vector2.Zero, 1f, drawDepth - 0.01f);
        }

        public override void DoCollision(Entity otherEntity)
        {
            // The type checks come before the casts, so other colliders and other sources reach
            // only the base handling.
            if (otherEntity is Enemy && mySource is Beekeeper)
            {
                Beekeeper source = (Beekeeper)mySource;
                Enemy enemy = (Enemy)otherEntity;
                if (enemy.CanBeDamagedByPlayer(mySource.MyPlayerIndex))
                {
                    // The third qualifying hit brings charges to 0 and calls Die, which then
                    // returns 0 bees to the nest. LiveBees drops on every qualifying hit,
                    // including that last one.
                    charges--;
                    if (charges <= 0)
                        Die(false);
                    source.LiveBees--;
                }
            }
            base.DoCollision(otherEntity);
        }

        public override void Die(bool fromRoomChange)
        {
            if (mySource is Beekeeper)
            {
                Beekeeper source = (Beekeeper)mySource;
                // Whatever is left goes back, e.g. a shield that expires after one hit returns 2
                // bees.
                source.NestBees += charges;
            }
            base.Die(fromRoomChange);
        }
    }
}
