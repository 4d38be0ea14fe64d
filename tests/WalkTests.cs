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

                // A floor piece narrower than the 22 by 22 footprint covers only its own width or
                // depth: the step onto (105, 110), or (110, 105), leaves part of the feet bare.
                Figure3D figure = (Figure3D)RoomPlayer.Field(typeof(GameStage_Room), room, "currentFigure3D");
                figure.stop();
                figure.setPosition(new Vector3(104, 0, 110), 0);
                figure.setWalkRect(new List<Rectangle> { new Rectangle(100, 90, 10, 40), new Rectangle(110, 90, 20, 40) }, new List<int> { 0, 0 });
                figure.move(1, 0, false);
                Assert.Equal(104, figure.Position3D.x);
                figure.setPosition(new Vector3(110, 0, 106), 0);
                figure.setWalkRect(new List<Rectangle> { new Rectangle(90, 100, 40, 10), new Rectangle(90, 80, 40, 20) }, new List<int> { 0, 0 });
                figure.move(0, 1, false);
                Assert.Equal(106, figure.Position3D.z);

                // The double push goes on into pushToDefault, and the action ends only with that.
                figure.stop();
                figure.setAction("defaultToPush2");
                for (int i = 0; i < 600 && !"pushToDefault".Equals(RoomPlayer.Field(typeof(Figure3D), figure, "currentAction")); i++)
                    figure.Update(0);
                Assert.Equal("pushToDefault", RoomPlayer.Field(typeof(Figure3D), figure, "currentAction"));
                Assert.False(figure.IsActionEnd);
            }
        }
    }
}
