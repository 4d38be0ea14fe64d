/*
 * Builds the scripted cutscenes for this room's second phase and queues them on currentEvents.
 * Walk checks fire from the figure's position and flags, and item checks fire from the selected
 * menu item. Each handler fills parallel nested lists (names, times, positions), hands them to one
 * or more balloon events and sets a one-shot flag before returning true. Shared state ties the
 * handlers together: eventP2_stickNum is lowered by wall uses and must reach exactly 0 before the
 * sliding-door sequence can run, and that sequence moves currentPhase to P3_openedHusuma, after
 * which the phase-2 item handlers in this class no longer match.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.GamerServices;

namespace MayonakaMayoiga
{
    public partial class GameStage_Room1 : GameStage_Room
    {
        /// <summary>
        /// Queues a short crouch-and-rise reaction when the figure is at the tokonoma lid before
        /// the second mizusashi use. Its condition does not test eventP2_tokonomaHutaCheck_preGet,
        /// so it matches on each call while mizusashi2 is unused and the figure stands there.
        /// </summary>
        protected bool checkEventInWalk_P2_tokonomaHutaCheck_preGet()
        {
            if (!eventP2_tokonomaHuta_useMizusashi2 && isInTokonomaHutaPos())
            {

                List<double> balloonLengths = new List<double>();
                balloonLengths.Add(1000);

                // The balloon gets its dialogue from the pre-get text helper and is bound to the
                // current figure, which the action lists below then animate.
                EventSerialBalloonWalk eventBalloon = new EventSerialBalloonWalk(this, getBalloonInTokonomaHutaCheck_preGetP2());
                eventBalloon.setFigure(currentFigure3D);

                // Actions are given as parallel nested lists: the outer list holds one inner list
                // per track in the order added, and each name is paired by index with the start
                // time at the same position in the matching times list.
                List<List<String>> actionNames = new List<List<String>>();
                List<String> mainActionNames = new List<String>();
                List<String> subActionNames = new List<String>();
                List<List<double>> actionTimes = new List<List<double>>();
                List<double> mainActionTimes = new List<double>();
                List<double> subActionTimes = new List<double>();

                // Both tracks start at time 0, so the crouch and the return to default are
                // scheduled together on separate tracks rather than one after the other.
                mainActionNames.Add("defaultToCrouch");
                mainActionTimes.Add(0);

                subActionNames.Add("crouchToDefault");
                subActionTimes.Add(0);


                actionNames.Add(mainActionNames);
                actionNames.Add(subActionNames);
                actionTimes.Add(mainActionTimes);
                actionTimes.Add(subActionTimes);

                eventBalloon.setAction(actionNames, actionTimes);

                // Returning true right after queuing tells the walk-event caller that this step
                // consumed the check.
                currentEvents.Add(eventBalloon);

                eventP2_tokonomaHutaCheck_preGet = true;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Queues the cutscene that takes the momiji from the opened tokonoma. The figure walks to
        /// one of two standing points, plays a search and pick-up, the item is granted, and the
        /// tokonoma props swap to the emptied version. It only matches once the second mizusashi
        /// use is done and the momiji has not yet been taken.
        /// </summary>
        protected bool checkEventInWalk_P2_tokonomaHutaGetMomiji()
        {
            if (eventP2_tokonomaHuta_useMizusashi2 && !eventP2_tokonomaHutaGetMomizi && isInTokonomaHutaPos())
            {

                float rot = 0;
                bool b = true;

                // The current rotation picks the standing point and facing. In [0, PI/2) and at
                // 3PI/2 and above, the target is (180,13,245) facing 2PI - 0.3 (about 5.98). The
                // middle band uses the other side.
                if (0 <= currentFigure3D.Rotation && currentFigure3D.Rotation < System.Math.PI / 2)
                {
                    rot = (float)(2 * System.Math.PI - 0.3);
                    checkEventInWalk_P2_tokonomaHuta_Pos = new Vector3(180, 13, 245);
                    // b is the turn direction: from this band the short way to 2PI - 0.3 is a
                    // left turn (false), while the other two bands turn right (true).
                    b = false;
                }
                else if (currentFigure3D.Rotation < 3 * System.Math.PI / 2)
                {
                    // This test only checks the upper bound, so any rotation below 0 also lands
                    // here and gets (135,13,288) facing PI - 0.3 (about 2.84).
                    rot = (float)(System.Math.PI - 0.3);
                    checkEventInWalk_P2_tokonomaHuta_Pos = new Vector3(135, 13, 288);
                }
                else
                {
                    // Rotations of 3PI/2 and above share the first band's target, so near 0 or 2PI
                    // the figure turns toward about 5.98 either way.
                    rot = (float)(2 * System.Math.PI - 0.3);
                    checkEventInWalk_P2_tokonomaHuta_Pos = new Vector3(180, 13, 245);
                }



                // The standing point chosen above is stored in
                // checkEventInWalk_P2_tokonomaHuta_Pos rather than a local, so the position test
                // further down compares against the same value.
                EventSerialBalloonWalk eventBalloon1 = new EventSerialBalloonWalk(this, getBalloonInTokonomaHutaGetMomijiP2());

                eventBalloon1.setFigure(currentFigure3D);

                // Figure movement uses five parallel nested lists (end positions, end rotations,
                // move flags, set times, act times). Each outer list has a main track with one
                // waypoint and an empty second track.
                List<List<Vector3>> endPoss = new List<List<Vector3>>();
                List<Vector3> mainEndPoss = new List<Vector3>();
                List<Vector3> subEndPoss = new List<Vector3>();
                List<List<float>> endRot3Ds = new List<List<float>>();
                List<float> mainEndRot3Ds = new List<float>();
                List<float> subEndRot3Ds = new List<float>();
                List<List<bool>> ismoves = new List<List<bool>>();
                List<bool> mainIsmoves = new List<bool>();
                List<bool> subIsmoves = new List<bool>();
                List<List<double>> setTimes = new List<List<double>>();
                List<double> mainSetTimes = new List<double>();
                List<double> subSetTimes = new List<double>();
                List<List<double>> actTimes = new List<List<double>>();
                List<double> mainActTimes = new List<double>();
                List<double> subActTimes = new List<double>();

                // The single waypoint targets the chosen point and rotation, passes b as the move
                // flag, starts at time 0 and uses 500 as its act time, which matches the 500 where
                // the default action follows the walk below.
                mainEndPoss.Add(checkEventInWalk_P2_tokonomaHuta_Pos);
                mainEndRot3Ds.Add(rot);
                mainIsmoves.Add(b);
                mainSetTimes.Add(0);
                mainActTimes.Add(500);


                endPoss.Add(mainEndPoss);
                endPoss.Add(subEndPoss);
                endRot3Ds.Add(mainEndRot3Ds);
                endRot3Ds.Add(subEndRot3Ds);
                ismoves.Add(mainIsmoves);
                ismoves.Add(subIsmoves);
                setTimes.Add(mainSetTimes);
                setTimes.Add(subSetTimes);
                actTimes.Add(mainActTimes);
                actTimes.Add(subActTimes);

                eventBalloon1.setFigurePos(endPoss, endRot3Ds, ismoves, setTimes, actTimes);

                List<List<String>> soundNames = new List<List<String>>();
                // Only the main sound track has an entry; the second track is an empty list so the
                // outer list still has two entries like the others.
                List<String> mainSoundNames = new List<string>(new string[] { "get_inWater" });
                List<String> subSoundNames = new List<string>(new string[] { });
                List<List<double>> soundTimes = new List<List<double>>();
                // The water sound at 2800 lines up with setRoomObjectVisibleTime(2800) below, so
                // the prop swap and the sound happen at the same point in the event.
                List<double> mainSoundTimes = new List<double>(new double[] { 2800 });
                List<double> subSoundTimes = new List<double>(new double[] { });

                soundNames.Add(mainSoundNames);
                soundNames.Add(subSoundNames);
                soundTimes.Add(mainSoundTimes);
                soundTimes.Add(subSoundTimes);
                eventBalloon1.setSound(soundNames, soundTimes);


                List<List<String>> actionNames = new List<List<String>>();
                List<String> mainActionNames = new List<string>();
                List<String> subActionNames = new List<string>();
                List<List<double>> actionTimes = new List<List<double>>();
                List<double> mainActionTimes = new List<double>();
                List<double> subActionTimes = new List<double>();

                // The walk and default steps are added only when the figure is not already exactly
                // at the standing point with rotation inside (rot - 0.1, rot + 0.1). For example,
                // rot = 2PI - 0.3 gives a window of about (5.88, 6.08). With both rot values used
                // here, rot - 0.1 is positive, so the first bracket alone decides.
                if (currentFigure3D.Position3D.x != checkEventInWalk_P2_tokonomaHuta_Pos.X 
                    || currentFigure3D.Position3D.y != checkEventInWalk_P2_tokonomaHuta_Pos.Y
                    || currentFigure3D.Position3D.z != checkEventInWalk_P2_tokonomaHuta_Pos.Z
                    || !((rot - 0.1 >= 0 && rot - 0.1 < currentFigure3D.Rotation && currentFigure3D.Rotation < rot + 0.1)
                    || (rot - 0.1 < 0 && System.Math.PI * 2 - rot - 0.1 < currentFigure3D.Rotation && currentFigure3D.Rotation < rot + 0.1)))
                {
                    // Walk starts at 0 and default at 500, which covers the 500 act time of the
                    // movement waypoint.
                    mainActionNames.Add("walk");
                    mainActionNames.Add("default");

                    mainActionTimes.Add(0);
                    mainActionTimes.Add(500);
                }
                // Wonder and get_bottom always run, at 700 and 2000, whether or not the walk steps
                // were added.
                mainActionNames.Add("wonder");
                mainActionNames.Add("get_bottom");

                mainActionTimes.Add(700);
                mainActionTimes.Add(2000);

                actionNames.Add(mainActionNames);
                actionNames.Add(subActionNames);
                actionTimes.Add(mainActionTimes);
                actionTimes.Add(subActionTimes);

                eventBalloon1.setAction(actionNames, actionTimes);


                // The ownership flag is set as soon as the event is queued, not when the balloon
                // plays; only the menu entry below waits for the balloon.
                haveMomiji = true;

                // The item name, picture path and description are parallel lists matched by index,
                // so one item means one entry in each.
                List<String> itemNames = new List<String>();
                List<String> picts = new List<String>();
                List<String> descriptions = new List<String>();


                itemNames.Add(momiziName);
                picts.Add("room1/menu/momiji");
                descriptions.Add("木彫りの紅葉。はももるはもみじまんじゅうのことしか頭にないようだ。");

                eventBalloon1.setAddItems(itemNames, picts, descriptions);

                // At playback the open lid, the water and the momiji props are hidden and the
                // empty-tokonoma prop is shown in their place.
                List<String> removeRoomObject = new List<String>();
                List<String> addRoomObject = new List<String>();

                removeRoomObject.Add("tokonoma_open");
                removeRoomObject.Add("tokonoma_water1");
                removeRoomObject.Add("tokonoma_momiji");

                addRoomObject.Add("tokonoma_nomomiji");

                eventBalloon1.setRoomObjectVisible(removeRoomObject, addRoomObject);
                eventBalloon1.setRoomObjectVisibleTime(2800);


                currentEvents.Add(eventBalloon1);
                // Setting this flag closes this handler's condition and opens the post-get check's
                // condition.
                eventP2_tokonomaHutaGetMomizi = true;
                return true;
            }
            return false;
        }


        /// <summary>
        /// After the momiji is taken, each check at the tokonoma lid queues a single head-tilt
        /// reaction with the post-get dialogue. The condition does not test the postGet flag it
        /// sets.
        /// </summary>
        protected bool checkEventInWalk_P2_tokonomaHutaCheck_postGet()
        {
            if (eventP2_tokonomaHutaGetMomizi && isInTokonomaHutaPos())
            {
                EventSerialBalloonWalk eventBalloon = new EventSerialBalloonWalk(this, getBalloonInTokonomaHutaCheck_postGetP2());
                eventBalloon.setFigure(currentFigure3D);

                List<List<String>> actionNames = new List<List<String>>();
                List<String> mainActionNames = new List<String>();
                List<List<double>> actionTimes = new List<List<double>>();
                List<double> mainActionTimes = new List<double>();

                // Only one track is supplied here, so the outer action lists each hold a single
                // inner list.
                mainActionNames.Add("cock");
                mainActionTimes.Add(2100);


                actionNames.Add(mainActionNames);
                actionTimes.Add(mainActionTimes);

                eventBalloon.setAction(actionNames, actionTimes);

                currentEvents.Add(eventBalloon);

                eventP2_tokonomaHutaCheck_postGet = true;
                return true;
            }
            return false;
        }

        //押し入れの襖を開けるイベント
        protected bool checkEventInWalk_P2_openHusuma()
        {
            // The sliding door only opens once no sticks are left to place (eventP2_stickNum
            // exactly 0). Each wall-use handler lowers that counter by one, so a value above or
            // below 0 keeps this event from matching.
            if (!eventP2_husumaOpen && eventP2_stickNum == 0)
            {
                // Either the door spot or the stick spot starts the sequence, and both lead to the
                // same five queued balloons.
                if (isInHusumaPos() || isInStickPos())
                {
                    //1st
                    EventSerialBalloonWalk eventBalloon1 = new EventSerialBalloonWalk(this, getBalloonInHusumaOpenP2_1());

                    // The first balloon fades, snaps the figure to the door position facing PI,
                    // and plays a head tilt at 700.
                    eventBalloon1.setFigure(currentFigure3D);
                    eventBalloon1.setFade(true);

                    eventBalloon1.setFigureInitPos(checkEventInWalk_P2_openHusuma_Pos , (float)(Math.PI));

                    List<List<String>> actionNames = new List<List<String>>();
                    List<String> mainActionNames = new List<String>();
                    List<List<double>> actionTimes = new List<List<double>>();
                    List<double> mainActionTimes = new List<double>();

                    mainActionNames.Add("cock");
                    mainActionTimes.Add(700);


                    actionNames.Add(mainActionNames);
                    actionTimes.Add(mainActionTimes);

                    eventBalloon1.setAction(actionNames, actionTimes);

                    //2nd
                    EventSerialBalloonPict eventBalloon2 = new EventSerialBalloonPict(this, getBalloonInHusumaOpenP2_2(), Game.Content.Load<Texture2D>("room/black"), new Vector2(0, 0));
                    // The second step shows a black picture over the dialogue, which hides the
                    // scene while the props change underneath. Content.Load caches by asset name,
                    // so loading "room/black" again for step four reuses the same texture.
                    eventBalloon2.setFigure(currentFigure3D);

                    eventBalloon2.setFade(true);

                    List<List<String>> soundNames = new List<List<String>>();
                    List<String> mainSoundNames = new List<string>(new string[] {"husumaOpen"});
                    List<String> subSoundNames = new List<string>(new string[] {});
                    List<List<double>> soundTimes = new List<List<double>>();
                    // The door-opening sound plays at 300 on the main sound track, and the second
                    // track is empty.
                    List<double> mainSoundTimes = new List<double>(new double[] {300});
                    List<double> subSoundTimes = new List<double>(new double[] { });

                    soundNames.Add(mainSoundNames);
                    soundNames.Add(subSoundNames);
                    soundTimes.Add(mainSoundTimes);
                    soundTimes.Add(subSoundTimes);
                    eventBalloon2.setSound(soundNames, soundTimes);


                    List<String> removeRoomObject = new List<String>();
                    List<String> addRoomObject = new List<String>();

                    // All stick props, placed or not, are hidden so that only the open door shows
                    // once the black screen clears.
                    removeRoomObject.Add("background_stick0_take");
                    removeRoomObject.Add("background_stick1");
                    removeRoomObject.Add("background_stick1_take");
                    removeRoomObject.Add("background_stick2");
                    removeRoomObject.Add("background_stick2_take");
                    removeRoomObject.Add("background_stick3");
                    removeRoomObject.Add("background_stick3_take");

                    addRoomObject.Add("background_husuma_open");

                    // The broken-door props are hidden here and shown again in step four, so the
                    // intermediate open state never overlaps them.
                    removeRoomObject.Add("background_husuma_break");
                    removeRoomObject.Add("husuma_break_husuma");
                    removeRoomObject.Add("husuma_break_rankan");

                    eventBalloon2.setRoomObjectVisible(removeRoomObject, addRoomObject);

                    //3rd
                    EventSerialBalloonWalk eventBalloon3 = new EventSerialBalloonWalk(this, getBalloonInHusumaOpenP2_3());

                    // The third balloon fades, resets the figure to the same door position and
                    // facing, and starts the crouch.
                    eventBalloon3.setFigure(currentFigure3D);
                    eventBalloon3.setFade(true);

                    eventBalloon3.setFigureInitPos(checkEventInWalk_P2_openHusuma_Pos, (float)(Math.PI));

                    List<List<String>> actionNames3 = new List<List<String>>();
                    List<String> mainActionNames3= new List<String>();
                    List<String> subActionNames3 = new List<String>();
                    List<List<double>> actionTimes3 = new List<List<double>>();
                    List<double> mainActionTimes3 = new List<double>();
                    List<double> subActionTimes3 = new List<double>();

                    mainActionNames3.Add("defaultToCrouch");
                    mainActionTimes3.Add(150);

                    // An empty list is put first, so defaultToCrouch at 150 goes on the second
                    // track and the first track has no actions.
                    actionNames3.Add(new List<String>());
                    actionNames3.Add(mainActionNames3);
                    actionNames3.Add(subActionNames3);
                    actionTimes3.Add(new List<double>());
                    actionTimes3.Add(mainActionTimes3);
                    actionTimes3.Add(subActionTimes3);

                    eventBalloon3.setAction(actionNames3, actionTimes3);

                    //4th
                    EventSerialBalloonPict eventBalloon4 = new EventSerialBalloonPict(this, getBalloonInHusumaOpenP2_4(), Game.Content.Load<Texture2D>("room/black"), new Vector2(0, 0));
                    // The fourth step is another black-screen picture that carries the break:
                    // footsteps at 0, then break, hit and stick-fall sounds at 2100, 2400 and
                    // 2700.
                    eventBalloon4.setFigure(currentFigure3D);

                    eventBalloon4.setFade(true);

                    List<List<String>> soundNames4 = new List<List<String>>();
                    List<String> mainSoundNames4 = new List<string>(new string[] { "footstep_in_fast_noloop", "husumaBreak", "husumaHit","stickFall" });
                    List<List<double>> soundTimes4 = new List<List<double>>();
                    // Only one sound track is given here, each name paired with the time at the
                    // same index.
                    List<double> mainSoundTimes4 = new List<double>(new double[] { 0,2100,2400,2700 });

                    soundNames4.Add(mainSoundNames4);
                    soundTimes4.Add(mainSoundTimes4);
                    eventBalloon4.setSound(soundNames4, soundTimes4);


                    List<String> removeRoomObject4 = new List<String>();
                    List<String> addRoomObject4 = new List<String>();

                    removeRoomObject4.Add("background_stick0_take");
                    removeRoomObject4.Add("background_stick1");
                    removeRoomObject4.Add("background_stick1_take");
                    removeRoomObject4.Add("background_stick2");
                    removeRoomObject4.Add("background_stick2_take");
                    removeRoomObject4.Add("background_stick3");
                    removeRoomObject4.Add("background_stick3_take");

                    // The open-door prop from step two is hidden and the broken door with its two
                    // extra parts is shown, so the room ends in the broken state.
                    removeRoomObject4.Add("background_husuma_open");

                    addRoomObject4.Add("background_husuma_break");
                    addRoomObject4.Add("husuma_break_husuma");
                    addRoomObject4.Add("husuma_break_rankan");

                    eventBalloon4.setRoomObjectVisible(removeRoomObject4, addRoomObject4);

                    //5th

                    EventSerialBalloonWalk eventBalloon5 = new EventSerialBalloonWalk(this, getBalloonInHusumaOpenP2_5());

                    // The last balloon only fades in, from the black screen, and places the figure
                    // at the break position facing PI.
                    eventBalloon5.setFigure(currentFigure3D);
                    eventBalloon5.setFadein(true);

                    eventBalloon5.setFigureInitPos(checkEventInWalk_P2_openHusuma_break_Pos, (float)System.Math.PI);

                    List<List<String>> actionNames5 = new List<List<String>>();
                    List<String> mainActionNames5 = new List<String>();
                    List<String> subActionNames5 = new List<String>();
                    List<String> subActionNames5_2 = new List<String>();
                    List<List<double>> actionTimes5 = new List<List<double>>();
                    List<double> mainActionTimes5 = new List<double>();
                    List<double> subActionTimes5 = new List<double>();
                    List<double> subActionTimes5_2 = new List<double>();

                    // Main-track lookAround and third-track cock2 both start at 300, with an empty
                    // second track between them.
                    mainActionNames5.Add("lookAround");

                    subActionNames5_2.Add("cock2");

                    mainActionTimes5.Add(300);
                    subActionTimes5_2.Add(300);

                    actionNames5.Add(mainActionNames5);
                    actionNames5.Add(subActionNames5);
                    actionNames5.Add(subActionNames5_2);
                    actionTimes5.Add(mainActionTimes5);
                    actionTimes5.Add(subActionTimes5);
                    actionTimes5.Add(subActionTimes5_2);

                    eventBalloon5.setAction(actionNames5, actionTimes5);

                    // The balloons are queued in playback order, one through five, so the prop
                    // changes from step two are replaced by those from step four.
                    currentEvents.Add(eventBalloon1);
                    currentEvents.Add(eventBalloon2);
                    currentEvents.Add(eventBalloon3);
                    currentEvents.Add(eventBalloon4);
                    currentEvents.Add(eventBalloon5);

                    // The done flag is set before getWalkRects runs, so any walk-area logic that
                    // reads this flag sees the door as opened.
                    eventP2_husumaOpen = true;

                    List<Rectangle> rects = new List<Rectangle>();
                    List<int> openTypes = new List<int>();

                    // getWalkRects fills both lists in place; they are given to the last balloon
                    // so the new walkable areas apply at the end of the sequence.
                    getWalkRects(rects, openTypes);

                    eventBalloon5.setWalkRects(rects, openTypes);

                    // Moving to P3 means the P2 cases in the item and time dispatchers no longer
                    // match for later checks.
                    currentPhase = phase_room1.P3_openedHusuma;
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Time-based events have no handlers in the shown phases; every path returns false.
        /// </summary>
        protected override bool _checkEventInTime()
        {
            switch (currentPhase)
            {
                case phase_room1.P1_checkClosed:
                    break;
                case phase_room1.P2_openHusuma:
                    break;
            }
            return false;
        }

        /// <summary>
        /// The item handlers are tried in a fixed order and the first one that queues an event
        /// returns true, which stops the rest. At most one item event starts per check.
        /// </summary>
        protected override bool _checkEventInItem()
        {
            switch (currentPhase)
            {
                case phase_room1.P1_checkClosed:
                    break;
                case phase_room1.P2_openHusuma:
                    //桜を壁に使う
                    if (checkEventInItem_P2_sakuraWallUse())
                        return true;

                    //ひまわりを壁に使う
                    if (checkEventInItem_P2_himawariWallUse())
                        return true;

                    //もみじを壁に使う
                    if (checkEventInItem_P2_momijiWallUse())
                        return true;

                    //松を壁に使う
                    if (checkEventInItem_P2_matsuWallUse())
                        return true;

                    //壺に水差しを使う
                    if (checkEventInItem_P2_tsubo_useMizusashi())
                        return true;

                    //箱の鍵穴を使う
                    if (checkEventInItem_P2_hako_useKey())
                        return true;

                    //外以下のイベント
                    if (checkEventInItem_P2_outsideGet())
                        return true;

                    //床の間を水差しで開いてみる
                    if (checkEventInItem_P2_tokonomaHuta_useMizusashi1())
                        return true;

                    //床の間をもう一度水差しで開いてみる
                    if (checkEventInItem_P2_tokonomaHuta_useMizusashi2())
                        return true;
                    // When no phase-2 handler matches, control falls out of the switch and the
                    // method reports false.
                    break;
            }
            return false;
        }



        /// <summary>
        /// Handles using the sakura on its wall spot. It queues a walk-and-push balloon that
        /// reveals the sakura panel, then a picture balloon that removes the item and updates the
        /// background.
        /// </summary>
        protected bool checkEventInItem_P2_sakuraWallUse()
        {
            // The guard flag keeps the sakura from being used twice; the position check below is
            // separate, so a wrong position leaves the flag and counter unchanged.
            if (currentMenu.SelectedItem.Equals(sakuraName)
                    && !eventP2_sakuraWallUse)
            {
                if (isInSakuraWallPos())
                {
                    // Counts one placed stick toward the door condition, which needs
                    // eventP2_stickNum to reach exactly 0.
                    eventP2_stickNum--;

                    EventSerialBalloonWalk eventBalloon = new EventSerialBalloonWalk(this, getBalloonInSakuraWallUseP2_1());
                    eventBalloon.setFigure(currentFigure3D);
                    // Only a fade-out is set, leading into the picture balloon queued after it.
                    eventBalloon.setFadeout(true);


                    List<List<String>> soundNames = new List<List<String>>();
                    // The stick-fall sound plays at 0 on the second track while the adjust sound
                    // waits until 2000 on the main track.
                    String[] mainSoundNames = { "adjust" };
                    String[] subSoundNames = { "stickFall" };
                    List<List<double>> soundTimes = new List<List<double>>();
                    double[] mainSoundTimes = { 2000 };
                    double[] subSoundTimes = { 0 };

                    soundNames.Add(new List<String>(mainSoundNames));
                    soundNames.Add(new List<String>(subSoundNames));
                    soundTimes.Add(new List<double>(mainSoundTimes));
                    soundTimes.Add(new List<double>(subSoundTimes));
                    eventBalloon.setSound(soundNames, soundTimes);


                    List<List<Vector3>> figureEndPoss = new List<List<Vector3>>();
                    List<Vector3> mainLadyEndPoss = new List<Vector3>();
                    List<Vector3> subLadyEndPoss = new List<Vector3>();
                    List<List<float>> figureRots = new List<List<float>>();
                    List<float> mainLadyRots = new List<float>();
                    List<float> subLadyRots = new List<float>();
                    List<List<bool>> ismoves = new List<List<bool>>();
                    List<bool> mainLadyIsmoves = new List<bool>();
                    List<bool> subLadyIsmoves = new List<bool>();
                    List<List<double>> setTimes = new List<List<double>>();
                    List<double> mainLadySetTimes = new List<double>();
                    List<double> subLadySetTimes = new List<double>();
                    List<List<double>> endFigureTimes = new List<List<double>>();
                    List<double> mainLadyEndTimes = new List<double>();
                    List<double> subLadyEndTimes = new List<double>();

                    // One waypoint moves the figure to the sakura spot facing 3PI/2 over an act
                    // time of 500, starting at 0.
                    mainLadyEndPoss.Add(checkEventInItem_P2_sakuraWallUse_Pos);
                    mainLadyRots.Add((float)(3 * System.Math.PI / 2));
                    mainLadyIsmoves.Add(true);
                    mainLadySetTimes.Add(0);
                    mainLadyEndTimes.Add(500);

                    figureEndPoss.Add(mainLadyEndPoss);
                    figureEndPoss.Add(subLadyEndPoss);
                    figureRots.Add(mainLadyRots);
                    figureRots.Add(subLadyRots);
                    ismoves.Add(mainLadyIsmoves);
                    ismoves.Add(subLadyIsmoves);
                    setTimes.Add(mainLadySetTimes);
                    setTimes.Add(subLadySetTimes);
                    endFigureTimes.Add(mainLadyEndTimes);
                    endFigureTimes.Add(subLadyEndTimes);

                    eventBalloon.setFigurePos(figureEndPoss, figureRots, ismoves, setTimes, endFigureTimes);

                    List<List<String>> actionNames = new List<List<String>>();
                    List<String> mainLadyActionNames = new List<String>();
                    List<List<double>> actionTimes = new List<List<double>>();
                    List<double> mainLadyActionTimes = new List<double>();


                    // Walk and default are prepended only if the figure is not already exactly on
                    // the spot with rotation within 0.1 of 3PI/2, which is about (4.61, 4.81).
                    if (currentFigure3D.Position3D.x != checkEventInItem_P2_sakuraWallUse_Pos.X
                                || currentFigure3D.Position3D.y != checkEventInItem_P2_sakuraWallUse_Pos.Y
                                || currentFigure3D.Position3D.z != checkEventInItem_P2_sakuraWallUse_Pos.Z
                                || !(System.Math.PI * 3 / 2 - 0.1 < currentFigure3D.Rotation && currentFigure3D.Rotation < System.Math.PI * 3 / 2 + 0.1))
                    {
                        mainLadyActionNames.Add("walk");
                        mainLadyActionNames.Add("default");

                        mainLadyActionTimes.Add(0);
                        mainLadyActionTimes.Add(500);
                    }

                    // The push is scheduled at 1800, after any 500-long walk, and runs on the main
                    // track; the second track is empty.
                    mainLadyActionNames.Add("push");
                    mainLadyActionTimes.Add(1800);

                    actionNames.Add(mainLadyActionNames);
                    actionNames.Add(new List<String>());
                    actionTimes.Add(mainLadyActionTimes);
                    actionTimes.Add(new List<double>());

                    eventBalloon.setAction(actionNames, actionTimes);


                    // Nothing is hidden; the sakura panel is shown at 2200, after the push at 1800
                    // and the adjust sound at 2000.
                    List<String> removeRoomObject = new List<string>();
                    List<String> addRoomObject = new List<String>();
                    addRoomObject.Add("background_sakura");

                    eventBalloon.setRoomObjectVisible(removeRoomObject, addRoomObject);

                    eventBalloon.setRoomObjectVisibleTime(2200);


                    // A single show time of 1800 is given to the picture balloon.
                    List<double> showTimes = new List<double>();
                    showTimes.Add(1800);

                    // The picture balloon takes its image from the shared wall-use helper, so all
                    // wall uses show the same background picture chosen there. The two vectors and
                    // the 500 and 4000 values are passed straight to the balloon.
                    EventSerialBalloonPict eventBalloon3 = new EventSerialBalloonPict(
                        this,
                        getBalloonInSakuraWallUseP2_3(),
                        showTimes,
                        checkEventInItem_P2_wallUse_getBackgroundPict(),
                        new Vector2(0, 0),
                        new Vector2(0, -400),
                        500,
                        4000
                    );

                    // Like haveMomiji, the flag changes when the event is queued, while the menu
                    // entry is only removed when the picture balloon runs.
                    haveSakura = false;

                    List<String> itemNames = new List<String>();

                    itemNames.Add(sakuraName);

                    eventBalloon3.setRemoveItems(itemNames);

                    List<String> removeObjects = new List<String>();
                    List<String> addObjects = new List<String>();

                    // The shared helper fills both lists in place with the background props to
                    // swap, which the picture balloon applies.
                    checkEventInItem_P2_wallUse_setBackground(removeObjects, addObjects);

                    eventBalloon3.setRoomObjectVisible(removeObjects, addObjects);

                    // The walk balloon is queued before the picture balloon, so the push and panel
                    // reveal play before the item is removed.
                    currentEvents.Add(eventBalloon);
                    currentEvents.Add(eventBalloon3);
                    // Setting the flag after queuing stops later sakura uses from matching.
                    eventP2_sakuraWallUse = true;

                    return true;
                }
            }
            return false;
        }




        /// <summary>
        /// Handles using the himawari on its wall spot with the same two-balloon sequence and
        /// timings as the sakura handler, but with its own position, dialogue, panel and item.
        /// </summary>
        protected bool checkEventInItem_P2_himawariWallUse()
        {

            if (currentMenu.SelectedItem.Equals(himawariName)
                    && !eventP2_himawariWallUse)
            {
                if (isInHimawariWallPos())
                {
                    // Lowers the same shared counter as the sakura handler, so the door condition
                    // counts uses across all wall items.
                    eventP2_stickNum--;

                    EventSerialBalloonWalk eventBalloon = new EventSerialBalloonWalk(this, getBalloonInHimawariWallUseP2_1());
                    eventBalloon.setFigure(currentFigure3D);
                    eventBalloon.setFadeout(true);


                    List<List<String>> soundNames = new List<List<String>>();
                    String[] mainSoundNames = { "adjust" };
                    String[] subSoundNames = { "stickFall" };
                    List<List<double>> soundTimes = new List<List<double>>();
                    double[] mainSoundTimes = { 2000 };
                    double[] subSoundTimes = { 0 };

                    soundNames.Add(new List<String>(mainSoundNames));
                    soundNames.Add(new List<String>(subSoundNames));
                    soundTimes.Add(new List<double>(mainSoundTimes));
                    soundTimes.Add(new List<double>(subSoundTimes));
                    eventBalloon.setSound(soundNames, soundTimes);


                    List<List<Vector3>> figureEndPoss = new List<List<Vector3>>();
                    List<Vector3> mainLadyEndPoss = new List<Vector3>();
                    List<Vector3> subLadyEndPoss = new List<Vector3>();
                    List<List<float>> figureRots = new List<List<float>>();
                    List<float> mainLadyRots = new List<float>();
                    List<float> subLadyRots = new List<float>();
                    List<List<bool>> ismoves = new List<List<bool>>();
                    List<bool> mainLadyIsmoves = new List<bool>();
                    List<bool> subLadyIsmoves = new List<bool>();
                    List<List<double>> setTimes = new List<List<double>>();
                    List<double> mainLadySetTimes = new List<double>();
                    List<double> subLadySetTimes = new List<double>();
                    List<List<double>> endFigureTimes = new List<List<double>>();
                    List<double> mainLadyEndTimes = new List<double>();
                    List<double> subLadyEndTimes = new List<double>();

                    mainLadyEndPoss.Add(checkEventInItem_P2_himawariWallUse_Pos);
                    mainLadyRots.Add((float)(3 * System.Math.PI / 2));
                    mainLadyIsmoves.Add(true);
                    mainLadySetTimes.Add(0);
                    mainLadyEndTimes.Add(500);

                    figureEndPoss.Add(mainLadyEndPoss);
                    figureEndPoss.Add(subLadyEndPoss);
                    figureRots.Add(mainLadyRots);
                    figureRots.Add(subLadyRots);
                    ismoves.Add(mainLadyIsmoves);
                    ismoves.Add(subLadyIsmoves);
                    setTimes.Add(mainLadySetTimes);
                    setTimes.Add(subLadySetTimes);
                    endFigureTimes.Add(mainLadyEndTimes);
                    endFigureTimes.Add(subLadyEndTimes);

                    eventBalloon.setFigurePos(figureEndPoss, figureRots, ismoves, setTimes, endFigureTimes);

                    List<List<String>> actionNames = new List<List<String>>();
                    List<String> mainLadyActionNames = new List<String>();
                    List<List<double>> actionTimes = new List<List<double>>();
                    List<double> mainLadyActionTimes = new List<double>();


                    // Same skip test as the sakura handler, against the himawari spot and the
                    // 3PI/2 facing within 0.1.
                    if (currentFigure3D.Position3D.x != checkEventInItem_P2_himawariWallUse_Pos.X
                                || currentFigure3D.Position3D.y != checkEventInItem_P2_himawariWallUse_Pos.Y
                                || currentFigure3D.Position3D.z != checkEventInItem_P2_himawariWallUse_Pos.Z
                                || !(System.Math.PI * 3 / 2 - 0.1 < currentFigure3D.Rotation && currentFigure3D.Rotation < System.Math.PI * 3 / 2 + 0.1))
                    {
                        mainLadyActionNames.Add("walk");
                        mainLadyActionNames.Add("default");

                        mainLadyActionTimes.Add(0);
                        mainLadyActionTimes.Add(500);
                    }

                    mainLadyActionNames.Add("push");
                    mainLadyActionTimes.Add(1800);

                    actionNames.Add(mainLadyActionNames);
                    actionNames.Add(new List<String>());
                    actionTimes.Add(mainLadyActionTimes);
                    actionTimes.Add(new List<double>());

                    eventBalloon.setAction(actionNames, actionTimes);


                    List<String> removeRoomObject = new List<string>();
                    List<String> addRoomObject = new List<String>();
                    // Shows the himawari panel at 2200, the same point as the sakura reveal.
                    addRoomObject.Add("background_himawari");

                    eventBalloon.setRoomObjectVisible(removeRoomObject, addRoomObject);

                    eventBalloon.setRoomObjectVisibleTime(2200);


                    List<double> showTimes = new List<double>();
                    showTimes.Add(1800);

                    EventSerialBalloonPict eventBalloon3 = new EventSerialBalloonPict(
                        this,
                        getBalloonInHimawariWallUseP2_3(),
                        showTimes,
                        checkEventInItem_P2_wallUse_getBackgroundPict(),
                        new Vector2(0, 0),
                        new Vector2(0, -400),
                        500,
                        4000
                    );

                    // Cleared at queue time; the menu entry is removed when the picture balloon
                    // plays.
                    haveHimawari = false;

                    List<String> itemNames = new List<String>();

                    itemNames.Add(himawariName);

                    eventBalloon3.setRemoveItems(itemNames);

                    List<String> removeObjects = new List<String>();
                    List<String> addObjects = new List<String>();

                    // Uses the same background helper as every wall use, so the picture balloon
                    // swaps whatever props that helper chooses.
                    checkEventInItem_P2_wallUse_setBackground(removeObjects, addObjects);

                    eventBalloon3.setRoomObjectVisible(removeObjects, addObjects);

                    // Queued walk-first, then picture, matching the sakura order.
                    currentEvents.Add(eventBalloon);
                    currentEvents.Add(eventBalloon3);
                    eventP2_himawariWallUse = true;

                    return true;
                }
            }
            return false;
        }
    }
}
