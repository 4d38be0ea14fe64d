using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace MayonakaMayoiga.Tests
{
    public class WalkTests
    {
        [Fact]
        public void ArrowsWalkAndRunTheFigureInsideTheFloorAndTheViewFollows()
        {
            using (GameDriver game = GameDriver.Start())
            {
                RoomPlayer p = RoomTests.EnterRoom(game);
                double[] start = p.Position;

                game.Press(20, Keys.Down);
                double walked = p.Position[2] - start[2];
                Assert.InRange(walked, 9, 11);
                game.Press(20, Keys.Down, Keys.A);
                double ran = p.Position[2] - start[2] - walked;
                Assert.InRange(ran, 17, 20);

                // Held against the left wall, the figure stops where its feet reach the floor's edge.
                game.Press(200, Keys.Left);
                Assert.Equal(12, p.Position[0], 0);
                Assert.Equal(0, p.Position[1]);
                // The table's circle is no floor.
                p.WalkTo(30, 100);
                game.Press(120, Keys.Right);
                Assert.InRange(p.Position[0], 30, 46);

                // The view scrolls by half the figure's screen position, within the room.
                GameStage_Room room = p.Room;
                Assert.Equal(new Vector2(-50, -20), room.getPosDiff(new Vector2(100, 40)));
                Assert.Equal(new Vector2(-800, -600), room.getPosDiff(new Vector2(5000, 5000)));
                Assert.Equal(Vector2.Zero, room.getPosDiff(new Vector2(-10, -10)));
            }
        }
    }
}
