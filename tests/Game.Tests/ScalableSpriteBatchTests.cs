/*
 * Draws a full-frame white rectangle into a 1280x720 target at scale 0.5 and offset (320, 180),
 * then samples pixels to check where the scaled picture landed.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using SSH;
using Xunit;

namespace Game.Tests
{
    [Collection("Game")]
    public class ScalableSpriteBatchTests
    {
        readonly GameFixture game;
        public ScalableSpriteBatchTests(GameFixture game) { this.game = game; }

        [Fact]
        public void TheWholeFrameIsScaledAboutTheOffset()
        {
            GraphicsDevice device = game.Game.GraphicsDevice;
            var white = new Texture2D(device, 1, 1);
            white.SetData(new[] { Color.White });
            var target = new RenderTarget2D(device, 1280, 720);
            var batch = new ScalableSpriteBatch(device) { Scale = 0.5f, Offset = new Vector2(320, 180) };

            device.SetRenderTarget(target);
            device.Clear(Color.Black);
            batch.Begin(SpriteBlendMode.AlphaBlend, SpriteSortMode.FrontToBack, SaveStateMode.None);
            batch.Draw(white, new Rectangle(0, 0, 1280, 720), Color.White);
            batch.End();
            device.SetRenderTarget(null);

            var pixels = new Color[1280 * 720];
            target.GetData(pixels);
            // The rectangle maps to x 320 to 960 and y 180 to 540; pixels are indexed row * 1280 +
            // column, so (100, 100) and (970, 560) lie outside and (340, 200) and (950, 530)
            // inside.
            Assert.Equal(Color.Black, pixels[100 * 1280 + 100]);
            Assert.Equal(Color.White, pixels[200 * 1280 + 340]);
            Assert.Equal(Color.White, pixels[530 * 1280 + 950]);
            Assert.Equal(Color.Black, pixels[560 * 1280 + 970]);
        }
    }
}
