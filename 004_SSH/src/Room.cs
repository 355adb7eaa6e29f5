/*
 * Holds one map room: its tile grid, the ids of the rooms on each side, its mini-map slot and the
 * script lines for what it contains. Initialize reads a map script, filling in size, neighbours
 * and tile rows and keeping every other line for later entity creation. It then builds one texture
 * for the whole room from the MapSheet tile sheet. Draw paints the room tile by tile from that
 * sheet, while DrawGiantTexture paints the prebuilt texture in one call. ExportScripts and
 * ImportScripts move the stored entity lines out of and into the room.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace SSH
{
    class Room
    {
        private int id;
        private int roomSizeY;
        private int roomSizeX;
        private int[,] tileGrid;
        private int leftRoom;
        private int rightRoom;
        private int upRoom;
        private int downRoom;
        private Vector2 miniMapIndex;
        private bool hasBeenVisited;

        /// <summary>
        /// Static scratch values used by Draw. Every Room shares them, and Draw overwrites them on
        /// each call.
        /// </summary>
        private static Vector2 position;
        private static int row;
        private static int column;
        private static Rectangle drawRect;
        private static Rectangle displayRect;

        public int ID
        {
            get { return id; }
            set
            {
                // Zero and negative ids are ignored. A room built with id 0 therefore keeps the
                // default 0, and its stitched texture is named Room0.
                if (value > 0)
                    id = value;
            }
        }
        public int Left { get { return leftRoom; } set { leftRoom = value; } }
        public int Right { get { return rightRoom; } set { rightRoom = value; } }
        public int Up { get { return upRoom; } set { upRoom = value; } }
        public int Down { get { return downRoom; } set { downRoom = value; } }
        /// <summary>
        /// Any direction other than the four sides, such as Center, gives 0, the same value
        /// resetNeighbors stores.
        /// </summary>
        public int NeighborAt(Direction direction)
        {
            switch (direction)
            {
                case Direction.Left:  { return Left; }
                case Direction.Right: { return Right; }
                case Direction.Up:    { return Up; }
                case Direction.Down:  { return Down; }
                default: return 0;
            }
        }
        public int RoomSizeX { get { return roomSizeX; } set { roomSizeX = value; } }
        public int RoomSizeY { get { return roomSizeY; } set { roomSizeY = value; } }
        public int[,] TileGrid { get { return tileGrid; } set { tileGrid = value; } }
        //Returns the tile hash at x,y.
        //If the x,y falls outside the grid, returns 0.
        public int tileAt(int x, int y)
        {
            // The first index is x, bounded by GetLength(0), and the second is y.
            if (x >= 0 && y >= 0 && x < tileGrid.GetLength(0) && y < tileGrid.GetLength(1))
                return tileGrid[x, y];
            else
                return 0;
        }

        public Vector2 MiniMapIndex { get { return miniMapIndex; } set { miniMapIndex = value; } }
        public bool HasBeenVisited { get { return hasBeenVisited; } set { hasBeenVisited = value; } }

        //Script line collection telling where objects and enemies and stuff are.
        private LinkedList<string> myEntityScripts = new LinkedList<string>();

        /// <summary>
        /// Builds an 18 by 18 grid of tile 0 with no neighbours set.
        /// </summary>
        public Room(int id)
        {
            ID = id;
            RoomSizeX = 18;
            RoomSizeY = 18;
            tileGrid = new int[RoomSizeX, RoomSizeY];
            resetTileGrid();

            resetNeighbors();

            miniMapIndex = Vector2.Zero;

            HasBeenVisited = false;
        }//End sq room constructor

        public Room(int id, int roomSizeX, int roomSizeY)
        {
            ID = id;
            RoomSizeX = roomSizeX;
            RoomSizeY = roomSizeY;
            tileGrid = new int[RoomSizeX, RoomSizeY];
            resetTileGrid();

            resetNeighbors();

            miniMapIndex = Vector2.Zero;

            HasBeenVisited = false;
        }

        /// <summary>
        /// Delegates with all four neighbours and both mini-map indices at 0.
        /// </summary>
        public Room(int id, int roomSizeX, int roomSizeY, int[,] tileGrid)
            : this(id, roomSizeX, roomSizeY, tileGrid, 0, 0, 0, 0, 0, 0) { }

        public Room(int id, int roomSizeX, int roomSizeY,
                    int[,] tileGrid,
                    int left, int right, int up, int down,
                    int indexX, int indexY)
        {
            ID = id;
            RoomSizeX = roomSizeX;
            RoomSizeY = roomSizeY;
            // The given array is stored as is, with no copy and no reset, and RoomSizeX and
            // RoomSizeY are not checked against its dimensions.
            TileGrid = tileGrid;
            Left = left;
            Right = right;
            Up = up;
            Down = down;
            miniMapIndex = new Vector2(indexX, indexY);

            HasBeenVisited = false;
        }

        /// <summary>
        /// Map scripts are read from Content/Scripts/Maps/ followed by the name and .txt. A
        /// ROOMINFO line must come before any ROW line, because it replaces the grid with an empty
        /// one of the new size. Any other verb is kept word for word in myEntityScripts, after
        /// whatever lines were already there.
        /// </summary>
        public void Initialize(string scriptName)
        {
            ScriptReader myReader = new ScriptReader();
            myReader.Load("Content/Scripts/Maps/" + scriptName + ".txt");
            string verb = null;

            // The loop handles the first line before calling MoveNext, and MoveNext returns false
            // once the last line has been handled.
            for (bool go = true; go; go = myReader.MoveNext())
            {
                //Get verb, make uppercase.
                verb = myReader.GetVerb().ToUpper();
                //Decide what to do with it.

                switch (verb)
                {
                    case "ROOMINFO":
                        // ROOMINFO makes a new, empty tileGrid of its size for the ROW lines and
                        // StitchTexture.
                        RoomSizeX = (int)myReader.GetFloat(2);
                        RoomSizeY = (int)myReader.GetFloat(3);
                        tileGrid = new int[RoomSizeX, RoomSizeY];
                        Left = (int)myReader.GetFloat(4);
                        Right = (int)myReader.GetFloat(5);
                        Up = (int)myReader.GetFloat(6);
                        Down = (int)myReader.GetFloat(7);
                        break;

                    case "ROW":
                        // For a ROW with index 2 in a 3-wide room, such as ROW,2,5,6,7, tiles
                        // (0,2), (1,2) and (2,2) become 5, 6 and 7.
                        int index = (int)myReader.GetFloat(1);
                        // Loops RoomSizeX times over the first index, which is x; tile values start
                        // at field 2.
                        for (int i = 0; i < RoomSizeX; i++)
                        {
                            tileGrid[i, index] = myReader.GetInt(i + 2);
                        }
                        break;

                    default:
                        myEntityScripts.AddLast(myReader.CurrentLine);
                        break;

                }//End Switch
            }//End for.

            //Immediately stitch texture.
            StitchTexture();
        }//End Initialize.

        /// <summary>
        /// Does nothing unless MapSheet is registered. Otherwise the finished texture replaces any
        /// earlier one named Room plus the id.
        /// </summary>
        public void StitchTexture()
        {
            /*Algorithm: Per pixel basis, go through each pixel 
             * in the new texture, then determine what tile that pixel is a part of
             * (tile index of source pixel = (newPixel / 40))
             * tile index dictates what tile pos to grab from {0, 0 ... 200, 200}
             * 
             * once you have the tile pos to grab, 
             *  Vector2 sourcePixel;
             *  sourcePixel.X = tilePos.X * 40 + x % 40; (where x is the x coord of the destpixel.
             *  sourcePixel.Y = tilePos.Y * 40 + y % 40;
             *  (MUST BE INT)
             */

            if (SpriteManager.GetSpriteByName("MapSheet") == null) return;

            int sizeX = roomSizeX * 40, sizeY = roomSizeY * 40;
            Texture2D newTex = new Texture2D(Game1.graphics.GraphicsDevice, sizeX, sizeY);
            Color[] newTexColors = new Color[sizeX * sizeY];
            #region Variables
            int tileIndX, tileIndY, tileIndex, newPixInd, tileSheetIndex;

            Vector2 tilePos = Vector2.Zero;
            Vector2 pixPos = Vector2.Zero;

            Color pixelColors;

            Texture2D tileSheet = SpriteManager.GetSpriteByName("MapSheet");
            // The whole sheet is read into memory once, so the per-pixel loop indexes an array
            // instead of the texture.
            Color[] colorCache = new Color[tileSheet.Width * tileSheet.Height];
            tileSheet.GetData<Color>(colorCache);
            #endregion

            //Per pixel basis.
            for (int x = 0; x < sizeX; x++)
            {
                for (int y = 0; y < sizeY; y++)
                {
                    tileIndX = x / 40;
                    tileIndY = y / 40;

                    tileIndex = tileGrid[tileIndX, tileIndY];
                    tileSheetIndex = tileIndex;
                    // Tile value v sits at column v % 5 and row v / 5 of the sheet, which is
                    // indexed as 200 pixels wide. If tileGrid[1, 0] is 7, pixel (45, 10) falls in
                    // tile (1, 0) and the source tile starts at (80, 40). The source pixel is then
                    // (85, 50), at index 50 * 200 + 85 = 10085.
                    tileIndX = tileSheetIndex % 5;
                    tileIndY = tileSheetIndex / 5;

                    tilePos.X = tileIndX * 40;
                    tilePos.Y = tileIndY * 40;
                    pixPos.X = tilePos.X + x % 40; //Mod 40 represents pixel index within tile.
                    pixPos.Y = tilePos.Y + y % 40;

                    newPixInd = (int)((pixPos.Y * 200) + pixPos.X); //This is the position in the one-dimensional array of pixels that we will grab from.
                    pixelColors = colorCache[newPixInd]; //Grab color.

                    // Destination pixels are stored row by row as y * sizeX + x, the order SetData
                    // uses for a sizeX-wide texture.
                    newTexColors[(y * sizeX) + x] = pixelColors; //Actually set color to new texture in one-dimensional array.
                }
            }
            newTex.SetData<Color>(newTexColors);
            // Removing the old pair first lets a room be stitched again, with the new texture
            // taking the same name.
            SpriteManager.RemoveSpritePair("Room" + id);
            SpriteManager.AddSpritePair(new SpritePair("Room" + id, newTex));

        }

        /// <summary>
        /// Draws the same tiles without the stitched texture, walking x in the outer loop and y in
        /// the inner one, starting at the left bar buffer. Each tile is drawn 42 pixels square but
        /// placed 40 apart, so neighbouring tiles overlap by 2 pixels.
        /// </summary>
        public void Draw()
        {
            position.X = GameOptions.GAME_SCREEN_LEFT_BAR_BUFFER;
            position.Y = 0;

            for (int i = 0; i < RoomSizeX; i++)
            {
                for (int j = 0; j < RoomSizeY; j++)
                {
                    row = TileGrid[i, j] / 5;
                    column = TileGrid[i, j] % 5;

                    drawRect.X = column * 40;
                    drawRect.Y = row * 40;
                    drawRect.Width = 40;
                    drawRect.Height = 40;

                    displayRect.X = (int)position.X;
                    displayRect.Y = (int)position.Y;
                    displayRect.Width = 42;
                    displayRect.Height = 42;

                    SpriteManager.Draw("MapSheet",
                                       displayRect,
                                       drawRect,
                                       Color.White,
                                       0f,
                                       Vector2.Zero,
                                       SpriteEffects.None,
                                       .1f);

                    position.Y += 40;
                }//End j

                position.X += 40;
                position.Y = 0;
            }//End i
        }//End draw

        /// <summary>
        /// Needs StitchTexture to have registered Room plus the id. The texture is drawn at the
        /// same top-left point Draw starts from and at the same layer depth.
        /// </summary>
        public void DrawGiantTexture()
        {
            SpriteManager.Draw("Room" + id, new Vector2((float)GameOptions.GAME_SCREEN_LEFT_BAR_BUFFER, 0),
                                                        null, Color.White, 0f, Vector2.Zero, 1f, SpriteEffects.None,
                                                        .1f); 
        }

        /// <summary>
        /// Clears the first RoomSizeX by RoomSizeY entries, which is the whole grid when the sizes
        /// match the array.
        /// </summary>
        public void resetTileGrid()
        {
            for (int i = 0; i < RoomSizeX; i++)
            {
                for (int j = 0; j < RoomSizeY; j++)
                {
                    tileGrid[i, j] = 0;
                }
            }
        }//End rst.

        public void resetNeighbors()
        {
            Left = 0;
            Right = 0;
            Up = 0;
            Down = 0;
        }

        /// <summary>
        /// Returns a copy of the stored lines and empties the room's list, so a second call returns
        /// an empty list until lines are imported or read again.
        /// </summary>
        public LinkedList<string> ExportScripts()
        {
            LinkedList<string> scriptsList = new LinkedList<string>();
            foreach (string script in myEntityScripts)
            {
                scriptsList.AddLast(script);
            }

            myEntityScripts.Clear();

            return scriptsList;
        }

        /// <summary>
        /// Appends without clearing or skipping duplicates; importing the same list twice stores
        /// each line twice.
        /// </summary>
        public void ImportScripts(LinkedList<string> scriptsList)
        {
            foreach (string script in scriptsList)
            {
                myEntityScripts.AddLast(script);
            }
        }

    }
}
