/*
 * Builds a dungeon from a text map script and tracks which room the player is in. The constructor
 * stores the script name, and Initialize reads the script entry by entry: it takes the room IDs
 * and the map sprite sheet from a DUNGEONINFO entry and creates a Room for each ROOM entry. Rooms
 * live in a linked list and are found by a linear search on ID, so the current, initial and boss
 * rooms are looked up again on every read. The movement methods change only currentRoomID and mark
 * the target room as visited. Draw, DrawForMiniMap and the script export/import methods act on
 * whichever room that ID currently selects.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using System;


namespace SSH
{
    class Dungeon
    {
        /// <summary>
        /// Rooms are kept in script order, and every lookup scans them in that order.
        /// </summary>
        LinkedList<Room> rooms;
        int currentRoomID;
        int initialRoomID;
        int bossRoomID;
        string spriteSheetName;

        string scriptFileName;

        /// <summary>
        /// This is null when currentRoomID matches no room. Draw checks for that case, but
        /// canMoveInDirection, moveInDirection, ExportScripts and ImportScripts dereference the
        /// result directly.
        /// </summary>
        Room CurrentRoom
        {
            get { return roomAt(currentRoomID); }
        }

        Room InitialRoom
        {
            get { return roomAt(initialRoomID); }
        }

        Room BossRoom
        {
            get { return roomAt(bossRoomID); }
        }

        public Dungeon(String scriptName)
        {
            rooms = new LinkedList<Room>();
            scriptFileName = scriptName; 

            // load contents from the dungeon script
            Initialize();
        }

        /// <summary>
        /// Initialize a dungeon and its rooms from the script
        /// </summary>
        private void Initialize()
        {
            ScriptReader myScript = new ScriptReader();
            // The path is built from the stored name, so a name of "Forest" loads
            // "Content/Scripts/Maps/Forest.txt".
            myScript.Load("Content/Scripts/Maps/"+scriptFileName+".txt");
            String verb = null;
            // The body runs before the first MoveNext call, so the entry the reader holds right
            // after Load is also handled.
            do
            {
                // The verb is upper-cased so matching ignores case, and verbs with no case in the
                // switch are skipped.
                verb = myScript.GetVerb().ToUpper();

                switch (verb)
                {
                    case "DUNGEONINFO":
                        // Both the initial and the current room are read from argument 1, so the
                        // dungeon always starts in its initial room.
                        initialRoomID = myScript.GetInt(1);
                        currentRoomID = myScript.GetInt(1);
                        bossRoomID = myScript.GetInt(2);
                        spriteSheetName = myScript.GetString(3);

                        // Any existing MapSheet pair is removed before the new sheet is registered
                        // under the same key.
                        SpriteManager.RemoveSpritePair("MapSheet");
                        SpriteManager.AddSpritePair("MapSheet", "Assets/Sprites/MapSheets/" + spriteSheetName);
                        break;
                    case "ROOM":
                        // Rooms from the script are appended directly instead of going through
                        // addRoom, so duplicate IDs are not rejected; roomAt then returns the
                        // first of them.
                        Room myRoom = new Room(myScript.GetInt(1));
                        myRoom.Initialize(myScript.GetString(2));

                        myRoom.MiniMapIndex = new Vector2(myScript.GetFloat(3), myScript.GetFloat(4));

                        rooms.AddLast(myRoom);
                        break;
                }
            } while (myScript.MoveNext());

            // Make sure the first room is visited
            InitialRoom.HasBeenVisited = true;
        }


        public void Draw()
        {
            if (CurrentRoom != null)
                CurrentRoom.DrawGiantTexture();
        }

        public void DrawForMiniMap()
        {
            //Draw the maps
            float mapIndexX;
            float mapIndexY;
            bool hasDisplayRoom;

            foreach (Room currentRoom in rooms)
            {
                // Each mini-map index step is 80 pixels from an origin of (700, 200). For example,
                // index (1, 2) lands at (780, 360), and the 40-pixel connector offsets fall
                // halfway to the neighbouring cell.
                mapIndexX = 700.0f + currentRoom.MiniMapIndex.X * 40.0f * 2;
                mapIndexY = 200.0f + currentRoom.MiniMapIndex.Y * 40.0f * 2;

                // The current room takes priority over the boss room. The boss square is drawn
                // even when the boss room is unvisited, but without connectors. Unvisited rooms
                // that are not the boss room are not drawn at all.
                hasDisplayRoom = false;
                if (currentRoom.ID == currentRoomID)
                {
                    SpriteManager.Draw("CurrentRoomSquare", new Vector2(mapIndexX, mapIndexY));
                    hasDisplayRoom = true;
                }
                else if (currentRoom.ID == bossRoomID)
                {
                    SpriteManager.Draw("BossRoomSquare", new Vector2(mapIndexX, mapIndexY));
                }
                else if (currentRoom.HasBeenVisited)
                {
                    SpriteManager.Draw("VisitedRoomSquare", new Vector2(mapIndexX, mapIndexY));
                    hasDisplayRoom = true;
                }

                if (hasDisplayRoom)
                {
                    // A neighbour value of 0 means there is no exit, the same convention
                    // moveToRoom uses.
                    if (currentRoom.Right != 0)
                        SpriteManager.Draw("HorizontalConnector", new Vector2(mapIndexX + 40.0f, mapIndexY));
                    if (currentRoom.Left != 0)
                        SpriteManager.Draw("HorizontalConnector", new Vector2(mapIndexX - 40.0f, mapIndexY));
                    if (currentRoom.Up != 0)
                        SpriteManager.Draw("VerticalConnector", new Vector2(mapIndexX, mapIndexY - 40.0f));
                    if (currentRoom.Down != 0)
                        SpriteManager.Draw("VerticalConnector", new Vector2(mapIndexX, mapIndexY + 40.0f));
                }
            }
        }

        /// <summary>
        /// Returns the room
        /// </summary>
        /// <param name="ID"></param>
        /// <returns></returns>
        private Room roomAt(int ID)
        {
            // Returns the first room whose ID matches, or null if none does.
            foreach (Room room in rooms)
            {
                if (room.ID == ID)
                    return room;
            }
            return null;
        }


        /// <summary>
        /// moves to a specified room if it exists, if not it stays in place 
        /// </summary>
        /// <param name="ID"></param>
        public void moveToRoom(int ID)
        {
            // An ID of 0, or an ID with no matching room, leaves the current room unchanged.
            if (ID != 0 && hasRoomWithID(ID))
            {
                currentRoomID = ID;
                CurrentRoom.HasBeenVisited = true;
            }
        }

        public void moveInDirection(Direction direction)
        {
            if (canMoveInDirection(direction))
                moveToRoom(CurrentRoom.NeighborAt(direction));
        }

        public bool canMoveInDirection(Direction direction)
        {
            // does a neighbor exist in the current direction?
            Boolean result = false;
            // True only when the neighbour ID is nonzero and belongs to a loaded room.
            if (CurrentRoom.NeighborAt(direction) != 0 && hasRoomWithID(CurrentRoom.NeighborAt(direction)))
                result = true;
            return result;
        }

        /// <summary>
        /// checks to see if there is a room associated with the passed ID
        /// </summary>
        /// <param name="ID"></param>
        /// <returns></returns>
        public bool hasRoomWithID(int ID)
        {
            Boolean result = false;

            // The scan does not stop early, but the result is the same as roomAt(ID) != null.
            foreach (Room room in rooms)
            {
                if (room.ID == ID)
                   result = true;
            }
            return result;
        }

        /// <summary>
        /// adds the room as long as its ID is unique, returns success 
        /// </summary>
        /// <param name="newRoom"></param>
        /// <returns></returns>
        public bool addRoom(Room newRoom)
        {
            Boolean isValid = true;

            // A single matching ID anywhere in the list rejects the new room.
            foreach (Room room in rooms)
            {
                if (room.ID == newRoom.ID)
                    isValid = false;
            }

            if (isValid)
                rooms.AddLast(newRoom);

            return isValid;
        }

        // export and import the Current Room alone
        public LinkedList<string> ExportScripts()
        {
            // Only the current room's scripts are exported or imported.
            return CurrentRoom.ExportScripts();
        }
        public void ImportScripts(LinkedList<string> scriptsList)
        {
            CurrentRoom.ImportScripts(scriptsList);
        }
    }
}
