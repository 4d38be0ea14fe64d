/*
 * Plays the opening credits movie once and then ends the component after a fade-out. Playback
 * starts on the first draw, and _Update does nothing until that draw has stamped the start time.
 * The fade-out begins when the player reports Stopped. Pressing Enter stops the movie early, shows
 * a fixed end image for one logo interval, and then fades.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Video = StandIn.Media.Video;
using VideoPlayer = StandIn.Media.VideoPlayer;
using SkinnedModel;

namespace MayonakaMayoiga
{
    public class OpCredit : GameProgress
    {
        Texture2D texture;
        Texture2D whiteTexture;
        Texture2D endTexture;

        Video video;
        VideoPlayer videoPlayer;

        double msecMovieDur;
        /// <summary>
        /// Null until the first _Draw, which keeps _Update idle before playback.
        /// </summary>
        double? msecMovieBeginTime = null;
        double? msecProgressRealTime = null;

        /// <summary>
        /// Milliseconds between a skip and the start of the fade-out, while the end image is shown.
        /// </summary>
        static double msecLogoTime = 1000;

        /// <summary>
        /// Set once on skip. It switches drawing to the end image and blocks a second skip.
        /// </summary>
        bool movieCanceled;

        public OpCredit(Game game) : base(game)
        {
            gameProgressName = "OpCredit";
            movieCanceled = false;
        }

        public override void Initialize()
        {
            base.Initialize();
        }

        protected override void LoadContent()
        {
            endTexture = Game.Content.Load<Texture2D>("opCredit/credit_end");
            whiteTexture = Game.Content.Load<Texture2D>("white");
            video = Game.Content.Load<Video>("opCredit/opcredit-wmv");
            msecMovieDur = video.Duration.TotalMilliseconds;
            videoPlayer = new VideoPlayer();
            videoPlayer.IsLooped = false;
            base.LoadContent();
        }

        protected override void UnloadContent()
        {
            videoPlayer.Dispose();
            base.UnloadContent();
        }

        protected override void _Update()
        {
            if (msecMovieBeginTime != null)
            {
                msecProgressRealTime = msecProgressTime - msecMovieBeginTime;
                if (msecFadeoutBeginTime == null)
                {
                    // After a skip the fade-out start is already set, so the Stopped state caused
                    // by the skip is not taken as a natural end.
                    if (videoPlayer.State == MediaState.Stopped)
                    {
                        msecFadeoutBeginTime = msecProgressTime;
                    }
                }

                if ((msecFadeoutBeginTime != null) && (msecProgressTime - msecFadeoutBeginTime) >= msecFadeoutDur)
                {
                    End("Op Credit Ended");
                }


                InputState input = new InputState(GamePad.GetState(PlayerIndex.One), Keyboard.GetState(PlayerIndex.One));

                if (movieCanceled == false && msecFadeoutBeginTime == null && input.doEnter)
                {
                    // Example: Enter at 5000 ms sets the fade-out start to 6000 ms. End then
                    // follows once msecFadeoutDur more has passed.
                    msecFadeoutBeginTime = msecProgressTime + msecLogoTime;
                    movieCanceled = true;
                    videoPlayer.Stop();
                }

            }


        }

        protected override void _Draw()
        {
            if (msecMovieBeginTime == null)
            {
                // Playback is started here, tied to the first rendered frame, and the start time
                // is stamped for _Update.
                msecMovieBeginTime = msecProgressTime;
                msecProgressRealTime = msecProgressTime - msecMovieBeginTime;
                videoPlayer.Play(video);

            }

            Game.GraphicsDevice.Clear(Color.White);

            if (movieCanceled)
            {
                texture = endTexture;
            } else if (videoPlayer.State != MediaState.Stopped) {
                // A stopped player gives no frame, so the last one stays for the fade-out.
                texture = videoPlayer.GetTexture();
            }


            spriteBatch.Draw(texture,
                new Vector2(0, 0),
                Color.White
            );
        }

        /// <summary>
        /// Overridden empty, so the base's fade-in drawing is skipped for the credits.
        /// </summary>
        protected override void drawFadein()
        {
        }
    }
}
