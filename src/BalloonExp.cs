/*
 * Builds a single-piece balloon that wraps the dialog text in one stretched rectangle. It fades
 * that piece linearly in from msecBeginTime and out from msecDisAppbeginTime, over 400 ms each
 * way, rewriting only balloonColor[0]'s alpha.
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
    public class BalloonExp:Balloon
    {
        protected BalloonExp()
            : base()
        {

        }

        public BalloonExp(Vector2 _dialogPosition, float _dialogWidthChar, float _dialogHeightChar, string _dialogStr, Game game)
            : base(_dialogPosition, _dialogWidthChar, _dialogHeightChar, _dialogStr, game)
        {
            type = "exp";
            // Both fades take 400 ms, set after the base constructor has run.
            msecBalloonAppDur = 400.0;
            msecBalloonDisAppDur = 400.0;
        }

        protected override void _setTexture(Game game)
        {
            balloonTextures.Add(game.Content.Load<Texture2D>(@"room/balloonExp"));

            // The rectangle leaves 30 pixels of margin on each side. Its top is Y - 8 -
            // dialogHeight and its height is dialogHeight + 16, putting the bottom edge at Y + 8.
            balloonRects.Add(new Rectangle((int)dialogPosition.X - 30, (int)(dialogPosition.Y - 8 - dialogHeight), (int)dialogWidth + 60, (int)dialogHeight + 16));

            balloonColor.Add(new Color(255, 255, 255, 0));

            dialogColor = new Color(0, 0, 0, 255);
        }

        /// <summary>
        /// Alpha rises linearly from 0 at msecBeginTime to 255 after msecBalloonAppDur. For
        /// example, 100 ms in gives 255 * 100 / 400 = 63.75, cast to 63.
        /// </summary>
        protected override void _setBalloonApp(double msecProgressTime)
        {
            byte alpha=0;

            if (msecProgressTime < msecBeginTime)
            {
                alpha = 0;
            }
            else
            {
                if ((msecBalloonAppDur) > ((msecProgressTime - msecBeginTime)))
                {
                    alpha = (byte)((255 * ((msecProgressTime - msecBeginTime))) / (msecBalloonAppDur));
                }
                else
                {
                    alpha = 255;
                }
            }
             balloonColor[0] = new Color(balloonColor[0].R, balloonColor[0].G, balloonColor[0].B, alpha);
        }

        protected override void _setBalloonDisApp(double msecProgressTime)
        {
            byte alpha=0;

            // Until a disappear start time is set, the balloon stays fully opaque.
            if(!msecDisAppbeginTime.HasValue)
            {
                alpha = 255;
            }
            else
            {
                if (msecBalloonDisAppDur  > (msecProgressTime - msecDisAppbeginTime))
                        {
                    // For example, 300 ms after the disappear start gives 255 - 191.25 = 63.75,
                    // cast to 63.
                    alpha = (byte)(255-(((255 * ((msecProgressTime - msecDisAppbeginTime))) / (msecBalloonDisAppDur))));
                }
                else
                {
                    alpha = 0;
                }
            }
            balloonColor[0] = new Color(balloonColor[0].R, balloonColor[0].G, balloonColor[0].B, alpha);

        }
    }
}
