/*
 * Shows a speech balloon on an 800x600 screen and types a dialog string into it one character at a
 * time, with wrapping to a fixed width and a bobbing marker once all text is shown. The
 * constructor measures the font, lets a subclass fill parallel lists of balloon textures,
 * rectangles and colors through _setTexture, then shifts the text anchor and every rectangle so
 * their combined bounding box stays on screen. The caller calls begin, then Update and Draw each
 * frame with the same millisecond clock. Update runs the subclass appear animation, then reveals
 * text (all at once after cancelAnimation), and after end runs the disappear animation until IsEnd
 * turns true.
 */
#region using

using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.Input.Touch;
using SkinnedModel;

#endregion

namespace MayonakaMayoiga
{
    /// <summary>
    /// Subclasses supply the shapes and the two animations; they must add to balloonTextures,
    /// balloonRects and balloonColor in step, because Draw indexes all three lists with the texture
    /// index.
    /// </summary>
    public abstract class Balloon
    {
        #region ここから処理で利用する関連フィールド宣言

        /// <summary>
        /// Left edge and bottom of the text area: Draw puts the text's top at Y minus dialogHeight.
        /// </summary>
        protected Vector2 dialogPosition;
        /// <summary>
        /// Pixel sizes come from character counts times the measured size of "あ"; for example, if
        /// it measures 20x24, a width of 10 characters gives 200 pixels.
        /// </summary>
        protected float dialogWidth;
        protected float dialogHeight;
        protected string dialogStr;
        protected SpriteFont font;

        protected List<Texture2D> balloonTextures;
        protected List<Rectangle> balloonRects;
        protected List<Color> balloonColor;

        protected Texture2D balloonEndTexture;
        protected Vector2 balloonEndPosition;

        protected string type = "";
        /// <summary>
        /// drawDialogStr holds the text revealed so far, including newlines added by wrapping;
        /// drawDialogStrLine holds only the current line so its width can be measured;
        /// currentDialogIndex is the next character of dialogStr to place.
        /// </summary>
        protected string drawDialogStr="";
        protected string drawDialogStrLine="";
        protected int currentDialogIndex = 0;
        protected Color dialogColor;

        /// <summary>
        /// A null time means that event has not happened yet; msecUpdateDur is the gap in
        /// milliseconds between typed characters.
        /// </summary>
        protected double? msecBeginTime = null;
        protected double? msecDisAppbeginTime = null;
        protected double? msecUpdateTime = null;
        protected double msecUpdateDur = 100;

        protected double msecBalloonAppDur = 800;
        protected double msecBalloonDisAppDur = 800;

        /// <summary>
        /// Stays null until all text is shown; it then marks the last flip of the marker, which
        /// flips every msecBalloonEndMoveDur milliseconds.
        /// </summary>
        protected double? msecBalloonEndUpdateTime = null;
        protected double msecBalloonEndMoveDur = 500;
        protected bool isBalloonEndUp = true;

        protected bool isBegin = false;
        protected bool isAnimeEnd = false;
        protected bool isEnd = false;

        protected int fps = 0;
        protected double? msecFPSBeginTime = null;



        #endregion

        #region ここから処理で利用する関連プロパティ宣言

        /// <summary>
        /// このballoonの種類(Attack,Think,Speak)
        /// </summary>
        public string Type
        {
            get { return this.type; }
        }

        /// <summary>
        /// <para>balloonが呼ばれた時</para>
        /// <para>true:表示されている</para>
        /// <para>false:まだ表示されていない</para>
        /// </summary>
        public bool IsBegin
        {
            get { return this.isBegin; }
        }

        /// <summary>
        /// <para>balloonが呼ばれた時</para>
        /// <para>true:これ以上文字量が増えなくて、表示終了した</para>
        /// <para>false:まだ表示終了しない</para>
        /// </summary>
        public bool IsAnimeEnd
        {
            get { return this.isAnimeEnd; }
        }

        /// <summary>
        /// <para>cancel,end関数を呼ばれた時</para>
        /// <para>true:終了アニメーションに切り替えられた</para>
        /// <para>false:終了アニメーションに切り替えられていない</para>
        /// </summary>
        public bool IsBeginEnd
        {
            // True from the moment end is called, even before the disappear animation has run.
            get { return this.msecDisAppbeginTime != null; }
        }

