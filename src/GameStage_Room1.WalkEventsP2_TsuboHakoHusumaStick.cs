/*
 * Event checks for walking in room 1: each method tests progress flags plus a position predicate
 * and, if both hold, builds one or more balloon events, appends them to currentEvents, sets a
 * progress flag and returns true; otherwise it returns false and changes nothing. The events are
 * configured through parallel lists: animation names paired by index with time values, sound names
 * with times, and placements made of position, facing, a bool, preparation time and movement time,
 * grouped into outer slots. The flags chain the checks: eventP2_tsuboUseMizusashi gates
 * eventP2_tsuboMove, which opens the box checks, and eventP2_hakoUseKey leads to
 * eventP2_hakoGetHimawari. The stick checks are chosen by the value of eventP2_stickNum.
 */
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
    /// <summary>
    /// 実際に第l部屋を表現するためのクラス
    /// </summary>
    public partial class GameStage_Room1 :GameStage_Room
    {
        /// <summary>
        /// Eventチェック : 壺調べ（使用前）
        /// </summary>
        protected bool checkEventInWalk_P2_tsuboCheck_preUse()
        {
            // Fires only while eventP2_tsuboUseMizusashi is false and the figure is at the
            // isInHakoTsuboPos spot; eventP2_tsuboCheck_preUse is not part of the test, so the
            // event can be queued again on every later check that passes.
            if (!eventP2_tsuboUseMizusashi && isInHakoTsuboPos())
            {
                EventSerialBalloonWalk e = new EventSerialBalloonWalk(this, getBalloonInTsuboCheck_preUseP2());
                e.setFigure(currentFigure3D);
                List<List<String>> ls = new List<List<String>>();
                List<String> ls1 = new List<String>();
                List<String> ls2 = new List<String>();
                List<List<Double>> ld = new List<List<Double>>();
                List<Double> ld1 = new List<double>();
                List<Double> ld2 = new List<double>();
                // The actions go in the second slot and the first slot stays empty. Names and
                // times are paired by index: defaultToCrouch at 0 and crouchToDefault at 1000, so
                // the crouch is held for 1000.
                ls2.Add("defaultToCrouch"); ld2.Add(0d);
                ls2.Add("crouchToDefault"); ld2.Add(1000d); //timeInterval_1
                ls.Add(ls1); ls.Add(ls2);
                ld.Add(ld1); ld.Add(ld2);
                e.setAction(ls, ld);
                currentEvents.Add(e);
                // The flag is only written here, not read.
                eventP2_tsuboCheck_preUse = true;
                return true;
            }
            else return false;
        }

        /// <summary>
        /// Eventチェック : 壺を退かす
        /// </summary>
        protected bool checkEventInWalk_P2_tsuboMove()
        {
            // Needs eventP2_tsuboUseMizusashi, so it takes over once
            // checkEventInWalk_P2_tsuboCheck_preUse stops matching. After eventP2_tsuboMove is set
            // below, this test fails and the checks gated on eventP2_tsuboMove can pass.
            if (eventP2_tsuboUseMizusashi && !eventP2_tsuboMove && isInHakoTsuboPos())
            {
                // The first event fades out and hands over to the picture event queued after it.
                EventSerialBalloonWalk eventBalloon1 = new EventSerialBalloonWalk(this, getBalloonInTsuboMoveP2_1());
                eventBalloon1.setFadeout(true);

                // Shows the room/black texture at the screen origin while the drag and fall sounds
                // play.
                EventSerialBalloonPict eventBalloon2 = new EventSerialBalloonPict(
                    this,
                    getBalloonInTsuboMoveP2_2(),
                    Game.Content.Load<Texture2D>("room/black"),
                    new Vector2(0, 0));
                eventBalloon2.setFigure(currentFigure3D);
                //figureの位置設定
                List<List<Vector3>> ls1 = new List<List<Vector3>>();//実際のfigureの移動位置
                List<Vector3> ls2 = new List<Vector3>();
                List<List<float>> ls3 = new List<List<float>>();//実際のfigureの向き
                List<float> ls4 = new List<float>();
                List<List<bool>> ls5 = new List<List<bool>>();//実際のfigureの位置変更を可能とするか否か
                List<bool> ls6 = new List<bool>();
                List<List<double>> ls7 = new List<List<double>>();//実際のfigureの準備時間
                List<double> ls8 = new List<double>();
                List<List<double>> ls9 = new List<List<double>>();//実際のfigureの移動時間
                List<double> ls10 = new List<double>();
                // One placement moves the figure to (140, 13, 210) facing PI/2, with 0 preparation
                // and 100 movement time; each single-element inner list forms one slot.
                ls2.Add(new Vector3(140, 13, 210)); ls4.Add((float)(Math.PI / 2)); ls6.Add(true); ls8.Add(0); ls10.Add(100);
                ls1.Add(ls2); ls3.Add(ls4); ls5.Add(ls6); ls7.Add(ls8); ls9.Add(ls10);
                eventBalloon2.setFigurePos(ls1, ls3, ls5, ls7, ls9);
                //eventBalloon2_1の効果音
                List<List<String>> soundNames = new List<List<String>>();
                List<String> effectList = new List<String>();
                // Three drag sounds, then a fall, paired by index with the times below: drag at
                // 700, 1300 and 1700, fall at 2200.
                effectList.Add("drag");
                effectList.Add("drag");
                effectList.Add("drag");
                effectList.Add("fall");

                List<List<double>> soundTimes = new List<List<double>>();
                List<double> time = new List<double>();
                time.Add(700);
                time.Add(1300);
                time.Add(1700);
                time.Add(2200);
                // Copies of effectList and time are stored, so later edits to the local lists
                // would not reach the event.
                soundNames.Add(new List<string>(effectList));
                soundTimes.Add(new List<double>(time));
                eventBalloon2.setSound(soundNames,soundTimes);

                // The room object names are split into two lists passed separately. hako_notsubo
                // goes in the second list here and in the first list in
                // checkEventInWalk_P2_hako_himawariGet. hako_nohimawari and tokonoma_hako_open are
                // the reverse, so these two events switch the same objects in opposite directions.
                List<String> xList = new List<String>();
                List<String> xListHaveTsubo = new List<String>();
                xList.Add("tokonoma");
                xListHaveTsubo.Add("tokonoma_tsubo_move");
                xList.Add("tokonoma_hako_open");
                xList.Add("tsubo_hako");
                xList.Add("tsubo_water_lave");
                xListHaveTsubo.Add("hako_notsubo");
                xList.Add("hako_open");
                xList.Add("hako_nohimawari");
                xListHaveTsubo.Add("tsubo_move");

                eventBalloon2.setRoomObjectVisible(xList, xListHaveTsubo);
                // The flag is set before getWalkRects runs, so the rectangles are gathered with
                // eventP2_tsuboMove already true; the event receives that snapshot through
                // setWalkRects.
                eventP2_tsuboMove = true;
                List<Rectangle> tmpRectL = new List<Rectangle>();
                List<int> tmpInt = new List<int>();
                getWalkRects(tmpRectL, tmpInt);
                eventBalloon2.setWalkRects(tmpRectL, tmpInt);

                // The fade-out balloon is added before the picture event, so the two sit in that
                // order in currentEvents.
                currentEvents.Add(eventBalloon1);
                currentEvents.Add(eventBalloon2);
                return true;
            }
            else return false;
        }


        /// <summary>
        /// Eventチェック : 壺調べ（使用後）
        /// </summary>
        protected bool checkEventInWalk_P2_tsuboCheck_postMove()
        {
            // Gated only on eventP2_tsuboMove and isInTsuboMovePos, not on its own flag, so it can
            // repeat on every passing check.
            if (eventP2_tsuboMove && isInTsuboMovePos())
            {
                EventSerialBalloonWalk e = new EventSerialBalloonWalk(this, getBalloonInTsuboCheck_postMoveP2());
                e.setFigure(currentFigure3D);
                List<List<String>> ls = new List<List<String>>();
                List<String> ls1 = new List<String>();
                List<List<Double>> ld = new List<List<Double>>();
                List<Double> ld1 = new List<double>();
                // One slot with a single wonder action at 0.
                ls1.Add("wonder"); ld1.Add(0);
                ls.Add(ls1);
                ld.Add(ld1);
                e.setAction(ls, ld);
                currentEvents.Add(e);
                eventP2_tsuboCheck_postMove = true;
                return true;
            }
            else return false;
        }

        /// <summary>
        /// Eventチェック : 箱調べ（使用前）
        /// </summary>
        protected bool checkEventInWalk_P2_hakoCheck_preUse()
        {
            // Reachable only between the pot move and the key use: it needs eventP2_tsuboMove and
            // a false eventP2_hakoUseKey, with the same position test as the pot checks.
            if (eventP2_tsuboMove && !eventP2_hakoUseKey && isInHakoTsuboPos())
            {
                EventSerialBalloonWalk e = new EventSerialBalloonWalk(this, getBalloonInHakoCheck_preUseP2());
                e.setFigure(currentFigure3D);
                List<List<String>> ls = new List<List<String>>();
                List<String> ls1 = new List<String>();
                List<List<Double>> ld = new List<List<Double>>();
                List<Double> ld1 = new List<double>();
                // Crouch at 0 and stand at 1500, a longer hold than the 1000 in
                // checkEventInWalk_P2_tsuboCheck_preUse.
                ls1.Add("defaultToCrouch"); ld1.Add(0);
                ls1.Add("crouchToDefault"); ld1.Add(1500);
                ls.Add(ls1);
                ld.Add(ld1);
                e.setAction(ls, ld);
                currentEvents.Add(e);
                eventP2_hakoCheck_preUse = true;
                return true;
            }
            else return false;
        }

        /// <summary>
        /// Eventチェック : 箱をあける、ひまわりをとる
        /// </summary>
        protected bool checkEventInWalk_P2_hako_himawariGet()
        {
            // Needs eventP2_hakoUseKey. Because eventP2_hakoGetHimawari is set at the end, this
            // test then fails and checkEventInWalk_P2_hakoCheck_postGet matches at the same spot
            // instead.
            if (eventP2_hakoUseKey && !eventP2_hakoGetHimawari && isInHakoTsuboPos())
            {
                EventSerialBalloonWalk e = new EventSerialBalloonWalk(
                    this, getBalloonInHako_getHimawariP2());
                e.setFigure(currentFigure3D);
                //配置設定
                e.setFigureInitPos(checkEventInWalk_P2_hako_himawariGet_Pos, (float)(Math.PI));
                e.setFadein(true);
                //フォロー設定
                List<List<String>> follows = new List<List<String>>();
                List<String> fol1 = new List<String>();
                List<String> fol2 = new List<String>();
                List<String> fol3 = new List<String>();
                List<List<double>> folDouble = new List<List<double>>();
                List<double> folD1 = new List<double>();
                List<double> folD2 = new List<double>();
                List<double> folD3 = new List<double>();

                // Three slots: get_bottom at 200 in the first, wonder at 800 in the second, and an
                // empty third.
                fol1.Add("get_bottom"); folD1.Add(200);
                fol2.Add("wonder"); folD2.Add(800); //timeInterval_footwork
                follows.Add(fol1);
                follows.Add(fol2);
                follows.Add(fol3);
                folDouble.Add(folD1);
                folDouble.Add(folD2);
                folDouble.Add(folD3);
                e.setAction(follows, folDouble);

                // haveHimawari is set as soon as the event is queued, while the menu item itself
                // is handed to the event through setAddItems.
                haveHimawari = true;
                List<string> names = new List<string>();
                List<string> imageNames = new List<string>();
                List<string> texts = new List<string>();
                // names, imageNames and texts are paired by index, one entry per item; here they
                // describe one item keyed by himawariName.
                names.Add(himawariName);
                imageNames.Add("room1/menu/himawari");
                texts.Add("木彫りのひまわりの花。少しドラゴンレーダーに似ている。");
                e.setAddItems(names, imageNames, texts);

                List<string> strList = new List<string>();
                List<string> strList2 = new List<string>();
                strList.Add("tsubo_hako");
                strList.Add("tsubo_water_lave");
                strList.Add("hako_notsubo");
                strList.Add("hako_open");
                strList2.Add("hako_nohimawari");
                strList2.Add("tokonoma_hako_open");
                e.setRoomObjectVisible(strList,strList2);
                e.setRoomObjectVisibleTime(2000);
                currentEvents.Add(e);
                eventP2_hakoGetHimawari = true;
                return true;
            }
            else return false;
        }

        /// <summary>
        /// Eventチェック : 箱調べ（入手後）
        /// </summary>
        protected bool checkEventInWalk_P2_hakoCheck_postGet()
        {
            // No flag of its own and no upper bound, so once eventP2_hakoGetHimawari is true,
            // every passing check at isInHakoTsuboPos queues this event.
            if (eventP2_hakoGetHimawari && isInHakoTsuboPos())
            {
                EventSerialBalloonWalk e = new EventSerialBalloonWalk(
                    this, getBalloonInHakoCheck_postGetP2());
                e.setFigure(currentFigure3D);
                List<List<String>> ls = new List<List<String>>();
                List<String> ls1 = new List<String>();
                List<String> ls2 = new List<String>();
                List<List<double>> ld = new List<List<double>>();
                List<double> ld1 = new List<double>();
                List<double> ld2 = new List<double>();
                // wonder at 1500 in the first slot; the second slot is left empty.
                ls1.Add("wonder"); ld1.Add(1500);
                ls.Add(ls1);
                ls.Add(ls2);
                ld.Add(ld1);
                ld.Add(ld2);
                e.setAction(ls, ld);
                currentEvents.Add(e);
                eventP2_hakoCheck_postGet = true;
                return true;
            }
            else return false;
        }

        /// <summary>
        /// Eventチェック : 襖調べ
        /// </summary>
        protected bool checkEventInWalk_P2_husumaCheck()
        {
            // Any nonzero eventP2_stickNum enables this, including 4 and negative values; only 0
            // blocks it.
            if (eventP2_stickNum != 0 && isInHusumaPos())
            {
                EventSerialBalloonWalk e = new EventSerialBalloonWalk(this, getBalloonInHusumaCheckP2());
                e.setFigure(currentFigure3D);
                //配置設定
                List<List<Vector3>> li = new List<List<Vector3>>();
                List<Vector3> lv = new List<Vector3>();

                List<List<float>> lf = new List<List<float>>();
                List<float> f = new List<float>();

                List<List<bool>> lb = new List<List<bool>>();
                List<bool> b = new List<bool>();

                List<List<double>> l1 = new List<List<double>>();
                List<double> l2 = new List<double>();

                List<List<double>> l3 = new List<List<double>>();
                List<double> l4 = new List<double>();

                // One placement in the first slot: the target position facing PI, 0 preparation
                // and 500 movement time. Each list also gets an empty second slot, matching the
                // two-slot sound and action lists below.
                lv.Add(checkEventInWalk_P2_husumaCheck_Pos);
                f.Add((float)Math.PI);
                b.Add(true);
                l2.Add(0);
                l4.Add(500);

                li.Add(lv); li.Add(new List<Vector3>());
                lf.Add(f); lf.Add(new List<float>());
                lb.Add(b); lb.Add(new List<bool>());
                l1.Add(l2); l1.Add(new List<double>());
                l3.Add(l4); l3.Add(new List<double>());
                e.setFigurePos(li, lf, lb, l1, l3);

                //effectの設定
                List<List<String>> li_1 = new List<List<String>>();
                // Three notOpen sounds at 700, 1300 and 1600 in the first slot, none in the
                // second.
                string[] ls_0 = { "notOpen", "notOpen", "notOpen" };
                li_1.Add(new List<string>(ls_0));
                li_1.Add(new List<string>());

                List<List<double>> ld = new List<List<double>>();
                double[] ld_0 = { 700, 1300, 1600 };
                ld.Add(new List<double>(ld_0));
                ld.Add(new List<double>());

                e.setSound(li_1, ld);

                List<List<String>> ls = new List<List<String>>();
                List<String> ls1 = new List<String>();
                List<String> ls2 = new List<String>();
                List<List<double>> ld3 = new List<List<double>>();
                List<double> ld4 = new List<double>();
                List<double> ld5 = new List<double>();

                // The walk-in is skipped only if the figure already stands exactly at the target
                // (exact float equality) and faces within 0.1 of PI; the bounds are PI - 0.1 and
                // PI + 0.1. Example: a figure elsewhere gets walk 0, default 500, defaultToNotOpen
                // 550 and notOpenToDefault 1700, while a figure already in place gets only the
                // last two.
                if (!(currentFigure3D.Position3D.x == checkEventInWalk_P2_husumaCheck_Pos.X &&
                    (currentFigure3D.Position3D.y == checkEventInWalk_P2_husumaCheck_Pos.Y) &&
                    (currentFigure3D.Position3D.z == checkEventInWalk_P2_husumaCheck_Pos.Z) &&
                    (3.041592653589793 < currentFigure3D.Rotation) &&
                    (currentFigure3D.Rotation < 3.241592653589793)))
                {
                    // walk at 0 and default at 500 line up with the 500 movement time given to
                    // setFigurePos.
                    ls1.Add("walk"); ld4.Add(0);
                    ls1.Add("default"); ld4.Add(500);
                }
                ls1.Add("defaultToNotOpen"); ld4.Add(550);
                ls1.Add("notOpenToDefault"); ld4.Add(1700);
                // cock at 1200 in the second slot runs alongside the first-slot actions.
                ls2.Add("cock"); ld5.Add(1200);
                ls.Add(ls1); ls.Add(ls2);
                ld3.Add(ld4); ld3.Add(ld5);
                e.setAction(ls, ld3);

                currentEvents.Add(e);
                eventP2_husumaCheck = true;
                return true;
            }
            else return false;
        }

        /// <summary>
        /// Eventチェック : 落ちた襖につまずく
        /// </summary>
        protected bool checkEventInWalk_P2_stickCheck_preGet()
        {
            // Only when eventP2_stickNum is exactly 4. Values 1 to 3 match
            // checkEventInWalk_P2_stickCheck_postGet instead, and values below 4 with a false
            // eventP2_stickGet match checkEventInWalk_P2_stickGet.
            if (eventP2_stickNum == 4 && isInStickPos())
            {
                List<double> l = new List<double>();
                // A single value, 2000, is passed as the constructor's third argument; the second
                // event in checkEventInWalk_P2_stickGet gets the same list.
                l.Add(2000); //timeInterval_1
                EventSerialBalloonWalk e = new EventSerialBalloonWalk(this, getBalloonInStickCheck_preGetP2(), l);
                e.setFigure(currentFigure3D);
                //配置設定
                List<List<Vector3>> li = new List<List<Vector3>>();
                List<Vector3> lv = new List<Vector3>();

                List<List<float>> lf = new List<List<float>>();
                List<float> f = new List<float>();

                List<List<bool>> lb = new List<List<bool>>();
                List<bool> b = new List<bool>();

                List<List<double>> l1 = new List<List<double>>();
                List<double> l2 = new List<double>();

                List<List<double>> l3 = new List<List<double>>();
                List<double> l4 = new List<double>();

                lv.Add(checkEventInWalk_P2_stickCheck_Pos);
                f.Add((float)Math.PI);
                b.Add(true);
                l2.Add(0);
                l4.Add(500);

                // Unlike the husuma and stick-get events, these lists have one slot only, with no
                // empty second slot.
                li.Add(lv);
                lf.Add(f);
                lb.Add(b);
                l1.Add(l2);
                l3.Add(l4);
                e.setFigurePos(li, lf, lb, l1, l3);


                //effectの設定
                List<List<String>> li_1 = new List<List<String>>();
                // stick sounds at 1300, 1700 and 1900.
                string[] ls_0 = { "stick", "stick", "stick" };
                li_1.Add(new List<string>(ls_0));

                List<List<double>> ld = new List<List<double>>();
                double[] ld_0 = { 1300, 1700, 1900 };
                ld.Add(new List<double>(ld_0));

                e.setSound(li_1, ld);

                List<List<String>> ls = new List<List<String>>();
                List<String> ls1 = new List<String>();
                List<List<double>> ld2 = new List<List<double>>();
                List<double> ld3 = new List<double>();

                // Same in-place test as in checkEventInWalk_P2_husumaCheck, here against
                // checkEventInWalk_P2_stickCheck_Pos.
                if (!(currentFigure3D.Position3D.x == checkEventInWalk_P2_stickCheck_Pos.X &&
                    (currentFigure3D.Position3D.y == checkEventInWalk_P2_stickCheck_Pos.Y) &&
                    (currentFigure3D.Position3D.z == checkEventInWalk_P2_stickCheck_Pos.Z) &&
                    (3.041592653589793 < currentFigure3D.Rotation) &&
                    (currentFigure3D.Rotation < 3.241592653589793)))
                {
                    ls1.Add("walk"); ld3.Add(0);
                    ls1.Add("default"); ld3.Add(500); //timeInterval_3
                }
                // With the walk-in the sequence is walk 0, default 500, defaultToNotOpen 550,
                // notOpenToDefault 2300 and wonder 2600; without it, the first two are dropped.
                // The pose is held for 1750 here, against 1150 in the husuma check.
                ls1.Add("defaultToNotOpen"); ld3.Add(550);
                ls1.Add("notOpenToDefault"); ld3.Add(2300);
                ls1.Add("wonder"); ld3.Add(2600); //timeInterval_5
                ls.Add(ls1);
                ld2.Add(ld3);
                e.setAction(ls, ld2);
                currentEvents.Add(e);
                eventP2_stickCheck_preGet = true;
                return true;
            }
            else return false;
        }

        /// <summary>
        /// Eventチェック : 棒の入手
        /// </summary>
        protected bool checkEventInWalk_P2_stickGet()
        {
            // Covers every eventP2_stickNum below 4, including 0, while eventP2_stickGet is false.
            // Setting that flag below stops a repeat.
            if (4 > eventP2_stickNum && !eventP2_stickGet && isInStickPos())
            {
                // Two events: e walks the figure to the stick position, then e2 plays the pickup
                // with the figure already placed there.
                EventSerialBalloonWalk e = new EventSerialBalloonWalk(this, getBalloonInStickGetP2_1());
                e.setFigure(currentFigure3D);
                //配置設定
                List<List<Vector3>> li = new List<List<Vector3>>();
                List<Vector3> lv = new List<Vector3>();

                List<List<float>> lf = new List<List<float>>();
                List<float> f = new List<float>();

                List<List<bool>> lb = new List<List<bool>>();
                List<bool> b = new List<bool>();

                List<List<double>> l1 = new List<List<double>>();
                List<double> l2 = new List<double>();

                List<List<double>> l3 = new List<List<double>>();
                List<double> l4 = new List<double>();

                lv.Add(checkEventInWalk_P2_stickGet_Pos);
                f.Add((float)Math.PI);
                b.Add(true);
                l2.Add(0);
                l4.Add(500);//時間間隔

                li.Add(lv); li.Add(new List<Vector3>());
                lf.Add(f); lf.Add(new List<float>());
                lb.Add(b); lb.Add(new List<bool>());
                l1.Add(l2); l1.Add(new List<double>());
                l3.Add(l4); l3.Add(new List<double>());
                e.setFigurePos(li, lf, lb, l1, l3);

                //フォロー設定
                List<List<String>> ls = new List<List<String>>();
                List<String> ls1 = new List<String>();
                List<List<double>> ld2 = new List<List<double>>();
                List<double> ld3 = new List<double>();
                // When the figure is already at checkEventInWalk_P2_stickGet_Pos facing PI, e gets
                // an empty action slot.
                if (!(currentFigure3D.Position3D.x == checkEventInWalk_P2_stickGet_Pos.X &&
                    (currentFigure3D.Position3D.y == checkEventInWalk_P2_stickGet_Pos.Y) &&
                    (currentFigure3D.Position3D.z == checkEventInWalk_P2_stickGet_Pos.Z) &&
                    (3.041592653589793 < currentFigure3D.Rotation) &&
                    (currentFigure3D.Rotation < 3.241592653589793)))
                {
                    ls1.Add("walk"); ld3.Add(0);
                    ls1.Add("default"); ld3.Add(500); //timeInterval_1
                }
                ls.Add(ls1);
                ld2.Add(ld3);
                e.setAction(ls, ld2);

                //フォロー設定
                List<double> l = new List<double>();
                l.Add(2000);
                // e2 starts at the same position and facing that e moved the figure to, so the
                // figure keeps its place between the two events.
                EventSerialBalloonWalk e2 = new EventSerialBalloonWalk(this, getBalloonInStickGetP2_2(), l);
                e2.setFigure(currentFigure3D);
                e2.setFigureInitPos(checkEventInWalk_P2_stickGet_Pos, (float)Math.PI);
                List<List<String>> li_1 = new List<List<String>>();
                // One stick sound at 300 while get_bottom starts at 0.
                string[] ls_0 = { "stick" };
                li_1.Add(new List<string>(ls_0));

                List<List<double>> ld = new List<List<double>>();
                double[] ld_0 = { 300 };
                ld.Add(new List<double>(ld_0));
                e2.setSound(li_1, ld);

                List<List<String>> ls3 = new List<List<String>>();
                List<String> ls4 = new List<String>();
                List<List<double>> ld4 = new List<List<double>>();
                List<double> ld5 = new List<double>();

                ls4.Add("get_bottom"); ld5.Add(0);
                ls3.Add(ls4);
                ld4.Add(ld5);
                e2.setAction(ls3, ld4);

                // Set before checkEventInItem_P2_wallUse_setBackground fills the visibility lists,
                // so the stick already counts as taken if that helper reads this flag.
                eventP2_stickGet = true;
                //部屋情報の消去
                List<string> strList = new List<string>();
                List<string> strList2 = new List<string>();
                checkEventInItem_P2_wallUse_setBackground(strList, strList2);
                e2.setRoomObjectVisible(strList, strList2);
                e2.setRoomObjectVisibleTime(1000);

                currentEvents.Add(e);
                currentEvents.Add(e2);
                //メニュー画面に棒を加える
                haveStick = true;
                currentMenu.addItem(stickName, "room1/menu/stick", "襖を固定していた棒。持つとつんつんしたくなる。");
                return true;
            }
            else return false;
        }

        /// <summary>
        /// Eventチェック : 棒の入手後直接棒調べ
        /// </summary>
        protected bool checkEventInWalk_P2_stickCheck_postGet()
        {
            // Stick count 1 to 3 only; 0 and 4 are excluded. eventP2_stickGet is not tested.
            if (0 < eventP2_stickNum && eventP2_stickNum < 4 && isInStickPos())
            {
                EventSerialBalloonWalk e = new EventSerialBalloonWalk(this, getBalloonInStickCheck_postGetP2());
                e.setFigure(currentFigure3D);
                //フォロー設定
                List<List<String>> ls = new List<List<String>>();
                List<String> ls1 = new List<String>();
                List<List<double>> ld2 = new List<List<double>>();
                List<double> ld3 = new List<double>();
                // A single cock action at 1500.
                ls1.Add("cock"); ld3.Add(1500);
                ls.Add(ls1);
                ld2.Add(ld3);
                e.setAction(ls, ld2);
                currentEvents.Add(e);
                eventP2_stickCheck_postGet = true;
                return true;
            }
            else return false;
        }

        /// <summary>
        /// Eventチェック : 床の間の板を開ける
        /// </summary>
        protected bool checkEventInWalk_P2_tokonomaHutaOpen()
        {
            // Runs once, since eventP2_tokonomaHutaOpen is set below.
            if (!eventP2_tokonomaHutaOpen && isInTokonomaHutaPos())
            {
                // The position field is reassigned to (158, 13, 245) on each pass, before e3 uses
                // it as its start position.
                checkEventInWalk_P2_tokonomaHuta_Pos = new Vector3(158, 13, 245); //床の間前に移動させる
                EventSerialBalloonPict e1 = new EventSerialBalloonPict(
                    this,
                    getBalloonInTokonomaHutaOpenP2_1(),
                    Game.Content.Load<Texture2D>("room1/event/P2_tokonomaHutaOpen1"),
                    new Vector2(0, 0));
                // e1 does not fade out and e2 does not fade in, so the two pictures cut straight
                // from one to the other.
                e1.setFadeout(false);

                EventSerialBalloonPict e2 = new EventSerialBalloonPict(
                    this,
                    getBalloonInTokonomaHutaOpenP2_2(),
                    Game.Content.Load<Texture2D>("room1/event/P2_tokonomaHutaOpen2"),
                    new Vector2(0, 0));
                e2.setFadein(false);

                List<List<String>> soundNames = new List<List<String>>();
                // hutaOpen plays at 0 in e2.
                string[] ss = { "hutaOpen" };
                List<List<double>> soundTimes = new List<List<double>>();
                double[] t = { 0 };
                soundNames.Add(new List<string>(ss));
                soundTimes.Add(new List<double>(t));
                e2.setSound(soundNames, soundTimes);

                List<String> strList = new List<String>();
                List<String> strList2 = new List<String>();
                strList.Add("tokonoma_water1");
                strList.Add("tokonoma_momiji");
                strList.Add("tokonoma_nomomiji");
                strList2.Add("tokonoma_open");
                e2.setRoomObjectVisible(strList, strList2);
                // Set before getWalkRects, the same order as in checkEventInWalk_P2_tsuboMove.
                eventP2_tokonomaHutaOpen = true;
                //Walkrectの更新
                List<Rectangle> tmpRectL = new List<Rectangle>();
                List<int> tmpInt = new List<int>();
                getWalkRects(tmpRectL, tmpInt);
                e2.setWalkRects(tmpRectL, tmpInt);
                //フォローして終わり
                EventSerialBalloonWalk e3 = new EventSerialBalloonWalk(this, getBalloonInTokonomaHutaOpenP2_3());
                e3.setFigure(currentFigure3D);
                // e3 places the figure at the updated position facing 0.
                e3.setFigureInitPos(checkEventInWalk_P2_tokonomaHuta_Pos, 0);
                List<List<String>> follows = new List<List<String>>();
                List<String> fol1 = new List<String>();
                List<String> fol2 = new List<String>();
                List<String> fol3 = new List<String>();
                List<List<double>> folDouble = new List<List<double>>();
                List<double> folD1 = new List<double>();
                List<double> folD2 = new List<double>();
                List<double> folD3 = new List<double>();
                // Three slots, each starting one action at 0: wonder, defaultToCrouch and
                // crouchToDefault.
                fol1.Add("wonder"); folD1.Add(0);
                fol2.Add("defaultToCrouch"); folD2.Add(0);
                fol3.Add("crouchToDefault"); folD3.Add(0);
                follows.Add(fol1);
                follows.Add(fol2);
                follows.Add(fol3);
                folDouble.Add(folD1);
                folDouble.Add(folD2);
                folDouble.Add(folD3);
                e3.setAction(follows, folDouble);

                // Queued in order: e1, e2, e3.
                currentEvents.Add(e1);
                currentEvents.Add(e2);
                currentEvents.Add(e3);
                return true;
            }
            else
            {
                return false;
            }
        }
    }
}
