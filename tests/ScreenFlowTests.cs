/*
 * Drives the game from launch through the opening credit screen to the title, once cutting the
 * credit short with Enter and once letting it play out, and then from New Game through the
 * prologue, skipped with Enter, into the first room.
 */
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Xunit;

namespace MayonakaMayoiga.Tests
{
    public class ScreenFlowTests
    {
        [Fact]
        public void CreditCutByEnterLeadsToTheTitle()
        {
            using (GameDriver game = GameDriver.Start())
            {
                Assert.NotNull(game.Screen<OpCredit>());
                game.Step(30);
                game.Press(Keys.Enter);
                // The movie stops with the cut, sound and all.
                object player = RoomPlayer.Field(typeof(OpCredit), game.Screen<OpCredit>(), "videoPlayer");
                Assert.Equal(MediaState.Stopped, ((StandIn.Media.VideoPlayer)player).State);
                game.RunUntilScreen<Start>(300);
            }
        }

        [Fact]
        public void NewGameShowsThePrologueWhichEnterSkipsThenTheRoom()
        {
            using (GameDriver game = GameDriver.Start())
            {
                // The credit movie plays to its end in real time.
                game.RunUntilScreen<Start>(30000);
                game.ChooseOnTitle();
                game.RunUntilScreen<GameStage_Prolog>();
                game.Step(120);
                game.Press(Keys.Enter);
                game.RunUntilScreen<GameStage_Room1>(200);
            }
        }
    }
}
