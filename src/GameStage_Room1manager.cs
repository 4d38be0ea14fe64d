/*
 * Holds one room stage's fixed data and its state-dependent helpers. A static constructor fills
 * shared item names, walkable floor rectangles with matching height arrays, and event positions.
 * Instance methods build speech-balloon lists for scripted steps, test whether the figure is near
 * fixed spots, and assemble the current floor from the progress flags. getWalkRects reads
 * eventP2_tsuboMove, eventP2_hakoUseKey, eventP2_tokonomaHutaOpen and eventP2_husumaOpen, so the
 * walkable area changes as those flags are set. _save and _load must list the fields in the same
 * order, because the saved text is positional and has no keys.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Storage;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Media;
using DebugSample;

/**
 * ゲームステージ i室編 クラス
 **/
namespace MayonakaMayoiga
{
    /// <summary>
    /// i室編
    /// </summary>
    public partial class GameStage_Room1 : GameStage_Room
    {
        /**
         * 進行フェーズ
         **/
        private enum phase_room1
        {
            /// <summary>
            /// The values are explicit because _save writes the phase as its int and _load casts
            /// that int back; renumbering would make older save data load as a different phase.
            /// </summary>
            P1_checkClosed = 0,
            P2_openHusuma = 1,
            P3_openedHusuma = 2,
        }

