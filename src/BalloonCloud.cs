/*
 * Builds a four-piece cloud balloon around a dialog and times how its pieces fade in and out.
 * _setTexture fills balloonTextures, balloonRects and balloonColor as parallel lists, where index
 * i of each refers to the same piece. _setBalloonApp and _setBalloonDisApp only rewrite the alpha
 * of those four colors. Their timing comes from the elapsed time since msecBeginTime or
 * msecDisAppbeginTime, scaled by the inherited durations. _setTexture must run before either fade
 * method, because both index entries 0 to 3 directly.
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
    public class BalloonCloud:Balloon
    {
        /// <summary>
        /// Start offset of each piece's fade-in, as a fraction of msecBalloonAppDur. The pieces
        /// begin 0.15 apart, so with the shared ramp of 0.5 the fourth finishes at 0.45 + 0.5 =
        /// 0.95 of the duration. _setBalloonDisApp reuses the same numbers mirrored.
        /// </summary>
        protected double balloon1AppRatio = 0.0;
        protected double balloon2AppRatio = 0.15;
        protected double balloon3AppRatio = 0.3;
        protected double balloon4AppRatio = 0.45;
        /// <summary>
        /// Length of each piece's ramp as a fraction of the duration. Each start ratio plus this
        /// value stays within 1.0, which keeps the fade-out thresholds 1 - (ratio + 0.5) at zero or
        /// above.
        /// </summary>
        protected double balloonAppDurRatio = 0.5;

        /// <summary>
        /// Unlike the public constructor, this one sets no type.
        /// </summary>
        protected BalloonCloud():base() { }
        public BalloonCloud(Vector2 _dialogPosition, float _dialogWidthChar, float _dialogHeightChar, string _dialogStr, Game game)
            :base(_dialogPosition, _dialogWidthChar, _dialogHeightChar, _dialogStr, game)
        {
            type = "cloud";
        }

        /// <summary>
        /// Loads the four textures in order, then builds one rectangle and one color per texture.
        /// The lists must be empty on entry, because indexes 0 to 2 are read back by position right
        /// after the adds.
        /// </summary>
        protected override void _setTexture(Game game)
        {
            balloonTextures.Add(game.Content.Load<Texture2D>(@"room/balloon1"));
            balloonTextures.Add(game.Content.Load<Texture2D>(@"room/balloon2"));
            balloonTextures.Add(game.Content.Load<Texture2D>(@"room/balloon3"));
            balloonTextures.Add(game.Content.Load<Texture2D>(@"room/balloon4"));

            // The first three rectangles keep their texture's size and sit 10 pixels left of the
            // dialog. Their top is Y - (Height - 35), so the bottom edge always lands 35 pixels
            // below dialogPosition.Y. For example, a 60-pixel texture at Y = 200 spans 175 to 235.
            balloonRects.Add(new Rectangle((int)dialogPosition.X - 10, (int)(dialogPosition.Y - (balloonTextures[0].Height - 35)), balloonTextures[0].Width, balloonTextures[0].Height));
            balloonRects.Add(new Rectangle((int)dialogPosition.X - 10, (int)(dialogPosition.Y - (balloonTextures[1].Height - 35)), balloonTextures[1].Width, balloonTextures[1].Height));
            balloonRects.Add(new Rectangle((int)dialogPosition.X - 10, (int)(dialogPosition.Y - (balloonTextures[2].Height - 35)), balloonTextures[2].Width, balloonTextures[2].Height));
            // The fourth rectangle ignores its texture size and is stretched around the text. It
            // starts 40 pixels left and 35 pixels above the text height, and is 90 wider and 80
            // taller than the dialog, so its bottom sits at Y + 45.
            balloonRects.Add((new Rectangle((int)dialogPosition.X - 40, (int)(dialogPosition.Y - 35 - dialogHeight), (int)dialogWidth + 90, (int)dialogHeight + 80)));

            // Every piece starts fully transparent. The fade methods carry R, G and B over
            // unchanged and replace only the alpha.
            balloonColor.Add(new Color(255, 255, 255, 0));
            balloonColor.Add(new Color(255, 255, 255, 0));
            balloonColor.Add(new Color(255, 255, 255, 0));
            balloonColor.Add(new Color(255, 255, 255, 0));

            dialogColor = new Color(0, 0, 0, 255);
        }

        /// <summary>
        /// Each piece holds alpha 0 until its start offset, ramps linearly over msecBalloonAppDur *
        /// balloonAppDurRatio, then holds 255. With a 1000 ms duration, 400 ms in, the second piece
        /// (offset 150, ramp 500) gets 255 * 250 / 500 = 127.5, cast to 127, while the fourth
        /// (offset 450) is still 0.
        /// </summary>
        protected override void _setBalloonApp(double msecProgressTime)
        {
            byte alpha;

            // A time before msecBeginTime gives a negative elapsed value and lands here, because
            // every start offset is zero or more. No negative value therefore reaches the byte
            // cast.
            if ((msecBalloonAppDur*balloon1AppRatio) > (msecProgressTime - msecBeginTime))
            {
                balloonColor[0] = new Color(balloonColor[0].R, balloonColor[0].G, balloonColor[0].B, (byte)0);
            }
            else
            {
                // Inside this branch the ramp fraction stays below 1, so the alpha stays under 255
                // and the cast only truncates.
                if ((msecBalloonAppDur * balloonAppDurRatio) > ((msecProgressTime - msecBeginTime)-(msecBalloonAppDur * balloon1AppRatio)))
                {
                    alpha = (byte)((255 * ((msecProgressTime - msecBeginTime) - (msecBalloonAppDur * balloon1AppRatio))) / (msecBalloonAppDur * balloonAppDurRatio));
                    balloonColor[0] = new Color(balloonColor[0].R, balloonColor[0].G, balloonColor[0].B, alpha);
                }
                else
                {
                    balloonColor[0] = new Color(balloonColor[0].R, balloonColor[0].G, balloonColor[0].B, (byte)255);
                }
            }

            // The second, third and fourth pieces repeat the same steps with their own start
            // ratio.
            if ((msecBalloonAppDur * balloon2AppRatio) > (msecProgressTime - msecBeginTime))
            {
                balloonColor[1] = new Color(balloonColor[1].R, balloonColor[1].G, balloonColor[1].B, (byte)0);
            }
            else
            {
                if ((msecBalloonAppDur * balloonAppDurRatio) > ((msecProgressTime - msecBeginTime) - (msecBalloonAppDur * balloon2AppRatio)))
                {
                    alpha = (byte)((255 * ((msecProgressTime - msecBeginTime) - (msecBalloonAppDur * balloon2AppRatio))) / (msecBalloonAppDur * balloonAppDurRatio));
                    balloonColor[1] = new Color(balloonColor[1].R, balloonColor[1].G, balloonColor[1].B, alpha);
                }
                else
                {
                    balloonColor[1] = new Color(balloonColor[1].R, balloonColor[1].G, balloonColor[1].B, (byte)255);
                }
            }

            if ((msecBalloonAppDur * balloon3AppRatio) > (msecProgressTime - msecBeginTime))
            {
                balloonColor[2] = new Color(balloonColor[2].R, balloonColor[2].G, balloonColor[2].B, (byte)0);
            }
            else
            {
                if ((msecBalloonAppDur * balloonAppDurRatio) > ((msecProgressTime - msecBeginTime) - (msecBalloonAppDur * balloon3AppRatio)))
                {
                    alpha = (byte)((255 * ((msecProgressTime - msecBeginTime) - (msecBalloonAppDur * balloon3AppRatio))) / (msecBalloonAppDur * balloonAppDurRatio));
                    balloonColor[2] = new Color(balloonColor[2].R, balloonColor[2].G, balloonColor[2].B, alpha);
                }
                else
                {
                    balloonColor[2] = new Color(balloonColor[2].R, balloonColor[2].G, balloonColor[2].B, (byte)255);
                }
            }

            if ((msecBalloonAppDur * balloon4AppRatio) > (msecProgressTime - msecBeginTime))
            {
                balloonColor[3] = new Color(balloonColor[3].R, balloonColor[3].G, balloonColor[3].B, (byte)0);
            }
            else
            {
                if ((msecBalloonAppDur * balloonAppDurRatio) > ((msecProgressTime - msecBeginTime) - (msecBalloonAppDur * balloon4AppRatio)))
                {
                    alpha = (byte)((255 * ((msecProgressTime - msecBeginTime) - (msecBalloonAppDur * balloon4AppRatio))) / (msecBalloonAppDur * balloonAppDurRatio));
                    balloonColor[3] = new Color(balloonColor[3].R, balloonColor[3].G, balloonColor[3].B, alpha);
                }
                else
                {
                    balloonColor[3] = new Color(balloonColor[3].R, balloonColor[3].G, balloonColor[3].B, (byte)255);
                }
            }
        }

        /// <summary>
        /// Mirrors the fade-in in reverse order, measured from msecDisAppbeginTime. Piece i stays
        /// opaque until msecBalloonDisAppDur * (1 - (ratio + 0.5)) and reaches 0 at
        /// msecBalloonDisAppDur * (1 - ratio). The fourth piece therefore fades from 0.05 to 0.55
        /// and the first from 0.5 to 1.0. With 1000 ms, at 300 ms the fourth piece gets 255 -
        /// 127.5, cast to 127.
        /// </summary>
        protected override void _setBalloonDisApp(double msecProgressTime)
        {
            byte alpha;

            // msecDisAppbeginTime is nullable. With no value, this lifted comparison and the inner
            // one are both false, so every piece ends in the alpha 0 branch.
            if ((msecBalloonDisAppDur*(1.0-(balloon1AppRatio+balloonAppDurRatio))) > (msecProgressTime - msecDisAppbeginTime))
            {
                balloonColor[0] = new Color(balloonColor[0].R, balloonColor[0].G, balloonColor[0].B, (byte)255);
            }
            else
            {
                if ((msecBalloonDisAppDur * (1.0 - (balloon1AppRatio))) > (msecProgressTime - msecDisAppbeginTime))
                {
                    // Subtracting from 255 turns the same linear ramp used for appearing into a
                    // fade-out. In this branch the fraction lies in [0, 1).
                    alpha = (byte)(255-(((255 * ((msecProgressTime - msecDisAppbeginTime) - (msecBalloonDisAppDur * (1.0 - (balloon1AppRatio + balloonAppDurRatio))))) / (msecBalloonDisAppDur * balloonAppDurRatio))));
                    balloonColor[0] = new Color(balloonColor[0].R, balloonColor[0].G, balloonColor[0].B, alpha);
                }
                else
                {
                    balloonColor[0] = new Color(balloonColor[0].R, balloonColor[0].G, balloonColor[0].B,(byte)0);
                }
            }

            // The second piece's thresholds sit 0.15 of the duration earlier than the first's, so
            // it starts fading before the first.
            if ((msecBalloonDisAppDur * (1.0 - (balloon2AppRatio + balloonAppDurRatio))) > (msecProgressTime - msecDisAppbeginTime))
            {
                balloonColor[1] = new Color(balloonColor[1].R, balloonColor[1].G, balloonColor[1].B, (byte)255);
            }
            else
            {
                if ((msecBalloonDisAppDur * (1.0 - (balloon2AppRatio))) > (msecProgressTime - msecDisAppbeginTime))
                {
                    alpha = (byte)(255-(((255 * ((msecProgressTime - msecDisAppbeginTime) - (msecBalloonDisAppDur * (1.0 - (balloon2AppRatio + balloonAppDurRatio))))) / (msecBalloonDisAppDur * balloonAppDurRatio))));
                    balloonColor[1] = new Color(balloonColor[1].R, balloonColor[1].G, balloonColor[1].B, alpha);
                }
                else
                {
                    balloonColor[1] = new Color(balloonColor[1].R, balloonColor[1].G, balloonColor[1].B, (byte)0);
                }
            }

            if ((msecBalloonDisAppDur * (1.0 - (balloon3AppRatio + balloonAppDurRatio))) > (msecProgressTime - msecDisAppbeginTime))
            {
                balloonColor[2] = new Color(balloonColor[2].R, balloonColor[2].G, balloonColor[2].B, (byte)255);
            }
            else
            {
                if ((msecBalloonDisAppDur * (1.0 - (balloon3AppRatio))) > (msecProgressTime - msecDisAppbeginTime))
                {
                    alpha = (byte)(255-(((255 * ((msecProgressTime - msecDisAppbeginTime) - (msecBalloonDisAppDur * (1.0 - (balloon3AppRatio + balloonAppDurRatio))))) / (msecBalloonDisAppDur * balloonAppDurRatio))));
                    balloonColor[2] = new Color(balloonColor[2].R, balloonColor[2].G, balloonColor[2].B, alpha);
                }
                else
                {
                    balloonColor[2] = new Color(balloonColor[2].R, balloonColor[2].G, balloonColor[2].B,(byte)0);
                }
            }

            // The fourth piece's opaque window is only 0.05 of the duration, the shortest of the
            // four.
            if ((msecBalloonDisAppDur * (1.0 - (balloon4AppRatio + balloonAppDurRatio))) > (msecProgressTime - msecDisAppbeginTime))
            {
                balloonColor[3] = new Color(balloonColor[3].R, balloonColor[3].G, balloonColor[3].B, (byte)255);
            }
            else
            {
                if ((msecBalloonDisAppDur * (1.0 - (balloon4AppRatio))) > (msecProgressTime - msecDisAppbeginTime))
                {
                    alpha = (byte)(255-(((255 * ((msecProgressTime - msecDisAppbeginTime) - (msecBalloonDisAppDur * (1.0 - (balloon4AppRatio + balloonAppDurRatio))))) / (msecBalloonDisAppDur * balloonAppDurRatio))));
                    balloonColor[3] = new Color(balloonColor[3].R, balloonColor[3].G, balloonColor[3].B, alpha);
                }
                else
                {
                    balloonColor[3] = new Color(balloonColor[3].R, balloonColor[3].G, balloonColor[3].B, (byte)0);
                }
            }
        }
    }
}
