/*
 * Animates a trail of footprint sprites that walks along a large circle across the view, and sets
 * a footstep sound's volume from where the newest print lands. Update must be called every frame
 * with a rising millisecond clock. With an empty trail it picks a new circle and its first visible
 * angle; after each 620 ms interval it adds a print further along the arc; in between it only
 * advances the fades. The three queues stay index-aligned with the oldest print first, and Draw
 * walks them together. Once prints leave the padded view, the trail drains and a new circle
 * starts.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;

namespace MayonakaMayoiga
{
    //フットスタンプは円を描くように画面を歩いていく足跡のこと
    public class FootStamp {
        //メンバ変数
        protected Texture2D texture;
        /// <summary>
        /// Centres of the queued prints, oldest first. The colors and rotations queues are enqueued
        /// and dequeued alongside this one, so index i in each refers to the same print.
        /// </summary>
        protected Queue<Vector2> positions;
        protected Queue<Color> colors;
        protected Queue<float> rotations;
        protected Vector2 origin;
        protected int radius;
        protected bool clockDir;
        //内側と外側の足跡を交互に生成するためのフラグ
        protected bool isInner;
        /// <summary>
        /// Angle in degrees of the oldest queued print. It advances one stepRot whenever the oldest
        /// print is dropped, so the print at index k sits k steps past it.
        /// </summary>
        protected float rotation;
        /// <summary>
        /// True when the last step added a print. It chooses which fade formula runs and stays set
        /// through the frames until the next step.
        /// </summary>
        protected bool isInc;
        protected double? msecUpdateTime; //null許容型、最後に処理した時刻
        protected Random rand;
        //足音のSE
        protected Cue footstepSE;
        //足音を再生中かどうか
        protected bool isPlaying;

        protected static int msecStepDur = 620;
        protected static float stepRot = 6;
        /// <summary>
        /// stepNum plus traceNum caps the trail at 6 prints, and the traceNum older prints lose 255
        /// / 5 = 51 alpha per step.
        /// </summary>
        protected static int stepNum = 1;
        protected static int traceNum = 5;
        protected static int stepDif = 20;

        //コンストラクタ FootStampのインスタンスを作る方法
        public FootStamp(Texture2D _texture, Cue _footstepSE) {
            texture = _texture;
            positions = new Queue<Vector2>();
            colors = new Queue<Color>();
            rotations = new Queue<float>();
            origin = new Vector2(0, 0);
            radius = 100;
            clockDir = false;
            isInner = true;
            rotation = 0;
            isInc = false;
            msecUpdateTime = null;
            rand = new Random();
            footstepSE = _footstepSE;
            // The cue is started once here with fstep_volume at -1. Update then resets that
            // variable every frame from the newest print's distance.
            footstepSE.SetVariable("fstep_volume", -1); //SE再生後、音を消しておく
            footstepSE.Play();
            isPlaying = true;
        }
        public void stopFootStep() {
            // Clearing the flag also stops Update from setting the cue's volume afterwards.
            if (isPlaying == true)
            {
                footstepSE.Stop(AudioStopOptions.AsAuthored);
                isPlaying = false; //もう音は再生していない
            }
        }
        /// <summary>
        /// Returns the centre of a print added during this call, or (99999, 99999) when none was
        /// added, including calls that only dropped a print.
        /// </summary>
        public Vector2 Update(double msecProgressTime) {
            Vector2 footStampPos = new Vector2(0, 0);
            int posBeginPosData, posBeginPosX, dirNum, circuitRadius;
            Vector2 nextPos;
            float tempRad;

            //足跡がないときは新しい軌道を作る
            if (positions.Count() == 0)
            {
                msecUpdateTime = msecProgressTime; //異時間をキューに追加した時刻に
                // X falls in -300..1099. Only when X is below -200 or above 1000 is Y free in
                // -300..899; otherwise Y goes to -299..-200 or 800..899, so the centre lies
                // outside the 800 by 600 area on some side.
                posBeginPosData = rand.Next(1400) - 300; //原点Opxを左上、右に行くほどx値が増えるx軸上の-300から1000
                posBeginPosX = 0;
                if(posBeginPosData < -200 || posBeginPosData > 1000)
                {
                    posBeginPosX = rand.Next(1200) - 300;
                }
                else
                {
                    dirNum = rand.Next(2);
                    if(dirNum == 0)
                    {
                        posBeginPosX = -rand.Next(100) - 200;
                    }
                    else
                    {
                        posBeginPosX = rand.Next(100) + 800;
                    }
                }
                origin = new Vector2(posBeginPosData, posBeginPosX);
                radius = rand.Next(250) + 600;
                dirNum = rand.Next(2);
                // The start angle below sits a quarter turn behind the angle facing the view (0 is
                // +X, 90 is +Y), so stepping in the chosen direction swings the arc inward. For
                // example, a centre at the left with clockDir true starts at 90 and decreases
                // toward 0.
                if (dirNum == 0) clockDir = false;
                else clockDir = true; //回転方向

                //開始位置から、回転角度を求める
                if(origin.X <= 0)
                {
                    if (clockDir == true)
                    {
                        rotation = 90;
                    }
                    else
                    {
                        rotation = 270;
                    }
                }
                else if(origin.X >= 800)
                {
                    if (clockDir == true)
                    {
                        rotation = 270;
                    }
                    else
                    {
                        rotation = 90;
                    }
                }
                else if (origin.Y <= 0)
                {
                    if (clockDir == true)
                    {
                        rotation = 180;
                    }
                    else
                    {
                        rotation = 0;
                    }

                }
                else {
                    if (clockDir == true)
                    {
                        rotation = 0;
                    }
                    else
                    {
                        rotation = 180;
                    }
                }
                circuitRadius = radius;
                if (isInner == true) circuitRadius -= stepDif;
                // The loop that follows advances the angle one stepRot at a time until the print
                // lies within the 800 by 600 area padded by two texture sizes, so the trail begins
                // at that edge.
                nextPos = origin + new Vector2((float)(circuitRadius * Math.Cos(MathHelper.ToRadians(rotation))), (float)(circuitRadius * Math.Sin(MathHelper.ToRadians(rotation))));

                //画面内に入るまで角度を進める
                while (!(-texture.Width * 2 <= nextPos.X && nextPos.X <= 800 + texture.Width * 2) || (!(-texture.Height * 2 <= nextPos.Y) || !(nextPos.Y <= 600 + texture.Height * 2)))
                {
                    if (clockDir)
                    {
                        rotation -= stepRot;
                    }
                    else
                    {
                        rotation += stepRot;
                    }
                    nextPos = origin + new Vector2((float)(circuitRadius * Math.Cos(MathHelper.ToRadians(rotation))), (float)(circuitRadius * Math.Sin(MathHelper.ToRadians(rotation))));
                }
                positions.Enqueue(nextPos);
                colors.Enqueue(new Color(255, 255, 255, 0));
                // The sprite angle is the circle angle plus 90, which lies along the tangent, with
                // 180 more for the other walking direction; for example, clockDir at rotation 90
                // gives 180 + 180 = 360.
                if (clockDir)
                {
                    rotations.Enqueue(180 + (rotation + 90) % 360);
                }
                else
                {
                    rotations.Enqueue(180 + (rotation + 90 + 180) % 360);
                }
                isInner = !isInner;
                isInc = true;
                footStampPos.X = nextPos.X;
                footStampPos.Y = nextPos.Y;
            }
            //前の足跡を作ってから、msecStepDur時間以上経過した場合は新しい足跡を生成
            else if(msecUpdateTime == null || msecProgressTime - msecUpdateTime.Value > msecStepDur)
            {
                msecUpdateTime = msecProgressTime;
                circuitRadius = radius;
                if (isInner == true) circuitRadius -= stepDif;
                tempRad = rotation;

                //軌道修正
                if (clockDir)
                {
                    // The new print lies Count steps past the oldest; for example, rotation 90
                    // with clockDir false and 3 queued prints gives 108.
                    tempRad -= stepRot * positions.Count();
                }
                else
                {
                    tempRad += stepRot * positions.Count();
                }
                nextPos = origin + new Vector2((float)(circuitRadius * Math.Cos(MathHelper.ToRadians(tempRad))), (float)(circuitRadius * Math.Sin(MathHelper.ToRadians(tempRad))));

                if (-texture.Width * 2 <= nextPos.X && nextPos.X <= 800 + texture.Width * 2 && (-texture.Height * 2 <= nextPos.Y && nextPos.Y <= 600 + texture.Height * 2))
                {
                    // With 6 prints queued, the oldest is dropped and rotation advances, so
                    // rotation still names the oldest print's angle.
                    if (positions.Count() == stepNum + traceNum)
                    {
                        positions.Dequeue();
                        rotations.Dequeue();
                        colors.Dequeue();
                        if (clockDir)
                        {
                            rotation = (rotation - stepRot) % 360;
                        }
                        else
                        {
                            rotation = (rotation + stepRot) % 360;
                        }
                    }
                    positions.Enqueue(nextPos);
                    if (clockDir)
                    {
                        rotations.Enqueue(180 + (tempRad + 90) % 360);
                    }
                    else
                    {
                        rotations.Enqueue(180 + (tempRad + 90 + 180) % 360);
                    }
                    colors.Enqueue(new Color(255, 255, 255, 0));
                    isInner = !isInner;
                    isInc = true;
                    footStampPos.X = nextPos.X;
                    footStampPos.Y = nextPos.Y;
                }
                else
                {
                    //画面外時
                    positions.Dequeue();
                    // When the next print would be off view, nothing is added: the oldest print is
                    // dropped and rotation advances. The next step therefore computes the same
                    // angle again, and the trail drains one print per step until it is empty.
                    rotations.Dequeue();
                    colors.Dequeue();
                    if (clockDir)
                    {
                        rotation = (rotation - stepRot) % 360;
                    }
                    else
                    {
                        rotation = (rotation + stepRot) % 360;
                    }
                    isInc = false;
                    footStampPos.X = 99999f;
                    footStampPos.Y = 99999f;
                }
            }
            else
            {
                footStampPos.X = 99999f;
                footStampPos.Y = 99999f;
            }

            // Colours are rebuilt on each call from t = (now - last step) / 620, so the fades move
            // smoothly between steps.
            var colorArr = colors.ToArray();
            colors.Clear();

            for(int i = 0; i < colorArr.Length; i++)
            {
                if (isInc == true)
                {
                    //新しい足跡を生成する時の処理
                    if(colorArr.Length == i + 1)
                    {
                        // The newest print gets alpha 255 × t; for example, 310 ms after the step
                        // gives 127.
                        byte curColorAlpha = (byte)(255 * (msecProgressTime - msecUpdateTime) / msecStepDur);
                        colors.Enqueue(new Color((byte)255, (byte)255, (byte)255, curColorAlpha));
                    }
                    else if(colorArr.Length - i <= stepNum)
                    {
                        colors.Enqueue(new Color(255, 255, 255, 255));
                    }
                    else
                    {
                        // Older prints slide from the level of the place one newer down to their
                        // own level, where levels are 255 - 51 × distance from the newest. With 6
                        // prints, index 0 goes 51 → 0 and index 4 goes 255 → 204, so the oldest is
                        // invisible when it is dropped.
                        byte curColorAlpha = (byte)(255.0f  - 255.0f* (colorArr.Length - stepNum - i) / traceNum);
                        byte prevColorAlpha = (byte)(255.0f - 255.0f * (colorArr.Length - stepNum - i - 1) / traceNum);
                        byte updateColorAlpha = (byte)(prevColorAlpha - (((double)(prevColorAlpha - curColorAlpha)) * (msecProgressTime - msecUpdateTime) / msecStepDur));

                        colors.Enqueue(new Color((byte)255, (byte)255, (byte)255, updateColorAlpha));
                    }
                }
                else
                {
                    //足跡が増えないときの処理
                    if (i < traceNum)
                    {
                        // While draining, levels count from the front of the queue: index 0 goes
                        // 51 → 0 and index 1 goes 102 → 51, while indexes from traceNum onward
                        // stay opaque.
                        byte curColorAlpha = (byte)(255.0f - 255.0f * (traceNum - i) / traceNum);
                        byte prevColorAlpha = (byte)(255.0f - 255.0f * (traceNum - i - 1) / traceNum);
                        byte updateColorAlpha = (byte)(prevColorAlpha - (((double)(prevColorAlpha - curColorAlpha)) * (msecProgressTime - msecUpdateTime) / msecStepDur));

                        colors.Enqueue(new Color((byte)255, (byte)255, (byte)255, updateColorAlpha));
                    }
                    else
                    {
                        colors.Enqueue(new Color(255, 255, 255, 255));
                    }
                }
            }
            //足音の指定
            if (isPlaying)
            {
                if(positions.Count() != 0)
                {
                    var posArr = positions.ToArray();
                    var lastPos = posArr[posArr.Length - 1];
                    // The volume comes from the newest print's distance d to (400, 300) as 1 - 2d
                    // / 500. So d = 0 gives 1, d = 250 gives 0, and d of 500 or more is clamped to
                    // -1.
                    double dis = 1 - 2 * Math.Sqrt((lastPos.X - 400) * (lastPos.X - 400) + (lastPos.Y - 300) * (lastPos.Y - 300)) / Math.Sqrt(400 * 400 + 300 * 300); //距離が遠いほど数値が小さくなる
                    if (dis < -1) dis = -1;
                    footstepSE.SetVariable("fstep_volume", (float)dis);
                }
                else
                {
                    footstepSE.SetVariable("fstep_volume", -1);
                }
            }
            return footStampPos;
        }

        public void Draw(SpriteBatch spriteBatch) {
            Vector2[] posArr = positions.ToArray();
            Color[] colorArr = colors.ToArray();
            float[] rotationArr = rotations.ToArray();
            for (int i = 0; i < posArr.Length; i++)
            {
                // Adding half the texture size and pivoting on that same point turns each print
                // about its centre, while the stored positions stay the top-left of the unrotated
                // sprite.
                spriteBatch.Draw(texture, posArr[i] + new Vector2(texture.Width / 2, texture.Height / 2), null, colorArr[i], MathHelper.ToRadians(rotationArr[i]), new Vector2(texture.Width / 2, texture.Height / 2), 1, SpriteEffects.None, 0);
            }
        }
    }
}
