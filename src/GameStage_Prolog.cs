/*
 * Plays the prologue movie after a short white screen, then hands control on when the movie is
 * over. _Update and _Draw share the timing fields: _Update raises movieStart once progress time
 * passes msecMovieBeginDur, and the next _Draw records msecMovieBeginTime and starts playback.
 * From then on, _Update begins the fade-out when the player stops or Enter is pressed, and calls
 * End once msecFadeoutDur has elapsed. _Draw shows the live frame until the fade-out begins and
 * the kept endTexture after that.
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

namespace MayonakaMayoiga
{
    /// <summary>
    /// ゲーム状態管理（プロローグ）
    /// </summary>
    public class GameStage_Prolog : GameProgress
    {
        /// <summary>
        /// Length in milliseconds of the white screen before playback; with 1000, the movie starts
        /// on the first draw after progress time exceeds one second.
        /// </summary>
        private static double msecMovieBeginDur = 1000;
        private Video video;
        private VideoPlayer videoPlayer;
        private Texture2D endTexture;

        private double msecMovieDur;
        /// <summary>
        /// Null until _Draw starts playback; while it is null, _Update only waits to raise
        /// movieStart.
        /// </summary>
        private double? msecMovieBeginTime = null;
        private bool movieStart = false;

        public GameStage_Prolog(Game game) : base(game)
        {
            gameProgressName = "GameStage_Prolog";
        }

        public override void Initialize()
        {
            base.Initialize();
        }

        protected override void LoadContent()
        {
            video = Game.Content.Load<Video>(@"prolog/movie_cap");
            msecMovieDur = video.Duration.TotalMilliseconds;
            // The player is not looped, so reaching the end leaves it Stopped, which _Update takes
            // as the signal to fade out; its volume follows the music volume setting.
            videoPlayer = new VideoPlayer();
            videoPlayer.IsLooped = false;
            videoPlayer.Volume = gameState.MusicVolume;

            base.LoadContent();
        }

        protected override void UnloadContent()
        {
            videoPlayer.Dispose();
            base.UnloadContent();
        }

        protected override void _Update()
        {
            if(msecMovieBeginTime != null)
            {
                if(msecFadeoutBeginTime == null)
                {
                    // Once the movie ends, the last frame that _Draw took from the player is
                    // kept, so the fade-out shows a still image; a stopped player gives no frame.
                    if(videoPlayer.State == MediaState.Stopped)
                    {
                        msecFadeoutBeginTime = msecProgressTime;
                    }
                }

                // Example: if msecFadeoutDur were 500 and the fade-out began at 12000, End is
                // called on the first update at or after 12500.
                if ((msecFadeoutBeginTime != null) && (msecProgressTime - msecFadeoutBeginTime >= msecFadeoutDur))
                {
                    End("GameStage Ended Next");
                }
                // Skipping with Enter grabs the current frame before Stop, so _Draw still has an
                // image for the fade-out; the null check keeps a second press from restarting the
                // fade.
                if (msecFadeoutBeginTime == null && iState.doEnter && canEnter)
                {
                    msecFadeoutBeginTime = msecProgressTime;
                    endTexture = videoPlayer.GetTexture();
                    videoPlayer.Stop();
                }
            }
            else
            {
                if (msecProgressTime > msecMovieBeginDur)
                {
                    movieStart = true;
                }
            }

        }

        protected override void _Draw()
        {
            if (!movieStart)
            {
                Game.GraphicsDevice.Clear(Color.White);
            }
            else
            {
                // Playback starts from the draw path, so msecMovieBeginTime is the progress time
                // of the first draw after movieStart was set.
                if (msecMovieBeginTime == null)
                {
                    msecMovieBeginTime = msecProgressTime;
                    videoPlayer.Play(video);
                }

                Game.GraphicsDevice.Clear(Color.White);
                // The frame is stretched over a fixed 800x600 area from the top-left corner.
                Rectangle dsRect = new Rectangle(0, 0, 800, 600);
                if (msecFadeoutBeginTime == null)
                {
                    // endTexture is refreshed on each draw while playing, so it holds the most
                    // recently shown frame when the fade-out begins.
                    endTexture = videoPlayer.GetTexture();
                    spriteBatch.Draw(endTexture, dsRect, Color.White);
                }
                else
                {
                    spriteBatch.Draw(endTexture, dsRect, Color.White);
                }
            }
        }

        /// <summary>
        /// Left empty, so this stage draws nothing for the fade-in.
        /// </summary>
        protected override void drawFadein()
        {
            
        }
    }
}
