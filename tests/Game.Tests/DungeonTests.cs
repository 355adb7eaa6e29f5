/*
 * Drives the game through the shared GameFixture, pressing keys frame by frame and reading private
 * fields by reflection, to check dungeon layout, room changes, saved entities, keys, doors,
 * combat, chasing and projectiles. Enter is the usual start: it puts a one-player WorldMap on the
 * stack, turns to the named dungeon and waits for PlayGame, which the static helpers then search.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using SSH;
using Xunit;

namespace Game.Tests
{
    [Collection("Game")]
    public class DungeonTests
    {
        readonly GameFixture game;
        public DungeonTests(GameFixture game) { this.game = game; }

        /// <summary>
        /// Only slot 0 holds a class, so each test plays alone. W is pressed until the selection
        /// names the dungeon, so the name must be one the map offers or the loop never ends. K
        /// enters it, and two more frames let PlayGame run before its fields are read.
        /// </summary>
        PlayGame Enter(string dungeon, PlayerClass playerClass)
        {
            WorldMap map = game.Start(new WorldMap(game.Game, new PlayerClass?[] { playerClass, null, null, null }));
            while ((string)GameFixture.Field(GameFixture.Field(map, "levelSelection"), "scriptName") != dungeon)
                game.Press(Keys.W);
            game.Press(Keys.K);
            Assert.True(game.Until(() => game.Top is PlayGame, 20));
            game.Frames(2);
            return (PlayGame)game.Top;
        }

        static EntityManager Entities(PlayGame play) { return (EntityManager)GameFixture.Field(play, "entityManager"); }
        static Dungeon DungeonOf(PlayGame play) { return (Dungeon)GameFixture.Field(play, "dungeon"); }
        static int Room(PlayGame play) { return (int)GameFixture.Field(DungeonOf(play), "currentRoomID"); }
        static T Get<T>(PlayGame play, string name) where T : Entity { return (T)Entities(play).getEntity(name); }
        static Room RoomOf(PlayGame play, int id) { return ((LinkedList<Room>)GameFixture.Field(DungeonOf(play), "rooms")).Single(r => r.ID == id); }
        static bool IsOpen(Door door) { return (bool)GameFixture.Field(door, "isOpen"); }

        [Fact]
        public void EachDungeonBuildsItsRoomsAndNeighbours()
        {
            foreach (var expected in new[] { Tuple.Create("Meadow", 6), Tuple.Create("BetaShow", 6), Tuple.Create("EditorTestDungeon", 1) })
            {
                PlayGame play = Enter(expected.Item1, PlayerClass.Beekeeper);
                Dungeon dungeon = DungeonOf(play);
                Assert.Equal(expected.Item2, ((System.Collections.ICollection)GameFixture.Field(dungeon, "rooms")).Count);
                Assert.Equal(1, Room(play));
                // From room 1 of a multi-room dungeon all four ways lead somewhere, while the
                // one-room EditorTestDungeon has no way out.
                bool allWays = expected.Item2 > 1;
                foreach (Direction way in new[] { Direction.Left, Direction.Right, Direction.Up, Direction.Down })
                    Assert.Equal(allWays, dungeon.canMoveInDirection(way));
            }
        }

        [Fact]
        public void EnteringRoomsImportsEveryKindOfEntity()
        {
            PlayGame play = Enter("Meadow", PlayerClass.Lumberjack);
            var kinds = new HashSet<string>();
            // West and back, east and back, north to the boss room and back, then south: the debug
            // arrow keys take the same room-change path as walking off an edge.
            foreach (Keys key in new[] { Keys.None, Keys.Left, Keys.Right, Keys.Right, Keys.Left, Keys.Up, Keys.Up, Keys.Down, Keys.Down, Keys.Down })
            {
                // Keys.None on the first pass records the starting room before any move, so the
                // set gathers the kinds from every room on the route, which ends in room 5.
                if (key != Keys.None) game.Press(key);
                foreach (Entity e in Entities(play).EntityList) kinds.Add(e.GetType().Name);
            }
            Assert.Equal(5, Room(play));
            foreach (string kind in new[] { "Wolf", "Deer", "Bear", "Porcupine", "Snake", "Rabbit", "Fox", "MaybeBadger", "Button", "Door", "InterPickupItem", "Scenery" })
                Assert.Contains(kind, kinds);
        }

        [Fact]
        public void WalkingOffTheRightEdgeChangesRoom()
        {
            PlayGame play = Enter("Meadow", PlayerClass.Scubadiver);
            // Each try holds D for five frames and then checks the room, for up to 15 seconds;
            // room 3 is the one east of the start.
            Assert.True(game.Until(() => { game.Hold(Keys.D, 5); return Room(play) == 3; }, 15));
            Assert.NotNull(Get<Bear>(play, "bear1"));
        }

        [Fact]
        public void ARoomKeepsItsEntitiesWhenEnteredAgain()
        {
            PlayGame play = Enter("Meadow", PlayerClass.Beekeeper);
            // This leaves room 4 and room 3 once each, so both hold saved scripts.
            game.Press(Keys.Up, Keys.Down, Keys.Right, Keys.Left);
            // Leaving a room saves each enemy as kind, name, tile x, tile y, 1, 4, level.
            foreach (var saved in new[] { Tuple.Create(4, "Snake"), Tuple.Create(4, "Fox"), Tuple.Create(3, "Bear"), Tuple.Create(3, "Porcupine") })
            {
                string line = ((LinkedList<string>)GameFixture.Field(RoomOf(play, saved.Item1), "myEntityScripts")).Single(l => l.StartsWith(saved.Item2 + ","));
                // Skip(4) drops kind, name and both tile coordinates, leaving 1, 4 and level 1.
                Assert.Equal(new[] { "1", "4", "1" }, line.Split(',').Skip(4));
            }
            game.Press(Keys.Right);
            Assert.NotNull(Get<Bear>(play, "bear1"));
            Assert.NotNull(Get<Porcupine>(play, "porcupine1"));
            Assert.NotNull(Get<Door>(play, "keydoor1"));
        }

        [Fact]
        public void PickingUpTheKeyThenDoorsOpenByKeyAndByButton()
        {
            PlayGame play = Enter("Meadow", PlayerClass.Beekeeper);
            PlayerCharacter player = Entities(play).GetPlayer(0);
            // The player is put straight onto the key; three frames of U pick it up and remove it
            // from the room.
            player.Location = Get<InterPickupItem>(play, "key1").Location;
            game.Hold(Keys.U, 3);
            Assert.Equal(PickupItem.Key, player.HeldItem);
            Assert.Null(Get<InterPickupItem>(play, "key1"));

            game.Press(Keys.Right);
            Door keyDoor = Get<Door>(play, "keydoor1");
            Assert.False(IsOpen(keyDoor));
            // Standing 20 pixels left of the door is enough for it to take the key within three
            // frames, which leaves the player's hand empty.
            player.Location = keyDoor.Location - new Vector2(20, 0);
            game.Frames(3);
            Assert.True(IsOpen(keyDoor));
            Assert.Equal(PickupItem.None, player.HeldItem);

            game.Press(Keys.Left, Keys.Up);
            Door door = Get<Door>(play, "door1");
            Assert.False(IsOpen(door));
            // Walking up from below the door: the shut door stops the player, the open one lets it pass.
            Func<bool> walksThrough = () => { player.Location = door.Location + new Vector2(20, 80); game.Hold(Keys.W, 40); return player.Location.Y < door.Location.Y; };
            Assert.False(walksThrough());
            // Standing on button1 for 40 frames opens door1, after which the same walk ends above
            // it.
            player.Location = Get<SSH.Button>(play, "button1").Location;
            game.Frames(40);
            Assert.True(IsOpen(door));
            Assert.True(walksThrough());
        }

        [Fact]
        public void AnAttackThatHitsAnEnemyTakesItsHealthAndLeavesItsStatus()
        {
            PlayGame play = Enter("Meadow", PlayerClass.Beekeeper);
            PlayerCharacter player = Entities(play).GetPlayer(0);
            // The rabbit sits 40 pixels below the player; one frame of S turns the player towards
            // it before K attacks.
            var rabbit = new Rabbit("sticky", player.Location + new Vector2(0, 40));
            Entities(play).AddEntity(rabbit);
            float before = rabbit.Hp;
            game.Hold(Keys.S, 1);
            game.Press(Keys.K);
            Assert.True(game.Until(() => rabbit.HasBuff(BuffsDebuffs.Sticky), 3));
            Assert.True(rabbit.Hp < before);
            // A hit of exactly its remaining health kills it, and its death gives the player XP.
            int xp = (int)GameFixture.Field(player, "experience");
            rabbit.decHp(rabbit.Hp);
            Assert.True((int)GameFixture.Field(player, "experience") > xp);
        }

        [Fact]
        public void AHitRabbitChasesTheLonePlayerAndNoEmptySlot()
        {
            PlayGame play = Enter("Meadow", PlayerClass.Beekeeper);
            PlayerCharacter player = Entities(play).GetPlayer(0);
            // The two start 750 pixels apart (600 across, 450 down).
            player.Location = new Vector2(900, 600);
            var rabbit = new Rabbit("chaser", new Vector2(300, 150));
            Entities(play).AddEntity(rabbit);
            game.Frames(2);
            // Two frames let the manager take in the rabbit before it is hit. Only slot 0 holds a
            // player, so the chase must pick that one and skip the null slots.
            rabbit.decHp(1);
            float before = Vector2.Distance(rabbit.Location, player.Location);
            game.Frames(60);
            Assert.True(Vector2.Distance(rabbit.Location, player.Location) < before);
        }

        [Fact]
        public void EnemySpinesFlyTheWayTheyFace()
        {
            PlayGame play = Enter("Meadow", PlayerClass.Beekeeper);
            Vector2 start = new Vector2(640, 200);
            Func<Direction, EnemyProjectile> spine = way => new EnemyProjectile("spine" + way, start, 100, 1, DamageType.Physical, 2.0, way, new AnimatedSprite(true, false, true, 3, 20, 1f, "PorcSpike"));
            EnemyProjectile left = spine(Direction.Left), right = spine(Direction.Right);
            Entities(play).AddEntity(left);
            Entities(play).AddEntity(right);
            game.Frames(10);
            Assert.True(left.Location.X < start.X);
            Assert.True(right.Location.X > start.X);
        }

        [Fact]
        public void ALumberjacksChargeAfterAStunLastsBeyondOneFrame()
        {
            PlayGame play = Enter("Meadow", PlayerClass.Lumberjack);
            PlayerCharacter player = Entities(play).GetPlayer(0);
            // The 0.1-second stun is waited out first. Press holds J for two frames and releases
            // it for two, so isCharging still being true shows the charge outlasts its first
            // frame.
            player.SetBuff(BuffsDebuffs.Stun, true, 0.1f, null);
            Assert.True(game.Until(() => !player.HasBuff(BuffsDebuffs.Stun), 3));
            game.Press(Keys.J);
            Assert.True((bool)GameFixture.Field(player, "isCharging"));
        }

        [Fact]
        public void ARoomScriptMayGiveAWiderRoomThanTheDefault()
        {
            string file = "Content/Scripts/Maps/WideTestRoom.txt";
            // Row 0 gets twenty 2s. tileAt(19, 0) reads the last of them, and tileAt(19, 17)
            // reaches a row the file leaves out, which reads 0.
            System.IO.File.WriteAllText(file, "RoomInfo,9,20,18,0,0,0,0\nRow,0," + string.Join(",", Enumerable.Repeat("2", 20)) + "\n");
            // The finally deletes the script even when an assert fails.
            try
            {
                var room = new Room(9);
                room.Initialize("WideTestRoom");
                Assert.Equal(2, room.tileAt(19, 0));
                Assert.Equal(0, room.tileAt(19, 17));
            }
            finally { System.IO.File.Delete(file); }
        }

        [Fact]
        public void ToggleAndRequiresHoldDoors()
        {
            PlayGame play = Enter("Meadow", PlayerClass.Scubadiver);
            game.Press(Keys.Down);
            PlayerCharacter player = Entities(play).GetPlayer(0);
            Door toggle = Get<Door>(play, "door2"), hold = Get<Door>(play, "door3");
            // away is the entry point, off both buttons; standAt gives the buttons three frames to
            // react.
            Vector2 away = player.Location, button2 = Get<SSH.Button>(play, "button2").Location, button3 = Get<SSH.Button>(play, "button3").Location;
            Action<Vector2> standAt = at => { player.Location = at; game.Frames(3); };

            standAt(button2);
            // door2 toggles: one step opens it, leaving keeps it open, a second step shuts it;
            // door3 is open only while button3 is held down.
            Assert.True(IsOpen(toggle));
            standAt(away);
            Assert.True(IsOpen(toggle));
            standAt(button2);
            Assert.False(IsOpen(toggle));

            standAt(button3);
            Assert.True(IsOpen(hold));
            standAt(away);
            Assert.False(IsOpen(hold));
        }

        [Fact]
        public void PauseExitLevelReturnsToTheWorldMap()
        {
            Enter("Meadow", PlayerClass.Oncologist);
            // Enter pauses the level; the following presses choose the pause menu's exit and
            // confirm it.
            game.Press(Keys.Enter);
            Assert.IsType<Pause>(game.Top);
            game.Press(Keys.S, Keys.S, Keys.K, Keys.D, Keys.K);
            Assert.IsType<WorldMap>(game.Top);
        }
    }
}
