/*
 * Runs a scripted scene in which a list of speech balloons is shown one after another while timed
 * side effects fire for each balloon: sound effects, figure actions, face changes, tool additions
 * and removals, and figure moves with optional turning. The set* methods install per-balloon
 * tables indexed first by balloon and then by entry, and _Update walks them each frame. Elapsed
 * time is measured from the event's begin time for the first balloon and from the moment of the
 * last advance for later ones. A balloon advances only after it reports its end, every timed entry
 * for it has come due, each figure move has completed and the figure's action has finished; the
 * played-flag lists are then rebuilt for the next balloon. Derived classes supply the background
 * update and drawing, and the event is marked ended only when both the balloons and the background
 * are done.
 */
using System.Linq;
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace MayonakaMayoiga
{
    //----------------------------------------
    // 吹き出しが連続再生するイベントを管理するクラス
    //----------------------------------------
    public abstract class EventSerialBalloon : Event
    {
        /// <summary>
        /// Balloons in playback order; currentBalloonIndex selects the one being updated and drawn,
        /// and every per-balloon table below is indexed by the same position.
        /// </summary>
        protected List<Balloon> balloons;                              //吹き出し
        /// <summary>
        /// Wait before each balloon begins, in milliseconds. Entry 0 counts from the event's begin
        /// time and later entries count from the previous advance; a null list makes each balloon
        /// begin on the first frame it is current.
        /// </summary>
        protected List<double> msecBalloonWaitDurs;                    //吹き出しを表示する前に待つ時間

        protected int currentBalloonIndex = 0;                         //現在の吹き出しのインデックス
        /// <summary>
        /// Stays null until the first advance, so every timing table is measured from msecBeginTime
        /// for balloon 0. After each advance it holds the progress time of that advance, and the
        /// next balloon's times count from it.
        /// </summary>
        protected double? msecBalloonEndTime = null;                   //吹き出しが終了した時間

        /// <summary>
        /// Outer index is the balloon and inner index is the entry; each name pairs with the time
        /// at the same position in msecSoundTime, in milliseconds.
        /// </summary>
        protected List<List<string>> soundName = null;                 //効果音の名前
        protected List<List<double>> msecSoundTime = null;             //効果音再生時間
        /// <summary>
        /// Holds one flag per entry of the current balloon only, so each sound fires once; it is
        /// rebuilt whenever the index advances. The same scheme applies to the other
        /// isCurrent...Played lists.
        /// </summary>
        protected List<bool> isCurrentSoundPlayed;                     //現在の吹き出しで再生した効果音

        protected List<List<string>> actionName = null;                //アクションの名前
        protected List<List<double>> msecActionTime = null;            //アクション時間
        protected List<bool> isCurrentActionPlayed;                    //現在の吹き出しで再生したアクション

        protected List<List<string>> faceName = null;                  //表情の名前
        protected List<List<double>> msecFaceTime = null;              //表情時間
        protected List<bool> isCurrentFacePlayed;                      //現在の吹き出しで変更した表情

        protected List<List<string>> addToolName = null;               //追加するツールの名前
        protected List<List<double>> msecToolAddTime = null;           //ツール追加時間
        protected List<bool> isCurrentToolAddPlayed;                   //現在の吹き出しで追加したツール

        protected List<List<string>> removeToolName = null;            //削除するツールの名前
        protected List<List<double>> msecToolRemoveTime = null;        //ツール削除時間
        protected List<bool> isCurrentToolRemovePlayed;                //現在の吹き出しで削除したツール

        /// <summary>
        /// Target position per balloon and entry, reached by linear interpolation between the
        /// matching begin and end times.
        /// </summary>
        protected List<List<Vector3>> figurePos = null;                //人物の座標
        /// <summary>
        /// Target rotation per entry, treated as radians by the 2π offsets in _Update; when this
        /// stays null, moves leave the figure's rotation alone.
        /// </summary>
        protected List<List<float>> figureRot = null;                  //人物の方向
        /// <summary>
        /// True interpolates the rotation straight from the previous value to the target. False
        /// turns the other way round the circle, covering 2π minus the direct difference.
        /// </summary>
        protected List<List<bool>> figureRotDir = null;                //人物の方向(right:true, left:false)
        protected List<List<double>> msecFigurePosBeginTime = null;    //人物の座標の開始時間
        protected List<List<double>> msecFigurePosEndTime = null;      //人物の座標の修了時間
        protected List<bool> isCurrentFigurePosPlayed;                 //現在の吹き出しで動かし終えた人物の座標
        /// <summary>
        /// Start point of the next interpolation. It is set when a move snaps to its target and is
        /// not cleared on advance, so moves chain across balloons; while null, figureInitPos is
        /// used.
        /// </summary>
        protected Vector3? preFigurePos = null;                        //一つ前の人物の座標
        protected float? preFigureRot = null;                          //一つ前の人物の方向

        /// <summary>
        /// Set once the last balloon has advanced; from then on no balloon logic runs, and the
        /// index is kept on the last balloon.
        /// </summary>
        protected bool isBalloonEnd = false;                              //最後の吹き出しが終了したかどうか
        /// <summary>
        /// Nothing in this class sets this to true, so the event only ends once the derived class's
        /// background logic sets it.
        /// </summary>
        protected bool isBackgroundEnd = false;//背景アニメーションが終了したかどうか
        /// <summary>
        /// Progress time of the last _Update call that passed the begin-time check; it is not read
        /// in this class.
        /// </summary>
        protected double? msecUpdateTime = null;

        // ------------------
        // 背景の更新
        // ------------------
        protected abstract void _updateBackground(double msecProgressTime, InputState iState);

        // ------------------
        // 背景の描画
        // ------------------
        protected abstract void _drawBackground(SpriteBatch spriteBatch);

        /// <summary>
        /// Leaves balloons and every other list unset, so a derived class using it must assign
        /// balloons before the first _Update or Draw.
        /// </summary>
        protected EventSerialBalloon() { }

        //--------------------
        // コンストラクタ
        //--------------------
        public EventSerialBalloon(GameStage_Room _room, bool _isBackgroundWalk, List<Balloon> _balloons) : base(_room,_isBackgroundWalk)
        {
            balloons = _balloons;
            // No wait list, so each balloon begins as soon as it becomes current.
            msecBalloonWaitDurs = null;
        }

        public EventSerialBalloon(GameStage_Room _room, bool _isBackgroundWalk, List<Balloon> _balloons, List<double> _msecBalloonWaitDurs) : base(_room, _isBackgroundWalk)
        {
            balloons = _balloons;
            // The wait list needs one entry per balloon, because _Update indexes it with
            // currentBalloonIndex.
            msecBalloonWaitDurs = _msecBalloonWaitDurs;
        }

        //--------------------
        // 効果音設定
        //--------------------
        public void setSound(List<List<string>> name, List<List<double>> time)
        {
            // Both lists need an outer entry for every balloon, and at each position the name and
            // time lists must have the same length. The flags are sized by the names, while
            // _Update loops over the times.
            soundName = name;
            msecSoundTime = time;
            isCurrentSoundPlayed = new List<bool>();
            // Sized for the balloon at currentBalloonIndex, normally 0 when the event is set up;
            // later balloons get fresh flags on each advance.
            for (int i = 0; i < soundName[currentBalloonIndex].Count(); i++)
            {
                isCurrentSoundPlayed.Add(false);
            }
        }

        //--------------------
        // アクション設定
        //--------------------
        public void setAction(List<List<string>> name, List<List<double>> time)
        {
            // Same shape rules as setSound: one outer entry per balloon, and name and time lists
            // of equal length at each position.
            actionName = name;
            msecActionTime = time;
            isCurrentActionPlayed = new List<bool>();
            for (int i = 0; i < actionName[currentBalloonIndex].Count(); i++)
            {
                isCurrentActionPlayed.Add(false);
            }
        }

        //--------------------
        // 表情設定
        //--------------------
        public void setFace(List<List<string>> name, List<List<double>> time)
        {
            // Same shape rules as setSound; faces are applied only while a figure exists.
            faceName = name;
            msecFaceTime = time;
            isCurrentFacePlayed = new List<bool>();
            for (int i = 0; i < faceName[currentBalloonIndex].Count(); i++)
            {
                isCurrentFacePlayed.Add(false);
            }
        }

        //--------------------
        // ツール追加設定
        //--------------------
        public void setToolAdd(List<List<string>> name, List<List<double>> time)
        {
            // Same shape rules as setSound; each name is passed to addTool when its time comes
            // due.
            addToolName = name;
            msecToolAddTime = time;
            isCurrentToolAddPlayed = new List<bool>();
            for (int i = 0; i < addToolName[currentBalloonIndex].Count(); i++)
            {
                isCurrentToolAddPlayed.Add(false);
            }
        }

        //--------------------------
        // ツール削除設定
        //--------------------------
        public void setToolRemove(List<List<string>> name, List<List<double>> time)
        {
            // Same shape rules as setSound; each name is passed to removeTool when its time comes
            // due.
            removeToolName = name;
            msecToolRemoveTime = time;
            isCurrentToolRemovePlayed = new List<bool>();
            for (int i = 0; i < removeToolName[currentBalloonIndex].Count(); i++)
            {
                isCurrentToolRemovePlayed.Add(false);
            }
        }

        //-----------------------------
        // 人物格納場所の設定
        //-----------------------------
        public void setFigurePos(List<List<Vector3>> pos, List<List<double>> beginTime, List<List<double>> endTime)
        {
            // Without rotation lists, figureRot stays null, so moves interpolate position only and
            // figureRotDir is never read.
            figurePos = pos;
            msecFigurePosBeginTime = beginTime;
            msecFigurePosEndTime = endTime;
            isCurrentFigurePosPlayed = new List<bool>();
            // Flags are sized by the position entries, and the begin and end time lists must have
            // the same length per balloon.
            for (int i = 0; i < figurePos[currentBalloonIndex].Count(); i++)
            {
                isCurrentFigurePosPlayed.Add(false);
            }
        }
        public void setFigurePos(List<List<Vector3>> pos, List<List<float>> rot, List<List<bool>> rotDir, List<List<double>> beginTime, List<List<double>> endTime)
        {
            // The rotation and direction lists must line up entry for entry with the positions.
            figurePos = pos;
            figureRot = rot;
            figureRotDir = rotDir;
            msecFigurePosBeginTime = beginTime;
            msecFigurePosEndTime = endTime;
            isCurrentFigurePosPlayed = new List<bool>();
            for (int i = 0; i < figurePos[currentBalloonIndex].Count(); i++)
            {
                isCurrentFigurePosPlayed.Add(false);
            }
        }

        //------------------
        // 更新
        //------------------
        protected override void _Update(double msecProgressTime, InputState iState)
        {
            // Nothing runs until the base class has a begin time and progress has passed it; the
            // end check below still runs every call.
            if (msecBeginTime != null && msecProgressTime > (double)msecBeginTime)
            {
                //イベントの背景の更新
                _updateBackground(msecProgressTime, iState);

                // After the last balloon, only the background keeps updating; this block,
                // including the balloon's own Update, is skipped.
                if (!isBalloonEnd)//最後の吹き出しが終わっていない場合
                {
                    //Enter
                    if ((iState.doEnter == true) && (room.CanEnter == true))
                    {
                        // First press while the text is still animating only skips the animation
                        // to its finished state.
                        if (!balloons[currentBalloonIndex].IsAnimeEnd)//吹き出しが表示中の場合(表示時間中)
                        {
                            //吹き出しの表示を中断。
                            balloons[currentBalloonIndex].cancelAnimation(msecProgressTime);
                        }
                        else if (!balloons[currentBalloonIndex].IsBeginEnd)//吹き出しがすでに表示された後の場合(表示時間後)
                        {
                            //吹き出しの表示終了。
                            balloons[currentBalloonIndex].end(msecProgressTime);
                            room.playSE("move");
                        }
                    }

                    //効果音再生
                    if (soundName != null && msecSoundTime != null)
                    {
                        // Each entry fires once elapsed time reaches it. Example: begin 1000,
                        // advance to balloon 1 at 4000, sound time 500 for balloon 1: it plays on
                        // the first frame at or after 4500.
                        for (int i = 0; i < msecSoundTime[currentBalloonIndex].Count(); i++)
                        {
                            // msecBeginTime is known to be non-null inside this block, so the
                            // lifted nullable subtraction gives a real value here.
                            if ((msecBalloonEndTime == null && msecProgressTime - msecBeginTime >= msecSoundTime[currentBalloonIndex][i])
                                || (msecBalloonEndTime != null && msecProgressTime - msecBalloonEndTime >= msecSoundTime[currentBalloonIndex][i]))
                            {
                                // A frame can satisfy the time test again and again, and the flag
                                // keeps the sound from replaying every frame.
                                if (!isCurrentSoundPlayed[i])
                                {
                                    room.playSE(soundName[currentBalloonIndex][i]);
                                    isCurrentSoundPlayed[i] = true;
                                }
                            }
                        }
                    }

                    //アクション再生
                    if (figure != null && actionName != null && msecActionTime != null)
                    {
                        // Actions, faces and tools all need a figure; without one their entries
                        // are never applied, though their times still gate the advance below.
                        for (int i = 0; i < msecActionTime[currentBalloonIndex].Count(); i++)
                        {

                            if ((msecBalloonEndTime == null && msecProgressTime - msecBeginTime >= msecActionTime[currentBalloonIndex][i])
                                || (msecBalloonEndTime != null && msecProgressTime - msecBalloonEndTime >= msecActionTime[currentBalloonIndex][i]))
                            {
                                if (!isCurrentActionPlayed[i])
                                {
                                    setFigureAction(actionName[currentBalloonIndex][i]);
                                    isCurrentActionPlayed[i] = true;
                                }
                            }
                        }
                    }

                    //表情変更
                    if (figure != null && faceName != null && msecFaceTime != null)
                    {
                        for (int i = 0; i < msecFaceTime[currentBalloonIndex].Count(); i++)
                        {

                            if ((msecBalloonEndTime == null && msecProgressTime - msecBeginTime >= msecFaceTime[currentBalloonIndex][i])
                                || (msecBalloonEndTime != null && msecProgressTime - msecBalloonEndTime >= msecFaceTime[currentBalloonIndex][i]))
                            {
                                if (!isCurrentFacePlayed[i])
                                {
                                    setFigureFace(faceName[currentBalloonIndex][i]);
                                    isCurrentFacePlayed[i] = true;
                                }
                            }
                        }
                    }

                    //ツール追加
                    if (figure != null && addToolName != null && msecToolAddTime != null)
                    {
                        for (int i = 0; i < msecToolAddTime[currentBalloonIndex].Count(); i++)
                        {

                            if ((msecBalloonEndTime == null && msecProgressTime - msecBeginTime >= msecToolAddTime[currentBalloonIndex][i])
                                || (msecBalloonEndTime != null && msecProgressTime - msecBalloonEndTime >= msecToolAddTime[currentBalloonIndex][i]))
                            {
                                if (!isCurrentToolAddPlayed[i])
                                {
                                    addTool(addToolName[currentBalloonIndex][i]);
                                    isCurrentToolAddPlayed[i] = true;
                                }
                            }
                        }
                    }

                    //ツール削除
                    if (figure != null && removeToolName != null && msecToolRemoveTime != null)
                    {
                        for (int i = 0; i < msecToolRemoveTime[currentBalloonIndex].Count(); i++)
                        {

                            if ((msecBalloonEndTime == null && msecProgressTime - msecBeginTime >= msecToolRemoveTime[currentBalloonIndex][i])
                                || (msecBalloonEndTime != null && msecProgressTime - msecBalloonEndTime >= msecToolRemoveTime[currentBalloonIndex][i]))
                            {
                                if (!isCurrentToolRemovePlayed[i])
                                {
                                    removeTool(removeToolName[currentBalloonIndex][i]);
                                    isCurrentToolRemovePlayed[i] = true;
                                }
                            }
                        }
                    }

                    //人物格納場所の設定
                    if (figure != null && figurePos != null && msecFigurePosBeginTime != null && msecFigurePosEndTime != null)
                    {
                        // Scans the current balloon's moves in order and handles only the first
                        // one whose begin time has passed and that is not yet finished, so moves
                        // run one at a time per frame.
                        for (int i = 0; i < msecFigurePosBeginTime[currentBalloonIndex].Count(); i++)
                        {

                            if ((msecBalloonEndTime == null && msecProgressTime - msecBeginTime >= msecFigurePosBeginTime[currentBalloonIndex][i])
                                || (msecBalloonEndTime != null && msecProgressTime - msecBalloonEndTime >= msecFigurePosBeginTime[currentBalloonIndex][i]))
                            {
                                if (!isCurrentFigurePosPlayed[i])
                                {
                                    // Starts as zero and is set by one of the branches below
                                    // before being applied.
                                    Vector3 pos = new Vector3();
                                    // Without a rotation list, the figure keeps its current
                                    // rotation while it moves.
                                    float rot = figure.Rotation;
                                    // Past the end time the move snaps exactly to its target and
                                    // is marked finished. Its target becomes the start point for
                                    // the next move.
                                    if ((msecBalloonEndTime == null && msecProgressTime - msecBeginTime > msecFigurePosEndTime[currentBalloonIndex][i])
                                        || (msecBalloonEndTime != null && msecProgressTime - msecBalloonEndTime > msecFigurePosEndTime[currentBalloonIndex][i]))
                                    {
                                        pos.X = figurePos[currentBalloonIndex][i].X;
                                        pos.Y = figurePos[currentBalloonIndex][i].Y;
                                        pos.Z = figurePos[currentBalloonIndex][i].Z;
                                        if (figureRot != null)
                                        {
                                            rot = figureRot[currentBalloonIndex][i];
                                        }
                                        else
                                        {
                                            rot = figure.Rotation;
                                        }
                                        isCurrentFigurePosPlayed[i] = true;
                                        preFigurePos = pos;
                                        preFigureRot = rot;
                                    }
                                    else
                                    {
                                        // The first move of the event starts from the figure's
                                        // initial placement.
                                        if (preFigurePos == null) preFigurePos = figureInitPos;
                                        if (preFigureRot == null) preFigureRot = figureInitRot;
                                        double p = 0;
                                        if (msecBalloonEndTime == null)
                                        {
                                            // p is the fraction of the move's span already
                                            // elapsed, running from 0 at the begin time to 1 at
                                            // the end time. Example: reference 1000, begin 200,
                                            // end 1200, now 1700 gives (700 − 200) / 1000 = 0.5.
                                            p = (msecProgressTime - (double)msecBeginTime - msecFigurePosBeginTime[currentBalloonIndex][i]) / (msecFigurePosEndTime[currentBalloonIndex][i] - msecFigurePosBeginTime[currentBalloonIndex][i]);
                                        }
                                        else
                                        {
                                            // Same fraction, measured from the last advance
                                            // instead of the event's begin.
                                            p = (msecProgressTime - (double)msecBalloonEndTime - msecFigurePosBeginTime[currentBalloonIndex][i]) / (msecFigurePosEndTime[currentBalloonIndex][i] - msecFigurePosBeginTime[currentBalloonIndex][i]);
                                        }
                                        // Linear blend per axis. Example: from (0,0,0) to (2,0,4)
                                        // at p = 0.5 gives (1,0,2).
                                        pos.X = (float)(preFigurePos.Value.X * (1 - p) + figurePos[currentBalloonIndex][i].X * p);
                                        pos.Y = (float)(preFigurePos.Value.Y * (1 - p) + figurePos[currentBalloonIndex][i].Y * p);
                                        pos.Z = (float)(preFigurePos.Value.Z * (1 - p) + figurePos[currentBalloonIndex][i].Z * p);
                                        if (figureRot != null)
                                        {
                                            // Equal rotations keep the figure still; otherwise the
                                            // direction-false branch below would spin it a full 2π
                                            // turn.
                                            if (preFigureRot == figureRot[currentBalloonIndex][i])
                                            {
                                                rot = (float)preFigureRot;
                                            }
                                            else
                                            {
                                                if (figureRotDir[currentBalloonIndex][i])//右向き
                                                {
                                                    // Direct interpolation. Example: 1.0 to 2.0 rad at p
                                                    // = 0.5 gives 1.5.
                                                    rot = (float)(preFigureRot * (1 - p) + figureRot[currentBalloonIndex][i] * p);
                                                }
                                                else if (preFigureRot < figureRot[currentBalloonIndex][i])//360度回転する必要はない（preFigureRot < figureRot  )
                                                {
                                                    // Starts from pre + 2π so the value falls to the
                                                    // target the long way round. Example: 1.0 to 2.0 at
                                                    // p = 0.5 gives (7.28 + 2.0) / 2 ≈ 4.64.
                                                    rot = (float)((preFigureRot + 2 * Math.PI) * (1 - p) + figureRot[currentBalloonIndex][i] * p);
                                                }
                                                else//360度回転する必要はない（preFigureRot > figureRot )
                                                {
                                                    // Lifts the target by 2π so the value rises the long
                                                    // way round. Example: 2.0 to 1.0 at p = 0.5 gives
                                                    // (2.0 + 7.28) / 2 ≈ 4.64.
                                                    rot = (float)(preFigureRot * (1 - p) + (figureRot[currentBalloonIndex][i] + 2 * Math.PI) * p);
                                                }
                                            }

                                        }

                                    }
                                    // Applied every frame while the move is in progress and once
                                    // more on the frame it snaps.
                                    setFigurePosition(pos, rot);
                                    // Stops after one move, so a later move cannot overwrite this
                                    // frame's position.
                                    break;
                                }
                            }
                        }

                    }

                    //吹き出しの始め
                    if (!balloons[currentBalloonIndex].IsBegin
                        && ((msecBalloonWaitDurs == null)
                            || ((msecBalloonEndTime == null && msecProgressTime - (double)msecBeginTime > msecBalloonWaitDurs[currentBalloonIndex])
                                || (msecBalloonEndTime != null && msecProgressTime - (double)msecBalloonEndTime > msecBalloonWaitDurs[currentBalloonIndex]))))
                    {
                        // Begins once the balloon is not yet begun and its wait has passed,
                        // measured from the same reference as the other timings; with no wait list
                        // it begins at once.
                        balloons[currentBalloonIndex].begin(msecProgressTime);
                        // Balloons of type "exp" also play the "get" effect as they appear.
                        if (balloons[currentBalloonIndex].Type.Equals("exp"))
                        {
                            room.playSE("get");
                        }
                    }

                    //吹き出しが終了したら次の吹き出しに
                    if (balloons[currentBalloonIndex].IsEnd)
                    {
                        //効果音の判定
                        bool isSoundReady = true;
                        // The advance waits until every sound time is due. Sounds already fire
                        // earlier in this same call, so a time that is due here has already
                        // played.
                        if (soundName != null && msecSoundTime != null)
                        {
                            for (int i = 0; i < msecSoundTime[currentBalloonIndex].Count(); i++)
                            {
                                if ((msecBalloonEndTime == null && msecProgressTime - msecBeginTime < msecSoundTime[currentBalloonIndex][i])
                                    || (msecBalloonEndTime != null && msecProgressTime - msecBalloonEndTime < msecSoundTime[currentBalloonIndex][i]))
                                {
                                    isSoundReady = false;
                                    break;
                                }
                            }
                        }


                        //アクションの終了判定
                        bool isActionReady = true;
                        if (actionName != null && msecActionTime != null)
                        {
                            for (int i = 0; i < msecActionTime[currentBalloonIndex].Count(); i++)
                            {
                                // Unlike the trigger loop above, this check does not test figure
                                // for null before reading IsActionEnd further down.
                                if ((msecBalloonEndTime == null && msecProgressTime - msecBeginTime < msecActionTime[currentBalloonIndex][i])
                                    || (msecBalloonEndTime != null && msecProgressTime - msecBalloonEndTime < msecActionTime[currentBalloonIndex][i]))
                                {
                                    isActionReady = false;
                                    break;
                                }
                                // Every due action also requires the figure's current action to
                                // have finished. When a balloon has no action entries, this loop
                                // does not run and the figure is not checked.
                                if (!figure.IsActionEnd)
                                {
                                    isActionReady = false;
                                    break;
                                }
                            }
                        }

                        //表情の判定
                        bool isFaceReady = true;
                        if (faceName != null && msecFaceTime != null)
                        {
                            for (int i = 0; i < msecFaceTime[currentBalloonIndex].Count(); i++)
                            {
                                // Same due-time test as for sounds; face changes need no
                                // completion check.
                                if ((msecBalloonEndTime == null && msecProgressTime - msecBeginTime < msecFaceTime[currentBalloonIndex][i])
                                    || (msecBalloonEndTime != null && msecProgressTime - msecBalloonEndTime < msecFaceTime[currentBalloonIndex][i]))
                                {
                                    isFaceReady = false;
                                    break;
                                }
                            }
                        }

                        //ツール追加の判定
                        bool isAddToolReady = true;
                        if (addToolName != null && msecToolAddTime != null)
                        {
                            for (int i = 0; i < msecToolAddTime[currentBalloonIndex].Count(); i++)
                            {
                                // Same due-time test; added tools are not checked further.
                                if ((msecBalloonEndTime == null && msecProgressTime - msecBeginTime < msecToolAddTime[currentBalloonIndex][i])
                                    || (msecBalloonEndTime != null && msecProgressTime - msecBalloonEndTime < msecToolAddTime[currentBalloonIndex][i]))
                                {
                                    isAddToolReady = false;
                                    break;
                                }
                            }
                        }

                        //ツール削除の判定
                        bool isRemoveToolReady = true;
                        if (removeToolName != null && msecToolRemoveTime != null)
                        {
                            for (int i = 0; i < msecToolRemoveTime[currentBalloonIndex].Count(); i++)
                            {
                                // Same due-time test; removed tools are not checked further.
                                if ((msecBalloonEndTime == null && msecProgressTime - msecBeginTime < msecToolRemoveTime[currentBalloonIndex][i])
                                    || (msecBalloonEndTime != null && msecProgressTime - msecBalloonEndTime < msecToolRemoveTime[currentBalloonIndex][i]))
                                {
                                    isRemoveToolReady = false;
                                    break;
                                }
                            }
                        }

                        //人物移動の判定
                        bool isFigurePosReady = true;
                        if (figurePos != null && msecFigurePosBeginTime != null && msecFigurePosEndTime != null)
                        {
                            // Moves are checked by their played flags, so every move must have
                            // passed its end time and snapped, not merely started.
                            for (int i = 0; i < isCurrentFigurePosPlayed.Count(); i++)
                            {
                                if (!isCurrentFigurePosPlayed[i])
                                {
                                    isFigurePosReady = false;
                                    break;
                                }
                            }
                        }

                        // All six conditions must hold; until then the balloon stays current and
                        // is updated again on the next frame.
                        if (isSoundReady && isActionReady != false && isFaceReady != false && isAddToolReady != false && isRemoveToolReady != false && isFigurePosReady == true)
                        {
                            // Advancing here within the same call lets the next balloon's wait
                            // start counting from this frame's time.
                            currentBalloonIndex++;
                            // Becomes the zero point for the next balloon's wait and all of its
                            // timed entries.
                            msecBalloonEndTime = msecProgressTime;
                            //全部終わったら
                            if (currentBalloonIndex == balloons.Count())
                            {
                                // All balloons are done; the flag stops further balloon work and,
                                // with the background flag, ends the event.
                                isBalloonEnd = true;//最後の吹き出し終了フラグを立てる
                                // Steps back onto the last balloon so the indexing in the Update
                                // call below and in Draw stays within range.
                                currentBalloonIndex--;
                            }
                            else
                            {

                                //効果音リストの再初期化
                                if (soundName != null && msecSoundTime != null)
                                {
                                    // Rebuilt for the new balloon so its entries start unplayed;
                                    // the outer lists must reach this index.
                                    isCurrentSoundPlayed = new List<bool>();
                                    for (int i = 0; i < soundName[currentBalloonIndex].Count(); i++)
                                    {
                                        isCurrentSoundPlayed.Add(false);
                                    }
                                }

                                //アクションリストの再初期化
                                if (actionName != null && msecActionTime != null)
                                {
                                    // Same rebuild for actions, sized by the new balloon's action
                                    // names.
                                    isCurrentActionPlayed = new List<bool>();
                                    for (int i = 0; i < actionName[currentBalloonIndex].Count(); i++)
                                    {
                                        isCurrentActionPlayed.Add(false);
                                    }
                                }

                                //表情リストの再初期化
                                if (faceName != null && msecFaceTime != null)
                                {
                                    // Same rebuild for face changes.
                                    isCurrentFacePlayed = new List<bool>();
                                    for (int i = 0; i < faceName[currentBalloonIndex].Count(); i++)
                                    {
                                        isCurrentFacePlayed.Add(false);
                                    }
                                }

                                //ツール追加リストの再初期化
                                if (addToolName != null && msecToolAddTime != null)
                                {
                                    // Same rebuild for tool additions.
                                    isCurrentToolAddPlayed = new List<bool>();
                                    for (int i = 0; i < addToolName[currentBalloonIndex].Count(); i++)
                                    {
                                        isCurrentToolAddPlayed.Add(false);
                                    }
                                }

                                //ツール削除リストの再初期化
                                if (removeToolName != null && msecToolRemoveTime != null)
                                {
                                    // Same rebuild for tool removals.
                                    isCurrentToolRemovePlayed = new List<bool>();
                                    for (int i = 0; i < removeToolName[currentBalloonIndex].Count(); i++)
                                    {
                                        isCurrentToolRemovePlayed.Add(false);
                                    }
                                }

                                //移動リストの再初期化
                                if (figurePos != null && msecFigurePosBeginTime != null && msecFigurePosEndTime != null)
                                {
                                    // Same rebuild for moves; preFigurePos is kept, so the next
                                    // move starts where the last one ended.
                                    isCurrentFigurePosPlayed = new List<bool>();
                                    for (int i = 0; i < figurePos[currentBalloonIndex].Count(); i++)
                                    {
                                        isCurrentFigurePosPlayed.Add(false);
                                    }
                                }

                            }
                        }
                    }
                    // Runs on every frame before the last advance, including the frame of the
                    // final advance, so the balloon's own state and animation move on.
                    balloons[currentBalloonIndex].Update(msecProgressTime);
                }
                msecUpdateTime = msecProgressTime;
            }
            if (isBackgroundEnd && isBalloonEnd)
            {
                // isEnd from the base class is set only when both the balloons and the background
                // have finished.
                isEnd = true;
            }
        }

        //-----------------------
        // 描画
        //-----------------------
        public override void Draw(SpriteBatch spriteBatch)
        {
            //イベントの背景の描画
            _drawBackground(spriteBatch);

            // After the last balloon, the index stays on it, so that balloon is still drawn;
            // whether it is visible depends on its own Draw.
            balloons[currentBalloonIndex].Draw(spriteBatch);


        }//Draw
    }
}