        /// <summary>
        /// <para>cancel,end関数を呼ばれた時</para>
        /// <para>true:終了アニメーションが終わった</para>
        /// <para>false:終了アニメーションが終わっていない</para>
        /// </summary>
        public bool IsEnd
        {
            get { return this.isEnd; }
        }


        #endregion

        #region ここから処理で利用する関連メソッド宣言

        protected Balloon() { }

        /// <summary>
        /// ここからBalloonクラスのコンストラクタ
        /// </summary>
        /// <param name="_dialogPosition">元となるPosition</param>
        /// <param name="_dialogWidthChar">文章の幅(日本語が何文字分か)</param>
        /// <param name="_dialogHeightChar">文章の高さ</param>
        /// <param name="game">ゲーム</param>
        public Balloon(Vector2 _dialogPosition, float _dialogWidthChar, float _dialogHeightChar, string _dialogStr, Game game)
        {
            this.dialogPosition = _dialogPosition;
            this.dialogStr = _dialogStr;
            this.font = game.Content.Load<SpriteFont>("room/balloonFont");

            //日本語が何個分か
            Vector2 font_size = this.font.MeasureString("あ");
            this.dialogWidth = _dialogWidthChar * font_size.X;
            this.dialogHeight = _dialogHeightChar * font_size.Y;

            this.balloonTextures = new List<Texture2D>();
            this.balloonRects = new List<Rectangle>();
            this.balloonColor = new List<Color>();

         

            this._setTexture(game);

            // The bounds start inverted so the first rectangle sets them; with no rectangles they
            // stay at 800/0/600/0 and no shift happens.
            int left = 800, right = 0, top = 600, bottom = 0;
            balloonRects.ForEach(rect => { if (rect.Left < left) left = rect.Left;
                                           if (rect.Right > right) right = rect.Right;
                                           if (rect.Top < top) top = rect.Top;
                                           if (rect.Bottom > bottom) bottom = rect.Bottom; });

            // Each overflow moves the anchor and all shapes by the same amount; for example, a
            // right edge of 850 moves everything 50 pixels left.
            if (left < 0 || right > 800 || top < 0 || bottom > 600)
            {
                if (left < 0) this.dialogPosition.X -= left;
                if (right > 800) this.dialogPosition.X -= (right - 800);
                if (top < 0) this.dialogPosition.Y -= top;
                if (bottom > 600) this.dialogPosition.Y -= (bottom - 600);
                
                    for (int i = 0; i < balloonRects.Count(); i++)
                    {
                        Rectangle rect = balloonRects[i];
                        if (left < 0) rect.X -= left;
                        if (right > 800) rect.X -= (right - 800);
                        if (top < 0) rect.Y -= top;
                        if (bottom > 600) rect.Y -= (bottom - 600);

                        // Rectangle is a value type, so the shifted copy must be written back into
                        // the list.
                        balloonRects[i] = rect;
                    }    
                
            }

            //balloonのendの矢印
            this.balloonEndTexture = game.Content.Load<Texture2D>("room/balloon_end");
            // Placeholder; the real marker position is set in Update once all text is shown.
            this.balloonEndPosition = new Vector2();
        }

        protected abstract void _setTexture(Game game);

        /// <summary>
        /// Takes effect at the next character check, since Update compares against this value each
        /// frame.
        /// </summary>
        public void setUpdateDur(double _msecUpdateDur)
        {
            this.msecUpdateDur = _msecUpdateDur;
        }

