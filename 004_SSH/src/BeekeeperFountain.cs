/*
 * A magic attack that stays with the Beekeeper, plays a start animation, then switches to a steady
 * fountain animation. While the start animation plays it pushes enemies away, and after that it
 * keeps them off. StopFountain queues it for removal through the entity manager.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace SSH {
    public class BeekeeperFountain : Attack{


        public BeekeeperFountain(Beekeeper source, string name, Vector2 screenOriginPos, Direction thisDirection)
            : base(source, name, thisDirection, DamageType.Magical) {
            origin = new Vector2(50, 55);
            velocity = Vector2.Zero;
            lifeTime = 60;
            ScreenOrigin = screenOriginPos;
            stayWithPlayer = true;
            // Damage comes from the caster's current magic, less 5, so a calculatedMagic of 20
            // gives 15.
            damage = mySource.calculatedMagic + -5;
            mySprite = new AnimatedSprite(false, true, true, 6, 100, 10, "BkFountainStart");
            AudioManager.Play("Bee_Sounds");
        }
        public override void Update(GameTime gameTime) {
            // This checks the sprite name, so the swap happens only once: the new sprite is named
            // "BkFountain" and no longer matches.
            if (this.mySprite.SpritePairname == "BkFountainStart" && this.mySprite.CurrentFrame == 4) {
                mySprite = new AnimatedSprite(false, true, true, 6, 100, 15, "BkFountain");
            }
            base.Update(gameTime);
        }
        public void StopFountain() {
            myEM.QueueRemoval(this);
        }


        public override void DoCollision(Entity otherEntity) {
            if (otherEntity is Enemy) {
                if (this.mySprite.SpritePairname == "BkFountainStart")
                    PushAway(otherEntity, false);
                else
                    KeepOff(otherEntity);
            }
            base.DoCollision(otherEntity);
        }
    }
}
