/*
 * Sets up the first room's opening cutscene and the walk-mode checks that fire while the room is
 * in its first phase. _setInitEvent queues three events into currentEvents. _checkEventInWalk
 * picks a chain of checks by currentPhase and stops at the first check that returns true, so each
 * call queues events for at most one check. Each P1 check tests a position predicate, builds an
 * event from a balloon list plus optional figure, sound and action data, appends it to
 * currentEvents and sets an eventP1_ flag. Only the husuma check reads its flag, and it moves
 * currentPhase to P2_openHusuma.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

using System;
using System.Collections.Generic;

namespace MayonakaMayoiga
{
    public partial class GameStage_Room1 : GameStage_Room
    {
        /// <summary>
        /// Queues three events in order: a still picture with the figure asleep, a second picture
        /// where it wakes, then a walk-mode event on the live player figure. The first two get
        /// their own Figure3DXMotion instances so they do not move currentFigure3D. walk1 starts at
        /// initEventPos with rotation 1.4, the same pose initEvent3 later puts on the player
        /// figure. This keeps the handover from picture to walk mode in one place. Returns true
        /// once all three are queued.
        /// </summary>
        protected override bool _setInitEvent()
        {
            // ==============================
            Figure3D walk1 = new Figure3DXMotion(Game, this, initEventPos, 1.4f, new List<Rectangle>(walkRect_tatami), new List<int>(walkHeight_tatami), null, null, new Vector3(90f, 600f, 90f), new Vector3(65f, 0f, 65f), 0.024, 0.0644274, 800, 600);

            // One duration entry, 17000, pairs with the single BalloonBlank that
            // getBalloonInInitEvent1 returns, so each balloon has its own timing value.
            List<double> tmpInitDuration1 = new List<double>();
            tmpInitDuration1.Add(17000);
            // The picture event takes a balloon list, a matching duration list, a background
            // texture and an offset. setFigure must come before the setFigureInit calls because
            // those calls act on the attached figure.
            EventSerialBalloonPict initEvent1 = new EventSerialBalloonPict(this, getBalloonInInitEvent1(), tmpInitDuration1, this.Game.Content.Load<Texture2D>("room1/event/initEvent1"), new Vector2(0f, 0f));
            initEvent1.setFigure(walk1);
            initEvent1.setFigureInitAction("sleep");
            initEvent1.setFigureInitFace("sleep");
            // A separate texture is added as a room object on top of the background. initEvent2
            // does the same with its own texture.
            initEvent1.addRoomObject(this.Game.Content.Load<Texture2D>("room1/event/initEvent1_chabudai"));

            // Unlike walk1, this figure starts at a fixed world position (30, 0, 60) rather than
            // initEventPos, with the same walk rectangles and heights copied from walkRect_tatami
            // and walkHeight_tatami.
            Figure3D walk2 = new Figure3DXMotion(Game, this, new Vector3(30f, 0f, 60f), 1.4f, new List<Rectangle>(walkRect_tatami), new List<int>(walkHeight_tatami), null, null, new Vector3(120f, 180f, 350f), new Vector3(85f, 50f, 65f), 0.024, 0.0644274, 1100, 600);
            List<double> tmpInitDuration2 = new List<double>();
            tmpInitDuration2.Add(1500);
            // This overload takes two offsets, (-300, 0) and (0, 0), and two numbers, 500 and
            // 4000, beyond the basic form used for initEvent1. The 1500 in tmpInitDuration2 pairs
            // with its single cloud balloon.
            EventSerialBalloonPict initEvent2 = new EventSerialBalloonPict(this, getBalloonInInitEvent2(), tmpInitDuration2, this.Game.Content.Load<Texture2D>("room1/event/initEvent2"), new Vector2(-300f, 0f), new Vector2(0f, 0f), 500, 4000);
            initEvent2.setFigure(walk2);
            initEvent2.setFigureInitAction("sleep");
            initEvent2.setFigureInitFace("semiSleep");
            initEvent2.addRoomObject(this.Game.Content.Load<Texture2D>("room1/event/initEvent2_chabudai"));

            // Actions are nested lists: the outer list holds one inner list per step, and the
            // durations list mirrors it index for index. Here there is one step with "wakeUp"
            // paired with 1000.
            List<List<string>> tmpInitAction2 = new List<List<string>>();
            List<string> tmpInitAction2_1 = new List<string>();
            List<List<double>> tmpInitAction2Duration = new List<List<double>>();
            List<double> tmpInitAction2_1Duration = new List<double>();
            tmpInitAction2_1.Add("wakeUp");
            tmpInitAction2_1Duration.Add(1000);
            tmpInitAction2.Add(tmpInitAction2_1);
            tmpInitAction2Duration.Add(tmpInitAction2_1Duration);
            initEvent2.setAction(tmpInitAction2, tmpInitAction2Duration);

            // ==============================
            EventSerialBalloonWalk initEvent3 = new EventSerialBalloonWalk(this, getBalloonInInitEvent3());
            // Fades in from the picture events and drives currentFigure3D itself. setFigureInitPos
            // resets it to initEventPos at rotation 1.4, matching walk1, before the event starts.
            initEvent3.setFadein(true);
            initEvent3.setFigure(currentFigure3D);
            initEvent3.setFigureInitPos(initEventPos, 1.4f);

            // Two steps to match the two balloons from getBalloonInInitEvent3. Step one plays
            // "lookAround2" (100) then "wonder" (3000). Step two is an empty pair of lists so the
            // outer indexes stay aligned.
            List<List<string>> tmpInitAction3 = new List<List<string>>();
            List<string> tmpInitAction3_1 = new List<string>();
            List<string> tmpInitAction3_2 = new List<string>();
            List<List<double>> tmpInitAction3Duration = new List<List<double>>();
            List<double> tmpInitAction3_1Duration = new List<double>();
            List<double> tmpInitAction3_2Duration = new List<double>();
            tmpInitAction3_1.Add("lookAround2");
            tmpInitAction3_1.Add("wonder");
            tmpInitAction3_1Duration.Add(100);
            tmpInitAction3_1Duration.Add(3000);
            tmpInitAction3.Add(tmpInitAction3_1);
            tmpInitAction3.Add(tmpInitAction3_2);
            tmpInitAction3Duration.Add(tmpInitAction3_1Duration);
            tmpInitAction3Duration.Add(tmpInitAction3_2Duration);
            initEvent3.setAction(tmpInitAction3, tmpInitAction3Duration);

            // The insertion order into currentEvents fixes the order in which the three events are
            // stored.
            currentEvents.Add(initEvent1);
            currentEvents.Add(initEvent2);
            currentEvents.Add(initEvent3);
            return true;
        }

        /// <summary>
        /// Returns a single blank balloon. The event uses it only for its 17000 duration slot, so
        /// the picture shows with no text. balloon1ScreenPos is computed but not passed to
        /// anything.
        /// </summary>
        protected List<Balloon> getBalloonInInitEvent1()
        {
            List<Balloon> ans = new List<Balloon>();
            Vector2 balloon1ScreenPos = new Vector2(600, 200);
            ans.Add(new BalloonBlank(Game));

            return ans;
        }

        /// <summary>
        /// Returns one cloud balloon at the fixed screen point (500, 200). Its one-entry list pairs
        /// with the one-entry duration list built for initEvent2.
        /// </summary>
        protected List<Balloon> getBalloonInInitEvent2()
        {
            // ん・・・・・・ここは、どこですか？
            List<Balloon> ans = new List<Balloon>();
            Vector2 balloon1ScreenPos = new Vector2(500, 200);
            ans.Add(new BalloonCloud(balloon1ScreenPos, 10f, 1f, "ん・・・・、ここは？", Game));

            return ans;
        }

        /// <summary>
        /// Returns a blank balloon followed by a cloud balloon. The cloud's anchor is computed here
        /// from currentFigure3D at initEventPos. This makes the method depend on currentFigure3D
        /// being set when _setInitEvent runs.
        /// </summary>
        protected List<Balloon> getBalloonInInitEvent3()
        {
            List<Balloon> ans = new List<Balloon>();
            // Anchor = the figure's top screen point at initEventPos, plus getPosDiff of its base
            // screen point, plus (0, -10). Screen Y grows downward in XNA, so -10 lifts the
            // balloon ten pixels. The value is fixed when the list is built, not recalculated as
            // the figure moves.
            Vector2 balloon1ScreenPos = currentFigure3D.getScreenPositionTop(initEventPos) + getPosDiff(currentFigure3D.getScreenPosition(initEventPos)) + new Vector2(0f, -10f);
            ans.Add(new BalloonBlank(Game));
            ans.Add(new BalloonCloud(balloon1ScreenPos, 9f, 2f, "ここは一体どこ\nなんでしょう・・・", Game));

            return ans;
        }

        /// <summary>
        /// Called while walking. It picks the check chain for currentPhase and returns true as soon
        /// as one check queues events. Because of the early return, list order sets priority when
        /// two positions overlap: a check higher in the chain hides any later one whose position
        /// also matches.
        /// </summary>
        protected override bool _checkEventInWalk()
        {
            switch (currentPhase)
            {
                // The husuma check runs first, so standing where it and another P1 check both
                // match triggers only the husuma sequence. That sequence is also what moves the
                // phase on to P2_openHusuma.
                case phase_room1.P1_checkClosed:
                    {
                        if (checkEventInWalk_P1_checkHusumaClosed()) return true;
                        if (checkEventInWalk_P1_checkSakuraWall()) return true;
                        if (checkEventInWalk_P1_checkHimawariWall()) return true;
                        if (checkEventInWalk_P1_checkMomijiWall()) return true;
                        if (checkEventInWalk_P1_checkMatsuWall()) return true;
                        if (checkEventInWalk_P1_checkMizusashi()) return true;
                        if (checkEventInWalk_P1_checkFood()) return true;
                        if (checkEventInWalk_P1_checkTea()) return true;
                        if (checkEventInWalk_P1_checkHakoTsubo()) return true;
                        if (checkEventInWalk_P1_checkTokonomaHuta()) return true;
                        if (checkEventInWalk_P1_checkOutside()) return true;

                        break;
                    }
                // P2 checks come in pre and post variants per object, such as a preUse before a
                // postUse. The first one that returns true wins on each call, so reordering these
                // lines changes which variant the player sees.
                case phase_room1.P2_openHusuma:
                    {
                        if (checkEventInWalk_P2_mizusashiGet()) return true;
                        if (checkEventInWalk_P2_foodEat()) return true;
                        if (checkEventInWalk_P2_foodCheck()) return true;
                        if (checkEventInWalk_P2_switchPush()) return true;
                        if (checkEventInWalk_P2_rightWallCheck()) return true;
                        if (checkEventInWalk_P2_wallCheck()) return true;
                        if (checkEventInWalk_P2_sakuraWallCheck_preUse()) return true;
                        if (checkEventInWalk_P2_sakuraWallCheck_postUse()) return true;
                        if (checkEventInWalk_P2_himawariWallCheck_preUse()) return true;
                        if (checkEventInWalk_P2_himawariWallCheck_postUse()) return true;
                        if (checkEventInWalk_P2_momijiWallCheck_preUse()) return true;
                        if (checkEventInWalk_P2_momijiWallCheck_postUse()) return true;
                        if (checkEventInWalk_P2_matsuWallCheck_preUse()) return true;
                        if (checkEventInWalk_P2_matsuWallCheck_postUse()) return true;
                        if (checkEventInWalk_P2_teaCheck_preGet1()) return true;
                        if (checkEventInWalk_P2_teaCheck_preGet2()) return true;
                        if (checkEventInWalk_P2_teaCheck_keyGet()) return true;
                        if (checkEventInWalk_P2_teaCheck_postGet()) return true;
                        if (checkEventInWalk_P2_outsideCheck_preGet()) return true;
                        if (checkEventInWalk_P2_outsideCheck_postGet()) return true;
                        if (checkEventInWalk_P2_tsuboCheck_preUse()) return true;
                        if (checkEventInWalk_P2_tsuboMove()) return true;
                        if (checkEventInWalk_P2_tsuboCheck_postMove()) return true;
                        if (checkEventInWalk_P2_hakoCheck_preUse()) return true;
                        if (checkEventInWalk_P2_hako_himawariGet()) return true;
                        if (checkEventInWalk_P2_hakoCheck_postGet()) return true;
                        if (checkEventInWalk_P2_husumaCheck()) return true;
                        if (checkEventInWalk_P2_stickCheck_preGet()) return true;
                        if (checkEventInWalk_P2_stickGet()) return true;
                        if (checkEventInWalk_P2_stickCheck_postGet()) return true;
                        if (checkEventInWalk_P2_tokonomaHutaOpen()) return true;
                        if (checkEventInWalk_P2_tokonomaHutaCheck_preGet()) return true;
                        if (checkEventInWalk_P2_tokonomaHutaGetMomiji()) return true;
                        if (checkEventInWalk_P2_tokonomaHutaCheck_postGet()) return true;
                        if (checkEventInWalk_P2_openHusuma()) return true;

                        break;
                    }
            }

            // Reached when currentPhase has no case here or when no check in the chosen chain
            // fired.
            return false;
        }

        // ==============================

        protected bool checkEventInWalk_P1_checkHusumaClosed()
        {
            // Fires in either the husuma or the stick position, but only once: eventP1_husumaCheck
            // is set at the end and tested here. It queues three events in order: a walk event
            // that fades in and out on the player figure, a picture event with a separate figure,
            // and a walk event that fades back in at the husuma.
            if (!eventP1_husumaCheck && (isInHusumaPos() || isInStickPos()))
            {
                EventSerialBalloonWalk fadeOut = new EventSerialBalloonWalk(this, getBalloonInHusumaClosed1());
                fadeOut.setFadein(true);
                fadeOut.setFadeout(true);

                fadeOut.setFigure(currentFigure3D);
                // Puts the player figure at P1_checkHusumaClosed_initPos facing rotation π before
                // the first event plays. This happens regardless of where the player was standing
                // when the check fired.
                fadeOut.setFigureInitPos(P1_checkHusumaClosed_initPos, (float)Math.PI);

                List<List<string>> fSounds = new List<List<string>>();
                // Five "notOpen" sounds pair by index with the five values 500, 1000, 2000, 2200
                // and 2600, all in one step, so the outer lists each hold one entry.
                string[] fSounds1 = { "notOpen", "notOpen", "notOpen", "notOpen", "notOpen" };
                List<List<double>> fSoundsDuration = new List<List<double>>();
                double[] fSoundsDuration1 = { 500, 1000, 2000, 2200, 2600 };

                fSounds.Add(new List<string>(fSounds1));
                fSoundsDuration.Add(new List<double>(fSoundsDuration1));

                fadeOut.setSound(fSounds, fSoundsDuration);

                // One step with the "notOpen" action at 500, which lines up with the first
                // "notOpen" sound value.
                List<List<string>> fActions = new List<List<string>>();
                List<string> fActions1 = new List<string>();
                List<List<double>> fActionsDuration = new List<List<double>>();
                List<double> fActions1Duration = new List<double>();
                fActions1.Add("notOpen");
                fActions1Duration.Add(500);

                fActions.Add(fActions1);
                fActionsDuration.Add(fActions1Duration);
                fadeOut.setAction(fActions, fActionsDuration);



                currentEvents.Add(fadeOut);

                // ==============================

                Figure3D fig = new Figure3DXMotion(Game, this, P1_checkHusumaClosed_initPos, 1.5f * (float)Math.PI, new List<Rectangle>(walkRect_tatami), new List<int>(walkHeight_tatami), null, null, new Vector3(180f, 160f, 500f), new Vector3(80f, 90f, 0f), 0.024, 0.0644274, 800, 900);

                // Two duration entries, 2000 then 0, give this event two steps. The sound, action
                // and position lists below each have two outer entries so every step has a
                // matching slot.
                List<double> tmpDurations = new List<double>();
                tmpDurations.Add(2000);
                tmpDurations.Add(0);


                EventSerialBalloonPict ev = new EventSerialBalloonPict(this, getBalloonInHusumaClosed2(fig), tmpDurations, Game.Content.Load<Texture2D>("room1/event/P1_checkHusumaClosed"), new Vector2(0, 0), new Vector2(0, -300), 2000, 4500);
                ev.setFigure(fig);
                ev.setFigureInitAction("walk");

                // Step one plays "footstep_in_noloop" at 500. Step two holds the "stick" sounds
                // paired by index with 700, 1300, 1420, 1900 and 2100.
                List<List<string>> actions = new List<List<string>>();
                string[] actions1 = { "footstep_in_noloop" };
                string[] actions2 = { "stick", "stick", "stick", "stick", "stick", "stick", "stick" };
                List<List<double>> actionsDurations = new List<List<double>>();
                double[] actions1Durations = { 500 };
                double[] actions2Durations = { 700, 1300, 1420, 1900, 2100 };

                actions.Add(new List<string>(actions1));
                actions.Add(new List<string>(actions2));
                actionsDurations.Add(new List<double>(actions1Durations));
                actionsDurations.Add(new List<double>(actions2Durations));

                ev.setSound(actions, actionsDurations);

                List<List<string>> tActions = new List<List<string>>();
                List<string> tActions1 = new List<string>();
                List<string> tActions2 = new List<string>();
                List<List<double>> tActionsDuration = new List<List<double>>();
                List<double> tActions1Duration = new List<double>();
                List<double> tActions2Duration = new List<double>();
                // Step one walks (500) then returns to "default" (4200). Step two switches between
                // "defaultToNotOpen" (100) and "notOpenToDefault" (2300).
                tActions1.Add("walk");
                tActions1.Add("default");
                tActions1Duration.Add(500);
                tActions1Duration.Add(4200);
                tActions2.Add("defaultToNotOpen");
                tActions2.Add("notOpenToDefault");
                tActions2Duration.Add(100);
                tActions2Duration.Add(2300);

                tActions.Add(tActions1);
                tActions.Add(tActions2);
                tActionsDuration.Add(tActions1Duration);
                tActionsDuration.Add(tActions2Duration);
                ev.setAction(tActions, tActionsDuration);

                // Waypoint data for step one only: two positions, a facing for each, a bool for
                // each, and two time values for each. Step two gets empty lists in all five outer
                // lists so indexes still line up with tmpDurations.
                List<List<Vector3>> tFigPos = new List<List<Vector3>>();
                List<Vector3> tFigPos1 = new List<Vector3>();
                List<List<float>> tFigPosDir = new List<List<float>>();
                List<float> tFigPosDir1 = new List<float>();
                List<List<bool>> tFigPosSM = new List<List<bool>>();
                List<bool> tFigPosSM1 = new List<bool>();
                List<List<double>> tFigPosSMD = new List<List<double>>();
                List<double> tFigPosSMD1 = new List<double>();
                List<List<double>> tFigPosSTD = new List<List<double>>();
                List<double> tFigPosSTD1 = new List<double>();
                // Point two thirds of the way from initPos to husumaCheckPos on X and Z, with Y
                // forced to 0. For example, init X 30 and check X 330 gives 30/3 + 330*2/3 = 10 +
                // 220 = 230.
                Vector3 figMidVec = new Vector3(P1_checkHusumaClosed_initPos.X / 3 + P1_checkHusumaClosed_husumaCheckPos.X * 2 / 3, 0, P1_checkHusumaClosed_initPos.Z / 3 + P1_checkHusumaClosed_husumaCheckPos.Z * 2 / 3);
                tFigPos1.Add(figMidVec);
                tFigPos1.Add(P1_checkHusumaClosed_husumaCheckPos);
                // Facing 0.5·π·3 = 1.5π on the way to the midpoint, matching fig's starting
                // rotation, then π at the husuma, which is the rotation as1 later gives
                // currentFigure3D.
                tFigPosDir1.Add(0.5f * (float)Math.PI * 3f);
                tFigPosDir1.Add((float)Math.PI * 1f);
                tFigPosSM1.Add(true);
                tFigPosSM1.Add(true);
                // The lists are filled interleaved, so tFigPosSMD1 becomes [500, 3000] and
                // tFigPosSTD1 becomes [3000, 4250]. The first waypoint's second value, 3000,
                // equals the second waypoint's first value.
                tFigPosSMD1.Add(500);
                tFigPosSTD1.Add(3000);
                tFigPosSMD1.Add(3000);
                tFigPosSTD1.Add(4250);
                tFigPosSMD.Add(tFigPosSMD1);
                tFigPosSMD.Add(new List<double>());
                tFigPosSTD.Add(tFigPosSTD1);
                tFigPosSTD.Add(new List<double>());
                tFigPos.Add(tFigPos1);
                tFigPos.Add(new List<Vector3>());
                tFigPosDir.Add(tFigPosDir1);
                tFigPosDir.Add(new List<float>());
                tFigPosSM.Add(tFigPosSM1);
                tFigPosSM.Add(new List<bool>());
                ev.setFigurePos(tFigPos, tFigPosDir, tFigPosSM, tFigPosSMD, tFigPosSTD);

                currentEvents.Add(ev);

                // ==============================

                List<double> asDuration = new List<double>();
                // Four duration entries: 0, 3000, 0, 0. The sound and action lists below fill
                // three steps.
                asDuration.Add(0);
                asDuration.Add(3000);
                asDuration.Add(0);
                asDuration.Add(0);
                EventSerialBalloonWalk as1 = new EventSerialBalloonWalk(this, getBalloonInHusumaClosed3(), asDuration);
                as1.setFadein(true);

                as1.setFigure(currentFigure3D);
                // Returns the player figure to the husuma at rotation π. This is where the picture
                // event's figure ended, so the view stays continuous after the fade-in.
                as1.setFigureInitPos(P1_checkHusumaClosed_husumaCheckPos, (float)Math.PI);

                List<List<string>> as1Sounds = new List<List<string>>();
                // Three "hit" sounds at 500, 1300 and 2000 fall in step one. Steps two and three
                // get empty sound lists to keep the outer indexes aligned.
                string[] as1Sounds1 = { "hit", "hit", "hit" };
                List<List<double>> as1SoundsDuration = new List<List<double>>();
                double[] as1SoundsDuration1 = { 500, 1300, 2000 };

                as1Sounds.Add(new List<string>(as1Sounds1));
                as1Sounds.Add(new List<string>());
                as1Sounds.Add(new List<string>());
                as1SoundsDuration.Add(new List<double>(as1SoundsDuration1));
                as1SoundsDuration.Add(new List<double>());
                as1SoundsDuration.Add(new List<double>());
                as1.setSound(as1Sounds, as1SoundsDuration);

                List<List<string>> as1Actions = new List<List<string>>();
                List<string> as1Actions1 = new List<string>();
                List<string> as1Actions2 = new List<string>();
                List<string> as1Actions3 = new List<string>();
                List<List<double>> as1ActionsDuration = new List<List<double>>();
                List<double> as1Actions1Duration = new List<double>();
                List<double> as1Actions2Duration = new List<double>();
                List<double> as1Actions3Duration = new List<double>();
                // Step one "hit" (500). Step two "hitToDefault" (400) then "wonder" (1000). Step
                // three "cock" (3200).
                as1Actions1.Add("hit");
                as1Actions1Duration.Add(500);
                as1Actions2.Add("hitToDefault");
                as1Actions2.Add("wonder");
                as1Actions2Duration.Add(400);
                as1Actions2Duration.Add(1000);
                as1Actions3.Add("cock");
                as1Actions3Duration.Add(3200);

                as1Actions.Add(as1Actions1);
                as1Actions.Add(as1Actions2);
                as1Actions.Add(as1Actions3);
                as1ActionsDuration.Add(as1Actions1Duration);
                as1ActionsDuration.Add(as1Actions2Duration);
                as1ActionsDuration.Add(as1Actions3Duration);
                as1.setAction(as1Actions, as1ActionsDuration);

                currentEvents.Add(as1);

                // The flag blocks this check from firing again. The phase change makes the next
                // _checkEventInWalk call take the P2 branch, so none of the P1 checks run after
                // this point.
                eventP1_husumaCheck = true;
                currentPhase = phase_room1.P2_openHusuma;

                return true;
            }
            else return false;
        }


        /// <summary>
        /// Queues a one-step event on the player figure with "wonder" at 500 and sets
        /// eventP1_sakuraWallCheck. The flag is written but not read here, so the check fires
        /// whenever the position test holds and the dispatch reaches it.
        /// </summary>
        protected bool checkEventInWalk_P1_checkSakuraWall()
        {
            if (isInSakuraWallPos())
            {
                EventSerialBalloonWalk fadeOut = new EventSerialBalloonWalk(this, getBalloonInCheckSakuraWallP1());
                fadeOut.setFigure(currentFigure3D);

                List<List<string>> actions = new List<List<string>>();
                List<string> actions1 = new List<string>();
                List<List<double>> actionsDuration = new List<List<double>>();
                List<double> actions1Duration = new List<double>();
                actions1.Add("wonder");
                actions1Duration.Add(500);
                actions.Add(actions1);
                actionsDuration.Add(actions1Duration);
                fadeOut.setAction(actions, actionsDuration);

                currentEvents.Add(fadeOut);
                eventP1_sakuraWallCheck = true;
                return true;
            }
            else return false;
        }

        /// <summary>
        /// Same pattern as the sakura check, except the action sits in the second step, and
        /// eventP1_himawariWallCheck is set.
        /// </summary>
        protected bool checkEventInWalk_P1_checkHimawariWall()
        {
            if (isInHimawariWallPos())
            {
                EventSerialBalloonWalk fadeOut = new EventSerialBalloonWalk(this, getBalloonInCheckHimawariWallP1());
                fadeOut.setFigure(currentFigure3D);

                List<List<string>> actions = new List<List<string>>();
                List<string> actions1 = new List<string>();
                List<List<double>> actionsDuration = new List<List<double>>();
                List<double> actions1Duration = new List<double>();
                // The empty first step keeps "cock2" (1500) at outer index 1, so it pairs with the
                // second step rather than the first. The durations list gets the same empty entry
                // to stay aligned.
                actions.Add(new List<string>());
                actions1.Add("cock2");
                actions1Duration.Add(1500);
                actionsDuration.Add(new List<double>());
                actions.Add(actions1);
                actionsDuration.Add(actions1Duration);
                fadeOut.setAction(actions, actionsDuration);       

                currentEvents.Add(fadeOut);
                eventP1_himawariWallCheck = true;
                return true;
            }
            else return false;
        }

        /// <summary>
        /// One step with "cock" at 1600 on the player figure. It then sets eventP1_momijiWallCheck,
        /// which is not tested here.
        /// </summary>
        protected bool checkEventInWalk_P1_checkMomijiWall()
        {
            if (isInMomijiWallPos())
            {
                EventSerialBalloonWalk fadeOut = new EventSerialBalloonWalk(this, getBalloonInCheckMomijiWallP1());
                fadeOut.setFigure(currentFigure3D);

                List<List<string>> actions = new List<List<string>>();
                List<string> actions1 = new List<string>();
                List<List<double>> actionsDuration = new List<List<double>>();
                List<double> actions1Duration = new List<double>();
                actions1.Add("cock");
                actions1Duration.Add(1600);
                actions.Add(actions1);
                actionsDuration.Add(actions1Duration);
                fadeOut.setAction(actions, actionsDuration);

                currentEvents.Add(fadeOut);
                eventP1_momijiWallCheck = true;
                return true;
            }
            else return false;
        }

        /// <summary>
        /// Queues only the balloons: no figure, sound or action data is attached, so the event
        /// carries no figure actions. It sets eventP1_matsuWallCheck.
        /// </summary>
        protected bool checkEventInWalk_P1_checkMatsuWall()
        {
            if (isInMatsuWallPos())
            {
                EventSerialBalloonWalk fadeOut = new EventSerialBalloonWalk(this, getBalloonInCheckMatsuWallP1());

                currentEvents.Add(fadeOut);
                eventP1_matsuWallCheck = true;
                return true;
            }
            else return false;
        }

        /// <summary>
        /// One step with "wonder" at 2000, longer than the 500 used by the other wonder checks. It
        /// sets eventP1_mizusashiCheck.
        /// </summary>
        protected bool checkEventInWalk_P1_checkMizusashi()
        {
            if (isInMizusashiPos())
            {
                EventSerialBalloonWalk fadeOut = new EventSerialBalloonWalk(this, getBalloonInCheckMizusashiP1());
                fadeOut.setFigure(currentFigure3D);

                List<List<string>> actions = new List<List<string>>();
                List<string> actions1 = new List<string>();
                List<List<double>> actionsDuration = new List<List<double>>();
                List<double> actions1Duration = new List<double>();
                actions1.Add("wonder");
                actions1Duration.Add(2000);
                actions.Add(actions1);
                actionsDuration.Add(actions1Duration);
                fadeOut.setAction(actions, actionsDuration);

                currentEvents.Add(fadeOut);
                eventP1_mizusashiCheck = true;
                return true;
            }
            else return false;
        }

        /// <summary>
        /// The action goes in the second step, with an empty first step placed in both the action
        /// and the duration lists. The result is "wonder" at 500 at outer index 1. It sets
        /// eventP1_foodCheck.
        /// </summary>
        protected bool checkEventInWalk_P1_checkFood()
        {
            if (isInFoodPos())
            {
                EventSerialBalloonWalk fadeOut = new EventSerialBalloonWalk(this, getBalloonInCheckFoodP1());
                fadeOut.setFigure(currentFigure3D);
                List<List<string>> actions = new List<List<string>>();
                List<string> actions1 = new List<string>();
                List<List<double>> actionsDuration = new List<List<double>>();
                List<double> actions1Duration = new List<double>();
                actions.Add(new List<string>());
                actions1.Add("wonder");
                actions1Duration.Add(500);
                actionsDuration.Add(new List<double>());
                actions.Add(actions1);
                actionsDuration.Add(actions1Duration);
                fadeOut.setAction(actions, actionsDuration);

                currentEvents.Add(fadeOut);
                eventP1_foodCheck = true;
                return true;
            }
            else return false;
        }

        /// <summary>
        /// Two steps, "cock2" (1500) then "wonder" (1500), on the player figure. It sets
        /// eventP1_teaCheck.
        /// </summary>
        protected bool checkEventInWalk_P1_checkTea()
        {
            if (isInTeaPos())
            {
                EventSerialBalloonWalk fadeOut = new EventSerialBalloonWalk(this, getBalloonInCheckTeaP1());
                fadeOut.setFigure(currentFigure3D);

                List<List<string>> actions = new List<List<string>>();
                List<string> actions1 = new List<string>();
                List<string> actions2 = new List<string>();
                List<List<double>> actionsDuration = new List<List<double>>();
                List<double> actions1Duration = new List<double>();
                List<double> actions2Duration = new List<double>();
                actions1.Add("cock2");
                actions1Duration.Add(1500);
                actions2.Add("wonder");
                actions2Duration.Add(1500);
                actions.Add(actions1);
                actions.Add(actions2);
                actionsDuration.Add(actions1Duration);
                actionsDuration.Add(actions2Duration);
                fadeOut.setAction(actions, actionsDuration);

                currentEvents.Add(fadeOut);
                eventP1_teaCheck = true;
                return true;
            }
            else return false;
        }

        /// <summary>
        /// One step with "wonder" at 500. The flag set is eventP1_tsuboCheck, so a matching P1
        /// visit is recorded under that name.
        /// </summary>
        protected bool checkEventInWalk_P1_checkHakoTsubo()
        {
            if (isInHakoTsuboPos())
            {
                EventSerialBalloonWalk fadeOut = new EventSerialBalloonWalk(this, getBalloonInCheckHakoTsuboP1());
                fadeOut.setFigure(currentFigure3D);
                List<List<string>> actions = new List<List<string>>();
                List<string> actions1 = new List<string>();
                List<List<double>> actionsDuration = new List<List<double>>();
                List<double> actions1Duration = new List<double>();
                actions1.Add("wonder");
                actions1Duration.Add(500);
                actions.Add(actions1);
                actionsDuration.Add(actions1Duration);
                fadeOut.setAction(actions, actionsDuration);

                currentEvents.Add(fadeOut);
                eventP1_tsuboCheck = true;
                return true;
            }
            else return false;
        }

        /// <summary>
        /// Like the matsu check, this attaches balloons only, with no figure or actions, then sets
        /// eventP1_tokonomaHutaCheck.
        /// </summary>
        protected bool checkEventInWalk_P1_checkTokonomaHuta()
        {
            if (isInTokonomaHutaPos())
            {
                EventSerialBalloonWalk fadeOut = new EventSerialBalloonWalk(this, getBalloonInCheckTokonomaHutaP1());
                currentEvents.Add(fadeOut);
                eventP1_tokonomaHutaCheck = true;
                return true;
            }
            else return false;
        }

        /// <summary>
        /// This is the last check in the P1 chain, so it fires only when none of the earlier
        /// positions matched. It sets eventP1_outsideCheck.
        /// </summary>
        protected bool checkEventInWalk_P1_checkOutside()
        {
            if (isInOutsidePos())
            {
                EventSerialBalloonWalk fadeOut = new EventSerialBalloonWalk(this, getBalloonInCheckOutsideP1());
                fadeOut.setFigure(currentFigure3D);
                List<List<string>> actions = new List<List<string>>();
                List<string> actions1 = new List<string>();
                List<List<double>> actionsDuration = new List<List<double>>();
                List<double> actions1Duration = new List<double>();
                actions1.Add("wonder");
                actions1Duration.Add(500);
                actions.Add(actions1);
                // Here the empty list is the second step, leaving "wonder" (500) at index 0 and
                // giving the outer lists two entries.
                actions.Add(new List<string>());
                actionsDuration.Add(actions1Duration);
                actionsDuration.Add(new List<double>());
                fadeOut.setAction(actions, actionsDuration);

                currentEvents.Add(fadeOut);
                eventP1_outsideCheck = true;
                return true;
            }
            else return false;
        }
    }
}
