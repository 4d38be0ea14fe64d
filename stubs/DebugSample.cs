// Plain stand-in for the XNA time-ruler sample library (DebugSample) beside
// src/DebugSample/DebugManager.cs: TimeRuler, FpsCounter and DebugCommandUI with the members that
// WatchTimeRular calls. WatchTimeRular's own flag keeps them off, and they draw nothing.
using Microsoft.Xna.Framework;

namespace DebugSample
{
    public class TimeRuler : DrawableGameComponent
    {
        public TimeRuler(Game game) : base(game) { }

        public void StartFrame() { }

        public void BeginMark(int index, string name, Color color) { }

        public void EndMark(int index, string name) { }
    }

    public class FpsCounter : DrawableGameComponent
    {
        public FpsCounter(Game game) : base(game) { }
    }

    public class DebugCommandUI : DrawableGameComponent
    {
        public DebugCommandUI(Game game) : base(game) { }
    }
}
