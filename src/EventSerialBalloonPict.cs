/*
 * Shows a picture behind a series of balloons: a background texture, an optional figure and any
 * added room-object textures, all drawn at one shared position. On each update, _updateBackground
 * can swap the background for the next texture in a timed list. Once the move start time has
 * passed, it also slides the position from beginPos to endPos by linear interpolation. Both
 * timings are measured from msecBeginTime, which the base class holds. isBackgroundEnd becomes
 * true only once every timed texture has been shown and the move has finished, or when no move was
 * set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace MayonakaMayoiga
{
    public class EventSerialBalloonPict : EventSerialBalloon
    {
        protected Texture2D backgroundTexture;
        /// <summary>
        /// Extra textures drawn after the background and figure, at the same position, in the order
        /// they were added.
        /// </summary>
        protected List<Texture2D> roomObjectTextures = new List<Texture2D>();

        /// <summary>
        /// Paired by index with msecBackgroundTimes: entry i becomes the background once more than
        /// msecBackgroundTimes[i] ms have passed since msecBeginTime.
        /// </summary>
        protected List<Texture2D> backgrountTextures = new List<Texture2D>();
        protected List<double> msecBackgroundTimes = new List<double>();
        /// <summary>
        /// Index of the next timed background not yet shown; it rises by at most one per update
        /// call.
        /// </summary>
        protected int currentBackgroundIndex = 0;

        protected Vector2 beginPos = new Vector2();
        protected Vector2 endPos = new Vector2();
        protected Vector2 currentPos = new Vector2();
        /// <summary>
        /// Offset in ms after msecBeginTime at which the move starts; null means the picture stays
        /// at beginPos and never moves.
        /// </summary>
        protected double? msecMoveBeginTime = null;
        protected double msecMoveDur = 0.0;

        protected EventSerialBalloonPict()
        {

        }
        /// <summary>
        /// Fixed-position variant: msecMoveBeginTime stays null, so each update sets currentPos to
        /// _pos.
        /// </summary>
        public EventSerialBalloonPict(
            GameStage_Room _room,
            List<Balloon> _balloons,
            Texture2D _bgTexture,
            Vector2 _pos)
            : base(_room, false, _balloons)
        {
            this.backgroundTexture = _bgTexture;
            this.beginPos = _pos;

            this.setFade(true);
        }
        /// <summary>
        /// Moving variant: the picture waits at _beginPos until _msecMoveBeginTime, then slides to
        /// _endPos over _msecMoveDur ms.
        /// </summary>
        public EventSerialBalloonPict(
            GameStage_Room _room,
            List<Balloon> _balloons,
            Texture2D _bgTexture,
            Vector2 _beginPos, Vector2 _endPos, double _msecMoveBeginTime, double _msecMoveDur)
            : base(_room, false, _balloons)
        {
            this.backgroundTexture = _bgTexture;
            this.beginPos = _beginPos;
            this.endPos = _endPos;
            this.currentPos = this.beginPos;
            this.msecMoveBeginTime = _msecMoveBeginTime;
            this.msecMoveDur = _msecMoveDur;

            this.setFade(true);
        }
        /// <summary>
        /// Same as the fixed-position constructor, but also passes per-balloon wait durations to
        /// the base.
        /// </summary>
        public EventSerialBalloonPict(
            GameStage_Room _room,
            List<Balloon> _balloons,
            List<double> _msecBalloonWaitDurs,
            Texture2D _bgTexture,
            Vector2 _pos)
            : base(_room, false, _balloons, _msecBalloonWaitDurs)
        {
            this.backgroundTexture = _bgTexture;
            this.beginPos = _pos;

            this.setFade(true);
        }
        public EventSerialBalloonPict(
            GameStage_Room _room,
            List<Balloon> _balloons,
            List<double> _msecBalloonWaitDurs,
            Texture2D _bgTexture,
            Vector2 _beginPos, Vector2 _endPos, double _msecMoveBeginTime, double _msecMoveDur)
            : base(_room, false, _balloons, _msecBalloonWaitDurs)
        {
            this.backgroundTexture = _bgTexture;
            this.beginPos = _beginPos;
            this.endPos = _endPos;
            this.currentPos = this.beginPos;
            this.msecMoveBeginTime = _msecMoveBeginTime;
            this.msecMoveDur = _msecMoveDur;

            this.setFade(true);
        }

        public void addRoomObject(Texture2D rmTexture)
        {
            this.roomObjectTextures.Add(rmTexture);
        }

        /// <summary>
        /// Both lists are stored as given and read by the same index, so they are expected to line
        /// up entry for entry.
        /// </summary>
        public void setBackgroundTextures(List<Texture2D> bgTexs, List<double> bgTimes)
        {
            this.backgrountTextures = bgTexs;
            this.msecBackgroundTimes = bgTimes;
        }

        protected override void _updateBackground(double msecProgressTime, InputState iState)
        {
            bool result_end = true;

            // update background image by mseconds

            if (0 < this.backgrountTextures.Count() &&
                this.backgrountTextures.Count() > this.currentBackgroundIndex)
            {
                // Only one texture is swapped per call, so if several thresholds have already
                // passed, catching up takes several updates.
                if ((msecProgressTime - this.msecBeginTime) > this.msecBackgroundTimes[this.currentBackgroundIndex] &&
                    this.msecBeginTime != null)
                {
                    this.backgroundTexture = this.backgrountTextures[this.currentBackgroundIndex];
                    this.currentBackgroundIndex++;
                }

                // While timed textures remain to be shown, the background part is not finished,
                // whatever the move state.
                result_end = false; // If there is backgorund texture list, do not exit progress. 
            }

            // update position

            bool result_end_updatePos = false;
            if (this.msecMoveBeginTime != null)
            {
                // Before the move start time, the picture holds at beginPos.
                if (msecProgressTime < (this.msecBeginTime + this.msecMoveBeginTime)&&
                    this.msecBeginTime != null)
                {
                    this.currentPos = this.beginPos;
                }
                else if ((msecProgressTime - (this.msecBeginTime + this.msecMoveBeginTime)) < this.msecMoveDur &&
                    this.msecBeginTime != null)
                {
                    // r is the fraction of the move done, from 0 toward 1. Example: begin (0,0),
                    // end (100,50), start 1000, duration 2000; at 2000 ms after msecBeginTime, r =
                    // 0.5, giving (50,25).
                    double r = (msecProgressTime - (this.msecBeginTime.Value + this.msecMoveBeginTime.Value))/ this.msecMoveDur;

                    this.currentPos = new Vector2(
                        (float)((1.0 - r) * this.beginPos.X + r * this.endPos.X),
                        (float)((1.0 - r) * this.beginPos.Y + r * this.endPos.Y));
                }
                else
                {
                    // Reached once the duration has elapsed, and straight away after the move
                    // start when msecMoveDur is zero.
                    this.currentPos = this.endPos;

                    result_end_updatePos = true;
                }
            }
            else
            {
                this.currentPos = this.beginPos;

                result_end_updatePos = true;
            }

            // Both the texture sequence and the movement must be done before the background counts
            // as ended.
            this.isBackgroundEnd = (result_end_updatePos && result_end);

            // update figure
            if (this.figure != null)
            {
                this.figure.Update(msecProgressTime);
            }
        }
        /// <summary>
        /// All layers share currentPos, so the background, figure and room objects move together as
        /// one picture.
        /// </summary>
        protected override void _drawBackground(SpriteBatch spriteBatch)
        {
            // background image
            spriteBatch.Draw(this.backgroundTexture, this.currentPos, Color.White);

            // character figure image
            if (this.figure != null)
            {
                this.figure.Draw(spriteBatch, this.currentPos);
            }

            // other room objects
            this.roomObjectTextures.ForEach(t =>
            {
                spriteBatch.Draw(t, this.currentPos, Color.White);
            });

        }
    }
}
