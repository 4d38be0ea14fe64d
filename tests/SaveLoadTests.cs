/*
 * Round-trips GameState saves through real files. Two tests call save, load and getFileDes
 * directly on a subclass that exposes the stage data. A third plays the game through GameDriver,
 * saves from the room menu, then starts a second driver on the same storage folder and continues
 * from the title. Each test first points the storage variable at a folder of its own.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace MayonakaMayoiga.Tests
{
    public class SaveLoadTests
    {
        /// <summary>
        /// A GameState whose stage data a test can fill.
        /// </summary>
        private class State : GameState
        {
            /// <summary>
            /// The tests build states with a null base argument and call save and load on them;
            /// StageData returns the base's own array rather than a copy, so AddRange on it changes
            /// what save writes.
            /// </summary>
            public State() : base(null) { }
            public List<string>[] StageData { get { return stageData; } }
        }

        private static string Folder()
        {
            // A new GUID on each call gives each test its own folder, so one test's saves never
            // appear in another's slot listing; the folder is only named and set here, not
            // created, and the variable is set for the whole process.
            string folder = Path.Combine(Path.GetTempPath(), "mayoiga-test-" + Guid.NewGuid().ToString("N"));
            Environment.SetEnvironmentVariable("MAYOIGA_STORAGE", folder);
            return folder;
        }

        [Fact]
        public void SaveThenLoadOfASlotGivesBackTheStageThePlayTimeAndTheLines()
        {
            Folder();
            State saved = new State();
            // This moves one stage on from the prologue, so the loaded state must report the next
            // stage's name.
            saved.goNextStage();
            saved.addTotalTime(new TimeSpan(1, 2, 3, 4));
            // Index 1 holds this stage's lines, while index 0 stays empty and must load back
            // empty.
            saved.StageData[1].AddRange(new[] { "Room1 START ----------", "3", "True" });
            Assert.True(saved.save(2));

            State loaded = new State();
            Assert.True(loaded.load(2));
            Assert.Equal("客間", loaded.CurrentStageName);
            Assert.Equal(new TimeSpan(1, 2, 3, 4), loaded.TotalTime);
            Assert.Equal(saved.StageData[1], loaded.StageData[1]);
            Assert.Empty(loaded.StageData[0]);
            // Loaded again, the slot's lines replace those already held.
            Assert.True(loaded.load(2));
            Assert.Equal(saved.StageData[1], loaded.StageData[1]);
            // Play goes on from the loaded time.
            loaded.addTotalTime(TimeSpan.FromMinutes(10));
            // 1 day 2:03:04 plus 10 minutes is 1 day 2:13:04, so addTotalTime adds to the loaded
            // time instead of replacing it.
            Assert.Equal(new TimeSpan(1, 2, 13, 4), loaded.TotalTime);
        }

        [Fact]
        public void SlotDescriptionsShowSavedSlotsAndNoDataForTheOthers()
        {
            Folder();
            State state = new State();
            state.addTotalTime(new TimeSpan(0, 1, 2, 3));
            // Only slot 0 is written, so in this fresh folder the other two slots have no save.
            state.save(0);
            string[] titles = new string[GameState.FileNumber];
            TimeSpan[] times = new TimeSpan[GameState.FileNumber];
            state.getFileDes(titles, times);
            Assert.Equal(new[] { "プロローグ", "NO DATA", "NO DATA" }, titles);
            // new TimeSpan(1, 2, 3) is 1:02:03, the same as the 0 days 1:02:03 saved, and the
            // empty slots report zero.
            Assert.Equal(new[] { new TimeSpan(1, 2, 3), TimeSpan.Zero, TimeSpan.Zero }, times);
        }

        /// <summary>
        /// From the room: the diary in the menu, then the second slot.
        /// </summary>
        private static void SaveToSecondSlot(GameDriver game, RoomPlayer p)
        {
            p.OpenMenuAndChoose(RoomMenu.ITEM_SAVE);
            game.RunUntilScreen<Save>(120);
            // The test waits on the save screen before the keys; Down then moves the cursor from
            // the first slot to the second.
            game.Step(70);
            game.Press(Keys.Down);
            game.Step(15);
            game.Press(Keys.Enter);
            // The method returns only once the room screen is back, so callers can read the room
            // straight away.
            game.RunUntilScreen<GameStage_Room1>(300);
        }

        [Fact]
        public void RoomSavedToASlotIsContinuedFromTheTitleAsItWas()
        {
            string folder;
            List<string> saved;
            string[] file;
            using (GameDriver game = GameDriver.Start())
            {
                // The folder is kept so the save file can be read after this driver is disposed
                // and the second driver can start on the same storage.
                folder = game.StorageFolder;
                RoomPlayer p = RoomTests.EnterRoom(game);
                // These walks and checks make progress before saving, so the saved lines carry it,
                // and the menu must then list the item asserted below.
                p.WalkTo(28, 25); p.WalkTo(140, 25); p.Check(Keys.Up);
                p.WalkTo(30, 25); p.WalkTo(30, 107); p.Check(Keys.Right);
                p.WalkTo(40, 120);

                SaveToSecondSlot(game, p);
                saved = p.Saved();
                Assert.Contains("水の入った水差し", p.MenuItems);
            }
            string path = Path.Combine(folder, "savefiles_MAYOIGA_trial", "savefile2.sv");
            file = File.ReadAllLines(path);

            // Starting on the saved folder rather than a new one is what lets Continue find the
            // slot.
            using (GameDriver game = GameDriver.Start(folder))
            {
                game.ToTitle();
                // One Down from New Game picks Continue, which opens the Load screen.
                game.ChooseOnTitle(Keys.Down);
                game.RunUntilScreen<Load>(300);
                game.Step(70);
                // The first slot holds no save and cannot be chosen.
                game.Press(Keys.Enter);
                game.Step(120);
                Assert.False(game.Screen<Load>().IsEnded);
                game.Press(Keys.Down);
                game.Step(15);
                game.Press(Keys.Enter);
                game.RunUntilScreen<GameStage_Room1>(600);
                game.Step(2);
                RoomPlayer p = new RoomPlayer(game);
                Assert.Equal("RM_WALK", p.Mode);
                // The room's saved lines after the restart match those taken before it.
                Assert.Equal(saved, p.Saved());

                // Saved again once the room has faded in, the slot holds the same lines but for
                // the play time.
                game.Step(70);
                SaveToSecondSlot(game, p);
                string[] again = File.ReadAllLines(path);
                // The file's second line is one leading character followed by the play time, so
                // stripping that character and parsing shows that the second save recorded more
                // time.
                Assert.True(TimeSpan.Parse(again[1].Substring(1)) > TimeSpan.Parse(file[1].Substring(1)));
                // With the old time line copied in, every other line must match the first save
                // exactly.
                again[1] = file[1];
                Assert.Equal(file, again);
            }
        }
    }
}
