using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace SSH
{
    /// <summary>
    /// A pair consisting of a string and a texture2D representing the name
    /// of a sprite and the sprite itself.
    /// </summary>
    public class SpritePair
    {
        string name;

        /// <summary>
        /// The name of the SpritePair
        /// </summary>
        public string Name
        {
            get { return name; }
            // An empty name is ignored, so the old name is kept. On construction that leaves the
            // name null.
            set { if (value != string.Empty) name = value; }
        }

        Texture2D sprite;

        /// <summary>
        /// The texture of the sprite
        /// </summary>
        public Texture2D Sprite
        {
            get { return sprite; }
            // A null texture is ignored in the same way, so the previous texture is kept.
            set { if (value != null) sprite = value; }
        }

        /// <summary>
        /// Creates a new SpritePair with a name and a sprite.
        /// </summary>
        /// <param name="name"></param>
        /// <param name="sprite"></param>
        public SpritePair(string name, Texture2D sprite)
        {
            this.Name = name;
            this.Sprite = sprite;
        }
    }
}
