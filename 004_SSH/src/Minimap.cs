/*
 * Draws the minimap: a background sprite at x 500 on layer 0.99, then the dungeon's own minimap
 * drawing over it.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace SSH
{
    class Minimap
    {
        Dungeon dungeon;

        public Minimap(Dungeon dungeon)
        {
            this.dungeon = dungeon;
        }

        public void Draw()
        {
            // Draw a background
            SpriteManager.Draw("MiniMapBackground", new Vector2(500, 0), null, Color.White, 0, Vector2.Zero, 1, SpriteEffects.None, 0.99f);
            // Draw the dungeon on top
            dungeon.DrawForMiniMap();
        }
    }
}