        /**
         * アイテム名・床情報・イベント位置の初期化
         **/
        static GameStage_Room1()
        {
            //アイテム名
            mizusashiWaterName = "水の入った水差し";
            // Every field set here is static, so this runs once before the type is first used and
            // all instances share these arrays; getWalkRects copies their Rectangle values into
            // the caller's lists.
            mizusashiNowaterName = "空っぽの水差し";
            sakuraName = "桜";
            himawariName = "ひまわり";
            momiziName = "紅葉";
            matsuName = "松";
            keyName = "鍵";
            stickName = "つっかえ棒";

            //畳の床
            walkRect_tatami_around = new Rectangle[]
            {
                new Rectangle(1, 0, 199, 49),
                new Rectangle(1, 49, 56, 99),
                new Rectangle(155, 49, 45, 99),
                new Rectangle(1, 148, 199, 52),
            };
            // The four border rectangles are XNA (x, y, width, height). Together they ring the
            // room over x 1–200, y 0–200 and leave the middle block x 57–155, y 49–148 uncovered.
            // Each one gets height 0, with one height entry per rectangle.
            walkHeight_tatami_around = new int[] { 0, 0, 0, 0 };

            // getCircleRect and getCircleHeight both take 10 as their last argument; their results
            // are concatenated in parallel below, so the two arrays must have equal length for
            // rectangle i to keep height i.
            walkRect_cabudai = getCircleRect(new Vector3(106, 42, 99), 50, 10);
            walkHeight_cabudai = getCircleHeight(0, 10);

            // Concat keeps order, so walkRect_tatami is the four border pieces followed by the
            // walkRect_cabudai pieces, and walkHeight_tatami lines up with it index for index.
            // Both parts must already be assigned when these lines run.
            walkRect_tatami = walkRect_tatami_around.Concat(walkRect_cabudai).ToArray();
            walkHeight_tatami = walkHeight_tatami_around.Concat(walkHeight_cabudai).ToArray();

            //玄関の床
            walkRect_entrance = new Rectangle[]
            {
                new Rectangle(0, -50, 100, 50),
            };
            // The entrance strip spans y −50 to 0, just outside the room's y = 0 edge;
            // getWalkRects adds it only once eventP2_husumaOpen is set.
            walkHeight_entrance = new int[] { 0 };

            //床周りの通路の床
            walkRect_tokonoma_left = new Rectangle[]
            {
                new Rectangle(10, 200, 140, 12),
                new Rectangle(18, 212, 132, 18),
                new Rectangle(18, 230, 59, 42),
                new Rectangle(133, 230, 67, 42),
                new Rectangle(18, 272, 132, 28),
                new Rectangle(150, 200, 50, 61),
            };
            // The passage sits at height 13 instead of 0, and the event positions on it also use
            // 13 as their middle value, e.g. (30, 13, 225). The gap between (18,230,59,42) and
            // (133,230,67,42), x 77–133, y 230–272, is exactly the rectangle that isInHakoTsuboPos
            // tests.
            walkHeight_tokonoma_left = new int[] { 13, 13, 13, 13, 13, 13 };

            walkRect_tokonoma_left_tsubo_move = new Rectangle[]
            {
                new Rectangle(10, 200, 140, 12),
                new Rectangle(18, 212, 132, 18),
                new Rectangle(18, 230, 59, 42),
                new Rectangle(133, 230, 67, 42),
                new Rectangle(18, 272, 132, 28),
                new Rectangle(150, 200, 6, 40),
                new Rectangle(150, 240, 50, 21),
            };
            // This is the first layout except that the last rectangle (150,200,50,61) is split
            // into (150,200,6,40) and (150,240,50,21). That split removes the block x 156–200, y
            // 200–240, which is nearly the isInTsuboMovePos rectangle (156,198,43,42).
            walkHeight_tokonoma_left_tsubo_move = new int[] { 13, 13, 13, 13, 13, 13, 13 };

            walkRect_tokonoma_left_hako_open = new Rectangle[]
            {
                new Rectangle(10, 200, 140, 12),
                new Rectangle(18, 212, 132, 18),
                new Rectangle(18, 230, 59, 42),
                new Rectangle(133, 230, 67, 42),
                new Rectangle(18, 272, 132, 28),
                new Rectangle(150, 200, 6, 40),
                new Rectangle(150, 240, 50, 21),
            };
            // This holds the same seven rectangles and heights as the _tsubo_move layout, so once
            // eventP2_hakoUseKey is set the walkable area stays the same; getWalkRects uses it as
            // its third branch.
            walkHeight_tokonoma_left_hako_open = new int[] { 13, 13, 13, 13, 13, 13, 13 };

            walkRect_tokonoma_right = new Rectangle[]
            {
                new Rectangle(150, 261, 50, 39),
            };
            walkHeight_tokonoma_right = new int[] { 13 };

            walkRect_tokonoma_right_open = new Rectangle[]
            {
                new Rectangle(165, 261, 35, 16),
                new Rectangle(150, 277, 50, 23),
            };
            // Opening splits (150,261,50,39) into two pieces and leaves out the corner x 150–165,
            // y 261–277. That corner lies inside the isInTokonomaHutaPos rectangle
            // (145,257,24,24).
            walkHeight_tokonoma_right_open = new int[] { 13, 13 };

            //イベント位置
            initEventPos = new Vector3(28, 0, 70);
            // Positions are (x, height, z), where z follows the second coordinate of the floor
            // rectangles. Points on the tatami have height 0, points with z 215 or more lie on the
            // height-13 passage and use 13, and foodEat uses 12.
            P1_checkHusumaClosed_initPos = new Vector3(158, 0, 25);
            P1_checkHusumaClosed_husumaCheckPos = new Vector3(70, 0, 25);
            checkEventInWalk_P2_switchPush_pos = new Vector3(130, 0, 65);
            checkEventInWalk_P2_foodEat_pos = new Vector3(165, 12, 65);
            checkEventInWalk_P2_rightWallCheck_Pos = new Vector3(180, 0, 175);
            checkEventInWalk_P2_sakuraWallCheck_Pos = new Vector3(30, 0, 175);
            checkEventInWalk_P2_himawariWallCheck_Pos = new Vector3(30, 0, 125);
            checkEventInWalk_P2_momijiWallCheck_Pos = new Vector3(30, 0, 75);
            checkEventInWalk_P2_matsuWallCheck_Pos = new Vector3(30, 0, 25);
            checkEventInWalk_P2_teaCheck_preGet2_Pos = new Vector3(30, 13, 225);
            checkEventInWalk_P2_teaCheck_keyGet_Pos1 = new Vector3(30, 13, 218);
            checkEventInWalk_P2_teaCheck_keyGet_Pos2 = new Vector3(100, 13, 218);
            checkEventInWalk_P2_teaCheck_keyGet_Pos3 = new Vector3(70, 13, 218);
            checkEventInWalk_P2_hako_himawariGet_Pos = new Vector3(100, 13, 288);
            // The P2 husuma-check and open-husuma positions equal P1_checkHusumaClosed_initPos at
            // (158, 0, 25). The stick-check and open-husuma-break positions equal the husumaCheck
            // position at (70, 0, 25).
            checkEventInWalk_P2_husumaCheck_Pos = new Vector3(158, 0, 25);
            checkEventInWalk_P2_stickCheck_Pos = new Vector3(70, 0, 25);
            checkEventInWalk_P2_stickGet_Pos = new Vector3(70, 0, 15);
            checkEventInWalk_P2_openHusuma_Pos = new Vector3(158, 0, 25);
            checkEventInWalk_P2_openHusuma_break_Pos = new Vector3(70, 0, 25);
            // Each wall-use position equals its wall-check position, (30, 0, z) with z 175, 125,
            // 75 and 25, spaced 50 apart.
            checkEventInItem_P2_sakuraWallUse_Pos = new Vector3(30, 0, 175);
            checkEventInItem_P2_himawariWallUse_Pos = new Vector3(30, 0, 125);
            checkEventInItem_P2_momijiWallUse_Pos = new Vector3(30, 0, 75);
            checkEventInItem_P2_matsuWallUse_Pos = new Vector3(30, 0, 25);
            checkEventInItem_P2_tsubo_useMizusashi_Pos = new Vector3(140, 13, 215);
            checkEventInItem_P2_hako_useKey_Pos = new Vector3(100, 13, 215);
        }

