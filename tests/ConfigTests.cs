/*
 * Plays the game through GameDriver to check the configuration screen. The first test changes full
 * screen and music volume with the arrow keys and leaves to the title. It then checks that
 * config.sv was written to the storage folder, starts a second game on the same folder and expects
 * the settings back. The second test opens the configuration from a room with Y and expects
 * Backspace to return to the room with the figure where it stood.
 */
using System.IO;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace MayonakaMayoiga.Tests
{
    public class ConfigTests
    {
        private static IGameState State(Game game)
        {
            return (IGameState)game.Services.GetService(typeof(IGameState));
        }

        [Fact]
        public void SettingsChangedByKeysAreWrittenAndReadByTheNextStart()
        {
            // Declared outside the using so the second game can start on the same storage folder.
            string folder;
            using (GameDriver game = GameDriver.Start())
            {
                folder = game.StorageFolder;
                game.ToTitle();
                game.ChooseOnTitle(Keys.Up);
                // One Up from the title's first entry lands on the configuration screen.
                game.RunUntilScreen<Config>(300);
                game.Step(70);

                game.Press(Keys.Left);      // full screen on
                game.Step(15);
                game.Press(Keys.Down);
                game.Step(15);
                for (int i = 0; i < 3; i++)
                {
                    game.Press(Keys.Left);  // music 20 -> 17 steps
                    game.Step(15);
                }
                game.Press(Keys.Down);
                game.Step(15);
                game.Press(Keys.Right);     // effects stay at the top
                game.Step(15);
                Assert.True(State(game).IsFullScreen);
                // Twenty volume steps less three leaves 17, and 17/20 = 0.85.
                Assert.Equal(0.85f, State(game).MusicVolume);
                Assert.Equal(1.0f, State(game).SEVolume);

                // The exit line, below the effects.
                game.Press(Keys.Down);
                game.Step(15);
                Config config = game.Screen<Config>();
                game.Press(Keys.Enter);
                game.RunUntil(() => config.IsEnded, 120);
                Assert.Equal("Config Ended Start", config.EndedMsg);
                game.RunUntilScreen<Start>(10);
            }
            Assert.True(File.Exists(Path.Combine(folder, "savefiles_MAYOIGA_trial", "config.sv")));

            using (GameDriver game = GameDriver.Start(folder))
            {
                Assert.True(State(game).IsFullScreen);
                // Checks that the loaded setting reached the graphics device manager, not only the
                // state.
                Assert.True(((GraphicsDeviceManager)game.Services.GetService(typeof(IGraphicsDeviceManager))).IsFullScreen);
                Assert.Equal(0.85f, State(game).MusicVolume);
            }
        }

        [Fact]
        public void YInTheRoomOpensTheConfigurationAndBackspaceReturnsToTheRoom()
        {
            using (GameDriver game = GameDriver.Start())
            {
                RoomPlayer p = RoomTests.EnterRoom(game);
                // Moves the figure off its starting spot so the position check below means
                // something.
                game.Press(20, Keys.Down);
                double[] position = p.Position;
                game.Press(Keys.Y);
                game.RunUntilScreen<Config>(120);
                game.Step(70);
                Config config = game.Screen<Config>();
                game.Press(Keys.Back);
                game.RunUntil(() => config.IsEnded, 120);
                Assert.Equal("Config Ended Menu", config.EndedMsg);
                game.RunUntilScreen<GameStage_Room1>(10);
                game.Step(2);
                Assert.Equal(position, p.Position);
            }
        }
    }
}
