/*
 * A stationary magical attack created by a Scubadiver at a given screen origin, with a lifetime of
 * 0.8 and an explosion sound that plays when it is built.
 */
using System;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace SSH
{
    public class ScubadiverExplosion : Attack
    {
        public ScubadiverExplosion(Scubadiver source, String name, Vector2 screenOriginPos, Direction thisDirection)
            : base(source, name, thisDirection, DamageType.Magical)
        {
            this.stayWithPlayer = false;
            this.velocity = Vector2.Zero;
            this.lifeTime = .8f;
            this.ScreenOrigin = screenOriginPos;
            // Damage is the source's calculated magic plus 10, so 15 magic gives 25 damage.
            this.damage = source.calculatedMagic + 10;
            this.mySprite = new AnimatedSprite(false, false, true, 5, 50, 7, "SdExplosion");

            AudioManager.Play("landmineExplosion");
        }

    }

}
