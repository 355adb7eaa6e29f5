/*
 * Describes a bitmap font whose glyphs are cut from one sprite sheet. The constructor registers
 * that sheet under a name, sets a static spacing value on CustomFont, and then gives each
 * supported character a 24x24 source rectangle on the sheet. Cells sit on a 28-pixel grid: 24
 * pixels of glyph followed by a 4-pixel gutter, starting 3 pixels in from the top-left corner.
 */
using Microsoft.Xna.Framework;

namespace SSH {
    class BrickFont : CustomFont {
        public BrickFont() {
            // The sprite pair is registered under this same name before any rectangles are
            // assigned, so the name links the font to its sheet.
            spritePairName = "BrickFont";
            SpriteManager.AddSpritePair(spritePairName, "Assets\\Sprites\\Misc\\BrickFont");

            // This field is static, so every CustomFont shares it, and constructing a BrickFont
            // overwrites any value another font set.
            CustomFont.kerning = 4;

            // First row at y = 3. The x value for column i is 3 + 28 * i, so column 3 ('4') gives
            // 3 + 84 = 87 and column 11 (space) gives 311, the last cell in the row.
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
            // Space has its own cell on the sheet, so it is drawn from the image like any other
            // glyph.
            SetSourceRect(' ', new Rectangle(311, 3, 24, 24));
            // Second row, y = 31, holds only three symbols in columns 0 to 2.
            SetSourceRect('+', new Rectangle(3, 31, 24, 24));
            SetSourceRect('-', new Rectangle(31, 31, 24, 24));
            SetSourceRect(':', new Rectangle(59, 31, 24, 24));
            // The letters start on the third row (y = 59), A to L, with twelve per row like the
            // digit row.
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
            // Fourth row (y = 87) holds M to X, and Y and Z spill onto the fifth row at y = 115.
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
            // Lowercase letters reuse the uppercase rectangles exactly, so text renders the same
            // whatever its case. If an uppercase cell moves, its lowercase line must change with
            // it.
            SetSourceRect('a', new Rectangle(3, 59, 24, 24));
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
