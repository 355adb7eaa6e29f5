/*
 * A magical beam attack that stays pinned to the Oncologist casting it. The constructor picks a
 * sprite and origin for the facing direction and sets zero velocity, so the beam moves only when
 * the base class carries it along with the player. Each frame, Update keeps the beam's sound
 * looping and re-anchors ScreenOrigin to the source's attack start point.
 */
using System.Linq;

using Microsoft.Xna.Framework;

namespace SSH
{
    /// <summary>
    /// A class representing the beam of energy shot from an Oncologist's X-Ray Wand
    /// </summary>
    public class OncologistXRay : Attack
    {
        public OncologistXRay(Oncologist source, string name, Vector2 screenOriginPos, Direction thisDirection)
            : base(source, name, thisDirection, DamageType.Magical)
        {
            // Makes Attack.Update shift the beam by however far the player moved since the last
            // frame.
            stayWithPlayer = true;

            switch (myDirection)
            {
                case Direction.Right:
                    mySprite = new AnimatedSprite(false, true, true, 2, 80,
                        15.0f, "OncologistXRayBeamRight");
                    origin = new Vector2(37, 28);
                    break;
                case Direction.Left:
                    mySprite = new AnimatedSprite(false, true, true, 2, 80,
                        15.0f, "OncologistXRayBeamRight", true, false);
                    origin = new Vector2(43, 28);
                    break;
                case Direction.Up:
                    mySprite = new AnimatedSprite(false, true, true, 2, 40,
                        15.0f, "OncologistXRayBeamUp");
                    origin = new Vector2(10, 57);
                    break;
                case Direction.Down:
                    mySprite = new AnimatedSprite(false, true, true, 2, 40,
                        15.0f, "OncologistXRayBeamDown");
                    origin = new Vector2(27, 63);
                    break;
            }

            velocity = Vector2.Zero;
            lifeTime = 100.0f;

            ScreenOrigin = screenOriginPos;

            // Damage scales with the caster's magic; for example, calculatedMagic 20 gives 25. As
            // a Magical attack it damages enemies and does nothing to players.
            damage = source.calculatedMagic + 5;


        }

        public override void Update(GameTime gameTime)
        {
            base.Update(gameTime);
            
            // The cue is restarted whenever it has stopped, so the sound repeats for as long as
            // the beam lives.
            if (!AudioManager.GetCue("Oncologist_Xray").IsPlaying)
            {
                AudioManager.Play("Oncologist_Xray");
            }

            if (mySource != null)
            {
                ScreenOrigin = mySource.AttackStartLocation4Way;
            }

        }
    }
}
