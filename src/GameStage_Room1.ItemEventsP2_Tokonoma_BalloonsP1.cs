/*
 * Builds the room-one events that pour water at the tokonoma hatch, and the balloon lists that
 * many room-one remarks use. Each of the two check methods runs only when the water pitcher is the
 * selected item, the progress flags allow it and isInTokonomaHutaPos() holds. Each then picks a
 * standing spot from the figure's facing, stores it in a shared field and fills parallel lists of
 * moves, sounds, actions and item and object changes. It appends its events to currentEvents and
 * sets its own one-shot flag, and the second check depends on the flag the first one sets. The
 * balloon getters return a new list each time, anchored above the figure, at a projected check
 * position, or at a fixed screen point.
 */
using System;
using System.Collections.Generic;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace MayonakaMayoiga
{
    // ゲームの部屋１
    public partial class GameStage_Room1 : GameStage_Room
    {
        // イベント発生チェック

        // 水差し使用チェック
        protected bool checkEventInItem_P2_tokonomaHuta_useMizusashi1()
        {
            // The check needs four things: the water-filled pitcher is the selected menu item, the
            // hatch-open flag is set, this event has not yet run, and isInTokonomaHutaPos() is
            // true. Otherwise the method returns false and queues nothing. Setting
            // eventP2_tokonomaHuta_useMizusashi1 at the end makes the event one-shot, and the
            // guard of the second pitcher check requires that same flag.
            if (currentMenu.SelectedItem.Equals(mizusashiWaterName) && eventP2_tokonomaHutaOpen && !eventP2_tokonomaHuta_useMizusashi1 && isInTokonomaHutaPos())
            {
                // fineRot is the facing the figure is given for the event, and freeFlag goes into
                // the lock list. Every branch below overwrites both, but only the first branch
                // changes freeFlag.
                float fineRot = 0f;
                bool freeFlag = true;

                // The current rotation picks one of two spots. Rotation 1.0 is in [0, π/2), so it
                // gives (180,13,249), fineRot 5.583185 and freeFlag false. Rotation 3.0 is below
                // 3π/2 ≈ 4.712, so it gives (125,13,288) and 2.4415927. Rotation 5.0 reaches the
                // else branch and gets the first spot again, but freeFlag stays true. A negative
                // rotation fails the first test and passes the second, so it lands on
                // (125,13,288).
                if (currentFigure3D.Rotation >= 0f && currentFigure3D.Rotation < Math.PI / 2)
                {
                    fineRot = 5.583185f;
                    // The spot goes into a field rather than a local. It therefore outlives this
                    // call, and the walk test below compares the figure's position against it.
                    checkEventInWalk_P2_tokonomaHuta_UseMizusashi_Pos = new Vector3(180f, 13f, 249f);
                    freeFlag = false;
                }
                else if (currentFigure3D.Rotation < Math.PI / 2 * 3)
                {
                    fineRot = 2.4415927f;
                    checkEventInWalk_P2_tokonomaHuta_UseMizusashi_Pos = new Vector3(125f, 13f, 288f);
                }
                else
                {
                    fineRot = 5.583185f;
                    checkEventInWalk_P2_tokonomaHuta_UseMizusashi_Pos = new Vector3(180f, 13f, 249f);
                }

                // フキダシビルド
                EventSerialBalloonWalk ev = new EventSerialBalloonWalk(this, getBalloonInTokonomaHuta_useMizusashi1P2_1());

                // フィギュア
                ev.setFigure(currentFigure3D);
                ev.setFadeout(true);

                // フィギュア初期情報
                List<string> equipTools = new List<string>();
                // The figure enters the event holding the tool named "mizusashi".
                equipTools.Add("mizusashi");
                ev.setFigureInitTools(equipTools);

                // フィギュアの位置
                List<List<Vector3>> posLists = new List<List<Vector3>>();
                List<Vector3> pos1 = new List<Vector3>();
                List<List<float>> rotLists = new List<List<float>>();
                List<float> rots1 = new List<float>();
                List<List<bool>> lockLists = new List<List<bool>>();
                List<bool> locks1 = new List<bool>();
                List<List<double>> masterTimeLists = new List<List<double>>();
                List<double> masterTimes1 = new List<double>();
                List<List<double>> animDurationLists = new List<List<double>>();
                List<double> animDurations1 = new List<double>();

                // Stage one holds a single move to the chosen spot and facing fineRot. It starts
                // at master time 0 with an animation duration of 800.
                pos1.Add(checkEventInWalk_P2_tokonomaHuta_UseMizusashi_Pos);
                rots1.Add(fineRot);
                locks1.Add(freeFlag);
                masterTimes1.Add(0);
                animDurations1.Add(400 * 2);
                posLists.Add(pos1);
                // Stage two gets empty lists in all five outer lists. The figure data thus has two
                // stages, matching the two sound and action stages below, and no move happens in
                // the second.
                posLists.Add(new List<Vector3>());

                rotLists.Add(rots1);
                rotLists.Add(new List<float>());

                lockLists.Add(locks1);
                lockLists.Add(new List<bool>());

                masterTimeLists.Add(masterTimes1);
                masterTimeLists.Add(new List<double>());

                animDurationLists.Add(animDurations1);
                animDurationLists.Add(new List<double>());

                // フィギュアのセット
                ev.setFigurePos(posLists, rotLists, lockLists, masterTimeLists, animDurationLists);

                // サウンド
                List<List<string>> soundNameLists = new List<List<string>>();
                // Sounds use the same two-stage layout: stage one is empty and stage two plays
                // "water" at 1500.
                List<List<double>> soundStartTimeLists = new List<List<double>>();
                List<string> soundName1 = new List<string>();
                List<double> soundTime1 = new List<double>();
                List<string> soundName2 = new List<string>();
                List<double> soundTime2 = new List<double>();
                soundName2.Add("water");
                soundTime2.Add(1500);
                soundNameLists.Add(soundName1);
                soundNameLists.Add(soundName2);
                soundStartTimeLists.Add(soundTime1);
                soundStartTimeLists.Add(soundTime2);
                ev.setSound(soundNameLists, soundStartTimeLists);


                // アクション
                List<List<string>> actionNameLists = new List<List<string>>();
                List<List<double>> actionStartTimeLists = new List<List<double>>();
                List<string> actionName1 = new List<string>();
                List<double> actionTime1 = new List<double>();

                // The walk is added only when the figure is off the spot or not facing it.
                // Position is compared exactly on each axis. Facing matches when rotation is
                // strictly within fineRot ± 0.1; for fineRot 2.4415927 that is (2.3415927,
                // 2.5415927). Both fineRot values used here exceed 0.1, so only the first facing
                // clause can be true.
                if (currentFigure3D.Position3D.x != checkEventInWalk_P2_tokonomaHuta_UseMizusashi_Pos.X ||
                    currentFigure3D.Position3D.y != checkEventInWalk_P2_tokonomaHuta_UseMizusashi_Pos.Y ||
                    currentFigure3D.Position3D.z != checkEventInWalk_P2_tokonomaHuta_UseMizusashi_Pos.Z ||
                    !((fineRot - 0.1 >= 0 && fineRot - 0.1 < currentFigure3D.Rotation && currentFigure3D.Rotation < fineRot + 0.1) ||
                    (fineRot - 0.1 < 0 && Math.PI * 2 - fineRot - 0.1 < currentFigure3D.Rotation && currentFigure3D.Rotation < fineRot + 0.1)))
                {
                    // "walk" at 0 and "default" at 800 line up with the 800 duration of the
                    // stage-one move.
                    actionName1.Add("walk");
                    actionName1.Add("default");
                    actionTime1.Add(0);
                    actionTime1.Add(400 * 2);
                }
                // "wonder" starts at 1000, which is 200 after the move's 800 duration, and it is
                // added whether or not the walk was. A figure already in place gets only this
                // action in stage one.
                actionName1.Add("wonder");
                actionTime1.Add(400 * 2 + 200);
                List<string> actionName2 = new List<string>();
                List<double> actionTime2 = new List<double>();
                // In stage two the figure crouches at 0 and runs "get_over" at 1500, the same time
                // the "water" sound starts. It returns from the crouch at 5700.
                actionName2.Add("defaultToCrouch");
                actionName2.Add("get_over");
                actionName2.Add("crouchToDefault");
                actionTime2.Add(0);
                actionTime2.Add(1500);
                actionTime2.Add(5700);
                actionNameLists.Add(actionName1);
                actionNameLists.Add(actionName2);
                actionStartTimeLists.Add(actionTime1);
                actionStartTimeLists.Add(actionTime2);
                ev.setAction(actionNameLists, actionStartTimeLists);

                // haveWater is cleared when the event is queued, not when it plays, so code that
                // reads it while the event runs already sees false.
                haveWater = false;
                // 水差し変更
                List<string> prevItemName = new List<string>();
                List<string> afterItemName = new List<string>();
                List<string> selectedNames = new List<string>();
                List<string> itemExp = new List<string>();
                // The item-change lists are parallel and keyed by the old name. The water pitcher
                // maps to mizusashiNowaterName, to the "room1/menu/mizusashi_nowater" texture and
                // to a new description.
                prevItemName.Add(mizusashiWaterName);
                afterItemName.Add(mizusashiNowaterName);
                selectedNames.Add("room1/menu/mizusashi_nowater");
                itemExp.Add("空っぽの水差し。水の無い水差しの存在価値は？");
                ev.setChangeItemName(prevItemName, afterItemName);
                ev.setChangeItemTexture(prevItemName, selectedNames);
                ev.setChangeItemExp(prevItemName, itemExp);

                // オブジェクト変更
                List<string> prevObjectNames = new List<string>();
                List<string> afterObjectNames = new List<string>();
                // Three tokonoma object names go in the first list and "tokonoma_water1" goes
                // alone in the second. The second pitcher event puts "tokonoma_water1" in its
                // first list, so the two events pass that object along in order.
                prevObjectNames.Add("tokonoma_open");
                prevObjectNames.Add("tokonoma_momiji");
                prevObjectNames.Add("tokonoma_nomomiji");
                afterObjectNames.Add("tokonoma_water1");
                ev.setRoomObjectVisible(prevObjectNames, afterObjectNames);

                // イベントリストに登録
                currentEvents.Add(ev);
                eventP2_tokonomaHuta_useMizusashi1 = true;

                return true;
            }
            return false;
        }

        // 水差し使用チェック
        protected bool checkEventInItem_P2_tokonomaHuta_useMizusashi2()
        {
            // Unlike the first check, this one does not test eventP2_tokonomaHutaOpen; it requires
            // the first pitcher event's flag instead. The selected item must again equal
            // mizusashiWaterName, although the first event renamed the pitcher to
            // mizusashiNowaterName.
            if (currentMenu.SelectedItem.Equals(mizusashiWaterName) && eventP2_tokonomaHuta_useMizusashi1 && !eventP2_tokonomaHuta_useMizusashi2 && isInTokonomaHutaPos())
            {
                float fineRot = 0f;
                bool freeFlag = true;

                // The spot is chosen by the same rotation rule as in the first check and written
                // into the same shared field.
                if (currentFigure3D.Rotation >= 0f && currentFigure3D.Rotation < Math.PI / 2)
                {
                    fineRot = 5.583185f;
                    checkEventInWalk_P2_tokonomaHuta_UseMizusashi_Pos = new Vector3(180f, 13f, 249f);
                    freeFlag = false;
                }
                else if (currentFigure3D.Rotation < Math.PI / 2 * 3)
                {
                    fineRot = 2.4415927f;
                    checkEventInWalk_P2_tokonomaHuta_UseMizusashi_Pos = new Vector3(125f, 13f, 288f);
                }
                else
                {
                    fineRot = 5.583185f;
                    checkEventInWalk_P2_tokonomaHuta_UseMizusashi_Pos = new Vector3(180f, 13f, 249f);
                }

                // フキダシビルド
                EventSerialBalloonWalk ev = new EventSerialBalloonWalk(this, getBalloonInTokonomaHuta_useMizusashi2P2_1());

                // フィギュア
                ev.setFigure(currentFigure3D);
                ev.setFadeout(true);

                // フィギュア初期情報
                List<string> equipTools = new List<string>();
                equipTools.Add("mizusashi");
                ev.setFigureInitTools(equipTools);

                // フィギュアの位置
                List<List<Vector3>> posLists = new List<List<Vector3>>();
                List<Vector3> pos1 = new List<Vector3>();
                List<List<float>> rotLists = new List<List<float>>();
                List<float> rots1 = new List<float>();
                List<List<bool>> lockLists = new List<List<bool>>();
                List<bool> locks1 = new List<bool>();
                List<List<double>> masterTimeLists = new List<List<double>>();
                List<double> masterTimes1 = new List<double>();
                List<List<double>> animDurationLists = new List<List<double>>();
                List<double> animDurations1 = new List<double>();

                // There is one move to the chosen spot with duration 800, and no empty second
                // stage is added.
                pos1.Add(checkEventInWalk_P2_tokonomaHuta_UseMizusashi_Pos);
                rots1.Add(fineRot);
                locks1.Add(freeFlag);
                masterTimes1.Add(0);
                animDurations1.Add(400 * 2);
                posLists.Add(pos1);

                rotLists.Add(rots1);

                lockLists.Add(locks1);

                masterTimeLists.Add(masterTimes1);

                animDurationLists.Add(animDurations1);

                // フィギュアのセット
                ev.setFigurePos(posLists, rotLists, lockLists, masterTimeLists, animDurationLists);

                // サウンド
                List<List<string>> soundNameLists = new List<List<string>>();
                List<List<double>> soundStartTimeLists = new List<List<double>>();
                List<string> soundName1 = new List<string>();
                List<double> soundTime1 = new List<double>();
                // "water" starts at 2500, the same time as "get_over" in the action list below.
                soundName1.Add("water");
                soundTime1.Add(2500);
                soundNameLists.Add(soundName1);
                soundStartTimeLists.Add(soundTime1);
                ev.setSound(soundNameLists, soundStartTimeLists);


                // アクション
                List<List<string>> actionNameLists = new List<List<string>>();
                List<List<double>> actionStartTimeLists = new List<List<double>>();
                List<string> actionName1 = new List<string>();
                List<double> actionTime1 = new List<double>();

                // This is the same exact-position and ±0.1 facing test as in the first check.
                if (currentFigure3D.Position3D.x != checkEventInWalk_P2_tokonomaHuta_UseMizusashi_Pos.X ||
                    currentFigure3D.Position3D.y != checkEventInWalk_P2_tokonomaHuta_UseMizusashi_Pos.Y ||
                    currentFigure3D.Position3D.z != checkEventInWalk_P2_tokonomaHuta_UseMizusashi_Pos.Z ||
                    !((fineRot - 0.1 >= 0 && fineRot - 0.1 < currentFigure3D.Rotation && currentFigure3D.Rotation < fineRot + 0.1) ||
                    (fineRot - 0.1 < 0 && Math.PI * 2 - fineRot - 0.1 < currentFigure3D.Rotation && currentFigure3D.Rotation < fineRot + 0.1)))
                {
                    actionName1.Add("walk");
                    actionName1.Add("default");
                    actionTime1.Add(0);
                    actionTime1.Add(400 * 2);
                }
                // The crouch starts at 1000, "get_over" at 2500 and the return at 6700. These are
                // the first check's stage-two times (0, 1500, 5700) shifted by 1000 and joined
                // onto the walk in one stage.
                actionName1.Add("defaultToCrouch");
                actionName1.Add("get_over");
                actionName1.Add("crouchToDefault");
                actionTime1.Add(400 * 2 + 200);
                actionTime1.Add(2500);
                actionTime1.Add(6700);
                actionNameLists.Add(actionName1);
                actionStartTimeLists.Add(actionTime1);
                ev.setAction(actionNameLists, actionStartTimeLists);

                // フキダシビルド
                EventSerialBalloonPict ev2 = new EventSerialBalloonPict(this, getBalloonInTokonomaHuta_useMizusashi2P2_2(), Game.Content.Load<Texture2D>("room1/event/P2_tokonomaHuta_useMizusashi2"), new Vector2(0f, 0f));

                haveWater = false;
                // 水差し変更
                List<string> prevItemName = new List<string>();
                List<string> afterItemName = new List<string>();
                List<string> selectedNames = new List<string>();
                List<string> itemExp = new List<string>();
                prevItemName.Add(mizusashiWaterName);
                afterItemName.Add(mizusashiNowaterName);
                selectedNames.Add("room1/menu/mizusashi_nowater");
                itemExp.Add("空っぽの水差し。水の無い水差しの存在価値は？");
                // The item changes match the first check's, but they attach to ev2, so they belong
                // to the picture event.
                ev2.setChangeItemName(prevItemName, afterItemName);
                ev2.setChangeItemTexture(prevItemName, selectedNames);
                ev2.setChangeItemExp(prevItemName, itemExp);

                // オブジェクト変更
                List<string> prevObjectNames2 = new List<string>();
                List<string> afterObjectNames2 = new List<string>();
                // "tokonoma_water1" now sits in the first list and "tokonoma_momiji" alone in the
                // second. In the first event, "tokonoma_momiji" was in the first list and
                // "tokonoma_water1" in the second.
                prevObjectNames2.Add("tokonoma_open");
                prevObjectNames2.Add("tokonoma_water1");
                prevObjectNames2.Add("tokonoma_nomomiji");
                afterObjectNames2.Add("tokonoma_momiji");
                ev2.setRoomObjectVisible(prevObjectNames2, afterObjectNames2);

                // イベントリストに登録
                currentEvents.Add(ev);
                currentEvents.Add(ev2);
                eventP2_tokonomaHuta_useMizusashi2 = true;

                return true;
            }
            return false;
        }

        // フキダシ用意

        // 部屋から出ずボタンチェック
        // 襖閉じている（初回）
        protected List<Balloon> getBalloonInHusumaClosed1()
        {
            // Each getter allocates a fresh list per call, so callers never share balloon lists.
            // Balloons are added in the order of the lines.
            List<Balloon> balls = new List<Balloon>();
            // The anchor is the projected top of the figure at the stored
            // P1_checkHusumaClosed_initPos, plus getPosDiff of its projected base there, lifted 10
            // units. It does not depend on where the figure currently is.
            Vector2 defPos = currentFigure3D.getScreenPositionTop(P1_checkHusumaClosed_initPos) +
                getPosDiff(currentFigure3D.getScreenPosition(P1_checkHusumaClosed_initPos)) + new Vector2(0f, -10f);
            balls.Add(new BalloonCloud(defPos, 9f, 2f, "んん・・・、あれ？\n開かない？", Game));
            return balls;
        }

        // 襖閉じている（2回目以降）
        protected List<Balloon> getBalloonInHusumaClosed2(Figure3D fig)
        {
            // This variant reads the figure from its parameter rather than from currentFigure3D.
            List<Balloon> balls = new List<Balloon>();
            Vector2 defPos1 = fig.getScreenPositionTop(P1_checkHusumaClosed_husumaCheckPos);
            // Vector2 is a struct, so these edits change only the local copy. X moves 70 right of
            // the projected top, and Y is replaced with a fixed 80, so the balloon height ignores
            // the figure.
            defPos1.X += 70f;
            defPos1.Y = 80f;
            // defPos2 is computed exactly like defPos1, so both balloons end up at the same
            // anchor.
            Vector2 defPos2 = fig.getScreenPositionTop(P1_checkHusumaClosed_husumaCheckPos);
            defPos2.X += 70f;
            defPos2.Y = 80f;
            balls.Add(new BalloonCloud(defPos1, 12f, 2f, "これはなんでしょう・・・\n棒がつっかえてるのかな？", Game));
            balls.Add(new BalloonCloud(defPos2, 11f, 2f, "は、外れませんね\n・・・・どうしましょう", Game));
            return balls;
        }

        // 襖閉じている（3回目以降）
        protected List<Balloon> getBalloonInHusumaClosed3()
        {
            List<Balloon> balls = new List<Balloon>();
            // The anchor follows the same rule as the first closed-door list, but from
            // P1_checkHusumaClosed_husumaCheckPos. All three balloons share it: the first is a
            // BalloonTalk and the other two are BalloonCloud.
            Vector2 defPos = currentFigure3D.getScreenPositionTop(P1_checkHusumaClosed_husumaCheckPos) +
                getPosDiff(currentFigure3D.getScreenPosition(P1_checkHusumaClosed_husumaCheckPos)) + new Vector2(0f, -10f);
            balls.Add(new BalloonTalk(defPos, 9f, 2f, "おーい！もしもし！\n誰かいませんか！？", Game));
            balls.Add(new BalloonCloud(defPos, 11f, 3f, "・・・もしかして、閉じ込められました？\n困りましたね・・・", Game));
            balls.Add(new BalloonCloud(defPos, 13f, 3f, "うーん、ここが安全なのかもわかりませんし、なんとかして、ここを出ましょう", Game));
            return balls;
        }



        // オブジェクトチェック

        // 一言（桜の壁/P1）
        protected List<Balloon> getBalloonInCheckSakuraWallP1()
        {
            List<Balloon> balls = new List<Balloon>();
            // The single-object remarks from here on anchor at the figure's current
            // DisplayPositionTop, 10 units higher, so they follow wherever the figure is at call
            // time.
            Vector2 defPos = currentFigure3D.DisplayPositionTop + new Vector2(0f, -10f);
            balls.Add(new BalloonCloud(defPos, 13f, 1f, "これは桜でしょうか・・・？", Game));
            return balls;
        }

        // 一言（ひまわりの壁/P1）
        protected List<Balloon> getBalloonInCheckHimawariWallP1()
        {
            List<Balloon> balls = new List<Balloon>();
            Vector2 defPos = currentFigure3D.DisplayPositionTop + new Vector2(0f, -10f);
            // Both balloons share one anchor, taken once before either is created.
            balls.Add(new BalloonCloud(defPos, 7f, 1f, "ひまわりですね", Game));
            balls.Add(new BalloonCloud(defPos, 10f, 2f, "ひまわり好きですよ。\n美味しそうですし", Game));
            return balls;
        }

        // 一言（もみじの壁/P1）
        protected List<Balloon> getBalloonInCheckMomijiWallP1()
        {
            List<Balloon> balls = new List<Balloon>();
            Vector2 defPos = currentFigure3D.DisplayPositionTop + new Vector2(0f, -10f);
            balls.Add(new BalloonCloud(defPos, 9f, 2f, "もみじでしょうか。\n綺麗ですね", Game));
            return balls;
        }

        // 一言（松の壁/P1）
        protected List<Balloon> getBalloonInCheckMatsuWallP1()
        {
            List<Balloon> balls = new List<Balloon>();
            Vector2 defPos = currentFigure3D.DisplayPositionTop + new Vector2(0f, -10f);
            balls.Add(new BalloonCloud(defPos, 9f, 1f, "松に雪。風流ですね", Game));
            return balls;
        }

        // 一言（水差し/P1）
        protected List<Balloon> getBalloonInCheckMizusashiP1()
        {
            List<Balloon> balls = new List<Balloon>();
            Vector2 defPos = currentFigure3D.DisplayPositionTop + new Vector2(0f, -10f);
            // The pitcher remark uses the same figure-relative anchor as the wall remarks above.
            balls.Add(new BalloonCloud(defPos, 12f, 2f, "水が入ってますね・・・\n飲んで良いのでしょうか？", Game));
            return balls;
        }

        // 一言（菓子/P1）
        protected List<Balloon> getBalloonInCheckFoodP1()
        {
            List<Balloon> balls = new List<Balloon>();
            Vector2 defPos = currentFigure3D.DisplayPositionTop + new Vector2(0f, -10f);
            // Both food remarks share one anchor.
            balls.Add(new BalloonCloud(defPos, 6f, 2f, "おいしそうなお菓子ですね", Game));
            balls.Add(new BalloonCloud(defPos, 7f, 2f, "食べていいのでしょうか・・・", Game));
            return balls;
        }

        // 一言（茶/P1）
        protected List<Balloon> getBalloonInCheckTeaP1()
        {
            List<Balloon> balls = new List<Balloon>();
            Vector2 defPos = currentFigure3D.DisplayPositionTop + new Vector2(0f, -10f);
            // Both tea remarks use the same anchor and the same first float argument.
            balls.Add(new BalloonCloud(defPos, 14f, 2f, "ほほう。\nこれはなかなかのものですね", Game));
            balls.Add(new BalloonCloud(defPos, 14f, 1f, "なかなかの・・・なんだろう？", Game));
            return balls;
        }

        // 一言（つぼ/P1）
        protected List<Balloon> getBalloonInCheckHakoTsuboP1()
        {
            List<Balloon> balls = new List<Balloon>();
            Vector2 defPos = currentFigure3D.DisplayPositionTop + new Vector2(0f, -10f);
            balls.Add(new BalloonCloud(defPos, 6f, 1f, "・・・つぼ？", Game));
            return balls;
        }

        // 一言（とこはたな/P1）
        protected List<Balloon> getBalloonInCheckTokonomaHutaP1()
        {
            List<Balloon> balls = new List<Balloon>();
            Vector2 defPos = currentFigure3D.DisplayPositionTop + new Vector2(0f, -10f);
            // The anchor comes from the figure's current display top, not from any stored hatch
            // position.
            balls.Add(new BalloonCloud(defPos, 13f, 2f, "お。なんかここは、木目がずれているような・・・", Game));
            return balls;
        }

        // 一言（障子戸/P1）
        protected List<Balloon> getBalloonInCheckOutsideP1()
        {
            List<Balloon> balls = new List<Balloon>();
            Vector2 defPos = currentFigure3D.DisplayPositionTop + new Vector2(0f, -10f);
            // Both shoji remarks share the anchor computed just above.
            balls.Add(new BalloonCloud(defPos, 8f, 2f, "うーん、家の外が見えますね", Game));
            balls.Add(new BalloonCloud(defPos, 13f, 2f, "・・・でも、ここから外にはでられませんね", Game));
            return balls;
        }

        // アイテム除去（P2 水差し1 水差し入手）
        protected List<Balloon> getBalloonInMizusashiGetP2()
        {
            List<Balloon> balls = new List<Balloon>();
            // This one remark follows the figure, unlike the next two lists, which use a fixed
            // point.
            Vector2 defPos = currentFigure3D.DisplayPositionTop + new Vector2(0f, -10f);
            balls.Add(new BalloonCloud(defPos, 6f, 1f, "水差しですね", Game));
            return balls;
        }

        // アイテム除去（P2 水差し2 花瓶入手）
        protected List<Balloon> getBalloonInMizusashiGetP2_2()
        {
            List<Balloon> balls = new List<Balloon>();
            // This is a fixed screen point, (500, 500), independent of the figure; both balloons
            // use it.
            Vector2 defPos = new Vector2(500f, 500f);
            balls.Add(new BalloonCloud(defPos, 9f, 2f, "水を遣る花瓶でも\nあるのでしょうか？", Game));
            balls.Add(new BalloonCloud(defPos, 4f, 1f, "よいしょ", Game));
            return balls;
        }

        // アイテム除去（P2 水差し3 三Exp）
        protected List<Balloon> getBalloonInMizusashiGetP2_3()
        {
            List<Balloon> balls = new List<Balloon>();
            Vector2 defPos = new Vector2(500f, 500f);
            // A BalloonExp at the same fixed point carries the item-acquired text.
            balls.Add(new BalloonExp(defPos, 13f, 1f, "水の入った水差しを入手した", Game));
            return balls;
        }

        // アイテム除去（P2 菓子1 菓子食べる）
        protected List<Balloon> getBalloonInFoodEatP2_1()
        {
            List<Balloon> balls = new List<Balloon>();
            // The first eating list follows the figure; the second uses a fixed point.
            Vector2 defPos = currentFigure3D.DisplayPositionTop + new Vector2(0f, -10f);
            balls.Add(new BalloonTalk(defPos, 5f, 1f, "おいしそう", Game));
            balls.Add(new BalloonCloud(defPos, 12f, 3f, "・・・閉じ込められてるんだし、食べちゃってもしょうがないですよね・・・", Game));
            return balls;
        }

        // アイテム除去（P2 菓子2）
        protected List<Balloon> getBalloonInFoodEatP2_2()
        {
            List<Balloon> balls = new List<Balloon>();
            // The chewing lines sit at the fixed point (650, 100), whatever the figure's location.
            Vector2 defPos = new Vector2(650f, 100f);
            balls.Add(new BalloonTalk(defPos, 4f, 2f, "もぐもぐ\nもぐもぐ", Game));
            balls.Add(new BalloonTalk(defPos, 8f, 1f, "・・・おいしい！", Game));
            balls.Add(new BalloonCloud(defPos, 10f, 2f, "日本人はやっぱり\n和菓子ですねぇ・・・", Game));
            return balls;
        }

        // アイテム除去（P2 菓子3)
        protected List<Balloon> getBalloonInFoodCheckP2()
        {
            List<Balloon> balls = new List<Balloon>();
            // A single BalloonCloud is anchored above the figure's current display top.
            Vector2 defPos = currentFigure3D.DisplayPositionTop + new Vector2(0f, -10f);
            balls.Add(new BalloonCloud(defPos, 8f, 3f, "独り部屋\n食べたら無くなる\n和菓子かな", Game));
            return balls;
        }

        // スイッチ押しチェック（P2 押し1）
        protected List<Balloon> getBalloonInSwitchPushP2_1()
        {
            List<Balloon> balls = new List<Balloon>();
            // The first switch remark follows the figure; the next two use fixed points.
            Vector2 defPos = currentFigure3D.DisplayPositionTop + new Vector2(0f, -10f);
            balls.Add(new BalloonCloud(defPos, 9f, 2f, "これは押さざるを\nえないですね・・・", Game));
            return balls;
        }

        // スイッチ押しチェック（P2 押し2）
        protected List<Balloon> getBalloonInSwitchPushP2_2()
        {
            List<Balloon> balls = new List<Balloon>();
            Vector2 defPos = new Vector2(650f, 500f); // スイッチ付近
            balls.Add(new BalloonCloud(defPos, 6f, 1f, "ぽちっとな！", Game));
            return balls;
        }

        // スイッチ押しチェック（P2 押し3）
        protected List<Balloon> getBalloonInSwitchPushP2_3()
        {
            List<Balloon> balls = new List<Balloon>();
            // The fixed point (550, 150) is separate from the switch-side point used in the
            // previous list.
            Vector2 defPos = new Vector2(550f, 150f);
            balls.Add(new BalloonTalk(defPos, 5f, 1f, "うわっ！？", Game));
            return balls;
        }

        // 触不可能オブジェクトチェック（P1 右の壁→P2 落下1）
        protected List<Balloon> getBalloonInRightWallCheckP2_1() 
        {
            List<Balloon> balls = new List<Balloon>();
            // The anchor is derived from the stored checkEventInWalk_P2_rightWallCheck_Pos:
            // projected top plus getPosDiff of the projected base, lifted 10 units.
            Vector2 defPos = currentFigure3D.getScreenPositionTop(checkEventInWalk_P2_rightWallCheck_Pos) +
                getPosDiff(currentFigure3D.getScreenPosition(checkEventInWalk_P2_rightWallCheck_Pos)) + new Vector2(0f, -10f);
            balls.Add(new BalloonCloud(defPos, 10f, 3f, "ははぁ。\nこれが、さっき落ちてきたんですね", Game));
            return balls;
        }

        // 触不可能オブジェクトチェック（P1 右の壁→P2 落下2）
        protected List<Balloon> getBalloonInRightWallCheckP2_2()
        {
            List<Balloon> balls = new List<Balloon>();
            // The anchor matches the previous list, shifted 20 further right, and uses a
            // BalloonExp for the acquisition line.
            Vector2 defPos = currentFigure3D.getScreenPositionTop(checkEventInWalk_P2_rightWallCheck_Pos) +
                getPosDiff(currentFigure3D.getScreenPosition(checkEventInWalk_P2_rightWallCheck_Pos)) + new Vector2(20f, -10f);
            balls.Add(new BalloonExp(defPos, 6f, 1f, "松を入手した", Game));
            return balls;
        }

        // 触不可能オブジェクトチェック（P2 壁1）
        protected List<Balloon> getBalloonInWallCheckP2_1()
        {
            List<Balloon> balls = new List<Balloon>();
            // The fixed point (500, 300) is shared by both balloons, independent of the figure.
            Vector2 defPos = new Vector2(500f, 300f);
            balls.Add(new BalloonCloud(defPos, 8f, 2f, "掛け軸のように\n見えますが・・・", Game));
            balls.Add(new BalloonCloud(defPos, 9f, 3f, "ところどころ・・・\n不思議な穴が空いていますね・・・", Game));
            return balls;
        }

        // 壁チェック（P2 桜の壁 使用前）
        protected List<Balloon> getBalloonInSakuraWallCheck_preUseP2()
        {
            List<Balloon> balls = new List<Balloon>();
            // The anchor is derived from checkEventInWalk_P2_sakuraWallCheck_Pos. The post-use
            // list below computes the same anchor, so both sakura remarks appear at one point.
            Vector2 defPos = currentFigure3D.getScreenPositionTop(checkEventInWalk_P2_sakuraWallCheck_Pos) +
                getPosDiff(currentFigure3D.getScreenPosition(checkEventInWalk_P2_sakuraWallCheck_Pos)) + new Vector2(0f, -10f);
            balls.Add(new BalloonCloud(defPos, 11f, 1f, "ここに・・・こう・・・", Game));
            return balls;
        }

        // 壁チェック（P2 桜の壁 使用後）
        protected List<Balloon> getBalloonInSakuraWallCheck_postUseP2()
        {
            List<Balloon> balls = new List<Balloon>();
            // This is the same sakura-position anchor as the pre-use list, so only the text
            // differs between them.
            Vector2 defPos = currentFigure3D.getScreenPositionTop(checkEventInWalk_P2_sakuraWallCheck_Pos) +
                getPosDiff(currentFigure3D.getScreenPosition(checkEventInWalk_P2_sakuraWallCheck_Pos)) + new Vector2(0f, -10f);
            balls.Add(new BalloonCloud(defPos, 9f, 3f, "桜の下には・・・\n桜餅が埋まっているといいます・・・", Game));
            return balls;
        }

        // 壁チェック（P2 向日葵の壁 使用前）
        protected List<Balloon> getBalloonInHimawariWallCheck_preUseP2()
        {
            List<Balloon> balls = new List<Balloon>();
            // The anchor uses checkEventInWalk_P2_himawariWallCheck_Pos with the same
            // projected-top, getPosDiff and 10-unit lift rule.
            Vector2 defPos = currentFigure3D.getScreenPositionTop(checkEventInWalk_P2_himawariWallCheck_Pos) +
                getPosDiff(currentFigure3D.getScreenPosition(checkEventInWalk_P2_himawariWallCheck_Pos)) + new Vector2(0f, -10f);
            balls.Add(new BalloonCloud(defPos, 14f, 2f, "かちゃってしたら、\nぐいってならないかしら・・・", Game));
            return balls;
        }
    }
}
