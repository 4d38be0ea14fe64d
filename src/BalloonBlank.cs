/*
 * A balloon with no texture and no text that acts only as a timed step: its appearance step passes
 * the current time straight to end, and its other hooks do nothing.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace MayonakaMayoiga
{
    public class BalloonBlank : Balloon
    {
        protected BalloonBlank()
            : base() { }
        public BalloonBlank(Game game)
            : base(new Vector2(0, 0), 0, 0, "", game)
        {
            type = "blank";
            msecBalloonAppDur = 100;
            msecBalloonDisAppDur = 0;

        }
        /// <summary>
        /// Adds no texture, rectangle or colour, unlike the talk balloon, so the balloon lists stay
        /// empty.
        /// </summary>
        protected override void _setTexture(Game game)
        {
        }
        protected override void _setBalloonApp(double msecProgressTime)
        {
            end(msecProgressTime);
        }
        protected override void _setBalloonDisApp(double msecProgressTime)
        {
        }
    }
}