        /**
         * 箱の鍵使用イベント１の時のバルーン取得
         **/
        protected List<Balloon> getBalloonInHako_useKeyP2_1()
        {
            // The returned list holds two clouds that share one anchor and appear in list order.
            List<Balloon> ret = new List<Balloon>();

            // The anchor is the screen point of the figure's top at the hako key-use position,
            // plus getPosDiff of that position's screen point, then moved 10 pixels up.
            Vector2 pos = currentFigure3D.getScreenPositionTop(checkEventInItem_P2_hako_useKey_Pos)
                + getPosDiff(currentFigure3D.getScreenPosition(checkEventInItem_P2_hako_useKey_Pos))
                + new Vector2(0, -10);

            ret.Add(new BalloonCloud(pos, 10.0f, 3.0f, "うふふ。\n何かいいものが入っているでしょうか", Game));
            ret.Add(new BalloonCloud(pos, 5.0f, 1.0f, "・・・えい", Game));

            return ret;
        }

        protected List<Balloon> getBalloonInHako_useKeyP2_2()
        {
            List<Balloon> ret = new List<Balloon>();

            // This later step uses a fixed screen point instead of the figure, so the balloon's
            // place does not depend on where the figure stands.
            Vector2 pos = new Vector2(600, 200);

            ret.Add(new BalloonCloud(pos, 8.0f, 2.0f, "おっ。\nこれは・・・！？", Game));

            return ret;
        }

        /**
         * 通路移動イベント１の時のバルーン取得
         **/
        protected List<Balloon> getBalloonInOutsideGetP2_1()
        {
            List<Balloon> ret = new List<Balloon>();

            // This anchors to the figure's current displayed top, 10 pixels up, rather than to an
            // event position.
            Vector2 pos = currentFigure3D.DisplayPositionTop + new Vector2(0, -10);

            ret.Add(new BalloonCloud(pos, 11.0f, 1.0f, "これで届くかな・・・？", Game));

            return ret;
        }

        protected List<Balloon> getBalloonInOutsideGetP2_2()
        {
            List<Balloon> ret = new List<Balloon>();

            // This middle step uses a fixed screen point, like the second hako step.
            Vector2 pos = new Vector2(300, 200);

            ret.Add(new BalloonCloud(pos, 3.0f, 1.0f, "えぃっ", Game));

            return ret;
        }

        protected List<Balloon> getBalloonInOutsideGetP2_3()
        {
            List<Balloon> ret = new List<Balloon>();

            // This is shifted 20 pixels right and 10 up from the figure's top, and it uses
            // BalloonExp instead of the BalloonCloud used in the two earlier steps.
            Vector2 pos = currentFigure3D.DisplayPositionTop + new Vector2(20, -10);

            ret.Add(new BalloonExp(pos, 6.0f, 1.0f, "桜を入手した", Game));
            return ret;
        }

