/*
 * Maps characters of a CustomFont to 24-by-24 cells on one sprite sheet registered as RetroFont,
 * covering digits, a few symbols and the letters, with lowercase reusing the uppercase cells. The
 * grid has a 28-pixel stride, a 24-pixel cell plus a 4-pixel gap, starting at 3,3. So a cell at
 * column c and row r sits at x = 3 + 28c, y = 3 + 28r.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace SSH
{
    /// <summary>
    /// A font class for the larger retro font.
    /// </summary>
    class RetroFont : CustomFont
    {
        /// <summary>
        /// All glyph setup happens in the constructor, so each new instance registers the sheet and
        /// rebuilds the whole map.
        /// </summary>
        public RetroFont()
        {
            SpriteManager.AddSpritePair("RetroFont", @"Assets\Sprites\Misc\LargeRetroFont");
            // Must match the key passed to AddSpritePair just above.
            spritePairName = "RetroFont";
            // Set to 4 here; how it spaces glyphs is decided by CustomFont.
            kerning = 4;

            // Row 0 holds the ten digits with 0 after 9, then slash and space. Example: '4' is
            // column 3, so x = 3 + 28*3 = 87.
            SetSourceRect('1', new Rectangle(3, 3, 24, 24));
            SetSourceRect('2', new Rectangle(31, 3, 24, 24));
            SetSourceRect('3', new Rectangle(59, 3, 24, 24));
            SetSourceRect('4', new Rectangle(87, 3, 24, 24));
            SetSourceRect('5', new Rectangle(115, 3, 24, 24));
            SetSourceRect('6', new Rectangle(143, 3, 24, 24));
            SetSourceRect('7', new Rectangle(171, 3, 24, 24));
            SetSourceRect('8', new Rectangle(199, 3, 24, 24));
            SetSourceRect('9', new Rectangle(227, 3, 24, 24));
            SetSourceRect('0', new Rectangle(255, 3, 24, 24));
            SetSourceRect('/', new Rectangle(283, 3, 24, 24));
            // Space takes column 11, the last one, at x = 3 + 28*11 = 311, so no row is wider than
            // 12 cells.
            SetSourceRect(' ', new Rectangle(311, 3, 24, 24));
            // Row 1, at y = 31, holds only plus, minus and colon.
            SetSourceRect('+', new Rectangle(3, 31, 24, 24));
            SetSourceRect('-', new Rectangle(31, 31, 24, 24));
            SetSourceRect(':', new Rectangle(59, 31, 24, 24));
            // Letters fill rows 2 to 4: A to L at y = 59, M to X at y = 87, and Y and Z at y =
            // 115.
            SetSourceRect('A', new Rectangle(3, 59, 24, 24));
            SetSourceRect('B', new Rectangle(31, 59, 24, 24));
            SetSourceRect('C', new Rectangle(59, 59, 24, 24));
            SetSourceRect('D', new Rectangle(87, 59, 24, 24));
            SetSourceRect('E', new Rectangle(115, 59, 24, 24));
            SetSourceRect('F', new Rectangle(143, 59, 24, 24));
            SetSourceRect('G', new Rectangle(171, 59, 24, 24));
            SetSourceRect('H', new Rectangle(199, 59, 24, 24));
            SetSourceRect('I', new Rectangle(227, 59, 24, 24));
            SetSourceRect('J', new Rectangle(255, 59, 24, 24));
            SetSourceRect('K', new Rectangle(283, 59, 24, 24));
            SetSourceRect('L', new Rectangle(311, 59, 24, 24));
            // Example: 'M' starts row 3 at column 0, so its cell begins at 3, 87.
            SetSourceRect('M', new Rectangle(3, 87, 24, 24));
            SetSourceRect('N', new Rectangle(31, 87, 24, 24));
            SetSourceRect('O', new Rectangle(59, 87, 24, 24));
            SetSourceRect('P', new Rectangle(87, 87, 24, 24));
            SetSourceRect('Q', new Rectangle(115, 87, 24, 24));
            SetSourceRect('R', new Rectangle(143, 87, 24, 24));
            SetSourceRect('S', new Rectangle(171, 87, 24, 24));
            SetSourceRect('T', new Rectangle(199, 87, 24, 24));
            SetSourceRect('U', new Rectangle(227, 87, 24, 24));
            SetSourceRect('V', new Rectangle(255, 87, 24, 24));
            SetSourceRect('W', new Rectangle(283, 87, 24, 24));
            SetSourceRect('X', new Rectangle(311, 87, 24, 24));
            SetSourceRect('Y', new Rectangle(3, 115, 24, 24));
            SetSourceRect('Z', new Rectangle(31, 115, 24, 24));

            // Lowercase just uses the uppercase sprites.
            SetSourceRect('a', new Rectangle(3, 59, 24, 24));
            // Each lowercase rectangle must stay identical to its uppercase pair, so 'b' and 'B'
            // both use 31, 59; changing one without the other makes the two cases render
            // differently.
            SetSourceRect('b', new Rectangle(31, 59, 24, 24));
            SetSourceRect('c', new Rectangle(59, 59, 24, 24));
            SetSourceRect('d', new Rectangle(87, 59, 24, 24));
            SetSourceRect('e', new Rectangle(115, 59, 24, 24));
            SetSourceRect('f', new Rectangle(143, 59, 24, 24));
            SetSourceRect('g', new Rectangle(171, 59, 24, 24));
            SetSourceRect('h', new Rectangle(199, 59, 24, 24));
            SetSourceRect('i', new Rectangle(227, 59, 24, 24));
            SetSourceRect('j', new Rectangle(255, 59, 24, 24));
            SetSourceRect('k', new Rectangle(283, 59, 24, 24));
            SetSourceRect('l', new Rectangle(311, 59, 24, 24));
            SetSourceRect('m', new Rectangle(3, 87, 24, 24));
            SetSourceRect('n', new Rectangle(31, 87, 24, 24));
            SetSourceRect('o', new Rectangle(59, 87, 24, 24));
            SetSourceRect('p', new Rectangle(87, 87, 24, 24));
            SetSourceRect('q', new Rectangle(115, 87, 24, 24));
            SetSourceRect('r', new Rectangle(143, 87, 24, 24));
            SetSourceRect('s', new Rectangle(171, 87, 24, 24));
            SetSourceRect('t', new Rectangle(199, 87, 24, 24));
            SetSourceRect('u', new Rectangle(227, 87, 24, 24));
            SetSourceRect('v', new Rectangle(255, 87, 24, 24));
            SetSourceRect('w', new Rectangle(283, 87, 24, 24));
            SetSourceRect('x', new Rectangle(311, 87, 24, 24));
            SetSourceRect('y', new Rectangle(3, 115, 24, 24));
            SetSourceRect('z', new Rectangle(31, 115, 24, 24));
        }
    }
}
