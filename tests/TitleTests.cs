using Microsoft.Xna.Framework.Input;
using Xunit;

namespace MayonakaMayoiga.Tests
{
    public class TitleTests
    {
        /// <summary>
        /// Steps until the title ends and returns the message that Game1 reads.
        /// </summary>
        private static string Choose(GameDriver game, params Keys[] keys)
        {
            Start start = game.Screen<Start>();
            game.ChooseOnTitle(keys);
            game.RunUntil(() => start.IsEnded, 600);
            return start.EndedMsg;
        }

        [Fact]
        public void CursorWrapsAndEnterPicksEachOfTheThreeEntries()
        {
            using (GameDriver game = GameDriver.Start())
            {
                game.ToTitle();

                // Four Downs go round the three entries to Continue.
                Assert.Equal("Start Ended Continue", Choose(game, Keys.Down, Keys.Down, Keys.Down, Keys.Down));
                game.RunUntilScreen<Load>(10);
                game.Step(70);
                game.Press(Keys.Back);
                game.RunUntilScreen<Start>(300);

                // Up from New Game wraps to Config.
                Assert.Equal("Start Ended Config", Choose(game, Keys.Up));
                game.RunUntilScreen<Config>(10);
                game.Step(70);
                game.Press(Keys.Back);
                game.RunUntilScreen<Start>(300);

                Assert.Equal("Start Ended NewGame", Choose(game));
                game.RunUntilScreen<GameStage_Prolog>(10);
            }
        }
    }
}
