// Stand-in for the XNA time-ruler sample library (DebugSample) beside src/DebugSample/
// DebugManager.cs: TimeRuler, FpsCounter and DebugCommandUI as WatchTimeRular uses them.
// WatchTimeRular's own flag keeps them off; when on, the ruler measures the marked spans and the
// counter counts frames a second, and nothing is drawn.
using System.Collections.Generic;
using System.Diagnostics;
using Microsoft.Xna.Framework;

namespace DebugSample
{
    public class TimeRuler : DrawableGameComponent
    {
        private readonly Stopwatch stopwatch = new Stopwatch();
        private readonly Dictionary<int, double> beginTimes = new Dictionary<int, double>();

        /// <summary>
        /// Milliseconds of the last finished span of each mark index.
        /// </summary>
        public Dictionary<int, double> Durations = new Dictionary<int, double>();

        public TimeRuler(Game game) : base(game) { }

        public void StartFrame()
        {
            stopwatch.Restart();
            beginTimes.Clear();
        }

        public void BeginMark(int index, string name, Color color)
        {
            beginTimes[index] = stopwatch.Elapsed.TotalMilliseconds;
        }

        public void EndMark(int index, string name)
        {
            double begin;
            if (beginTimes.TryGetValue(index, out begin))
                Durations[index] = stopwatch.Elapsed.TotalMilliseconds - begin;
        }
    }

    public class FpsCounter : DrawableGameComponent
    {
        private double msecElapsed;
        private int frames;

        public int Fps;

        public FpsCounter(Game game) : base(game) { }

        public override void Update(GameTime gameTime)
        {
            msecElapsed += gameTime.ElapsedGameTime.TotalMilliseconds;
            if (msecElapsed >= 1000)
            {
                Fps = frames;
                frames = 0;
                msecElapsed -= 1000;
            }
        }

        public override void Draw(GameTime gameTime)
        {
            frames++;
        }
    }

    public class DebugCommandUI : DrawableGameComponent
    {
        public DebugCommandUI(Game game) : base(game) { }
    }
}