        /**
         * i室床間扉開け確認イベント１の時のバルーン取得
         **/
        protected List<Balloon> getBalloonInTokonomaHuta_useMizusashi1P2_1()
        {
            List<Balloon> ret = new List<Balloon>();

            // This uses the same anchor pattern as getBalloonInHako_useKeyP2_1, built on
            // checkEventInWalk_P2_tokonomaHuta_UseMizusashi_Pos.
            Vector2 pos = currentFigure3D.getScreenPositionTop(checkEventInWalk_P2_tokonomaHuta_UseMizusashi_Pos)
                + getPosDiff(currentFigure3D.getScreenPosition(checkEventInWalk_P2_tokonomaHuta_UseMizusashi_Pos))
                + new Vector2(0, -10);

            ret.Add(new BalloonCloud(pos, 9.0f, 1.0f, "・・・いいのかな？", Game));
            // The BalloonBlank follows the cloud in the same list and needs no position.
            ret.Add(new BalloonBlank(Game));

            return ret;
        }

        protected List<Balloon> getBalloonInTokonomaHuta_useMizusashi2P2_1()
        {
            List<Balloon> ret = new List<Balloon>();

            // Only a BalloonBlank is returned, so no screen position is computed for this step.
            ret.Add(new BalloonBlank(Game));
            return ret;
        }

        protected List<Balloon> getBalloonInTokonomaHuta_useMizusashi2P2_2()
        {
            List<Balloon> ret = new List<Balloon>();

            // This uses a fixed screen point that does not depend on the figure.
            Vector2 pos = new Vector2(550, 500);

            ret.Add(new BalloonCloud(pos, 6.0f, 2.0f, "おっ。\nこれは・・？", Game));

            return ret;
        }

        /**
         * 各地点の当たり判定取得
         **/
        protected bool isInHusumaPos()
        {
            // Each isIn…Pos check pairs a fixed DoubleRectangle, in the same coordinates as the
            // walk rectangles, with a reach r taken from the figure's sizeX, and returns isCross
            // of the two. The husuma and stick rectangles differ only in their first value, 100.0
            // versus 10.0.
            DoubleRectangle rect = new DoubleRectangle(100.0, -4.0, 90.0, 4.0);
            // r is recomputed on every call, so it follows any change to sizeX; most checks here
            // use twice sizeX.
            double r = currentFigure3D.Position3D.sizeX * 2;

            return isCross(rect, r);
        }

        protected bool isInStickPos()
        {
            DoubleRectangle rect = new DoubleRectangle(10.0, -4.0, 90.0, 4.0);
            double r = currentFigure3D.Position3D.sizeX * 2;

            return isCross(rect, r);
        }

        //---------------------------------------

        protected bool isInSakuraWallPos()
        {
            // The four wall rectangles share every value but the second, which is 155, 108, 61 and
            // 14, 47 apart. Read like an XNA Rectangle, each range holds its wall-check z: 155–186
            // holds 175, 108–139 holds 125, 61–92 holds 75 and 14–45 holds 25.
            DoubleRectangle rect = new DoubleRectangle(-2.0, 155, 3.0, 31.0);
            double r = currentFigure3D.Position3D.sizeX * 2;

            return isCross(rect, r);
        }

        protected bool isInHimawariWallPos()
        {
            DoubleRectangle rect = new DoubleRectangle(-2.0, 108, 3.0, 31.0);
            double r = currentFigure3D.Position3D.sizeX * 2;

            return isCross(rect, r);
        }

        protected bool isInMomijiWallPos()
        {
            DoubleRectangle rect = new DoubleRectangle(-2.0, 61, 3.0, 31.0);
            double r = currentFigure3D.Position3D.sizeX * 2;

            return isCross(rect, r);
        }

        protected bool isInMatsuWallPos()
        {
            DoubleRectangle rect = new DoubleRectangle(-2.0, 14, 3.0, 31.0);
            double r = currentFigure3D.Position3D.sizeX * 2;

            return isCross(rect, r);
        }
        //---------------------------------------