        public void Update(double msecProgressTime)
        {
            // isBegin turns true only on the first Update after begin, so Draw shows nothing until
            // Update has run once.
            if (!this.isBegin)
            {
                if (this.msecBeginTime != null)
                    this.isBegin = true;
            }

            if (this.isBegin && this.msecDisAppbeginTime == null)
            {
                //出てきて
                if (msecProgressTime - this.msecBeginTime < this.msecBalloonAppDur)
                {
                    this._setBalloonApp(msecProgressTime);
                }
                else
                {
                    //この時点でまだ出し切ってない
                    if (this.currentDialogIndex != dialogStr.Length)
                    {
                        // isAnimeEnd can be true here only through cancelAnimation; the loop then
                        // places every remaining character in one frame, using the same wrapping
                        // rules as the timed branch.
                        if (this.isAnimeEnd)
                        {
                            while (this.currentDialogIndex != dialogStr.Length)
                            {
                                // Three cases: after a '\n' a new line starts and its first
                                // character is always accepted (a second '\n' in a row is
                                // dropped); otherwise a character that fits within dialogWidth is
                                // appended, with '\n' kept out of the line buffer; otherwise a
                                // newline is inserted before it and it starts the next line.
                                Vector2 dialogLineSize = this.font.MeasureString(this.drawDialogStrLine + this.dialogStr[currentDialogIndex]);
                                if (this.currentDialogIndex != 0 && this.dialogStr[this.currentDialogIndex - 1] == '\n')
                                {
                                    this.drawDialogStrLine = "";
                                    if (this.dialogStr[this.currentDialogIndex] != '\n')
                                    {
                                        this.drawDialogStrLine += this.dialogStr[this.currentDialogIndex];
                                        this.drawDialogStr += this.dialogStr[this.currentDialogIndex];
                                    }
                                }
                                else if (dialogLineSize.X <= this.dialogWidth)
                                {
                                    if (this.dialogStr[this.currentDialogIndex] != '\n')
                                    {
                                        this.drawDialogStrLine += this.dialogStr[this.currentDialogIndex];
                                    }
                                    this.drawDialogStr += this.dialogStr[this.currentDialogIndex];
                                }
                                else
                                {
                                    this.drawDialogStrLine = "";
                                    this.drawDialogStrLine += this.dialogStr[this.currentDialogIndex];
                                    this.drawDialogStr += "\n";
                                    this.drawDialogStr += this.dialogStr[this.currentDialogIndex];
                                }
                                this.currentDialogIndex++;
                            }
                        }
                        else
                        {
                            // The first character appears at once because msecUpdateTime is null;
                            // after that at most one character is added per frame, and only once
                            // more than msecUpdateDur has passed.
                            if (this.msecUpdateTime == null || msecProgressTime - this.msecUpdateTime > this.msecUpdateDur)
                            {
                                //1文字増やす
                                Vector2 dialogLineSize = this.font.MeasureString(this.drawDialogStrLine + this.dialogStr[currentDialogIndex]);
                                // For example, with dialogWidth 200, a line measuring 190 plus a
                                // character 20 wide gives 210, which falls to the wrap branch
                                // below.
                                if (this.currentDialogIndex != 0 && this.dialogStr[this.currentDialogIndex - 1] == '\n')
                                {
                                    this.drawDialogStrLine = "";
                                    if (this.dialogStr[this.currentDialogIndex] != '\n')
                                    {
                                        this.drawDialogStrLine += this.dialogStr[this.currentDialogIndex];
                                        this.drawDialogStr += this.dialogStr[this.currentDialogIndex];
                                    }
                                }
                                else if (dialogLineSize.X <= this.dialogWidth)
                                {
                                    if (this.dialogStr[this.currentDialogIndex] != '\n')
                                    {
                                        this.drawDialogStrLine += this.dialogStr[this.currentDialogIndex];
                                    }
                                    this.drawDialogStr += this.dialogStr[this.currentDialogIndex];
                                }
                                else
                                {
                                    this.drawDialogStrLine = "";
                                    this.drawDialogStrLine += this.dialogStr[this.currentDialogIndex];
                                    this.drawDialogStr += "\n";
                                    this.drawDialogStr += this.dialogStr[this.currentDialogIndex];
                                }
                                this.currentDialogIndex++;
                                // Timing restarts from the frame that added the character, not
                                // from the ideal schedule, so slow frames stretch the typing.
                                this.msecUpdateTime = msecProgressTime;
                            }
                        }

                    }
                    else
                    {
                        // Reached when every character is placed, whether by timing or by the skip
                        // loop.
                        this.isAnimeEnd = true;
                        if (this.msecBalloonEndUpdateTime == null)
                        {
                            // The marker is placed once, just right of the last line, using only
                            // that line's width; the text is drawn from the top of its area, so
                            // the last line ends where the drawn text ends.
                            Vector2 dialogLineSize = this.font.MeasureString(this.drawDialogStrLine);
                            float dialogBottom = this.dialogPosition.Y - this.dialogHeight + this.font.MeasureString(this.drawDialogStr).Y;
                            // For example, with the last line ending at Y=300, a line height of 24
                            // and a marker 16 pixels high, Y = 300 - 20 + 5 = 285, and X is the
                            // line width plus 5 pixels to the right.
                            this.balloonEndPosition = new Vector2(this.dialogPosition.X + dialogLineSize.X + 5, dialogBottom - (dialogLineSize.Y + this.balloonEndTexture.Height) / 2 + 5);
                        }
                        // The first pass flips isBalloonEndUp from true to false, so the marker
                        // starts in the raised pose and then alternates every 500 ms.
                        if (this.msecBalloonEndUpdateTime == null || msecProgressTime - this.msecBalloonEndUpdateTime > this.msecBalloonEndMoveDur)
                        {
                            this.msecBalloonEndUpdateTime = msecProgressTime;
                            this.isBalloonEndUp = !this.isBalloonEndUp;
                        }
                    }
                }
            }
            else if (this.msecDisAppbeginTime != null)
            {
                //消えるとき
                if (msecProgressTime - this.msecDisAppbeginTime < this.msecBalloonDisAppDur)
                {
                    this._setBalloonDisApp(msecProgressTime);
                }
                else
                {
                    // isEnd never resets; later Updates keep landing here.
                    isEnd = true;
                }
            }
        }

