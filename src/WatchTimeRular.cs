/*
 * Groups the debug manager, command UI, FPS counter and TimeRuler behind the watchTimeRular flag,
 * registering them as game components and forwarding frame and mark calls to the TimeRuler. With
 * the flag initialized to false, the constructor creates nothing and every method returns without
 * acting.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using DebugSample;

namespace MayonakaMayoiga
{
    public class WatchTimeRular : ITimeRular
    {
        private DebugManager debugManager;
        private DebugCommandUI debugCommandUI;
        private FpsCounter fpsCounter;
        private TimeRuler timeRuler;

        private bool watchTimeRular = false;
        public WatchTimeRular(Game game)
        {
            if (watchTimeRular)
            {
                debugManager = new DebugManager(game);
                game.Components.Add(debugManager);

                debugCommandUI = new DebugCommandUI(game);
                debugCommandUI.DrawOrder = 100;
                game.Components.Add(debugCommandUI);

                fpsCounter = new FpsCounter(game);
                game.Components.Add(fpsCounter);

                timeRuler = new TimeRuler(game);
                game.Components.Add(timeRuler);
            }
            
        }

        /// <summary>
        /// While the flag is set, this starts a TimeRuler frame, and beginMark and endMark with the
        /// same index and name are recorded within it.
        /// </summary>
        public void Update()
        {
            if(watchTimeRular){
                timeRuler.StartFrame();
            }
        }

        public void addComponent(Game game)
        {
            if (watchTimeRular)
            {
                game.Components.Add(debugManager);
                game.Components.Add(debugCommandUI);
                game.Components.Add(fpsCounter);
                game.Components.Add(timeRuler);
            }
        }

        public void beginMark(int index,string name,Color col)
        {
            if (watchTimeRular)timeRuler.BeginMark(index, name, col);
        }

        public void endMark(int index,string name)
        {
            if (watchTimeRular) timeRuler.EndMark(index, name);
        }
    }
}
