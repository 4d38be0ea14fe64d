using Microsoft.Xna.Framework.Input;
using Xunit;

namespace MayonakaMayoiga.Tests
{
    public class RoomTests
    {
        /// <summary>
        /// Starts a new game and plays the opening scenes until the figure can walk.
        /// </summary>
        public static RoomPlayer EnterRoom(GameDriver game)
        {
            game.Step(30);
            game.ToTitle();
            game.ChooseOnTitle();
            game.RunUntilScreen<GameStage_Prolog>();
            game.Step(90);
            game.Press(Keys.Enter);
            game.RunUntilScreen<GameStage_Room1>();
            RoomPlayer player = new RoomPlayer(game);
            player.WaitWalk();
            return player;
        }

        [Fact]
        public void PuzzlePlayedToTheAdvertisementAndBackToTheCredit()
        {
            using (GameDriver game = GameDriver.Start())
            {
                RoomPlayer p = EnterRoom(game);
                // P1: the sliding doors do not open.
                p.WalkTo(28, 25); p.WalkTo(140, 25); p.Check(Keys.Up);
                // The water jug on the table.
                p.WalkTo(30, 25); p.WalkTo(30, 107); p.Check(Keys.Right);
                Assert.Contains("水の入った水差し", p.MenuItems);
                // The lid of the alcove, opened, then the water poured in.
                p.WalkTo(30, 219); p.WalkTo(144, 219); p.WalkTo(144, 245); p.WalkTo(158, 245); p.Check(Keys.Down);
                p.Use("水の入った水差し", Keys.Down);
                Assert.Contains("空っぽの水差し", p.MenuItems);
                // The pot: filled jug, then moved aside.
                p.WalkTo(144, 245); p.WalkTo(144, 219); p.WalkTo(100, 219);
                p.Use("空っぽの水差し", Keys.Down);
                p.WalkTo(100, 219); p.Check(Keys.Down);
                // The alcove again: the second pour gives the maple.
                p.WalkTo(144, 219); p.WalkTo(144, 245); p.WalkTo(158, 245);
                p.Use("水の入った水差し", Keys.Down);
                p.WalkTo(158, 245); p.Check(Keys.Down);
                Assert.Contains("紅葉", p.MenuItems);
                // The tea, three times, gives the key; the key opens the box with the sunflower.
                p.WalkTo(144, 245); p.WalkTo(144, 219); p.WalkTo(30, 219);
                p.Check(Keys.Left); p.Check(Keys.Left); p.Check(Keys.Left);
                Assert.Contains("鍵", p.MenuItems);
                p.WalkTo(100, 219);
                p.Use("鍵", Keys.Down);
                p.Check(Keys.Down);
                Assert.Contains("ひまわり", p.MenuItems);
                // The food, the switch under it, and the pine that falls by the right wall.
                p.WalkTo(30, 219); p.WalkTo(30, 175); p.WalkTo(170, 175); p.WalkTo(170, 100);
                p.Check(Keys.Left);
                p.WalkTo(170, 76); p.Check(Keys.Left);
                p.WalkTo(170, 180); p.WalkTo(180, 180); p.Check(Keys.Right);
                Assert.Contains("松", p.MenuItems);
                // The four walls: three flowers, the stick they free, the cherry from outside.
                p.WalkTo(15, 180); p.WalkTo(15, 170); p.Check(Keys.Left);
                p.WalkTo(15, 123); p.Use("ひまわり", Keys.Left);
                p.WalkTo(15, 76); p.Use("紅葉", Keys.Left);
                p.WalkTo(15, 30); p.Use("松", Keys.Left);
                p.WalkTo(55, 30); p.WalkTo(55, 20); p.Check(Keys.Up);
                Assert.Contains("つっかえ棒", p.MenuItems);
                p.WalkTo(30, 20); p.WalkTo(30, 250); p.Use("つっかえ棒", Keys.Left);
                Assert.Contains("桜", p.MenuItems);
                p.WalkTo(30, 175); p.WalkTo(15, 175); p.WalkTo(15, 170); p.Use("桜", Keys.Left);
                // The doors open; walking out ends the stage.
                p.WalkTo(15, 25); p.WalkTo(140, 25); p.Check(Keys.Up);
                p.WalkTo(50, 25);
                game.Press(200, Keys.Up);
                game.RunUntilScreen<Advertisement>(600);
                game.Step(240);
                game.Press(Keys.Enter);
                game.RunUntilScreen<OpCredit>(300);
            }
        }
    }
}
