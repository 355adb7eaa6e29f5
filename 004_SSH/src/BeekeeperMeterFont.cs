/*
 * Registers the meter font's sprite sheet and maps the digits 0 to 9 and '/' to their rectangles
 * on it, each 42 pixels tall, with no extra kerning.
 */
using Microsoft.Xna.Framework;

namespace SSH {
    class BeekeeperMeterFont : CustomFont {

        public BeekeeperMeterFont() {
            SpriteManager.AddSpritePair("BeekeeperMeterFont", @"Assets\Sprites\Misc\BeekeeperMeterFont");
            spritePairName = "BeekeeperMeterFont";
            kerning = 0;
            // The glyphs sit in one row, each starting a pixel or two after the last one ends: '1'
            // covers x 0 to 24 and '2' starts at 26.
            SetSourceRect('1', new Rectangle(0, 0, 25, 42));
            SetSourceRect('2', new Rectangle(26, 0, 30, 42));
            SetSourceRect('3', new Rectangle(58, 0, 32, 42));
            SetSourceRect('4', new Rectangle(92, 0, 27, 42));
            SetSourceRect('5', new Rectangle(121, 0, 31, 42));
            SetSourceRect('6', new Rectangle(154, 0, 32, 42));
            SetSourceRect('7', new Rectangle(188, 0, 31, 42));
            SetSourceRect('8', new Rectangle(220, 0, 30, 42));
            SetSourceRect('9', new Rectangle(252, 0, 30, 42));
            SetSourceRect('0', new Rectangle(284, 0, 30, 42));
            SetSourceRect('/', new Rectangle(316, 0, 33, 42));
        }
    }
}
