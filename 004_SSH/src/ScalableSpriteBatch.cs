using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace SSH
{
    /// <summary>
    /// A sprite batch that draws the whole 1280x720 frame scaled by Scale and then shifted by
    /// Offset, so the picture can be shrunk about its centre to fit a screen (OptionsMenu sets both).
    /// </summary>
    public class ScalableSpriteBatch : SpriteBatch
    {
        public float Scale { get; set; }
        public Vector2 Offset { get; set; }

        public ScalableSpriteBatch(GraphicsDevice graphicsDevice)
            : base(graphicsDevice)
        {
            Scale = 1;
        }

        /// <summary>
        /// The XNA 3.1 Begin. The device state is never saved here, so saveStateMode changes nothing.
        /// </summary>
        public void Begin(SpriteBlendMode blendMode, SpriteSortMode sortMode, SaveStateMode saveStateMode)
        {
            BlendState blendState = BlendState.Opaque;
            if (blendMode == SpriteBlendMode.AlphaBlend)
                blendState = BlendState.NonPremultiplied;
            else if (blendMode == SpriteBlendMode.Additive)
                blendState = BlendState.Additive;
            Begin(sortMode, blendState, null, null, null, null,
                Matrix.CreateScale(Scale) * Matrix.CreateTranslation(Offset.X, Offset.Y, 0));
        }
    }
}
