using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace MayonakaMayoiga.Tests
{
    /// <summary>
    /// Plays GameStage_Room1 as a player does: walks with the arrow keys, faces a spot, checks it
    /// with Enter, uses items from the room menu, and moves the scenes on with Enter.
    /// </summary>
    public class RoomPlayer
    {
        private readonly GameDriver game;

        public RoomPlayer(GameDriver _game)
        {
            game = _game;
        }

        public GameStage_Room1 Room
        {
            get { return game.Screen<GameStage_Room1>(); }
        }

        public static object Field(Type type, object owner, string name)
        {
            return type.GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);
        }

        public string Mode
        {
            get { return Field(typeof(GameStage_Room), Room, "currentMode").ToString(); }
        }

        /// <summary>
        /// The mode the room is fading into, RM_NOMODE when none.
        /// </summary>
        public string NextMode
        {
            get { return Field(typeof(GameStage_Room), Room, "nextMode").ToString(); }
        }

        public bool IsWalking
        {
            get { return Mode == "RM_WALK" && NextMode == "RM_NOMODE"; }
        }

        public List<string> MenuItems
        {
            get { return (List<string>)Field(typeof(RoomMenu), Field(typeof(GameStage_Room), Room, "currentMenu"), "itemNames"); }
        }

        public List<string> Saved()
        {
            List<string> data = new List<string>();
            Room.save(data);
            return data;
        }

        /// <summary>
        /// x, y, z and rotation, as the room saves them.
        /// </summary>
        public double[] Position
        {
            get
            {
                List<string> data = Saved();
                int i = data.IndexOf("Figure position3D, rotation START ----------");
                return new double[] { Parse(data[i + 1]), Parse(data[i + 2]), Parse(data[i + 3]), Parse(data[i + 4]) };
            }
        }

        private static double Parse(string s)
        {
            return double.Parse(s, CultureInfo.CurrentCulture);
        }

        /// <summary>
        /// Waits for walking to be possible again, moving the balloons on with Enter.
        /// </summary>
        public void WaitWalk(int maxFrames = 12000)
        {
            for (int i = 0; i < maxFrames; i += 10)
            {
                if (Room == null)
                    return;
                if (IsWalking)
                {
                    game.Step(70);
                    if (IsWalking)
                        return;
                }
                else if (i % 40 == 0)
                {
                    game.Press(Keys.Enter);
                }
                game.Step(6);
            }
            Assert.Fail("the room's scenes did not end; mode " + Mode);
        }

        /// <summary>
        /// Walks along x, then along z, to the point.
        /// </summary>
        public void WalkTo(double x, double z)
        {
            Walk(0, x, Keys.Left, Keys.Right);
            Walk(2, z, Keys.Up, Keys.Down);
        }

        private void Walk(int axis, double target, Keys less, Keys more)
        {
            for (int tries = 0; tries < 200; tries++)
            {
                double d = target - Position[axis];
                if (Math.Abs(d) <= 0.5)
                    return;
                double before = Position[axis];
                game.Press(Math.Max(1, Math.Min(60, (int)(Math.Abs(d) / 0.5))), d < 0 ? less : more);
                Assert.True(Position[axis] != before, "blocked at " + string.Join(",", Position) + " going to " + target);
            }
            Assert.Fail("did not reach " + target);
        }

        public void Face(Keys direction)
        {
            game.Press(1, direction);
        }

        /// <summary>
        /// Enter at the spot in front of the figure; a scene must start.
        /// </summary>
        public void Check(Keys facing)
        {
            Face(facing);
            game.Press(Keys.Enter);
            Assert.False(IsWalking, "no scene at " + string.Join(",", Position));
            WaitWalk();
        }

        /// <summary>
        /// Opens the menu with X, moves the cursor to the item and uses it with Enter.
        /// </summary>
        public void OpenMenuAndChoose(string item)
        {
            int index = MenuItems.IndexOf(item);
            Assert.True(index >= 0, item + " is not held");
            game.Press(Keys.X);
            game.RunUntil(() => Mode == "RM_MENU", 60);
            game.Step(45);
            object menu = Field(typeof(GameStage_Room), Room, "currentMenu");
            for (int i = 0; i < 20; i++)
            {
                int current = (int)Field(typeof(RoomMenu), menu, "selectedItem");
                if (current == index)
                    break;
                // Items stand in columns of four, each further left; the diary is apart.
                if (current == 0 || index == 0 || (current - 1) / 4 == (index - 1) / 4)
                    game.Press(Keys.Down);
                else
                    game.Press((current - 1) / 4 < (index - 1) / 4 ? Keys.Left : Keys.Right);
            }
            game.Press(Keys.Enter);
        }

        public void Use(string item, Keys facing)
        {
            Face(facing);
            OpenMenuAndChoose(item);
            // An item scene without a fade begins once the menu has faded out.
            for (int i = 0; i < 60 && Mode == "RM_MENU" && NextMode != "RM_EVENT"; i++)
                game.Step();
            Assert.True(Mode == "RM_EVENT" || NextMode == "RM_EVENT", item + " started no scene at " + string.Join(",", Position));
            WaitWalk();
        }
    }
}
