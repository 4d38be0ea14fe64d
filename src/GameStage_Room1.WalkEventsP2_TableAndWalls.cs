/*
 * Builds the walk-triggered scenes around the table and walls of room 1 in its P2 stage. Each
 * checkEventInWalk_P2_* method tests eventP2_* flags together with a position check. On a match it
 * builds one to three events, appends them to currentEvents in play order and returns true;
 * otherwise it returns false. Flags set here gate other checks: foodEat enables switchPush and
 * foodCheck, switchPush enables rightWallCheck, and wallCheck enables the pre-use wall checks. The
 * table visibility lists in mizusashiGet, switchPush and foodEat each read the other two methods'
 * flags, so the chosen table variants depend on which of those scenes already ran.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace MayonakaMayoiga
{
    public partial class GameStage_Room1 : GameStage_Room
    {
        /// <summary>
        /// Fires once, the first time the player stands at the mizusashi position. Whether or not
        /// food was eaten or the switch pushed, it plays three chained events, gives the player the
        /// mizusashi with water, and adds it to the menu.
        /// </summary>
        protected bool checkEventInWalk_P2_mizusashiGet()
        {
            if (!this.eventP2_mizusashiGet && this.isInMizusashiPos())
            {
                // First event is a plain walk balloon that fades out at its end.
                Event e1 = new EventSerialBalloonWalk(this, this.getBalloonInMizusashiGetP2());
                e1.setFadeout(true);

                // The second event does not fade out and the third does not fade in. This lets the
                // two pictures cut straight from one to the next instead of dipping through a fade
                // between them.
                Event e2 = new EventSerialBalloonPict(this, this.getBalloonInMizusashiGetP2_2(), Game.Content.Load<Texture2D>("room1/event/P2_mizusashiGet"), new Vector2(0,0));
                e2.setFadeout(false);

                Event e3 = new EventSerialBalloonPict(this, this.getBalloonInMizusashiGetP2_3(), Game.Content.Load<Texture2D>("room1/event/P2_mizusashiGet_post"), new Vector2(0,0));
                e3.setFadein(false);

                // Only the third event changes room objects. Each branch below puts exactly one
                // chabudai_nomizusashi_* name in the second list and the other two in the first.
                // For example, with foodEat true and switchPush false, the second list holds
                // chabudai_nomizusashi_nofood. chabudai_mizusashi_food is placed in neither list.
                List<string> fadeIn_roomObjects = new List<string>();
                List<string> fadeOut_roomObjects = new List<string>();
                fadeIn_roomObjects.Add("chabudai");
                fadeIn_roomObjects.Add("chabudai_mizusashi_nofood");
                fadeIn_roomObjects.Add("chabudai_mizusashi_switch_put");
                if (this.eventP2_foodEat)
                {
                    fadeIn_roomObjects.Add("chabudai_nomizusashi_food");
                    if (this.eventP2_switchPush)
                    {
                        fadeIn_roomObjects.Add("chabudai_nomizusashi_nofood");
                        fadeOut_roomObjects.Add("chabudai_nomizusashi_switch_put");
                    }
                    else
                    {
                        fadeOut_roomObjects.Add("chabudai_nomizusashi_nofood");
                        fadeIn_roomObjects.Add("chabudai_nomizusashi_switch_put");
                    }
                }
                else
                {
                    fadeOut_roomObjects.Add("chabudai_nomizusashi_food");
                    fadeIn_roomObjects.Add("chabudai_nomizusashi_nofood");
                    fadeIn_roomObjects.Add("chabudai_nomizusashi_switch_put");
                }
                // The visibility change is attached to e3, so it takes effect during the last
                // picture rather than while the walk balloon is shown.
                e3.setRoomObjectVisible(fadeIn_roomObjects, fadeOut_roomObjects);

                // The order of adding is the order of playing: walk balloon, first picture, then
                // the picture carrying the table change.
                this.currentEvents.Add(e1);
                this.currentEvents.Add(e2);
                this.currentEvents.Add(e3);

                // Both inventory flags are set together, and the menu entry is added once, guarded
                // by the one-shot flag below.
                this.haveMizusashi = true;
                this.haveWater = true;
                this.currentMenu.addItem(mizusashiWaterName, "room1/menu/mizusashi", "なみなみと水の入った水差し。水差しというからには何かに水を差すために存在するはずである。");

                // Setting the flag is what makes this scene one-shot. The condition at the top
                // returns false on every later call.
                this.eventP2_mizusashiGet = true;
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Requires foodEat, so the switch scene cannot play before the food scene has run. Like
        /// mizusashiGet, it fires once, guarded by its own flag.
        /// </summary>
        protected bool checkEventInWalk_P2_switchPush()
        {
            if (this.eventP2_foodEat && !this.eventP2_switchPush && this.isInSwitchPos())
            {
                // The walk balloon drives the player's current figure, so its motions play on the
                // figure already in the room.
                EventSerialBalloonWalk e1 = new EventSerialBalloonWalk(this, this.getBalloonInSwitchPushP2_1());
                e1.setFigure(this.currentFigure3D);
                e1.setFadeout(true);
                // The outer motion and duration lists are kept the same length, and their inner
                // lists pair element by element. Here the first slot runs cock2 for 100 and the
                // second slot is empty, so nothing extra plays there.
                List<List<string>> motionNames = new List<List<string>>();
                List<string> cockMotion = new List<string>();
                List<List<double>> durations = new List<List<double>>();
                List<double> cockDuration = new List<double>();

                cockMotion.Add("cock2"); cockDuration.Add(100);

                motionNames.Add(cockMotion);
                motionNames.Add(new List<string>());

                durations.Add(cockDuration);
                durations.Add(new List<double>());

                e1.setAction(motionNames, durations);

                // At 300 the picture switches to the P2_switchPush2 texture. The pushSwitch sound
                // tag is also set at 300, so the image change and the sound line up.
                List<Texture2D> backgroundTextures = new List<Texture2D>();
                backgroundTextures.Add(Game.Content.Load<Texture2D>("room1/event/P2_switchPush2"));
                List<double> backgroundTexturesDuration = new List<double>();
                backgroundTexturesDuration.Add(300);
                Event e2 = new EventSerialBalloonPict(this, this.getBalloonInSwitchPushP2_2(), Game.Content.Load<Texture2D>("room1/event/P2_switchPush"), new Vector2(0, 0));
                ((EventSerialBalloonPict)e2).setBackgroundTextures(backgroundTextures, backgroundTexturesDuration);
                List<List<string>> tagNames = new List<List<string>>();
                tagNames.Add(new List<string>(new string[] { "pushSwitch" }));
                List<List<double>> tagDurations = new List<List<double>>();
                tagDurations.Add(new List<double>(new double[] { 300 }));
                ((EventSerialBalloonPict)e2).setSound(tagNames, tagDurations);
                e2.setFadeout(false);

                // e3 uses the longer constructor, which takes room-object timings (one entry,
                // 100), a second offset, and two further times (500 and 3000). Its picture moves
                // between the offsets (0,-300) and (0,0).
                List<double> roomObjectVisibleTimes = new List<double>();
                roomObjectVisibleTimes.Add(100);
                Event e3 = new EventSerialBalloonPict(this, this.getBalloonInSwitchPushP2_3(), roomObjectVisibleTimes, Game.Content.Load<Texture2D>("room1/event/P2_switchPush3"), new Vector2(0, -300), new Vector2(0, 0), 500, 3000);
                ((EventSerialBalloonPict)e3).addRoomObject(Game.Content.Load<Texture2D>("room1/event/P2_switchPush_chabudai3"));
                // A separate Figure3DXMotion is built for this picture, placed at
                // checkEventInWalk_P2_switchPush_pos. The tatami walk rectangles and heights are
                // passed as fresh list copies, so this figure never shares list instances with the
                // room's own lists.
                Figure3D figure = new Figure3DXMotion(this.Game, this, checkEventInWalk_P2_switchPush_pos, 5.212389f, new List<Rectangle>(walkRect_tatami), new List<int>(walkHeight_tatami), null, null, new Vector3(120, 110, 300), new Vector3(135, 80, 70), 0.024, 0.0644274, 800, 900);
                ((EventSerialBalloonPict)e3).setFigure(figure);
                ((EventSerialBalloonPict)e3).setFadein(false);

                // The fall sound fires at 300 into e3, separate from the pushSwitch tag on e2.
                List<List<string>> tagNames2 = new List<List<string>>();
                tagNames2.Add(new List<string>(new string[] { "fall" }));
                List<List<double>> tagDurations2 = new List<List<double>>();
                tagDurations2.Add(new List<double>(new double[] { 300 }));
                ((EventSerialBalloonPict)e3).setSound(tagNames2, tagDurations2);

                // The body plays surprize for 500, then lookAround for 2500. Both run in a single
                // slot of the scene figure.
                List<List<string>> motionName = new List<List<string>>();
                List<string> surprizeMotion = new List<string>();
                List<List<double>> motionDuration = new List<List<double>>();
                List<double> surprizeDuration = new List<double>();

                surprizeMotion.Add("surprize"); surprizeDuration.Add(500);
                surprizeMotion.Add("lookAround"); surprizeDuration.Add(2500);

                motionName.Add(surprizeMotion);
                motionDuration.Add(surprizeDuration);
                ((EventSerialBalloonPict)e3).setAction(motionName, motionDuration);
                // The face track runs alongside the body track: surprizeClose for 200, then
                // neutral for 1500.
                List<List<string>> faceName = new List<List<string>>();
                List<string> faceUpMotion = new List<string>();
                List<List<double>> faceDuration = new List<List<double>>();
                List<double> faceUpDuration = new List<double>();

                faceUpMotion.Add("surprizeClose"); faceUpDuration.Add(200);
                faceUpMotion.Add("neutral"); faceUpDuration.Add(1500);

                faceName.Add(faceUpMotion);
                faceDuration.Add(faceUpDuration);
                ((EventSerialBalloonPict)e3).setFace(faceName, faceDuration);

                // background_floor_matsu goes into the second list here. rightWallCheck later puts
                // the same name into the list it calls visible. All four food/nofood table
                // variants go in the first list. Of the two switch_put variants, the one placed in
                // the second list depends on eventP2_mizusashiGet. For example, when mizusashiGet
                // has run, the second list holds chabudai_nomizusashi_switch_put.
                List<string> fadeIn_roomObjects = new List<string>();
                List<string> fadeOut_roomObjects = new List<string>();
                fadeOut_roomObjects.Add("background_floor_matsu");
                fadeIn_roomObjects.Add("chabudai");
                fadeIn_roomObjects.Add("chabudai_mizusashi_food");
                fadeIn_roomObjects.Add("chabudai_mizusashi_nofood");
                fadeIn_roomObjects.Add("chabudai_nomizusashi_food");
                fadeIn_roomObjects.Add("chabudai_nomizusashi_nofood");
                if (this.eventP2_mizusashiGet)
                {
                    fadeIn_roomObjects.Add("chabudai_mizusashi_switch_put");
                    fadeOut_roomObjects.Add("chabudai_nomizusashi_switch_put");
                }
                else
                {
                    fadeIn_roomObjects.Add("chabudai_nomizusashi_switch_put");
                    fadeOut_roomObjects.Add("chabudai_mizusashi_switch_put");
                }
                ((EventSerialBalloonPict)e3).setRoomObjectVisible(fadeIn_roomObjects, fadeOut_roomObjects);

                // The three events play in this order. e2 has no fade-out and e3 has no fade-in,
                // so the two pictures join without a fade.
                currentEvents.Add(e1);
                currentEvents.Add(e2);
                currentEvents.Add(e3);

                // Setting this flag blocks a replay of this scene and is also the precondition for
                // checkEventInWalk_P2_rightWallCheck.
                this.eventP2_switchPush = true;
                return true;
            }
            else
            {
                return false;
            }
        }
        /// <summary>
        /// Fires once, at the food position. It plays a walk balloon and then a picture scene in
        /// which a separate figure eats. It sets eventP2_foodEat, which switchPush, foodCheck and
        /// the mizusashiGet table lists read.
        /// </summary>
        protected bool checkEventInWalk_P2_foodEat()
        {
            if (!this.eventP2_foodEat && this.isInFoodPos())
            {

                // The walk balloon fades out at its end. Its first action slot is empty and its
                // second runs cock2 for 1500, the reverse slot layout of the switch scene.
                EventSerialBalloonWalk e1 = new EventSerialBalloonWalk(this, this.getBalloonInFoodEatP2_1());
                e1.setFigure(this.currentFigure3D);
                e1.setFadeout(true);
                List<List<string>> motionNames = new List<List<string>>();
                List<string> cockMotion = new List<string>();
                List<List<double>> durations = new List<List<double>>();
                List<double> cockDuration = new List<double>();

                cockMotion.Add("cock2"); cockDuration.Add(1500);

                motionNames.Add(new List<string>());
                motionNames.Add(cockMotion);
                
                durations.Add(new List<double>());
                durations.Add(cockDuration);

                e1.setAction(motionNames, durations);

                Event e2 = new EventSerialBalloonPict(this, this.getBalloonInFoodEatP2_2(), Game.Content.Load<Texture2D>("room1/event/P2_foodEat"), new Vector2(0, 0));
                ((EventSerialBalloonPict)e2).addRoomObject(Game.Content.Load<Texture2D>("room1/event/P2_foodEat_chabudai"));
                // The eating figure is built for this picture only, at
                // checkEventInWalk_P2_foodEat_pos, with copied tatami lists. The manzyu tool is
                // attached before the figure is handed to the event.
                Figure3D figure = new Figure3DXMotion(this.Game, this, checkEventInWalk_P2_foodEat_pos, 5.562389f, new List<Rectangle>(walkRect_tatami), new List<int>(walkHeight_tatami), null, null, new Vector3(115, 110, 250), new Vector3(145, 70, 120), 0.024, 0.0644274, 800, 600);
                ((Figure3DXMotion)figure).addTool("manzyu");
                ((EventSerialBalloonPict)e2).setFigure(figure);
                ((EventSerialBalloonPict)e2).setFigureInitAction("eat_sit");
                ((EventSerialBalloonPict)e2).setFigureInitFace("eat");


                // There are three action slots and only the middle one is filled, with
                // eat_sit_cock for 500. The empty first and third slots leave the figure in its
                // initial eat_sit action.
                List<List<string>> motionNames2 = new List<List<string>>();
                List<string> eatMotion = new List<string>();
                List<string> lookAroundMotion = new List<string>();
                List<string> dozingoffMotion = new List<string>();
                List<List<double>> durations2 = new List<List<double>>();
                List<double> eatDuration = new List<double>();
                List<double> lookAroundDuration = new List<double>();
                List<double> dozingoffDuration = new List<double>();

                lookAroundMotion.Add("eat_sit_cock"); lookAroundDuration.Add(500);

                motionNames2.Add(eatMotion);
                motionNames2.Add(lookAroundMotion);
                motionNames2.Add(dozingoffMotion);

                durations2.Add(eatDuration);
                durations2.Add(lookAroundDuration);
                durations2.Add(dozingoffDuration);

                ((EventSerialBalloonPict)e2).setAction(motionNames2, durations2);

                // The face slots line up with the action slots. The first sets eat with duration
                // 0, the second plays smile for 200 and then smileEat for 1000, and the third is
                // empty.
                List<List<string>> faceName = new List<List<string>>();
                List<string> faceUpMotion = new List<string>();
                List<string> eatMotion2 = new List<string>();
                List<string> faceDownMotion = new List<string>();
                List<List<double>> faceDuration = new List<List<double>>();
                List<double> faceUpDuration = new List<double>();
                List<double> eatDuration2 = new List<double>();
                List<double> faceDownDuration = new List<double>();

                faceUpMotion.Add("eat"); faceUpDuration.Add(0);
                eatMotion2.Add("smile");
                eatMotion2.Add("smileEat"); eatDuration2.Add(200); eatDuration2.Add(1000);
                

                faceName.Add(faceUpMotion);
                faceName.Add(eatMotion2);
                faceName.Add(faceDownMotion);
                faceDuration.Add(faceUpDuration);
                faceDuration.Add(eatDuration2);
                faceDuration.Add(faceDownDuration);
                ((EventSerialBalloonPict)e2).setFace(faceName, faceDuration);

                // Of the two nofood variants, the one placed in the second list depends on
                // eventP2_mizusashiGet. For example, when mizusashiGet has not run, the second
                // list holds chabudai_mizusashi_nofood. The food and switch_put variants always go
                // in the first list.
                List<string> fadeIn_roomObjects = new List<string>();
                List<string> fadeOut_roomObjects = new List<string>();
                fadeIn_roomObjects.Add("chabudai");
                fadeIn_roomObjects.Add("chabudai_mizusashi_food");
                fadeIn_roomObjects.Add("chabudai_mizusashi_switch_put");
                fadeIn_roomObjects.Add("chabudai_nomizusashi_food");
                fadeIn_roomObjects.Add("chabudai_nomizusashi_switch_put");
                if (eventP2_mizusashiGet)
                {
                    fadeIn_roomObjects.Add("chabudai_mizusashi_nofood");
                    fadeOut_roomObjects.Add("chabudai_nomizusashi_nofood");
                }
                else
                {
                    fadeIn_roomObjects.Add("chabudai_nomizusashi_nofood");
                    fadeOut_roomObjects.Add("chabudai_mizusashi_nofood");
                }
                ((EventSerialBalloonPict)e2).setRoomObjectVisible(fadeIn_roomObjects, fadeOut_roomObjects);
                // Two events are queued, with the fade-out on e1 leading into e2. The flag is set
                // afterwards, so the condition above blocks a second eating scene.
                currentEvents.Add(e1);
                currentEvents.Add(e2);
                this.eventP2_foodEat = true;
                return true;
            }
            else
            {
                return false;
            }
        }
        /// <summary>
        /// Plays a single balloon at the eaten-food position once foodEat is set. The condition
        /// does not read eventP2_foodCheck, so the balloon plays on every call made while the
        /// player stands there.
        /// </summary>
        protected bool checkEventInWalk_P2_foodCheck()
        {
            if (eventP2_foodEat && this.isInFoodEatedPos())
            {
                EventSerialBalloonWalk e1 = new EventSerialBalloonWalk(this, this.getBalloonInFoodCheckP2());
                currentEvents.Add(e1);
                this.eventP2_foodCheck = true;
                return true;
            }
            else
            {
                return false;
            }
        }
        /// <summary>
        /// Fires once, after the switch scene, at the right wall. It walks and turns the player's
        /// figure into place, plays a get-up motion and a sound, reveals background_floor_matsu,
        /// and gives the player the matsu item.
        /// </summary>
        protected bool checkEventInWalk_P2_rightWallCheck()
        {
            if (this.eventP2_switchPush && !this.eventP2_rightWallCheck && this.isInRightWallPos())
            {
                EventSerialBalloonWalk e1 = new EventSerialBalloonWalk(this, this.getBalloonInRightWallCheckP2_1());
                e1.setFigure(this.currentFigure3D);

                // The notOpen sound tag is set at 1000 on the walk balloon.
                List<List<string>> motionNames_1 = new List<List<string>>();
                List<List<double>> durations_1 = new List<List<double>>();

                motionNames_1.Add(new List<string>(new string[] { "notOpen" }));
                durations_1.Add(new List<double>(new double[] { 1000 }));
                e1.setSound(motionNames_1, durations_1);

                // One waypoint is given. The figure is moved to
                // checkEventInWalk_P2_rightWallCheck_Pos and turned to π/2, with the figure shown
                // and durations 0 and 500. The five lists are parallel, one inner list each.
                List<List<Vector3>> positions = new List<List<Vector3>>();
                List<Vector3> walk_1 = new List<Vector3>();
                List<List<float>> rotations = new List<List<float>>();
                List<float> default_1 = new List<float>();
                List<List<bool>> haveFigures = new List<List<bool>>();
                List<bool> surprize = new List<bool>();
                List<List<double>> durations_2 = new List<List<double>>();
                List<double> default_2 = new List<double>();
                List<List<double>> durations_5 = new List<List<double>>();
                List<double> default_3 = new List<double>();

                walk_1.Add(checkEventInWalk_P2_rightWallCheck_Pos);
                default_1.Add((float)Math.PI / 2f);
                surprize.Add(true);
                default_2.Add(0);
                default_3.Add(500);

                positions.Add(walk_1);
                rotations.Add(default_1);
                haveFigures.Add(surprize);
                durations_2.Add(default_2);
                durations_5.Add(default_3);
                e1.setFigurePos(positions, rotations, haveFigures, durations_2, durations_5);

                List<List<string>> motionNames_3 = new List<List<string>>();
                List<List<double>> durations_3 = new List<List<double>>();
                List<string> motionNames_4 = new List<string>();
                List<double> durations_4 = new List<double>();
                // The walk and default motions are put in front only when the figure is not
                // already in place. Position is compared for exact equality, and rotation must lie
                // strictly between π/2−0.1 and π/2+0.1, about 1.4708 to 1.6708. Example: standing
                // exactly at the target with rotation 1.5 gives only get_up (800). Any position
                // difference gives walk (0), default (500), then get_up (800).
                if (currentFigure3D.Position3D.x != checkEventInWalk_P2_rightWallCheck_Pos.X ||
                    currentFigure3D.Position3D.y != checkEventInWalk_P2_rightWallCheck_Pos.Y ||
                    currentFigure3D.Position3D.z != checkEventInWalk_P2_rightWallCheck_Pos.Z ||
                    !(Math.PI / 2 - 0.1 < currentFigure3D.Rotation && currentFigure3D.Rotation < Math.PI / 2 + 0.1))
                {
                    motionNames_4.Add("walk");
                    motionNames_4.Add("default");
                    durations_4.Add(0);
                    durations_4.Add(500);
                }
                motionNames_4.Add("get_up"); durations_4.Add(800);
                motionNames_3.Add(motionNames_4);
                durations_3.Add(durations_4);
                e1.setAction(motionNames_3, durations_3);



                // The second balloon is a plain walk balloon with no figure, motion or visibility
                // settings. It plays after e1.
                Event e2 = new EventSerialBalloonWalk(this, this.getBalloonInRightWallCheckP2_2());
                // The first list, named visible here, holds the floor object that switchPush put
                // in its second list. No object is hidden.
                List<string> visible = new List<string>();
                List<string> invisible = new List<string>();
                visible.Add("background_floor_matsu");
                e1.setRoomObjectVisible(visible, invisible);
                // The visibility change on e1 is timed to 1800 rather than applied when the event
                // starts.
                e1.setRoomObjectVisibleTime(1800);
                currentEvents.Add(e1);
                currentEvents.Add(e2);

                // The item is given when the events are queued, not when they finish playing.
                haveMatsu = true;
                this.currentMenu.addItem(matsuName, "room1/menu/matsu", "木彫りの松。長寿の象徴である。掛詞では「待つ」を意味する。この屋敷もまた、何かを待っているようだ。");
                this.eventP2_rightWallCheck = true;
                return true;
            }
            else
            {
                return false;
            }
        }
        /// <summary>
        /// Plays the shared wall introduction the first time the player reaches any of the four
        /// wall positions, but only if no wall has yet been used.
        /// </summary>
        protected bool checkEventInWalk_P2_wallCheck()
        {
            if (!this.eventP2_wallCheck && !this.eventP2_sakuraWallUse && !this.eventP2_himawariWallUse && !this.eventP2_momiziWallUse && !this.eventP2_matsuWallUse &&
                (this.isInSakuraWallPos() || this.isInHimawariWallPos() || this.isInMomijiWallPos() || this.isInMatsuWallPos()))
            {
                // A single picture event, moving from offset (0,0) to (-150,0), with times 1000
                // and 4000. Its flag enables the per-wall pre-use checks.
                Event e1 = new EventSerialBalloonPict(
                    this, this.getBalloonInWallCheckP2_1(),
                    Game.Content.Load<Texture2D>("room1/event/P2_wallCheck"), new Vector2(0,0),
                    new Vector2(-150,0), 1000, 4000);
                currentEvents.Add(e1);
                this.eventP2_wallCheck = true;
                return true;
            }
            else
            {
                // Even on the false path, if any wall has already been used, the flag is set to
                // true. This stops the introduction from appearing later and also lets the pre-use
                // checks of the other walls fire.
                if (this.eventP2_sakuraWallUse || this.eventP2_himawariWallUse || this.eventP2_momiziWallUse || this.eventP2_matsuWallUse)
                {
                    this.eventP2_wallCheck = true;
                }
                return false;
            }
        }
        /// <summary>
        /// Needs the wall introduction to have played and the sakura wall to be unused. The
        /// eventP2_sakuraWallCheck_preUse flag is set but not tested here, so the scene can repeat
        /// at the sakura position.
        /// </summary>
        protected bool checkEventInWalk_P2_sakuraWallCheck_preUse()
        {
            if (eventP2_wallCheck && !this.eventP2_sakuraWallUse && this.isInSakuraWallPos())
            {
                EventSerialBalloonWalk e1 = new EventSerialBalloonWalk(this, this.getBalloonInSakuraWallCheck_preUseP2());
                e1.setFigure(this.currentFigure3D);

                // The player's figure walks to checkEventInWalk_P2_sakuraWallCheck_Pos and faces
                // 1.5π (about 4.712), using one waypoint with durations 0 and 500.
                List<List<Vector3>> positions_1 = new List<List<Vector3>>();
                List<Vector3> walk = new List<Vector3>();
                List<List<float>> rotations_1 = new List<List<float>>();
                List<float> defaultToPush2 = new List<float>();
                List<List<bool>> haveFigures_1 = new List<List<bool>>();
                List<bool> haveFigure = new List<bool>();
                List<List<double>> durations_1 = new List<List<double>>();
                List<double> startDurations = new List<double>();
                List<List<double>> durations_2 = new List<List<double>>();
                List<double> walkDurations = new List<double>();

                walk.Add(checkEventInWalk_P2_sakuraWallCheck_Pos);
                defaultToPush2.Add((float)Math.PI * 1.5f);
                haveFigure.Add(true);
                startDurations.Add(0);
                walkDurations.Add(500);
                positions_1.Add(walk);
                rotations_1.Add(defaultToPush2);
                haveFigures_1.Add(haveFigure);
                durations_1.Add(startDurations);
                durations_2.Add(walkDurations);
                e1.setFigurePos(positions_1, rotations_1, haveFigures_1, durations_1, durations_2);

                List<List<string>> actionNames_2 = new List<List<string>>();
                List<string> actionNames = new List<string>();
                List<List<double>> durations_3 = new List<List<double>>();
                List<double> defaultToPush2Durations = new List<double>();
                // As in rightWallCheck, exact position equality and a ±0.1 rotation window around
                // 1.5π decide whether walk (0) and default (500) come before defaultToPush2 (800).
                if (currentFigure3D.Position3D.x != checkEventInWalk_P2_sakuraWallCheck_Pos.X ||
                    currentFigure3D.Position3D.y != checkEventInWalk_P2_sakuraWallCheck_Pos.Y ||
                    currentFigure3D.Position3D.z != checkEventInWalk_P2_sakuraWallCheck_Pos.Z ||
                    !(Math.PI * 1.5 - 0.1 < currentFigure3D.Rotation && currentFigure3D.Rotation < Math.PI * 1.5 + 0.1))
                {
                    actionNames.Add("walk");
                    actionNames.Add("default");
                    defaultToPush2Durations.Add(0);
                    defaultToPush2Durations.Add(500);
                }
                actionNames.Add("defaultToPush2");
                defaultToPush2Durations.Add(800);
                actionNames_2.Add(actionNames);
                durations_3.Add(defaultToPush2Durations);
                e1.setAction(actionNames_2, durations_3);

                currentEvents.Add(e1);
                this.eventP2_sakuraWallCheck_preUse = true;
                return true;
            }
            else
            {
                return false;
            }
        }
        /// <summary>
        /// Plays at the sakura position whenever the wall has been used. It is gated only by
        /// eventP2_sakuraWallUse and the position, so its own flag does not stop a replay.
        /// </summary>
        protected bool checkEventInWalk_P2_sakuraWallCheck_postUse()
        {
            if (eventP2_sakuraWallUse && this.isInSakuraWallPos())
            {
                EventSerialBalloonWalk e1 = new EventSerialBalloonWalk(this, this.getBalloonInSakuraWallCheck_postUseP2());
                e1.setFigure(this.currentFigure3D);

                List<List<Vector3>> positions_1 = new List<List<Vector3>>();
                List<Vector3> walk = new List<Vector3>();
                List<List<float>> rotations_1 = new List<List<float>>();
                List<float> defaultToPush2 = new List<float>();
                List<List<bool>> haveFigures_1 = new List<List<bool>>();
                List<bool> haveFigure = new List<bool>();
                List<List<double>> durations_1 = new List<List<double>>();
                List<double> startDurations = new List<double>();
                List<List<double>> durations_2 = new List<List<double>>();
                List<double> walkDurations = new List<double>();

                walk.Add(checkEventInWalk_P2_sakuraWallCheck_Pos);
                defaultToPush2.Add((float)Math.PI * 1.5f);
                haveFigure.Add(true);
                startDurations.Add(0);
                walkDurations.Add(500);
                positions_1.Add(walk);
                rotations_1.Add(defaultToPush2);
                haveFigures_1.Add(haveFigure);
                durations_1.Add(startDurations);
                durations_2.Add(walkDurations);
                // The move and turn are the same as in the pre-use scene, so the figure ends at
                // the same spot and angle.
                e1.setFigurePos(positions_1, rotations_1, haveFigures_1, durations_1, durations_2);

                List<List<string>> actionNames_2 = new List<List<string>>();
                List<string> actionNames = new List<string>();
                List<List<double>> durations_3 = new List<List<double>>();
                List<double> getBottomDurations = new List<double>();
                if (currentFigure3D.Position3D.x != checkEventInWalk_P2_sakuraWallCheck_Pos.X ||
                    currentFigure3D.Position3D.y != checkEventInWalk_P2_sakuraWallCheck_Pos.Y ||
                    currentFigure3D.Position3D.z != checkEventInWalk_P2_sakuraWallCheck_Pos.Z ||
                    !(Math.PI * 1.5 - 0.1 < currentFigure3D.Rotation && currentFigure3D.Rotation < Math.PI * 1.5 + 0.1))
                {
                    actionNames.Add("walk");
                    actionNames.Add("default");
                    getBottomDurations.Add(0);
                    getBottomDurations.Add(500);
                }
                // After the optional walk and default motions, get_bottom plays for 2200. For
                // example, when the figure is off position the sequence is walk 0, default 500,
                // get_bottom 2200.
                actionNames.Add("get_bottom");
                getBottomDurations.Add(2200);
                actionNames_2.Add(actionNames);
                durations_3.Add(getBottomDurations);
                e1.setAction(actionNames_2, durations_3);

                currentEvents.Add(e1);
                this.eventP2_sakuraWallCheck_postUse = true;
                return true;
            }
            else
            {
                return false;
            }
        }
        /// <summary>
        /// The himawari counterpart of the sakura pre-use check, gated the same way and repeatable
        /// for the same reason. Its own position is used, with the same 1.5π facing.
        /// </summary>
        protected bool checkEventInWalk_P2_himawariWallCheck_preUse()
        {
            if (eventP2_wallCheck && !this.eventP2_himawariWallUse && this.isInHimawariWallPos())
            {
                EventSerialBalloonWalk e1 = new EventSerialBalloonWalk(this, this.getBalloonInHimawariWallCheck_preUseP2());
                e1.setFigure(this.currentFigure3D);

                List<List<Vector3>> positions_1 = new List<List<Vector3>>();
                List<Vector3> walk = new List<Vector3>();
                List<List<float>> rotations_1 = new List<List<float>>();
                List<float> defaultToPush = new List<float>();
                List<List<bool>> haveFigures_1 = new List<List<bool>>();
                List<bool> haveFigure = new List<bool>();
                List<List<double>> durations_1 = new List<List<double>>();
                List<double> startDurations = new List<double>();
                List<List<double>> durations_2 = new List<List<double>>();
                List<double> walkDurations = new List<double>();

                walk.Add(checkEventInWalk_P2_himawariWallCheck_Pos);
                defaultToPush.Add((float)Math.PI * 1.5f);
                haveFigure.Add(true);
                startDurations.Add(0);
                walkDurations.Add(500);
                positions_1.Add(walk);
                rotations_1.Add(defaultToPush);
                haveFigures_1.Add(haveFigure);
                durations_1.Add(startDurations);
                durations_2.Add(walkDurations);
                e1.setFigurePos(positions_1, rotations_1, haveFigures_1, durations_1, durations_2);

                List<List<string>> actionNames_2 = new List<List<string>>();
                List<string> actionNames = new List<string>();
                List<List<double>> durations_3 = new List<List<double>>();
                List<double> defaultToPushDurations = new List<double>();
                // Unlike the sakura scene, only walk (0) is put in front, with no default step.
                // The durations are therefore [0, 500, 2000] for walk, defaultToPush and wonder
                // when off position, and [500, 2000] otherwise.
                if (currentFigure3D.Position3D.x != checkEventInWalk_P2_himawariWallCheck_Pos.X ||
                    currentFigure3D.Position3D.y != checkEventInWalk_P2_himawariWallCheck_Pos.Y ||
                    currentFigure3D.Position3D.z != checkEventInWalk_P2_himawariWallCheck_Pos.Z ||
                    !(Math.PI * 1.5 - 0.1 < currentFigure3D.Rotation && currentFigure3D.Rotation < Math.PI * 1.5 + 0.1))
                {
                    actionNames.Add("walk");
                    defaultToPushDurations.Add(0);
                }
                actionNames.Add("defaultToPush");
                actionNames.Add("wonder");
                defaultToPushDurations.Add(500);
                defaultToPushDurations.Add(2000);
                actionNames_2.Add(actionNames);
                durations_3.Add(defaultToPushDurations);
                e1.setAction(actionNames_2, durations_3);

                currentEvents.Add(e1);
                this.eventP2_himawariWallCheck_preUse = true;
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Plays the post-use balloon on the player's figure whenever the himawari wall has been
        /// used and the player is at it. No move, motion or sound is set, and its own flag does not
        /// block a replay.
        /// </summary>
        protected bool checkEventInWalk_P2_himawariWallCheck_postUse()
        {
            if (eventP2_himawariWallUse && this.isInHimawariWallPos())
            {
                EventSerialBalloonWalk e1 = new EventSerialBalloonWalk(this, this.getBalloonInHimawariWallCheck_postUseP2());
                e1.setFigure(this.currentFigure3D);
                currentEvents.Add(e1);
                this.eventP2_himawariWallCheck_postUse = true;
                return true;
            }
            else
            {
                return false;
            }
        }
    }
}
