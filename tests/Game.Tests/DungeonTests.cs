using System.Linq;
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

        PlayGame Enter(string dungeon, PlayerClass playerClass)
        {
            WorldMap map = game.Start(new WorldMap(game.Game, new PlayerClass?[] { playerClass, null, null, null }));
            while ((string)GameFixture.Field(GameFixture.Field(map, "levelSelection"), "scriptName") != dungeon)
                game.Press(Keys.W);
            game.Press(Keys.K);
            Assert.True(game.Until(() => game.Top is PlayGame, 20));
            return (PlayGame)game.Top;
        }

        [Fact]
        public void EachDungeonLoads()
        {
            foreach (string name in new[] { "Meadow", "BetaShow", "EditorTestDungeon" })
            {
                PlayGame play = Enter(name, PlayerClass.Beekeeper);
                game.Frames(5);
                Assert.Same(play, game.Top);
            }
        }
    }
}
