/*
 * A speech balloon that places one texture behind its text and fades it in and out. _setTexture
 * adds exactly one texture, one rectangle and one fully transparent colour, so the two fade
 * methods can rewrite index 0 of balloonColor. Each fade step turns the time elapsed since its
 * start mark into an alpha over a 400 duration and keeps the colour's RGB.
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
    public class BalloonTalk : Balloon
    {
        protected BalloonTalk()
            : base() { }

        public BalloonTalk(Vector2 _dialogPosition, float _dialogWidthChar, float _dialogHeightChar, string _dialogStr, Game game)
            : base(_dialogPosition, _dialogWidthChar, _dialogHeightChar, _dialogStr, game)
        {
            type = "talk";

            msecBalloonAppDur = 400;
            msecBalloonDisAppDur = 400;
        }

        protected override void _setTexture(Game game)
        {
            balloonTextures.Add(game.Content.Load<Texture2D>("room/balloonTalk"));

            // The box extends 30 past each side of the text and begins 20 plus the dialog height
            // above dialogPosition.Y, so text at (100,200) sized 300 by 40 gives a box at (70,140)
            // sized 360 by 95.
            balloonRects.Add(new Rectangle( (int)dialogPosition.X - 30,(int)(dialogPosition.Y - 20f - dialogHeight), (int)dialogWidth + 60, (int)dialogHeight + 55));
            balloonColor.Add(new Color(255, 255, 255, 0));

            dialogColor = new Color(0, 0, 0, 255);
        }

        protected override void _setBalloonApp(double msecProgressTime)
        {
            byte alpha = 0;

            if (msecProgressTime < msecBeginTime)
            {
                alpha = 0;
            }
            else if (msecProgressTime - msecBeginTime < msecBalloonAppDur)
            {
                // A linear ramp that the byte cast truncates: 200 of 400 elapsed gives 255*200/400
                // = 127.5, stored as 127.
                alpha = (byte)(255 * (msecProgressTime - msecBeginTime) / msecBalloonAppDur);
            }
            else
            {
                alpha = 255;
            }

            balloonColor[0] = new Color(balloonColor[0].R, balloonColor[0].G, balloonColor[0].B, alpha);
        }
        protected override void _setBalloonDisApp(double msecProgressTime)
        {
            byte alpha = 0;

            // Until a disappearance start time is set, the balloon stays fully opaque.
            if (msecDisAppbeginTime == null)
            {
                alpha = 255;
            }
            else if (msecProgressTime - msecDisAppbeginTime < msecBalloonDisAppDur)
            {
                // This mirrors the fade-in: 100 of 400 elapsed gives 255 - 63.75 = 191.25, stored
                // as 191.
                alpha = (byte)(255 - (255 * (msecProgressTime - msecDisAppbeginTime) / msecBalloonDisAppDur));
            }
            else
            {
                alpha = 0;
            }
            balloonColor[0] = new Color(balloonColor[0].R, balloonColor[0].G, balloonColor[0].B, alpha);
        }
    }
}
