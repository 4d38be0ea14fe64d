using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace MayonakaMayoiga.Tests
{
    /// <summary>
    /// Runs Game1 frame by frame under the display that the tests run in (Xvfb), with its own
    /// storage folder and keys held as a player holds them. Each frame is 1/60 s of game time.
    /// </summary>
    public class GameDriver : Game1
    {
        /// <summary>
        /// The keys that MonoGame's keyboard reports as down; each game's platform sets its own.
        /// </summary>
        private static List<Keys> heldKeys
        {
            get { return (List<Keys>)typeof(Keyboard).GetField("_keys", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null); }
        }

        private TimeSpan total = TimeSpan.FromSeconds(1);
        public readonly string StorageFolder;

        public static GameDriver Start(string storageFolder = null)
        {
            storageFolder = storageFolder ?? Path.Combine(Path.GetTempPath(), "mayoiga-test-" + Guid.NewGuid().ToString("N"));
            Environment.SetEnvironmentVariable("MAYOIGA_STORAGE", storageFolder);
            GameDriver game = new GameDriver(storageFolder);
            game.RunOneFrame();
            return game;
        }

        private GameDriver(string storageFolder)
        {
            StorageFolder = storageFolder;
        }

        public T Screen<T>() where T : GameProgress
        {
            return Components.OfType<T>().FirstOrDefault();
        }

        public GameProgress Current
        {
            get { return Components.OfType<GameProgress>().First(); }
        }

        public void Step(int frames = 1)
        {
            for (int i = 0; i < frames; i++)
            {
                TimeSpan elapsed = TimeSpan.FromTicks(TimeSpan.TicksPerSecond / 60);
                total += elapsed;
                GameTime time = new GameTime(total, elapsed);
                Update(time);
                Draw(time);
            }
        }

        /// <summary>
        /// Steps until the condition holds; fails after maxFrames.
        /// </summary>
        public void RunUntil(Func<bool> condition, int maxFrames = 3000)
        {
            for (int i = 0; i < maxFrames; i++)
            {
                if (condition())
                    return;
                Step();
                // Leaves the sound mixer some time, since a scene may wait for its sound to end.
                System.Threading.Thread.Sleep(1);
            }
            Assert.True(condition(), "not reached in " + maxFrames + " frames; screen " + Current.GameProgressName);
        }

        public void RunUntilScreen<T>(int maxFrames = 3000) where T : GameProgress
        {
            RunUntil(() => Screen<T>() != null, maxFrames);
        }

        /// <summary>
        /// Holds the keys for some frames, then releases them for some frames.
        /// </summary>
        public void Press(int frames, params Keys[] keys)
        {
            heldKeys.AddRange(keys);
            Step(frames);
            keys.ToList().ForEach(k => heldKeys.Remove(k));
            Step(4);
        }

        public void Press(params Keys[] keys)
        {
            Press(3, keys);
        }

        /// <summary>
        /// Cuts the credit with Enter and waits for the title.
        /// </summary>
        public void ToTitle()
        {
            Press(Keys.Enter);
            RunUntilScreen<MayonakaMayoiga.Start>(300);
        }

        /// <summary>
        /// On the title: skips the letters with Enter, moves the cursor with a pause after each
        /// move, and picks the entry with Enter.
        /// </summary>
        public void ChooseOnTitle(params Keys[] moves)
        {
            Step(10);
            Press(Keys.Enter);
            Step(15);
            foreach (Keys key in moves)
            {
                Press(key);
                Step(15);
            }
            Press(Keys.Enter);
        }

        protected override void Dispose(bool disposing)
        {
            heldKeys.Clear();
            base.Dispose(disposing);
            // MonoGame shuts OpenAL down with its game but keeps its flag that says it is up, so
            // the next game of this process could not open it again.
            FieldInfo state = typeof(Microsoft.Xna.Framework.Audio.SoundEffect).GetField("_systemState", BindingFlags.NonPublic | BindingFlags.Static);
            state.SetValue(null, Enum.ToObject(state.FieldType, 0));
        }
    }
}
