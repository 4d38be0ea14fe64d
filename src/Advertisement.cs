/*
 * Shows one full-screen background image as a game stage and ends it once the player confirms. A
 * confirm input, accepted only while canEnter is true, plays a cue and records the current
 * progress time as the fade-out start. Later updates measure elapsed time from that mark and call
 * End after the fade-out duration has passed.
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
    public class Advertisement : GameProgress
    {
        Texture2D backgroundTexture;

        public Advertisement(Game game)
            : base(game)
        {
            gameProgressName = "Advertisement";
            msecFadeinDur = 3500;
        }

        public override void Initialize()
        {
            base.Initialize();
        }
        protected override void LoadContent()
        {
            backgroundTexture = Game.Content.Load<Texture2D>("advertisement/background");

            base.LoadContent();
        }
        protected override void UnloadContent()
        {
            base.UnloadContent();
        }

        protected override void _Update()
        {
            // A null start time means the fade-out has not begun, so a second confirm during the
            // fade-out cannot restart it.
            if (msecFadeoutBeginTime == null)
            {
                if (iState.doEnter == true)
                {
                    if(canEnter == true)
                    {
                        soundSE.PlayCue("sel");
                        msecFadeoutBeginTime = msecProgressTime;
                    }
                }
            }

            if (msecFadeoutBeginTime != null)
            {
                // If msecFadeoutDur were 1000 and the fade-out started at 10000, End would run on
                // the first update at or after 11000.
                if (msecProgressTime - msecFadeoutBeginTime >= msecFadeoutDur)
                {
                    End("Advertisement Ended");
                }
            }
        }
        protected override void _Draw()
        {
            // Drawn at the top-left corner at the texture's own size, with no tint.
            spriteBatch.Draw(backgroundTexture, Vector2.Zero, Color.White);
        }

        public override void Begin()
        {
            base.Begin();
        }
    }
}
