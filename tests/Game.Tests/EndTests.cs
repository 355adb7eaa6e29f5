using System;
using System.IO;
using System.Linq;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using SSH;
using Xunit;

namespace Game.Tests
{
    [Collection("Game")]
    public class EndTests
    {
        readonly GameFixture game;
        public EndTests(GameFixture game) { this.game = game; }

        /// <summary>
        /// Without pressing W this enters the first selection, Meadow.
        /// </summary>
        PlayGame Play(PlayerClass playerClass)
        {
            game.Start(new WorldMap(game.Game, new PlayerClass?[] { playerClass, null, null, null }));
            game.Press(Keys.K);
            Assert.True(game.Until(() => game.Top is PlayGame, 20));
            game.Frames(2);
            return (PlayGame)game.Top;
        }

        static EntityManager Entities(PlayGame play) { return (EntityManager)GameFixture.Field(play, "entityManager"); }

        // The boss, left with one hit point, takes the player's attack.
        void KillTheBoss(PlayGame play)
        {
            // Up twice reaches the boss room. Each try puts the player 50 pixels below the badger
            // and attacks upwards, since the badger may have moved, until WinScreen shows within
            // 10 seconds.
            game.Press(Keys.Up, Keys.Up);
            Entity badger = Entities(play).getEntity("badger");
            PlayerCharacter player = Entities(play).GetPlayer(0);
            badger.Hp = 1;
            Assert.True(game.Until(() =>
            {
                player.Location = badger.Location + new Microsoft.Xna.Framework.Vector2(0, 50);
                game.Hold(Keys.W, 1);
                game.Press(Keys.K);
                return game.Top is WinScreen;
            }, 10));
        }

        [Fact]
        public void KillingTheBossShowsTheWinScreenAndStartReturnsToTheWorldMap()
        {
            KillTheBoss(Play(PlayerClass.Beekeeper));
            game.Frames(30);
            game.Press(Keys.Enter);
            Assert.IsType<WorldMap>(game.Top);
        }

        [Fact]
        public void AllPlayersDeadWithNoLivesIsGameOverAndStartReturnsToTheMainMenu()
        {
            MainMenu menu = game.Start(new MainMenu(game.Game));
            game.Press(Keys.K, Keys.S, Keys.K, Keys.Enter, Keys.K);
            Assert.True(game.Until(() => game.Top is PlayGame, 20));
            EntityManager entities = Entities((PlayGame)game.Top);
            // With no lives left, a dead lone player means game over; Enter then returns to the
            // very menu instance that was started, which stayed under the game states.
            entities.NumLives = 0;
            entities.GetPlayer(0).Hp = 0;
            Assert.True(game.Until(() => game.Top is GameOverScreen, 10));
            game.Press(Keys.Enter);
            Assert.Same(menu, game.Top);
        }

        [Fact]
        public void ADeadPlayerRejoinsAtTheSkullWhileLivesRemain()
        {
            EntityManager entities = Entities(Play(PlayerClass.Scubadiver));
            int lives = entities.NumLives;
            Assert.True(lives > 0);
            entities.GetPlayer(0).Hp = 0;
            // Death first empties the player slot and then leaves a skull pickup; Enter brings the
            // player back within 40 pixels of it at the cost of one life.
            Assert.True(game.Until(() => entities.GetPlayer(0) == null, 10));
            Func<InterPickupItem> skull = () => entities.GetAllByType(typeof(InterPickupItem)).Cast<InterPickupItem>().SingleOrDefault(i => i.ItemType == PickupItem.SdSkull);
            Assert.True(game.Until(() => skull() != null, 2));
            var at = skull().Location;
            game.Press(Keys.Enter);
            Assert.NotNull(entities.GetPlayer(0));
            Assert.InRange(Microsoft.Xna.Framework.Vector2.Distance(at, entities.GetPlayer(0).Location), 0, 40);
            Assert.Equal(lives - 1, entities.NumLives);
        }

        [Fact]
        public void ASignedInPlayersXpIsSavedAndReadBackByANewGame()
        {
            // On Linux, LocalApplicationData follows XDG_DATA_HOME, so the save folder is new and
            // empty for this run.
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", Path.Combine(Path.GetTempPath(), "ssh-xp-" + Guid.NewGuid().ToString("N")));
            game.Start(new SplashScreen(game.Game));
            game.Press(Keys.Enter);
            SignedInGamer gamer = Assert.Single(SignedInGamer.SignedInGamers);
            Assert.Equal(Environment.UserName, gamer.Gamertag);

            PlayGame play = Play(PlayerClass.Lumberjack);
            PlayerCharacter player = Entities(play).GetPlayer(0);
            Assert.Equal(gamer.Gamertag, player.Name);
            player.IncrementXp(500);
            KillTheBoss(play);
            int xp = (int)GameFixture.Field(player, "experience");
            Assert.True(xp > 500);
            // The XP read from the player after the boss kill must be exactly what storage holds
            // for the lumberjack.
            Assert.Equal(xp, StorageManager.LoadPlayerData(gamer.Gamertag).Value.lumberjackXp);

            CharacterSelect select = game.Start(new CharacterSelect(game.Game));
            object choice = ((Array)GameFixture.Field(select, "playerChoices")).GetValue(0);
            int[] levels = (int[])GameFixture.Field(choice, "characterLevels");
            // The select screen turns that XP into a level above 1 for Lumberjack only.
            Assert.Equal(GameOptions.PLAYER_LEVEL_FROM_XP(xp), levels[(int)PlayerClass.Lumberjack]);
            Assert.True(levels[(int)PlayerClass.Lumberjack] > 1);
            Assert.Equal(1, levels[(int)PlayerClass.Beekeeper]);

            PlayerCharacter again = Entities(Play(PlayerClass.Lumberjack)).GetPlayer(0);
            Assert.Equal(xp, (int)GameFixture.Field(again, "experience"));
        }
    }
}