        protected bool isInMizusashiPos()
        {
            DoubleRectangle rect = new DoubleRectangle(72, 97, 21, 21);
            // This uses 2.5 times sizeX instead of 2, a larger reach than most checks in this
            // class.
            double r = currentFigure3D.Position3D.sizeX * 2.5;

            return isCross(rect, r);
        }

        protected bool isInFoodPos()
        {
            DoubleRectangle rect = new DoubleRectangle(101, 79, 38, 46);
            double r = currentFigure3D.Position3D.sizeX * 2;

            return isCross(rect, r);
        }

        protected bool isInFoodEatedPos()
        {
            // The eaten-food rectangle (101,87,36,37) is smaller than the isInFoodPos one
            // (101,79,38,46), and both start at x 101.
            DoubleRectangle rect = new DoubleRectangle(101, 87, 36, 37);
            double r = currentFigure3D.Position3D.sizeX * 2;

            return isCross(rect, r);
        }

        protected bool isInSwitchPos()
        {
            DoubleRectangle rect = new DoubleRectangle(122, 68, 17, 17);
            // 5.5 times sizeX is the largest multiple used here, paired with a small 17 × 17
            // rectangle.
            double r = currentFigure3D.Position3D.sizeX * 5.5;

            return isCross(rect, r);
        }

        protected bool isInTeaPos()
        {
            // This covers x 6–16, y 210–231; the teaCheck event positions have z 218 to 225,
            // inside that range.
            DoubleRectangle rect = new DoubleRectangle(6, 210, 10, 21);
            double r = currentFigure3D.Position3D.sizeX * 2;

            return isCross(rect, r);
        }

        protected bool isInHakoTsuboPos()
        {
            // This is exactly the hole left in the passage floor, x 77–133, y 230–272, between two
            // walk rectangles.
            DoubleRectangle rect = new DoubleRectangle(77, 230, 56, 42);
            double r = currentFigure3D.Position3D.sizeX * 2;

            return isCross(rect, r);
        }

        protected bool isInTsuboMovePos()
        {
            DoubleRectangle rect = new DoubleRectangle(156, 198, 43, 42);
            double r = currentFigure3D.Position3D.sizeX * 2;

            return isCross(rect, r);
        }

        protected bool isInTokonomaHutaPos()
        {
            // This overlaps the corner x 150–165, y 261–277 that walkRect_tokonoma_right_open
            // leaves out.
            DoubleRectangle rect = new DoubleRectangle(145, 257, 24, 24);
            double r = currentFigure3D.Position3D.sizeX * 2;

            return isCross(rect, r);
        }

        protected bool isInOutsidePos()
        {
            // This covers x 0–8, y 209–290, along the left edge of the passage, whose walk
            // rectangles begin at x 10 and 18.
            DoubleRectangle rect = new DoubleRectangle(0, 209, 8, 81);
            double r = currentFigure3D.Position3D.sizeX * 2;

            return isCross(rect, r);
        }
        //---------------------------------------

        protected bool isInRightWallPos()
        {
            // This covers x 200–205, just past the tatami's right edge at 200; the right-wall
            // event at (180, 0, 175) has z inside 170–190.
            DoubleRectangle rect = new DoubleRectangle(200, 170, 5, 20);
            double r = currentFigure3D.Position3D.sizeX * 2;

            return isCross(rect, r);
        }

        //---------------------------------------

