/*
 * Walks the menus through the shared GameFixture: splash, intro, main menu, options and its pages,
 * character select and the world map. Each test pushes its screen with Start, presses keys and
 * checks which state is on top or how a setting changed.
 */
using Microsoft.Xna.Framework.Input;
using SSH;
using Xunit;

namespace Game.Tests
{
    [Collection("Game")]
    public class ScreenTests
    {
        readonly GameFixture game;
        public ScreenTests(GameFixture game) { this.game = game; }

        [Fact]
        public void SplashPlaysThenStoryIntroThenMainMenu()
        {
            game.Start(new SplashScreen(game.Game));
            // The splash ends on its own within 10 seconds; the second run shows that Enter during
            // the splash skips the intro.
            Assert.True(game.Until(() => game.Top is StoryIntro, 10));
            game.Press(Keys.Enter);
            Assert.IsType<MainMenu>(game.Top);

            game.Start(new SplashScreen(game.Game));
            game.Press(Keys.Enter);
            Assert.IsType<MainMenu>(game.Top);
        }

        [Fact]
        public void MainMenuOpensOptionsAndCharacterSelect()
        {
            MainMenu menu = game.Start(new MainMenu(game.Game));
            game.Press(Keys.D, Keys.K);
            Assert.IsType<OptionsMenu>(game.Top);
            game.Press(Keys.L);
            // Backing out of the options with L returns the same menu instance, not a new one.
            Assert.Same(menu, game.Top);
            game.Press(Keys.A, Keys.K);
            Assert.IsType<CharacterSelect>(game.Top);
        }

        [Fact]
        public void MainMenuQuitExitsTheGame()
        {
            bool exiting = false;
            game.Game.Exiting += (sender, e) => exiting = true;
            game.Start(new MainMenu(game.Game));
            game.Press(Keys.A, Keys.K);
            Assert.True(exiting);
        }

        [Fact]
        public void OptionsScreenSizeScalesThePicture()
        {
            game.Start(new OptionsMenu(game.Game));
            game.Press(Keys.K);
            game.Hold(Keys.S, 10);
            // Ten frames of S take the scale from 1 to 0.75, and 160 = 1280 * 0.25 / 2 keeps the
            // picture centred.
            Assert.Equal(0.75f, SpriteManager.Scale, 3);
            Assert.Equal(160, SpriteManager.Offset.X, 3);
            game.Hold(Keys.S, 40);
            // Forty more frames stop at 0.25 and forty of W stop at 1, so both ends hold.
            Assert.Equal(0.25f, SpriteManager.Scale, 3);
            game.Hold(Keys.W, 40);
            Assert.Equal(1f, SpriteManager.Scale, 3);
            game.Press(Keys.L, Keys.L);
            // Start pushed only the options menu, so backing out empties the stack.
            Assert.Null(game.Top);
        }

        [Fact]
        public void OptionsCombatTextTogglesItsSettings()
        {
            game.Start(new OptionsMenu(game.Game));
            bool damage = GameOptions.COMBAT_TEXT_SHOW_DAMAGE;
            game.Press(Keys.D, Keys.K);
            Assert.IsType<OptionsCombatText>(game.Top);
            game.Press(Keys.K);
            Assert.NotEqual(damage, GameOptions.COMBAT_TEXT_SHOW_DAMAGE);
            game.Press(Keys.K);
            // A second press restores the shared static setting to its value before the test.
            Assert.Equal(damage, GameOptions.COMBAT_TEXT_SHOW_DAMAGE);
            game.Press(Keys.L);
            Assert.IsType<OptionsMenu>(game.Top);
        }

        [Fact]
        public void OptionsControlsPagesThroughEachClass()
        {
            game.Start(new OptionsMenu(game.Game));
            game.Press(Keys.A, Keys.K);
            Controls controls = Assert.IsType<Controls>(game.Top);
            var pages = new System.Collections.Generic.List<object> { GameFixture.Field(controls, "currentScreen") };
            for (int i = 0; i < 4; i++)
            {
                game.Press(Keys.K);
                pages.Add(GameFixture.Field(controls, "currentScreen"));
            }
            // Four classes, then back to the first.
            Assert.Equal(new object[] { "BeekeeperControls", "ScubadiverControls", "OncologistControls", "LumberjackControls", "BeekeeperControls" }, pages);
            game.Press(Keys.L);
            Assert.IsType<OptionsMenu>(game.Top);
        }

        [Fact]
        public void CharacterSelectLocksAClassAndOpensTheWorldMap()
        {
            CharacterSelect select = game.Start(new CharacterSelect(game.Game));
            // Enter does nothing until a class is locked in.
            game.Press(Keys.Enter);
            Assert.Same(select, game.Top);
            game.Press(Keys.S, Keys.S, Keys.K);
            object choice = ((System.Array)GameFixture.Field(select, "playerChoices")).GetValue(0);
            Assert.True((bool)GameFixture.Field(choice, "lockedIn"));
            game.Press(Keys.Enter);
            WorldMap map = Assert.IsType<WorldMap>(game.Top);
            var classes = (PlayerClass?[])GameFixture.Field(map, "playerChoices");
            Assert.Equal(GameFixture.Field(choice, "selection"), classes[0]);
        }

        [Fact]
        public void WorldMapCyclesTheThreeDungeons()
        {
            WorldMap map = game.Start(new WorldMap(game.Game, new PlayerClass?[] { PlayerClass.Beekeeper, null, null, null }));
            var names = new System.Collections.Generic.List<string>();
            for (int i = 0; i < 4; i++)
            {
                names.Add((string)GameFixture.Field(GameFixture.Field(map, "levelSelection"), "scriptName"));
                game.Press(Keys.S);
            }
            // S goes through the three dungeons and wraps back to Meadow.
            Assert.Equal(new[] { "Meadow", "EditorTestDungeon", "BetaShow", "Meadow" }, names);
            game.Press(Keys.L);
        }
    }
}