        protected abstract void _setBalloonApp(double msecProgressTime);

        protected abstract void _setBalloonDisApp(double msecProgressTime);

        /// <summary>
        /// Only records the start time; Update picks it up on its next call.
        /// </summary>
        public void begin(double msecProgressTime)
        {
            this.msecBeginTime = msecProgressTime;
        }

        /// <summary>
        /// Calls during the appear animation are ignored, and so are calls before begin, because
        /// the comparison with a null msecBeginTime is false.
        /// </summary>
        public void cancelAnimation(double msecProgressTime)
        {
            //アニメーション終わってなかったら
            if (msecProgressTime - this.msecBeginTime >= this.msecBalloonAppDur)
            {
                this.isAnimeEnd = true;          
            }
        }

        /// <summary>
        /// Calling it again restarts the disappear timer from the new time.
        /// </summary>
        public void end(double msecProgressTime)
        {
            this.msecDisAppbeginTime = msecProgressTime;
        }

        /// <summary>
        /// Shapes are drawn in list order; text and marker are hidden as soon as the disappear
        /// animation starts, leaving only the shapes that the subclass animates.
        /// </summary>
        public void Draw(SpriteBatch spritebatch)
        {
            if (this.isBegin == true)
            {
                for (int i = 0; i < this.balloonTextures.Count(); i++)
                {
                    spritebatch.Draw(this.balloonTextures[i], this.balloonRects[i], this.balloonColor[i]);
                }

                //消える途中じゃなくて
                if (this.msecDisAppbeginTime == null)
                {
                    // This local hides the field and turns the bottom anchor into the top-left
                    // point for DrawString.
                    Vector2 dialogPosition = new Vector2(this.dialogPosition.X, this.dialogPosition.Y - this.dialogHeight);

                    spritebatch.DrawString(this.font, this.drawDialogStr, dialogPosition, this.dialogColor);

                    if (this.msecBalloonEndUpdateTime != null)
                    {
                        if (this.isBalloonEndUp)
                        {
                            spritebatch.Draw(this.balloonEndTexture, this.balloonEndPosition, Color.White);
                        }
                        else
                        {
                            // Subtracting 3 from Y lifts the marker 3 pixels on screen for the
                            // alternate bob pose.
                            spritebatch.Draw(this.balloonEndTexture, this.balloonEndPosition - new Vector2(0, 3), Color.White);
                        }
                    }
                }
            }
        }
        #endregion
    }
}
