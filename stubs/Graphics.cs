// Stand-in for the two XNA 3.1 graphics enums that MonoGame does not have; ScalableSpriteBatch.Begin
// takes them and turns them into MonoGame's BlendState.
namespace Microsoft.Xna.Framework.Graphics
{
    public enum SpriteBlendMode { None, AlphaBlend, Additive }

    public enum SaveStateMode { None, SaveState }
}
