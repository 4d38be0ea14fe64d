/*
 * Picks and queues the scripted walk-mode events for room 1's P2 stage when the player examines
 * the momiji wall, the matsu wall, the tea bowl or the outside. Each check method tests state
 * flags or a counter together with a position helper such as isInTeaPos. On a match it builds one
 * or more EventSerialBalloonWalk or EventSerialBalloonPict events, appends them in play order to
 * currentEvents, updates the stage flags and returns true. Otherwise it returns false and changes
 * nothing. The tea bowl checks form a chain driven by eventP2_teaCheckNum (0, 1, 2), so repeated
 * examinations of the same spot advance the scene step by step until the key is obtained.
 */
using System;
using System.Collections.Generic;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace MayonakaMayoiga
{
    /// <summary>
    /// 1号室の処理を行うゲーム背景クラス
    /// </summary>
    public partial class GameStage_Room1 : GameStage_Room
    {
        #region イベント管理メソッド
        #region プレイヤー登場位置別
        #region もみじの謎の壁
        /// <summary>
        /// もみじの謎の壁を好感度調べた時のイベント判定
        /// </summary>
        protected bool checkEventInWalk_P2_momijiWallCheck_preUse()
        {
            // Matches only while the wall-check stage is active, the momiji wall has not been used
            // yet and the player stands in its examine zone. Once eventP2_momiziWallUse becomes
            // true, only the postUse method below can match at this spot.
            if (eventP2_wallCheck == true &&
                eventP2_momiziWallUse == false &&
                this.isInMomijiWallPos() == true)
            {
                // The balloon texts come from getBalloonInMomijiWallCheck_preUseP2, and the event
                // is bound to this stage so it can drive the current figure.
                EventSerialBalloonWalk event_ = new EventSerialBalloonWalk(
                    this
                    , this.getBalloonInMomijiWallCheck_preUseP2());

                event_.setFigure(this.currentFigure3D);
                // The figure moves to checkEventInWalk_P2_momijiWallCheck_Pos and turns to face
                // 1.5π in a single step, starting at time 0 and taking 500. The five outer lists
                // are parallel: each needs one entry per step, and each inner list needs one entry
                // per movement.
                event_.setFigurePos(new List<List<Vector3>>
                { new List<Vector3>
                        { checkEventInWalk_P2_momijiWallCheck_Pos }}
                    , new List<List<float>> { new List<float> { MathHelper.Pi * 1.5f } }
                    , new List<List<bool>> { new List<bool> { true } }
                    , new List<List<double>> { new List<double> { 0 } }
                    , new List<List<double>> { new List<double> { 500 } });

                // True when the figure is not exactly on the target position (compared with exact
                // float equality on x, y and z), or when its rotation lies outside the open range
                // 1.5π ± 0.1. For example, a figure on the spot with rotation 4.70 (1.5π is about
                // 4.712) gives false, so no walk is needed.
                bool noTurnFlag = (this.currentFigure3D.Position3D.x != checkEventInWalk_P2_momijiWallCheck_Pos.X || this.currentFigure3D.Position3D.y != checkEventInWalk_P2_momijiWallCheck_Pos.Y || this.currentFigure3D.Position3D.z != checkEventInWalk_P2_momijiWallCheck_Pos.Z)
                    || (Math.PI * 1.5 - 0.1 < this.currentFigure3D.Rotation && this.currentFigure3D.Rotation < Math.PI * 1.5 + 0.1) == false;

                List<List<string>> actions = new List<List<string>>() { new List<string>() };
                List<List<double>> actionTimes = new List<List<double>>() { new List<double>() { } };
                // When the figure has to move, "walk" is prepended at time 0 to match the movement
                // that setFigurePos starts at 0. Each action pushed here is paired with a time, so
                // the two lists must stay the same length.
                if (noTurnFlag == true)
                {
                    actions[0].Add("walk");
                    actionTimes[0].Add(0);
                }
                // "defaultToPush2" at 500 lines up with the end of the 500-long move, and "cock"
                // follows at 2000. Without the walk these are the only two actions.
                actions[0].Add("defaultToPush2");
                actions[0].Add("cock");
                actionTimes[0].Add(500);
                actionTimes[0].Add(2000);
                event_.setAction(actions, actionTimes);

                this.currentEvents.Add(event_);

                // The condition above does not test this flag, so here it only records that the
                // pre-use scene was queued.
                this.eventP2_momiziWallCheck_preUse = true;
                return true;
            }
            else
            { return false; }
        }
        /// <summary>
        /// もみじの謎の壁を調べ終えた時のイベント判定
        /// </summary>
        protected bool checkEventInWalk_P2_momijiWallCheck_postUse()
        {
            // Unlike the pre-use check, this does not need eventP2_wallCheck. The event gets the
            // figure but no movement or actions, so only the balloons play.
            if (eventP2_momiziWallUse == true &&
                this.isInMomijiWallPos() == true)
            {
                EventSerialBalloonWalk event_ = new EventSerialBalloonWalk(
                    this
                    , this.getBalloonInMomijiWallCheck_postUseP2());

                event_.setFigure(this.currentFigure3D);

                this.currentEvents.Add(event_);

                this.eventP2_momiziWallCheck_postUse = true;
                return true;
            }
            else
            { return false; }
        }
        #endregion
        #region 松の謎の壁
        /// <summary>
        /// 松の謎の壁を好感度調べた時のイベント判定
        /// </summary>
        protected bool checkEventInWalk_P2_matsuWallCheck_preUse()
        {
            // Same gate as the momiji wall, using the matsu wall's use flag and examine zone.
            if (eventP2_wallCheck == true &&
                eventP2_matsuWallUse == false &&
                this.isInMatsuWallPos() == true)
            {
                EventSerialBalloonWalk event_ = new EventSerialBalloonWalk(
                    this
                    , this.getBalloonInMatsuWallCheck_preUseP2());

                event_.setFigure(this.currentFigure3D);
                // Moves to the matsu check position facing 1.5π, starting at 0 and taking 500, the
                // same timing as the momiji wall.
                event_.setFigurePos(new List<List<Vector3>>
                { new List<Vector3>
                        { checkEventInWalk_P2_matsuWallCheck_Pos }}
                    , new List<List<float>> { new List<float> { MathHelper.Pi * 1.5f } }
                    , new List<List<bool>> { new List<bool> { true } }
                    , new List<List<double>> { new List<double> { 0 } }
                    , new List<List<double>> { new List<double> { 500 } });

                // Same off-position or off-rotation test as for the momiji wall, but against the
                // matsu check position.
                bool noTurnFlag = (this.currentFigure3D.Position3D.x != checkEventInWalk_P2_matsuWallCheck_Pos.X || this.currentFigure3D.Position3D.y != checkEventInWalk_P2_matsuWallCheck_Pos.Y || this.currentFigure3D.Position3D.z != checkEventInWalk_P2_matsuWallCheck_Pos.Z)
                    || (Math.PI * 1.5 - 0.1 < this.currentFigure3D.Rotation && this.currentFigure3D.Rotation < Math.PI * 1.5 + 0.1) == false;

                List<List<string>> actions = new List<List<string>>() { new List<string>() };
                List<List<double>> actionTimes = new List<List<double>>() { new List<double>() { } };
                if (noTurnFlag == true)
                {
                    actions[0].Add("walk");
                    actionTimes[0].Add(0);
                }
                // The order differs from the momiji wall: "wonder" plays at 500, when the move
                // ends, and the push pose waits until 2000.
                actions[0].Add("wonder");
                actions[0].Add("defaultToPush2");
                actionTimes[0].Add(500);
                actionTimes[0].Add(2000);
                event_.setAction(actions, actionTimes);

                this.currentEvents.Add(event_);

                this.eventP2_matsuWallCheck_preUse = true;
                return true;
            }
            else
            { return false; }
        }
        /// <summary>
        /// 松の謎の壁を調べ終えた時のイベント判定
        /// </summary>
        protected bool checkEventInWalk_P2_matsuWallCheck_postUse()
        {
            if (eventP2_matsuWallUse == true &&
                this.isInMatsuWallPos() == true)
            {
                EventSerialBalloonWalk event_ = new EventSerialBalloonWalk(
                    this
                    , this.getBalloonInMatsuWallCheck_postUseP2());

                event_.setFigure(this.currentFigure3D);
                // A single step with "wonder" at 1000. The figure is not repositioned.
                event_.setAction(
                    new List<List<string>>() { new List<string>() { "wonder" } }
                    , new List<List<double>>() { new List<double>() { 1000 } });

                this.currentEvents.Add(event_);

                this.eventP2_matsuWallCheck_postUse = true;
                return true;
            }
            else
            { return false; }
        }
        #endregion
        #region 茶碗
        /// <summary>
        /// 茶碗を好感度調べた時のイベント判定
        /// </summary>
        protected bool checkEventInWalk_P2_teaCheck_preGet1()
        {
            // First tea bowl examination (counter 0). The action lists have two inner lists: the
            // first step is left empty and "wonder" plays at 1000 only in the second step.
            if (eventP2_teaCheckNum == 0 &&
                this.isInTeaPos() == true)
            {
                EventSerialBalloonWalk event_ = new EventSerialBalloonWalk(
                    this
                    , this.getBalloonInTeaCheck_preGet1P2());

                event_.setFigure(this.currentFigure3D);
                event_.setAction(
                    new List<List<string>>()
                    {
                        new List<string>()
                        , new List<string> { "wonder" }
                    }
                    , new List<List<double>>()
                    {
                        new List<double>()
                        , new List<double> { 1000 }
                    });

                this.currentEvents.Add(event_);

                // Moves the counter from 0 to 1, so the next examination at the same spot matches
                // preGet2 instead of this method.
                this.eventP2_teaCheckNum++;
                return true;
            }
            else
            { return false; }
        }
        /// <summary>
        /// Second tea bowl examination (counter 1). It queues a three-step walk event with
        /// fade-out, followed by a picture event.
        /// </summary>
        protected bool checkEventInWalk_P2_teaCheck_preGet2()
        {
            if (eventP2_teaCheckNum == 1 &&
                this.isInTeaPos() == true)
            {
                EventSerialBalloonWalk event1 = new EventSerialBalloonWalk(
                    this
                    , this.getBalloonInTeaCheck_preGet2P2_1());

                event1.setFigure(this.currentFigure3D);
                // Passed true, so event1 is configured to fade out.
                event1.setFadeout(true);
                // Sound lists follow the same per-step layout. Only the third step plays
                // "hutaOpen", at 300.
                event1.setSound(
                    new List<List<string>> { new List<string>(), new List<string>()
                    , new List<string> { "hutaOpen" } }
                    , new List<List<double>> { new List<double>(), new List<double>()
                    , new List<double> { 300 } });
                // Only the first of the three steps moves the figure, to the preGet2 position
                // facing 1.5π over 500. Steps two and three keep empty lists so the indexes stay
                // aligned.
                event1.setFigurePos(new List<List<Vector3>>
                    {
                        new List<Vector3> 
                        { checkEventInWalk_P2_teaCheck_preGet2_Pos }
                        , new List<Vector3>()
                        , new List<Vector3>() }
                    , new List<List<float>>
                    {
                        new List<float> { MathHelper.Pi * 1.5f }
                        , new List<float>()
                        , new List<float>() }
                    , new List<List<bool>>
                    {
                        new List<bool> { true }
                        , new List<bool>()
                        , new List<bool>() }
                    , new List<List<double>>
                    {
                        new List<double> { 0 }
                        , new List<double>()
                        , new List<double>() }
                    , new List<List<double>> 
                    {
                        new List<double> { 500 }
                        , new List<double>()
                        , new List<double>() });

                bool noTurnFlag = (this.currentFigure3D.Position3D.x != checkEventInWalk_P2_teaCheck_preGet2_Pos.X || this.currentFigure3D.Position3D.y != checkEventInWalk_P2_teaCheck_preGet2_Pos.Y || this.currentFigure3D.Position3D.z != checkEventInWalk_P2_teaCheck_preGet2_Pos.Z)
                    || (Math.PI * 1.5 - 0.1 < this.currentFigure3D.Rotation && this.currentFigure3D.Rotation < Math.PI * 1.5 + 0.1) == false;

                // Three inner lists, one per step. Only the first step gets actions, so the later
                // steps play balloons and sound without pose changes.
                List<List<string>> actions = new List<List<string>>()
                { new List<string>(), new List<string>(), new List<string>() };
                List<List<double>> actionTimes
                    = new List<List<double>>() { new List<double>(), new List<double>(), new List<double>() };
                // When a move is needed, "walk" plays at 0 and "default" at 500, when the move
                // ends. "cock2" at 550 then runs in both cases.
                if (noTurnFlag == true)
                {
                    actions[0].Add("walk");
                    actions[0].Add("default");
                    actionTimes[0].Add(0);
                    actionTimes[0].Add(500);
                }
                actions[0].Add("cock2");
                actionTimes[0].Add(550);
                event1.setAction(actions, actionTimes);

                // The picture event shows the P2_checkTea2 texture, loaded through the content
                // manager, at the origin (0, 0) with its own balloon texts.
                EventSerialBalloonPict event2 = new EventSerialBalloonPict(
                    this
                    , this.getBalloonInTeaCheck_preGet2P2_2()
                    , this.Game.Content.Load<Texture2D>("room1/event/P2_checkTea2")
                    , new Vector2(0, 0));

                // event1 is added before event2, so the walk scene comes before the picture in
                // currentEvents.
                this.currentEvents.Add(event1);
                this.currentEvents.Add(event2);

                // Counter goes from 1 to 2, arming keyGet.
                this.eventP2_teaCheckNum++;
                return true;
            }
            else
            { return false; }
        }
        /// <summary>
        /// Third tea bowl examination (counter 2). It queues three events: the walk-and-fall scene,
        /// a key picture, and a resume scene that grants the key.
        /// </summary>
        protected bool checkEventInWalk_P2_teaCheck_keyGet()
        {
            if (eventP2_teaCheckNum == 2 &&
                this.isInTeaPos() == true)
            {
                // Explicit per-balloon durations of 0, 1800 and 1200 are given for the three
                // steps, matching the three inner lists used below.
                List<double> balloonDurationList = new List<double>();
                balloonDurationList.Add(0);
                balloonDurationList.Add(1800);
                balloonDurationList.Add(1200);

                EventSerialBalloonWalk event1 = new EventSerialBalloonWalk(
                    this
                    , this.getBalloonInTeaCheck_keyGetP2_1()
                    , balloonDurationList);

                event1.setFigure(this.currentFigure3D);
                event1.setFadeout(true);
                // Step two plays one footstep at 0. Step three plays a footstep at 0 and "fall2"
                // at 1800, after the "hit" action at 1500.
                event1.setSound(
                    new List<List<string>>()
                    {
                        new List<string>()
                        , new List<string> {"footstep_walk_in_noloop_4"}
                        , new List<string>
                            { "footstep_walk_in_noloop_3"
                            , "fall2" } }
                    , new List<List<double>>()
                    {
                        new List<double>()
                        , new List<double> { 0 }
                        , new List<double> { 0
                            , 1800 } });
                // Step 1 moves to Pos1 facing 1.5π over 500. Step 2 turns to 0.5π at Pos1 (0 to
                // 500), then walks to Pos2 from 510 for 2500. Step 3 turns back to 1.5π at Pos2,
                // then walks to Pos3 from 510 for 1500. Each 510 start begins 10 after the
                // 500-long turn ends.
                event1.setFigurePos(new List<List<Vector3>>
                    {
                        new List<Vector3> 
                        { checkEventInWalk_P2_teaCheck_keyGet_Pos1 }
                        , new List<Vector3>
                        { checkEventInWalk_P2_teaCheck_keyGet_Pos1
                        , checkEventInWalk_P2_teaCheck_keyGet_Pos2 }
                        , new List<Vector3>
                        { checkEventInWalk_P2_teaCheck_keyGet_Pos2
                        , checkEventInWalk_P2_teaCheck_keyGet_Pos3 } }
                    , new List<List<float>>
                    {
                        new List<float> { MathHelper.Pi * 1.5f }
                        , new List<float> { MathHelper.Pi * 0.5f, MathHelper.Pi * 0.5f }
                        , new List<float> { MathHelper.Pi * 1.5f, MathHelper.Pi * 1.5f } }
                    , new List<List<bool>>
                    {
                        new List<bool> { true }
                        , new List<bool> { true, true }
                        , new List<bool> { true, true } }
                    , new List<List<double>>
                    {
                        new List<double> { 0 }
                        , new List<double> { 0, 510 }
                        , new List<double> { 0, 510 } }
                    , new List<List<double>> 
                    {
                        new List<double> { 500 }
                        , new List<double> { 500, 2500 }
                        , new List<double> { 500, 1500 } });

                // The off-position test is made against Pos1, the first target of the scene.
                bool noTurnFlag = (this.currentFigure3D.Position3D.x != checkEventInWalk_P2_teaCheck_keyGet_Pos1.X || this.currentFigure3D.Position3D.y != checkEventInWalk_P2_teaCheck_keyGet_Pos1.Y || this.currentFigure3D.Position3D.z != checkEventInWalk_P2_teaCheck_keyGet_Pos1.Z)
                    || (Math.PI * 1.5 - 0.1 < this.currentFigure3D.Rotation && this.currentFigure3D.Rotation < Math.PI * 1.5 + 0.1) == false;

                List<List<string>> actions = new List<List<string>>()
                    { new List<string>(), new List<string>(), new List<string>() };
                List<List<double>> actionTimes
                    = new List<List<double>>() { new List<double>(), new List<double>(), new List<double>() };
                if (noTurnFlag == true)
                {
                    actions[0].Add("walk");
                    actions[0].Add("default");
                    actionTimes[0].Add(0);
                    actionTimes[0].Add(500);
                }
                // The pick-up pose starts at 550, and the "tea" tool is attached later, at 1200.
                actions[0].Add("defaultToHave_default");
                actionTimes[0].Add(550);
                // While carrying the tea in step two the figure walks from 0, settles at 2500 and
                // plays "have_cock" at 3000.
                actions[1].Add("have_walk");
                actions[1].Add("have_default");
                actions[1].Add("have_cock");
                actionTimes[1].Add(0);
                actionTimes[1].Add(2500);
                actionTimes[1].Add(3000);
                // In step three the figure walks with the tea, "hit" plays at 1500 and
                // "hitToDefault" at 2000. The tea tool is removed at 1500, together with the hit.
                actions[2].Add("have_walk");
                actions[2].Add("hit");
                actions[2].Add("hitToDefault");
                actionTimes[2].Add(0);
                actionTimes[2].Add(1500);
                actionTimes[2].Add(2000);
                event1.setAction(actions, actionTimes);

                event1.setToolAdd(
                    new List<List<string>>()
                    { new List<string> { "tea" },
                        new List<string>(),
                        new List<string>() }
                    , new List<List<double>>()
                    { new List<double> { 1200 },
                        new List<double>(),
                        new List<double>() });
                event1.setToolRemove(
                    new List<List<string>>()
                    { new List<string>(),
                        new List<string>(),
                        new List<string> { "tea" } }
                    , new List<List<double>>()
                    { new List<double>(),
                        new List<double>(),
                        new List<double> { 1500 } });
                // event1 passes tokonoma_tana_notea in the second list, while event3 passes it in
                // the first list. The two events therefore switch this room object in opposite
                // directions.
                event1.setRoomObjectVisible(
                    new List<string>()
                    , new List<string>()
                    { "tokonoma_tana_notea" });
                // The switch happens at 1200, the same time the tea tool is added to the figure.
                event1.setRoomObjectVisibleTime(
                    1200);

                // All three step durations of the key picture event are 0.
                List<double> durationList = new List<double>();
                durationList.Add(0);
                durationList.Add(0);
                durationList.Add(0);
                EventSerialBalloonPict event2 = new EventSerialBalloonPict(
                    this
                    , this.getBalloonInTeaCheck_keyGetP2_2()
                    , durationList
                    , this.Game.Content.Load<Texture2D>("room1/event/P2_getKey")
                    , new Vector2(0, 0));

                // event3 resets the figure to crouch at Pos1 facing 1.5π while holding the tea.
                // The scene resumes from this fixed pose no matter where event1's step three left
                // the figure.
                EventSerialBalloonWalk event3 = new EventSerialBalloonWalk(
                    this
                    , this.getBalloonInTeaCheck_keyGetP2_3());

                event3.setFigure(this.currentFigure3D);
                event3.setFigureInitAction("crouch");
                event3.setFigureInitPos(
                    checkEventInWalk_P2_teaCheck_keyGet_Pos1
                    , MathHelper.Pi * 1.5f);
                event3.setFigureInitTools(
                    new List<string> { "tea" });
                // Stands up at 100, takes the holding pose at 2000 and returns to default at 3000.
                // The tea is removed at 2500, between the last two actions.
                event3.setAction(new List<List<string>>()
                { new List<string>
                    { "crouchToDefault"
                        , "defaultToHave_default"
                        , "have_defaultToDefault"} }
                    , new List<List<double>>()
                { new List<double>
                    { 100
                        , 2000
                        , 3000 } });
                event3.setToolRemove(new List<List<string>>()
                { new List<string> { "tea" } }
                    , new List<List<double>>()
                { new List<double> { 2500 } });
                // haveKey is set here, when the events are queued, before any of them has played.
                this.haveKey = true;
                // The three lists are parallel and each has one entry: the item name from keyName,
                // its menu image path and its description text.
                event3.setAddItems(
                    new List<string>() { keyName },
                    new List<string>() { "room1/menu/key" },
                    new List<string>() { "何の変哲もない鍵。" });
                event3.setRoomObjectVisible(
                    new List<string>()
                    { "tokonoma_tana_notea" }
                    , new List<string>());
                // At 2500, the same time the tea leaves the figure's hand, event3 switches
                // tokonoma_tana_notea back the other way.
                event3.setRoomObjectVisibleTime(
                    2500);

                // The order matters: event1, then the key picture, then the resume scene.
                this.currentEvents.Add(event1);
                this.currentEvents.Add(event2);
                this.currentEvents.Add(event3);

                // Counter goes from 2 to 3, so keyGet cannot match again. eventP2_getKey arms
                // postGet.
                this.eventP2_teaCheckNum++;
                this.eventP2_getKey = true;
                return true;
            }
            else
            { return false; }
        }
        /// <summary>
        /// Matches whenever the key has been obtained and the player is at the tea bowl. The event
        /// has no figure or actions, so only the balloons play.
        /// </summary>
        protected bool checkEventInWalk_P2_teaCheck_postGet()
        {
            if (eventP2_getKey == true &&
                this.isInTeaPos() == true)
            {
                EventSerialBalloonWalk event_ = new EventSerialBalloonWalk(
                    this
                    , this.getBalloonInTeaCheck_postGetP2());

                this.currentEvents.Add(event_);

                // The counter is assigned 4 directly rather than incremented, so it ends at the
                // same value however many times this runs.
                this.eventP2_teaCheckNum = 4;
                return true;
            }
            else
            { return false; }
        }
        #endregion
        #region 外
        /// <summary>
        /// Matches while the outside item has not been obtained. "wonder" plays at 700 in the first
        /// of two steps, and the second step has no actions.
        /// </summary>
        protected bool checkEventInWalk_P2_outsideCheck_preGet()
        {
            if (eventP2_outsideGet == false &&
                this.isInOutsidePos() == true)
            {
                EventSerialBalloonWalk event_ = new EventSerialBalloonWalk(
                    this
                    , this.getBalloonInOutsideCheck_preGetP2());

                event_.setFigure(this.currentFigure3D);
                event_.setAction(
                    new List<List<string>>()
                    {
                        new List<string>() { "wonder" },
                        new List<string>()
                    }
                    , new List<List<double>>()
                    {
                        new List<double>() { 700 },
                        new List<double>()
                    });

                this.currentEvents.Add(event_);

                // Like the other _preGet/_preUse flags, this one is not read by the condition
                // above.
                this.eventP2_outsideCheck_preGet = true;
                return true;
            }
            else
            { return false; }
        }
        /// <summary>
        /// The mirror case once eventP2_outsideGet is true. It uses a single step with "wonder" at
        /// 700 and the post-get balloon texts.
        /// </summary>
        protected bool checkEventInWalk_P2_outsideCheck_postGet()
        {
            if (eventP2_outsideGet == true &&
                this.isInOutsidePos() == true)
            {
                EventSerialBalloonWalk event_ = new EventSerialBalloonWalk(
                    this
                    , this.getBalloonInOutsideCheck_postGetP2());

                event_.setFigure(this.currentFigure3D);
                event_.setAction(
                    new List<List<string>>()
                    {
                        new List<string>() { "wonder" },
                    }
                    , new List<List<double>>()
                    {
                        new List<double>() { 700 }
                    });

                this.currentEvents.Add(event_);

                // Records that the post-get scene was queued. The condition above does not test
                // this flag.
                this.eventP2_outsideCheck_postGet = true;
                return true;
            }
            else
            { return false; }
        }
        #endregion
        #endregion
        #endregion
    }
}