        /**
         * 歩ける床情報取得
         **/
        protected void getWalkRects(List<Rectangle> rects, List<int> heights)
        {
            //畳の床
            rects.AddRange(walkRect_tatami);
            // This appends to the caller's lists without clearing them, so reused lists must be
            // emptied first. Every branch appends rectangles and heights in pairs, which keeps
            // rects[i] matched with heights[i]. The tatami part is added unconditionally.
            heights.AddRange(walkHeight_tatami);

            //床周りの通路の床
            if (!eventP2_tsuboMove)
            {
                // The left passage has three layouts, chosen in order: the original one until
                // eventP2_tsuboMove is set, then the moved layout until eventP2_hakoUseKey is set,
                // then the _hako_open set. For example, tsuboMove true and hakoUseKey false gives
                // seven rectangles with x 156–200, y 200–240 missing.
                rects.AddRange(walkRect_tokonoma_left);
                heights.AddRange(walkHeight_tokonoma_left);
            }
            else if (!eventP2_hakoUseKey)
            {
                rects.AddRange(walkRect_tokonoma_left_tsubo_move);
                heights.AddRange(walkHeight_tokonoma_left_tsubo_move);
            }
            else
            {
                rects.AddRange(walkRect_tokonoma_left_hako_open);
                heights.AddRange(walkHeight_tokonoma_left_hako_open);
            }
            
            if (eventP2_tokonomaHutaOpen)
            {
                // Once eventP2_tokonomaHutaOpen is set, the right part switches to the two-piece
                // open layout.
                rects.AddRange(walkRect_tokonoma_right_open);
                heights.AddRange(walkHeight_tokonoma_right_open);
            }
            else
            {
                rects.AddRange(walkRect_tokonoma_right);
                heights.AddRange(walkHeight_tokonoma_right);
            }

            //玄関開けた後の床の高さ追加
            if (eventP2_husumaOpen)
            {
                // The entrance strip joins the floor only after eventP2_husumaOpen, which extends
                // the walkable area to y −50.
                rects.AddRange(walkRect_entrance);
                heights.AddRange(walkHeight_entrance);
            }
            else
            {
            }
        }

        /**
         * ゲームのセーブ処理
         **/
        protected override void _save(List<String> stageData)
        {
            // This writes 65 lines: a start marker, the phase as its int, eight have flags, eleven
            // P1 flags, forty-three P2 values and an end marker. Bools are written as
            // "True"/"False" and the two counters eventP2_stickNum and eventP2_teaCheckNum as
            // ints. Any added field must go at the same position in _load.
            stageData.Add("Room1 START ----------");
            stageData.Add(((int)currentPhase).ToString());
            stageData.Add(this.haveSakura.ToString());
            stageData.Add(this.haveHimawari.ToString());
            stageData.Add(this.haveMomiji.ToString());
            stageData.Add(this.haveMatsu.ToString());
            stageData.Add(this.haveStick.ToString());
            stageData.Add(this.haveKey.ToString());
            stageData.Add(this.haveMizusashi.ToString());
            stageData.Add(this.haveWater.ToString());
            stageData.Add(this.eventP1_husumaCheck.ToString());
            stageData.Add(this.eventP1_sakuraWallCheck.ToString());
            stageData.Add(this.eventP1_himawariWallCheck.ToString());
            stageData.Add(this.eventP1_momijiWallCheck.ToString());
            stageData.Add(this.eventP1_matsuWallCheck.ToString());
            stageData.Add(this.eventP1_mizusashiCheck.ToString());
            stageData.Add(this.eventP1_foodCheck.ToString());
            stageData.Add(this.eventP1_teaCheck.ToString());
            stageData.Add(this.eventP1_tsuboCheck.ToString());
            stageData.Add(this.eventP1_tokonomaHutaCheck.ToString());
            stageData.Add(this.eventP1_outsideCheck.ToString());
            stageData.Add(this.eventP2_husumaCheck.ToString());
            stageData.Add(this.eventP2_husumaOpen.ToString());
            stageData.Add(this.eventP2_stickCheck_preGet.ToString());
            stageData.Add(this.eventP2_stickGet.ToString());
            stageData.Add(this.eventP2_stickCheck_postGet.ToString());
            stageData.Add(this.eventP2_wallCheck.ToString());
            stageData.Add(this.eventP2_sakuraWallCheck_preUse.ToString());
            stageData.Add(this.eventP2_sakuraWallUse.ToString());
            stageData.Add(this.eventP2_sakuraWallCheck_postUse.ToString());
            stageData.Add(this.eventP2_himawariWallCheck_preUse.ToString());
            stageData.Add(this.eventP2_himawariWallUse.ToString());
            stageData.Add(this.eventP2_himawariWallCheck_postUse.ToString());
            stageData.Add(this.eventP2_momiziWallCheck_preUse.ToString());
            stageData.Add(this.eventP2_momiziWallUse.ToString());
            stageData.Add(this.eventP2_momiziWallCheck_postUse.ToString());
            stageData.Add(this.eventP2_matsuWallCheck_preUse.ToString());
            stageData.Add(this.eventP2_matsuWallUse.ToString());
            stageData.Add(this.eventP2_matsuWallCheck_postUse.ToString());
            stageData.Add(this.eventP2_stickNum.ToString());
            stageData.Add(this.eventP2_mizusashiGet.ToString());
            stageData.Add(this.eventP2_foodEat.ToString());
            stageData.Add(this.eventP2_foodCheck.ToString());
            stageData.Add(this.eventP2_switchPush.ToString());
            stageData.Add(this.eventP2_teaCheckNum.ToString());
            stageData.Add(this.eventP2_getKey.ToString());
            stageData.Add(this.eventP2_tsuboCheck_preUse.ToString());
            stageData.Add(this.eventP2_tsuboUseMizusashi.ToString());
            stageData.Add(this.eventP2_tsuboMove.ToString());
            stageData.Add(this.eventP2_tsuboCheck_postMove.ToString());
            stageData.Add(this.eventP2_hakoCheck_preUse.ToString());
            stageData.Add(this.eventP2_hakoUseKey.ToString());
            stageData.Add(this.eventP2_hakoGetHimawari.ToString());
            stageData.Add(this.eventP2_hakoCheck_postGet.ToString());
            stageData.Add(this.eventP2_rightWallCheck.ToString());
            stageData.Add(this.eventP2_outsideCheck_preGet.ToString());
            stageData.Add(this.eventP2_outsideGet.ToString());
            stageData.Add(this.eventP2_outsideCheck_postGet.ToString());
            stageData.Add(this.eventP2_tokonomaHutaOpen.ToString());
            stageData.Add(this.eventP2_tokonomaHuta_useMizusashi1.ToString());
            stageData.Add(this.eventP2_tokonomaHuta_useMizusashi2.ToString());
            stageData.Add(this.eventP2_tokonomaHutaCheck_preGet.ToString());
            stageData.Add(this.eventP2_tokonomaHutaGetMomizi.ToString());
            stageData.Add(this.eventP2_tokonomaHutaCheck_postGet.ToString());
            stageData.Add("Room1 END ----------");
        }

