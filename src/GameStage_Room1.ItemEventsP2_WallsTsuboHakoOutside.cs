/*
 * Builds the scripted event chains for several item uses in this room's second phase: fitting two
 * carved pieces onto the wall, filling a water pitcher at the jar, opening the box with a key, and
 * using a stick outside. Each check method tests three things: the selected menu item, a one-shot
 * flag, and a position predicate. If any test fails it returns false and changes nothing. On
 * success it creates balloon events, sets their movement, animation, sound, visibility and item
 * changes, appends them to currentEvents, sets its flag and returns true. The two wall methods
 * decrement eventP2_stickNum before calling the two shared helpers, which read that count together
 * with eventP2_stickGet to choose backgrounds and a picture.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace MayonakaMayoiga
{
    public partial class GameStage_Room1 : GameStage_Room
    {
        /// <summary>
        /// 木彫りのもみじを使用したときのスケッチ
        /// </summary>
        protected bool checkEventInItem_P2_momijiWallUse()
        {
            // All three conditions must hold. Once eventP2_momiziWallUse is set at the end, using
            // the item again falls through to return false.
            if (currentMenu.SelectedItem.Equals(momiziName) && !eventP2_momiziWallUse && isInMomijiWallPos())
            { // 必須アイテムを所持してイベント場所まで移動し、終わっていない
                // Decremented before the helpers below read it. For example, a count of 2 becomes
                // 1, so the background helper shows stick1 or stick1_take and the picture helper
                // loads an image for count 1.
                eventP2_stickNum--;
                EventSerialBalloonWalk e1 = new EventSerialBalloonWalk(this, getBalloonInMomijiWallUseP2_1());
                e1.setFigure(currentFigure3D);
                // These five outer lists are kept parallel. Each gets two entries: a first entry
                // with a single walk step and an empty second entry.
                List<List<Vector3>> walkPoss = new List<List<Vector3>>();
                List<Vector3> movePoss = new List<Vector3>();
                List<List<float>> rotations = new List<List<float>>();
                List<float> rotation = new List<float>();
                List<List<bool>> dashs = new List<List<bool>>();
                List<bool> dash = new List<bool>();
                List<List<double>> movingWaits = new List<List<double>>();
                List<double> movingWait = new List<double>();
                List<List<double>> durations = new List<List<double>>();
                List<double> duration = new List<double>();
                movePoss.Add(checkEventInItem_P2_momijiWallUse_Pos);
                // 3π/2 radians (about 4.712) is the facing used at the wall. The tolerance test
                // below checks the same angle.
                rotation.Add((float)(3 * Math.PI / 2));
                dash.Add(true);
                movingWait.Add(0);
                duration.Add(500);
                walkPoss.Add(movePoss);
                walkPoss.Add(new List<Vector3>());
                rotations.Add(rotation);
                rotations.Add(new List<float>());
                dashs.Add(dash);
                dashs.Add(new List<bool>());
                movingWaits.Add(movingWait);
                movingWaits.Add(new List<double>());
                durations.Add(duration);
                durations.Add(new List<double>());
                e1.setFigurePos(walkPoss, rotations, dashs, movingWaits, durations);
                List<List<string>> animes = new List<List<string>>();
                List<string> anime = new List<string>();
                List<List<double>> animeWaits = new List<List<double>>();
                List<double> animeWait = new List<double>();
                // The figure counts as already in place only if its position equals the target
                // exactly, component by component, and its rotation lies strictly between about
                // 4.612 and 4.812 (3π/2 ± 0.1). Any small offset adds the walk animation.
                if (!(currentFigure3D.Position3D.x == checkEventInItem_P2_momijiWallUse_Pos.X &&
                    currentFigure3D.Position3D.y == checkEventInItem_P2_momijiWallUse_Pos.Y &&
                    currentFigure3D.Position3D.z == checkEventInItem_P2_momijiWallUse_Pos.Z &&
                    3 * Math.PI / 2 - 0.1 < currentFigure3D.Rotation && currentFigure3D.Rotation < 3 * Math.PI / 2 + 0.1
                    ))
                { // 移動する
                    // When a move is needed, "walk" starts at 0 and "default" at 500, ahead of
                    // "cock". When the figure is already in place, the only animation is "cock" at
                    // 1500.
                    anime.Add("walk"); anime.Add("default");
                    animeWait.Add(0); animeWait.Add(500);
                }
                anime.Add("cock");
                animeWait.Add(1500);
                // Only one outer animation entry is added here, so the second walk entry has no
                // actions.
                animes.Add(anime);
                animeWaits.Add(animeWait);
                e1.setAction(animes, animeWaits);

                // The second event carries the push, the sounds and the reveal, and fades out when
                // it finishes.
                EventSerialBalloonWalk e2 = new EventSerialBalloonWalk(this, getBalloonInMomijiWallUseP2_2());
                e2.setFigure(currentFigure3D);
                e2.setFadeout(true);
                // Two outer entries, each paired by index with effectWaits: "adjust" at 1000 in
                // the first group and "stickFall" at 0 in the second.
                List<List<string>> effectSounds = new List<List<string>>
                {
                    { new List<string>(new string[]{"adjust"}) },
                    { new List<string>(new string[]{"stickFall"}) },
                };

                List<List<double>> effectWaits = new List<List<double>>
                {
                    { new List<double>(new double[]{1000}) },
                    { new List<double>(new double[]{0}) },
                };
                e2.setSound(effectSounds, effectWaits);
                // "push" starts at 800. The second group has no animation.
                List<List<string>> actAnimes = new List<List<string>>
                {
                    { new List<string>(new string[]{"push"}) },
                    { new List<string>() },
                };

                List<List<double>> actWaits = new List<List<double>>
                {
                    { new List<double>(new double[]{800}) },
                    { new List<double>() },
                };
                e2.setAction(actAnimes, actWaits);

                // Nothing is hidden; only "background_momiji" is made visible.
                List<string> toFalse_momiji = new List<string>();
                List<string> toTrue_momiji = new List<string>();
                toTrue_momiji.Add("background_momiji");
                e2.setRoomObjectVisible(toFalse_momiji, toTrue_momiji);
                // The reveal happens at 1200, which is 400 after the push starts at 800.
                e2.setRoomObjectVisibleTime(800 + 400);

                List<double> waits3 = new List<double>();
                // The picture event waits 1800, which is 600 after the reveal at 1200.
                waits3.Add(800 + 400 + 600);
                // The image comes from the already decremented stick count. The vectors and the
                // numbers 500 and 4000 are passed through unchanged.
                EventSerialBalloonPict e3 = new EventSerialBalloonPict(this, getBalloonInMomijiWallUseP2_3(), waits3,
                    checkEventInItem_P2_wallUse_getBackgroundPict(), new Vector2(0, 0), new Vector2(0, -400), 500, 4000);
                // Cleared while the chain is built, not when it plays. Removing the item from the
                // menu is attached to e3 instead.
                haveMomiji = false;
                List<string> toRemoveItem3 = new List<string>();
                toRemoveItem3.Add(momiziName);
                e3.setRemoveItems(toRemoveItem3);
                List<string> toFalse3 = new List<string>();
                List<string> toTrue3 = new List<string>();
                // Fills the two fresh lists from the decremented count, so e3 switches the stick
                // background along with the picture.
                checkEventInItem_P2_wallUse_setBackground(toFalse3, toTrue3);
                e3.setRoomObjectVisible(toFalse3, toTrue3);

                // Appended in the order e1, e2, e3 after any events already queued.
                currentEvents.Add(e1); currentEvents.Add(e2); currentEvents.Add(e3);
                eventP2_momiziWallUse = true;
                return true;
            }
            return false;
        }


        /// <summary>
        /// 木彫りの松を使用したときのスケッチ
        /// </summary>
        protected bool checkEventInItem_P2_matsuWallUse()
        {
            // Same gate as the momiji method, keyed on matsuName, its own flag and the matsu wall
            // position.
            if (currentMenu.SelectedItem.Equals(matsuName) && !eventP2_matsuWallUse && isInMatsuWallPos())
            { // 必須アイテムを所持してイベント場所まで移動し、終わっていない
                // Shares the counter with the momiji method, so after both wall uses it has
                // dropped by two.
                eventP2_stickNum--;
                // Unlike the momiji chain, a single walk event handles the move, the push, the
                // sounds and the fade out.
                EventSerialBalloonWalk e1 = new EventSerialBalloonWalk(this, getBalloonInMatsuWallUseP2_1());
                e1.setFigure(currentFigure3D);
                e1.setFadeout(true);
                List<List<string>> effectSounds = new List<List<string>>
                {
                    { new List<string>(new string[]{"adjust"}) },
                    { new List<string>(new string[]{"stickFall"}) },
                };

                // "adjust" plays at 2000, 200 after the push starts at 1800. "stickFall" plays at
                // 0 in the second group.
                List<List<double>> effectWaits = new List<List<double>>
                {
                    { new List<double>(new double[]{2000}) },
                    { new List<double>(new double[]{0}) },
                };
                e1.setSound(effectSounds, effectWaits);
                List<List<Vector3>> walkPoss = new List<List<Vector3>>();
                List<Vector3> movePoss = new List<Vector3>();
                List<List<float>> rotations = new List<List<float>>();
                List<float> rotation = new List<float>();
                List<List<bool>> dashs = new List<List<bool>>();
                List<bool> dash = new List<bool>();
                List<List<double>> movingWaits = new List<List<double>>();
                List<double> movingWait = new List<double>();
                List<List<double>> durations = new List<List<double>>();
                List<double> duration = new List<double>();
                movePoss.Add(checkEventInItem_P2_matsuWallUse_Pos);
                rotation.Add((float)(3 * Math.PI / 2));
                dash.Add(true);
                movingWait.Add(0);
                duration.Add(500);
                walkPoss.Add(movePoss);
                walkPoss.Add(new List<Vector3>());
                rotations.Add(rotation);
                rotations.Add(new List<float>());
                dashs.Add(dash);
                dashs.Add(new List<bool>());
                movingWaits.Add(movingWait);
                movingWaits.Add(new List<double>());
                durations.Add(duration);
                durations.Add(new List<double>());
                e1.setFigurePos(walkPoss, rotations, dashs, movingWaits, durations);
                List<List<string>> animes = new List<List<string>>();
                List<string> anime = new List<string>();
                List<List<double>> animeWaits = new List<List<double>>();
                List<double> animeWait = new List<double>();
                // Same exact-position and ±0.1 rad facing test as in the momiji method; only the
                // target position differs.
                if (!(currentFigure3D.Position3D.x == checkEventInItem_P2_matsuWallUse_Pos.X &&
                    currentFigure3D.Position3D.y == checkEventInItem_P2_matsuWallUse_Pos.Y &&
                    currentFigure3D.Position3D.z == checkEventInItem_P2_matsuWallUse_Pos.Z &&
                    3 * Math.PI / 2 - 0.1 < currentFigure3D.Rotation && currentFigure3D.Rotation < 3 * Math.PI / 2 + 0.1
                    ))
                { // 移動する
                    anime.Add("walk"); anime.Add("default");
                    animeWait.Add(0); animeWait.Add(500);
                }
                // "push" starts at 1800, after the optional "walk"/"default" pair.
                anime.Add("push");
                animeWait.Add(1800);
                animes.Add(anime);
                // An explicit empty second entry keeps the animation lists the same shape as the
                // sound and walk lists.
                animes.Add(new List<string>());
                animeWaits.Add(animeWait);
                animeWaits.Add(new List<double>());
                e1.setAction(animes, animeWaits);

                List<string> toFalse2 = new List<string>();
                List<string> toTrue2 = new List<string>();
                toTrue2.Add("background_matsu");
                e1.setRoomObjectVisible(toFalse2, toTrue2);
                // 2200 is 400 after the push starts at 1800, the same offset the momiji chain
                // uses.
                e1.setRoomObjectVisibleTime(1800 + 400);

                List<double> waits2 = new List<double>();
                // The picture event waits 1800, the same wait as the momiji picture.
                waits2.Add(800 + 400 + 600);
                EventSerialBalloonPict e2 = new EventSerialBalloonPict(this, getBalloonInMatsuWallUseP2_3(), waits2,
                    checkEventInItem_P2_wallUse_getBackgroundPict(), new Vector2(0, 0), new Vector2(0, -400), 500, 4000);
                // Cleared at build time. Removing matsuName from the menu is attached to e2.
                haveMatsu = false;
                List<string> toRemoveItem2 = new List<string>();
                toRemoveItem2.Add(matsuName);
                e2.setRemoveItems(toRemoveItem2);
                List<string> toFalse2b = new List<string>();
                List<string> toTrue2b = new List<string>();
                // Uses the decremented count, as in the momiji method.
                checkEventInItem_P2_wallUse_setBackground(toFalse2b, toTrue2b);
                e2.setRoomObjectVisible(toFalse2b, toTrue2b);

                // Appended in the order e1, e2.
                currentEvents.Add(e1); currentEvents.Add(e2);
                eventP2_matsuWallUse = true;
                return true;
            }
            return false;
        }



        /// <summary>
        /// Appends the stick background names to hide or show for the current count into the
        /// caller's lists. For counts 1 to 3 it hides the other counts' variants and shows the
        /// plain or "_take" variant of the current count, depending on eventP2_stickGet. For count
        /// 0 it hides every stick1 to stick3 variant and shows stick0_take. Any other count adds
        /// nothing, so the lists stay as passed in.
        /// </summary>
        protected void checkEventInItem_P2_wallUse_setBackground(List<string> toFalse, List<string> toTrue)
        {
            switch (eventP2_stickNum)
            {
                case 0:
                    // Count 0 has no plain or taken choice; only stick0_take is shown.
                    toFalse.Add("background_stick1");
                    toFalse.Add("background_stick1_take");
                    toFalse.Add("background_stick2");
                    toFalse.Add("background_stick2_take");
                    toFalse.Add("background_stick3");
                    toFalse.Add("background_stick3_take");
                    toTrue.Add("background_stick0_take");
                    break;
                case 1:
                    toFalse.Add("background_stick0_take");
                    toFalse.Add("background_stick2");
                    toFalse.Add("background_stick2_take");
                    toFalse.Add("background_stick3");
                    toFalse.Add("background_stick3_take");
                    // Example: count 1 with eventP2_stickGet true hides "background_stick1" and
                    // shows "background_stick1_take"; with the flag false it does the reverse.
                    if (eventP2_stickGet)
                    {
                        toFalse.Add("background_stick1");
                        toTrue.Add("background_stick1_take");
                    }
                    else
                    {
                        toTrue.Add("background_stick1");
                        toFalse.Add("background_stick1_take");
                    }
                    break;
                case 2:
                    toFalse.Add("background_stick0_take");
                    toFalse.Add("background_stick1");
                    toFalse.Add("background_stick1_take");
                    toFalse.Add("background_stick3");
                    toFalse.Add("background_stick3_take");
                    // Same choice as case 1, applied to the stick2 pair.
                    if (eventP2_stickGet)
                    {
                        toFalse.Add("background_stick2");
                        toTrue.Add("background_stick2_take");
                    }
                    else
                    {
                        toTrue.Add("background_stick2");
                        toFalse.Add("background_stick2_take");
                    }
                    break;
                case 3:
                    toFalse.Add("background_stick0_take");
                    toFalse.Add("background_stick1");
                    toFalse.Add("background_stick1_take");
                    toFalse.Add("background_stick2");
                    toFalse.Add("background_stick2_take");
                    // Same choice as case 1, applied to the stick3 pair.
                    if (eventP2_stickGet)
                    {
                        toFalse.Add("background_stick3");
                        toTrue.Add("background_stick3_take");
                    }
                    else
                    {
                        toTrue.Add("background_stick3");
                        toFalse.Add("background_stick3_take");
                    }
                    break;
            }
        }


        /// <summary>
        /// Chooses the picture shown by the wall picture events from eventP2_stickNum and
        /// eventP2_stickGet, loading it through the game's content manager.
        /// </summary>
        protected Texture2D checkEventInItem_P2_wallUse_getBackgroundPict()
        {
            switch (eventP2_stickNum)
            {
                case 0:
                    // Count 0 and the default case both load the stick0_take image.
                    return Game.Content.Load<Texture2D>("room1/event/P2_wallUse_stick0_take");
                case 1:
                    // For counts 1 and 2, eventP2_stickGet picks the "_take" image over the plain
                    // one.
                    if (eventP2_stickGet)
                    {
                        return Game.Content.Load<Texture2D>("room1/event/P2_wallUse_stick1_take");
                    }
                    else
                    {
                        return Game.Content.Load<Texture2D>("room1/event/P2_wallUse_stick1");
                    }
                case 2:
                    if (eventP2_stickGet)
                    {
                        return Game.Content.Load<Texture2D>("room1/event/P2_wallUse_stick2_take");
                    }
                    else
                    {
                        return Game.Content.Load<Texture2D>("room1/event/P2_wallUse_stick2");
                    }
                case 3:
                    // Count 3 always loads the plain stick3 image, whatever eventP2_stickGet
                    // holds.
                    return Game.Content.Load<Texture2D>("room1/event/P2_wallUse_stick3");
                default:
                    return Game.Content.Load<Texture2D>("room1/event/P2_wallUse_stick0_take");
            }
        }


        /// <summary>
        /// 壺に水やった
        /// </summary>
        protected bool checkEventInItem_P2_tsubo_useMizusashi()
        {
            // Needs the empty pitcher to be selected, this event not yet done, and the figure at
            // the box and jar position. It does not touch the stick count.
            if (currentMenu.SelectedItem.Equals(mizusashiNowaterName) && !eventP2_tsuboUseMizusashi && isInHakoTsuboPos())
            { // 必須アイテムを所持してイベント場所まで移動し、終わっていない
                EventSerialBalloonWalk e1 = new EventSerialBalloonWalk(this, getBalloonInTsubo_useMizusashiP2_1());
                e1.setFigure(currentFigure3D);
                // No walk lists are given. Instead the figure starts at a fixed spot facing 2π −
                // 0.7 (about 5.583 rad), and the event fades in.
                e1.setFigureInitPos(checkEventInItem_P2_tsubo_useMizusashi_Pos, (float)(2 * Math.PI - 0.7));
                e1.setFadein(true);
                List<string> addInitItem = new List<string>();
                addInitItem.Add("mizusashi");
                // The figure holds the "mizusashi" tool from the start of the event.
                e1.setFigureInitTools(addInitItem);
                List<List<string>> animes = new List<List<string>>();
                List<string> anime = new List<string>();
                List<List<double>> animeWaits = new List<List<double>>();
                List<double> animeWait = new List<double>();
                // One outer entry with no animations, so e1 plays no action of its own.
                animes.Add(anime);
                animeWaits.Add(animeWait);
                e1.setAction(animes, animeWaits);

                EventSerialBalloonWalk e2 = new EventSerialBalloonWalk(this, getBalloonInTsubo_useMizusashiP2_2());
                e2.setFigure(currentFigure3D);
                e2.setFadeout(true);
                // "water_lave" plays at 1300, which is 300 after the "lave" animation starts at
                // 1000.
                List<List<string>> effectSounds = new List<List<string>>
                {
                    { new List<string>(new string[]{"water_lave"}) },
                    { new List<string>(new string[]{  }) },
                };

                List<List<double>> effectWaits = new List<List<double>>
                {
                    { new List<double>(new double[]{1300}) },
                    { new List<double>(new double[]{ }) },
                };
                e2.setSound(effectSounds, effectWaits);
                List<List<string>> actAnimes = new List<List<string>>
                {
                    { new List<string>(new string[]{"lave"}) },
                    { new List<string>() },
                };

                List<List<double>> actWaits = new List<List<double>>
                {
                    { new List<double>(new double[]{1000}) },
                    { new List<double>(new double[]{ }) },
                };
                e2.setAction(actAnimes, actWaits);
                // Set while building the chain, before e2 renames the item.
                haveWater = true;
                // ここから渡すものを作る
                List<string> changeItemName_prev = new List<string>();
                List<string> changeItemName_to = new List<string>();
                List<string> changeItemPath_to = new List<string>();
                List<string> changeItemExp_to = new List<string>();
                // The three change lists are matched by index: entry 0 of each replaces the name,
                // texture path and description of the item currently named mizusashiNowaterName.
                changeItemName_prev.Add(mizusashiNowaterName);
                changeItemName_to.Add(mizusashiWaterName);
                changeItemPath_to.Add("room1/menu/mizusashi");
                changeItemExp_to.Add("なみなみと水の入った水差し。水差しというからには何かに水を差すために存在するはずである。");
                e2.setChangeItemName(changeItemName_prev, changeItemName_to);
                e2.setChangeItemTexture(changeItemName_prev, changeItemPath_to);
                e2.setChangeItemExp(changeItemName_prev, changeItemExp_to);

                // Hides every box and jar state object and shows only the jar being filled.
                List<string> toFalse = new List<string>();
                List<string> toTrue = new List<string>();
                toFalse.Add("tsubo_hako");
                toFalse.Add("hako_notsubo");
                toFalse.Add("hako_open");
                toFalse.Add("hako_nohimawari");
                toTrue.Add("tsubo_water_lave");
                e2.setRoomObjectVisible(toFalse, toTrue);
                // The scene switches at 2300 (1200 + 1100), well after the sound at 1300.
                e2.setRoomObjectVisibleTime(1200 + 1100);
                // Appended in the order e1, e2. The flag stops the pitcher from being filled a
                // second time.
                currentEvents.Add(e1); currentEvents.Add(e2);
                eventP2_tsuboUseMizusashi = true;
                return true;
            }
            return false;
        }



        /// <summary>
        /// 箱を開けて鍵を使用できる条件を満たしたときのスケッチ
        /// </summary>
        protected bool checkEventInItem_P2_hako_useKey()
        {
            // Besides the key, this requires eventP2_tsuboMove, which this file never sets.
            if (currentMenu.SelectedItem.Equals(keyName) && eventP2_tsuboMove && !eventP2_hakoUseKey && isInHakoTsuboPos())
            { // 必須アイテムを所持してイベント場所まで移動し、終わっていない
                List<double> waits1 = new List<double>();
                waits1.Add(800 + 200); // ちゃんと箱開いてから
                waits1.Add(0); // 最初から
                // This constructor takes a wait list with one entry per group, matching the two
                // sound and animation groups below.
                EventSerialBalloonWalk e1 = new EventSerialBalloonWalk(this, getBalloonInHako_useKeyP2_1(), waits1);
                e1.setFigure(currentFigure3D);
                // The figure starts at the key position facing 0 rad, with fade in and fade out on
                // the same event.
                e1.setFigureInitPos(checkEventInItem_P2_hako_useKey_Pos, 0f);
                e1.setFadein(true);
                e1.setFadeout(true);
                // The first group is silent; the second plays "key" at 0.
                List<List<string>> effectSounds = new List<List<string>>
                {
                    { new List<string>() },
                    { new List<string>(new string[]{"key" }) },
                };

                List<List<double>> effectWaits = new List<List<double>>
                {
                    { new List<double>() },
                    { new List<double>(new double[]{ 0 }) },
                };
                e1.setSound(effectSounds, effectWaits);

                List<List<string>> animes = new List<List<string>>
                {
                    { new List<string>() }, { new List<string>() }
                };
                // The first group crouches at 600. The second stands back up at 2500 (1200 + 1200
                // + 100).
                animes[0].Add("defaultToCrouch");
                animes[1].Add("crouchToDefault");
                List<List<double>> animeWaits = new List<List<double>>
                {
                    { new List<double>() }, { new List<double>() }
                };
                animeWaits[0].Add(600);
                animeWaits[1].Add(1200 + 1200 + 100);
                e1.setAction(animes, animeWaits);

                // This picture event uses the shorter constructor, with no wait list, no second
                // vector and no timing numbers.
                EventSerialBalloonPict e2 = new EventSerialBalloonPict(this, getBalloonInHako_useKeyP2_2(),
                    Game.Content.Load<Texture2D>("room1/event/P2_hakoOpen"),
                    new Vector2(0, 0)
                );

                List<string> toFalse = new List<string>();
                List<string> toTrue = new List<string>();
                // Hides every closed box and jar state, including the filled jar, and shows the
                // open box both in place and in the tokonoma.
                toFalse.Add("tsubo_hako"); toFalse.Add("tsubo_water_lave"); toFalse.Add("hako_notsubo"); toFalse.Add("hako_nohimawari");
                toTrue.Add("hako_open"); toTrue.Add("tokonoma_hako_open");
                e2.setRoomObjectVisible(toFalse, toTrue);

                // Appended in the order e1, e2.
                currentEvents.Add(e1); currentEvents.Add(e2);
                eventP2_hakoUseKey = true;
                return true;
            }
            return false;
        }

        /// <summary>
        /// 桜見た
        /// </summary>
        protected bool checkEventInItem_P2_outsideGet()
        {
            // Gated on the stick item, this event's flag and the outside position.
            if (currentMenu.SelectedItem.Equals(stickName) && !eventP2_outsideGet && isInOutsidePos())
            { // 必須アイテムを所持してイベント場所まで移動し、終わっていない
                EventSerialBalloonWalk e1 = new EventSerialBalloonWalk(this, getBalloonInOutsideGetP2_1());
                e1.setFigure(currentFigure3D);
                // Uses setFade rather than separate fade in and fade out calls. The figure starts
                // holding "stick".
                e1.setFade(true);
                List<string> addInitItem = new List<string>();
                addInitItem.Add("stick");
                e1.setFigureInitTools(addInitItem);
                List<List<string>> animes = new List<List<string>>();
                List<string> anime = new List<string>();
                List<List<double>> animeWaits = new List<List<double>>();
                List<double> animeWait = new List<double>();
                // A single "wonder" action at 1000.
                anime.Add("wonder");
                animeWait.Add(1000);
                animes.Add(anime);
                animeWaits.Add(animeWait);
                e1.setAction(animes, animeWaits);

                // The picture uses offset (0, -200) rather than the (0, -400) of the wall
                // pictures, with the same 500 and 4000.
                EventSerialBalloonPict e2 = new EventSerialBalloonPict(this, getBalloonInOutsideGetP2_2(),
                    Game.Content.Load<Texture2D>("room1/event/P2_sakuraGet"),
                    new Vector2(0, 0), new Vector2(0, -200),
                    500, 4000
                );
                // 3D図生成
                Figure3DXMotion figureMotion_e2 = new Figure3DXMotion(Game, this,
                        new Vector3(50, 13, 315), (float)(3 * Math.PI / 2 + 0.15),
                        new List<Rectangle>(walkRect_tokonoma_left), new List<int>(walkHeight_tokonoma_left),
                        null, null,
                        new Vector3(300, 130, 180), new Vector3(-20, 10, 270),
                        0.024, 0.0644274
                );
                // The picture has its own figure, built just above, instead of currentFigure3D. It
                // holds the stick and starts on "get_over".
                figureMotion_e2.addTool("stick");
                e2.setFigure(figureMotion_e2);
                e2.setFigureInitAction("get_over");
                // Three "drag" sounds in one group, matched by index to the waits 1000, 2000 and
                // 2800.
                List<List<string>> effectSounds = new List<List<string>>
                {
                    { new List<string>(new string[]{"drag", "drag", "drag" }) },
                };

                List<List<double>> effectWaits = new List<List<double>>
                {
                    { new List<double>(new double[]{1000, 2000, 2800 }) },
                };
                e2.setSound(effectSounds, effectWaits);
                // Set at build time. The new item's name, texture and description lists are
                // parallel, one entry each, and are attached to e2.
                haveSakura = true;
                List<string> obtainName = new List<string>();
                List<string> obtainTexture = new List<string>();
                List<string> obtainExplane = new List<string>();
                obtainName.Add(sakuraName);
                obtainTexture.Add("room1/menu/sakura");
                obtainExplane.Add("木彫りの桜の花。散らない桜もまた一興。浮き世に散らない人は居ないはずであるが。");
                e2.setAddItems(obtainName, obtainTexture, obtainExplane);
                List<string> toFalse = new List<string>();
                List<string> toTrue = new List<string>();
                // Nothing is hidden; only "tokonoma_nosakura" is shown.
                toTrue.Add("tokonoma_nosakura");
                e2.setRoomObjectVisible(toFalse, toTrue);

                // The closing balloon gets no figure, action or sound.
                EventSerialBalloonWalk e3 = new EventSerialBalloonWalk(this, getBalloonInOutsideGetP2_3());
                // Appended in the order e1, e2, e3; the flag stops this chain from being built
                // again.
                currentEvents.Add(e1); currentEvents.Add(e2); currentEvents.Add(e3);
                eventP2_outsideGet = true;
                return true;
            }
            return false;
        }
    }
}
