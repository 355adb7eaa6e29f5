using Microsoft.Xna.Framework.Graphics;

namespace SSH
{
    // This class stores a Font like it stores other spritepairs. It was very useful for streamlining the font loading process
    public class FontPair
    {
        // A field for storing the Font's dictionary key name
        private string name;
  
        // A field for storing the Font itself
        private SpriteFont font;
        public string Name
        {
            get { return name; }

            set
            {
                // Name shouldn't be able to be set to an empty string
                if (value != "")
                {
                    name = value;
                }
            }
        }

        public SpriteFont Font
        {
            get { return font; }

            set
            {
                // Font shouldn't be able to be set to nothing
                if (value != null)
                {
                    font = value;
                }
            }
        }

        // The Constructor to create a new Font from already-loaded parameters
        public FontPair(string name, SpriteFont font)
        {
            Name = name;
            Font = font;
        }
    }
}