        protected override void _load(List<String> stageData)
        {
            //ステージ情報を頭から読み込む
            int count = 0;
            // Reading starts at index 0, so stageData must begin with this block. If the first
            // line is not the start marker, nothing is read and every field keeps its current
            // value.
            if (stageData[count].Equals("Room1 START ----------"))
            {
                // Each count++ comes before its read, so the phase is at index 1, haveSakura at 2
                // and eventP2_tokonomaHutaCheck_postGet at 63. A list that is too short throws
                // ArgumentOutOfRangeException, and text that bool.Parse or int.Parse cannot read
                // throws FormatException; any fields read before the failure stay overwritten.
                count++; currentPhase = (phase_room1)int.Parse(stageData[count]);

                count++; haveSakura = bool.Parse(stageData[count]);
                count++; haveHimawari = bool.Parse(stageData[count]);
                count++; haveMomiji = bool.Parse(stageData[count]);
                count++; haveMatsu = bool.Parse(stageData[count]);
                count++; haveStick = bool.Parse(stageData[count]);
                count++; haveKey = bool.Parse(stageData[count]);
                count++; haveMizusashi = bool.Parse(stageData[count]);
                count++; haveWater = bool.Parse(stageData[count]);

                count++; eventP1_husumaCheck = bool.Parse(stageData[count]);
                count++; eventP1_sakuraWallCheck = bool.Parse(stageData[count]);
                count++; eventP1_himawariWallCheck = bool.Parse(stageData[count]);
                count++; eventP1_momijiWallCheck = bool.Parse(stageData[count]);
                count++; eventP1_matsuWallCheck = bool.Parse(stageData[count]);
                count++; eventP1_mizusashiCheck = bool.Parse(stageData[count]);
                count++; eventP1_foodCheck = bool.Parse(stageData[count]);
                count++; eventP1_teaCheck = bool.Parse(stageData[count]);
                count++; eventP1_tsuboCheck = bool.Parse(stageData[count]);
                count++; eventP1_tokonomaHutaCheck = bool.Parse(stageData[count]);
                count++; eventP1_outsideCheck = bool.Parse(stageData[count]);

                count++; eventP2_husumaCheck = bool.Parse(stageData[count]);
                count++; eventP2_husumaOpen = bool.Parse(stageData[count]);
                count++; eventP2_stickCheck_preGet = bool.Parse(stageData[count]);
                count++; eventP2_stickGet = bool.Parse(stageData[count]);
                count++; eventP2_stickCheck_postGet = bool.Parse(stageData[count]);
                count++; eventP2_wallCheck = bool.Parse(stageData[count]);
                count++; eventP2_sakuraWallCheck_preUse = bool.Parse(stageData[count]);
                count++; eventP2_sakuraWallUse = bool.Parse(stageData[count]);
                count++; eventP2_sakuraWallCheck_postUse = bool.Parse(stageData[count]);
                count++; eventP2_himawariWallCheck_preUse = bool.Parse(stageData[count]);
                count++; eventP2_himawariWallUse = bool.Parse(stageData[count]);
                count++; eventP2_himawariWallCheck_postUse = bool.Parse(stageData[count]);
                count++; eventP2_momiziWallCheck_preUse = bool.Parse(stageData[count]);
                count++; eventP2_momiziWallUse = bool.Parse(stageData[count]);
                count++; eventP2_momiziWallCheck_postUse = bool.Parse(stageData[count]);
                count++; eventP2_matsuWallCheck_preUse = bool.Parse(stageData[count]);
                count++; eventP2_matsuWallUse = bool.Parse(stageData[count]);
                count++; eventP2_matsuWallCheck_postUse = bool.Parse(stageData[count]);
                count++; eventP2_stickNum = int.Parse(stageData[count]);
                count++; eventP2_mizusashiGet = bool.Parse(stageData[count]);
                count++; eventP2_foodEat = bool.Parse(stageData[count]);
                count++; eventP2_foodCheck = bool.Parse(stageData[count]);
                count++; eventP2_switchPush = bool.Parse(stageData[count]);
                count++; eventP2_teaCheckNum = int.Parse(stageData[count]);
                count++; eventP2_getKey = bool.Parse(stageData[count]);
                count++; eventP2_tsuboCheck_preUse = bool.Parse(stageData[count]);
                count++; eventP2_tsuboUseMizusashi = bool.Parse(stageData[count]);
                count++; eventP2_tsuboMove = bool.Parse(stageData[count]);
                count++; eventP2_tsuboCheck_postMove = bool.Parse(stageData[count]);
                count++; eventP2_hakoCheck_preUse = bool.Parse(stageData[count]);
                count++; eventP2_hakoUseKey = bool.Parse(stageData[count]);
                count++; eventP2_hakoGetHimawari = bool.Parse(stageData[count]);
                count++; eventP2_hakoCheck_postGet = bool.Parse(stageData[count]);
                count++; eventP2_rightWallCheck = bool.Parse(stageData[count]);
                count++; eventP2_outsideCheck_preGet = bool.Parse(stageData[count]);
                count++; eventP2_outsideGet = bool.Parse(stageData[count]);
                count++; eventP2_outsideCheck_postGet = bool.Parse(stageData[count]);

                count++; eventP2_tokonomaHutaOpen = bool.Parse(stageData[count]);
                count++; eventP2_tokonomaHuta_useMizusashi1 = bool.Parse(stageData[count]);
                count++; eventP2_tokonomaHuta_useMizusashi2 = bool.Parse(stageData[count]);
                count++; eventP2_tokonomaHutaCheck_preGet = bool.Parse(stageData[count]);
                count++; eventP2_tokonomaHutaGetMomizi = bool.Parse(stageData[count]);
                count++; eventP2_tokonomaHutaCheck_postGet = bool.Parse(stageData[count]);

                // This leaves count at index 64, the end marker, which is neither compared nor
                // read.
                count++;

            }
        }

        /**
         * ゲームのエンド処理
         **/
        protected override void _End()
        {
            //次のステージの登録
            if (isSave)
            {
                // isSave is tested first, so a save outranks a config when both flags are set;
                // each branch passes a different status string to End.
                End("GameStage Ended Save");
            }
            else if (isConfig)
            {
                End("GameStage Ended Config");
            }
            else
            {
                End("GameStage Ended End");
            }
        }
    }   //class GameStage_Room1 end
}   //namespace end
