/*
 * Checks the room menu: X opens it, Backspace closes it and walking resumes, and the save item
 * ends the stage for the save screen. An item used where it has no scene leaves the menu open.
 */
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace MayonakaMayoiga.Tests
{
    public class MenuTests
    {
        [Fact]
        public void XOpensTheMenuBackspaceClosesItAndTheDiaryLeavesForTheSaveScreen()
        {
            using (GameDriver game = GameDriver.Start())
            {
                RoomPlayer p = RoomTests.EnterRoom(game);
                // A new game holds only the save item.
                Assert.Equal(new[] { RoomMenu.ITEM_SAVE }, p.MenuItems);

                game.Press(Keys.X);
                Assert.Equal("RM_MENU", p.Mode);
                game.Step(45);
                game.Press(Keys.Back);
                game.RunUntil(() => p.Mode == "RM_WALK", 60);
                double[] before = p.Position;
                game.Press(10, Keys.Down);
                // Index 2 is z, so Down changing it shows the figure walks again.
                Assert.NotEqual(before[2], p.Position[2]);

                p.OpenMenuAndChoose(RoomMenu.ITEM_SAVE);
                GameStage_Room1 room = p.Room;
                game.RunUntil(() => room.IsEnded, 120);
                Assert.Equal("GameStage Ended Save", room.EndedMsg);
                game.RunUntilScreen<Save>(10);
            }
        }

        [Fact]
        public void AnItemWithNoSceneAtTheSpotKeepsTheMenuOpen()
        {
            using (GameDriver game = GameDriver.Start())
            {
                RoomPlayer p = RoomTests.EnterRoom(game);
                // Same route as the puzzle run in RoomTests, ending with the water jug held.
                p.WalkTo(28, 25); p.WalkTo(140, 25); p.Check(Keys.Up);
                p.WalkTo(30, 25); p.WalkTo(30, 107); p.Check(Keys.Right);

                p.OpenMenuAndChoose("水の入った水差し");
                game.Step(60);
                // After 60 frames nothing has started.
                Assert.Equal("RM_MENU", p.Mode);
                Assert.False(p.Room.IsEnded);
            }
        }
    }
}
