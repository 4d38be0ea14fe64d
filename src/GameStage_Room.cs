/*
 * Runs one room of the game as a state machine with three modes: walking the hero figure, playing
 * a queue of events, and using the item menu. Derived rooms supply the room objects, the figure,
 * the menu and the event queues through the abstract hooks. The base constructor calls those hooks
 * and may start an entry event. Each update either finishes a pending mode change once its
 * fade-out overlay has run, or passes input to the current mode. Leaving the stage (back, next,
 * save, config) sets msecFadeoutBeginTime and one flag, and _End turns that flag into an end
 * message. Save and load write and read one flat string list in a fixed order: object visibility,
 * menu, figure, then room-specific data.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Content;
using System;
using System.Collections.Generic;
using System.Linq;

namespace MayonakaMayoiga
{
    /// <summary>
    /// Derived rooms fill currentRoomObjects, currentFigure3D, currentMenu and currentEvents. The
    /// update loop moves between modes in two ways. It switches at once when no fade is wanted.
    /// Otherwise it sets nextMode and modeChangeFadeoutBeginTime and switches only after the
    /// fade-out overlay has fully covered the screen.
    /// </summary>
    public abstract class GameStage_Room : GameProgress
    {
        /// <summary>
        /// Mode and list fields are set before LoadContentInConstructor, because the hooks it calls
        /// add to these lists and may overwrite currentMode. Those abstract hooks run from this
        /// base constructor, before any derived constructor body has executed.
        /// </summary>
        public GameStage_Room(Game game)
            : base(game)
        {
            gameProgressName = "GameStage_Room";

            // Walk is the default mode. LoadContentInConstructor switches to RM_EVENT when the
            // room has an entry event.
            currentMode = roomMode.RM_WALK;
            // RM_NOMODE in nextMode means no mode change is pending.
            nextMode = roomMode.RM_NOMODE;

            currentRoomObjects = new List<RoomObject>();
            currentEvents = new List<Event>();

            // A null time means that kind of mode-change fade is not running. Draw and update test
            // for null before using the value.
            modeChangeFadeinBeginTime = null;
            modeChangeFadeoutBeginTime = null;

            isEnter = false;

            LoadContentInConstructor();
        }

        /// <summary>
        /// Order matters here. _loadFigure3D must assign currentFigure3D before Initialize is
        /// called on it. _setInitEvent must put at least one event into currentEvents when it
        /// returns true, because index 0 is used right away.
        /// </summary>
        protected void LoadContentInConstructor()
        {
            _loadRoomObjects();
            _loadFigure3D();
            currentFigure3D.Initialize();
            _loadMenu();
            _loadTitle();

            //入室イベントがあったらeventモードに
            if (_setInitEvent())
            {
                // The entry event starts at once, with no mode-change fade, so the room opens
                // directly in event mode.
                currentMode = roomMode.RM_EVENT;
                currentEventIndex = 0;
                currentEvents[currentEventIndex].begin(msecProgressTime);
            }
        }

        /// <summary>
        /// 初期化(3D用部分初期化を含む)
        /// </summary>
        public override void Initialize()
        {
            // The figure is initialized again here, although the constructor already did so. It is
            // begun only in walk mode, so when an entry event is running the figure stays idle
            // until the event queue ends.
            currentFigure3D.Initialize();
            if (currentMode == roomMode.RM_WALK)
            {
                currentFigure3D.begin(msecProgressTime);
            }
            base.Initialize();
        }

        /// <summary>
        /// 画像・サウンド等のロード
        /// </summary>
        protected override void LoadContent()
        {
            base.LoadContent();
        }

        /// <summary>
        /// 部屋名タイトルの画像のロード
        /// </summary>
        protected virtual void _loadTitle()
        {
            // Only the background is loaded here. The title string texture, its position and the
            // per-character lists are left for overriding rooms to fill.
            titleBackgroundTexture = Game.Content.Load<Texture2D>("room/title/background");
        }

        /// <summary>
        /// 更新
        /// </summary>
        protected override void _Update()
        {
            //タイマー
            timeRular.beginMark(0, "Update_Room", Color.Blue);

            //フェードイン中は操作を受け付けない
            if (msecProgressTime < msecFadeinDur)
            {
            }
            else
            {
                //フェードアウトが始まったら操作を受け付けない
                if (msecFadeoutBeginTime == null)
                {
                    //部屋名の更新
                    updateTitle();

                    //モード切替中はフェードアウトまでで操作を終了
                    if (modeChangeFadeoutBeginTime != null && msecProgressTime - modeChangeFadeoutBeginTime > modeChangeFadeoutDur)
                    {
                        // Reached once a mode-change fade-out has lasted longer than
                        // modeChangeFadeoutDur (1000 ms). While modeChangeFadeoutBeginTime is
                        // null, the lifted subtraction yields null and the comparison is false.
                        // Any event switch done here happens while the overlay fully covers the
                        // screen.
                        if (nextMode == roomMode.RM_EVENT)
                        {
                            // Moving from one event to the next event is requested only from the
                            // event case below, and only when the current event is not the last.
                            // That guarantees currentEventIndex + 1 is a valid index.
                            if (currentMode == roomMode.RM_EVENT)
                            {
                                // The finished event is finalized before the index advances, so
                                // the next event begins from a clean handover.
                                currentEvents[currentEventIndex].finalize();

                                //次のイベント呼び出し
                                currentEventIndex++;
                                currentEvents[currentEventIndex].begin(msecProgressTime);
                                //カメラ操作を切り替え
                                if (!currentEvents[currentEventIndex].HasFigure && currentEvents[currentEventIndex - 1].HasFigure)
                                {
                                    // The figure is restarted when the queue moves from an event
                                    // whose HasFigure is true to one whose HasFigure is false.
                                    currentFigure3D.begin(msecProgressTime);
                                }
                            }
                            else
                            {
                                //最初のイベント呼び出し
                                currentEventIndex = 0;
                                // Coming from walk or menu mode, the queue that the check hooks
                                // just filled starts at its first entry.
                                currentEvents[currentEventIndex].begin(msecProgressTime);
                            }
                        }

                        //イベント終了時にカメラ操作を切り替え(他イベントへの遷移は上記。nextMode以外がEVENTの場合を考慮)
                        if (currentMode == roomMode.RM_EVENT && nextMode != roomMode.RM_EVENT)
                        {
                            // Leaving event mode (set to RM_WALK when the last event ends with a
                            // fade). The last event is finalized. If it used the figure, the
                            // figure is reset to its defaults and begun again. The queue is
                            // emptied, so the next trigger fills a fresh list.
                            currentEvents[currentEventIndex].finalize();
                            if (currentEvents[currentEventIndex].HasFigure)
                            {
                                currentFigure3D.setDefault();
                                currentFigure3D.begin(msecProgressTime);
                            }
                            currentEventIndex = 0;
                            currentEvents.Clear();
                        }

                        //モード切替とフェードイン開始処理
                        currentMode = nextMode;
                        // The switch is completed here: nextMode goes back to empty and the
                        // fade-out time is cleared. The fade-in clock starts now, and the input
                        // branch below waits until modeChangeFadeinDur has passed.
                        nextMode = roomMode.RM_NOMODE;
                        modeChangeFadeoutBeginTime = null;
                        modeChangeFadeinBeginTime = msecProgressTime;
                    }
                    else
                    {
                        // Input is taken only when no mode-change fade-out is pending and any
                        // fade-in has finished. A null fade-in time counts as finished.
                        if ((modeChangeFadeoutBeginTime == null) &&
                            (modeChangeFadeinBeginTime == null || msecProgressTime - modeChangeFadeinBeginTime > modeChangeFadeinDur))
                        {
                            // Each case handles exactly one mode. A break inside a case ends that
                            // frame's work, so the background update at the end of the case is
                            // skipped in that frame.
                            switch (currentMode)
                            {
                                //walkモード中
                                case (roomMode.RM_WALK):
                                    //メニューが起動されたら
                                    if (iState.doX && canX)
                                    {
                                        // The X button opens the menu at once, with no fade. The
                                        // figure is stopped so that it does not walk on under the
                                        // menu.
                                        currentFigure3D.stop();
                                        currentMode = roomMode.RM_MENU;
                                        currentMenu.begin(msecProgressTime);
                                    }
                                    else
                                    {
                                        //環境設定へ遷移
                                        if (iState.doY && canY)
                                        {
                                            // The Y button starts the stage-level fade-out instead
                                            // of a mode change. Once it starts, the outer branch
                                            // blocks all input, and _End later reports Config.
                                            currentFigure3D.stop();
                                            msecFadeoutBeginTime = msecProgressTime;
                                            isConfig = true;
                                            soundSE.PlayCue("sel");
                                        }
                                        else
                                        //部屋特有のイベント同行
                                        if (iState.doEnter && canEnter)
                                        {
                                            // When Enter is pressed and canEnter is set, the
                                            // time-based check below is skipped for this frame. If
                                            // _checkEventInWalk finds nothing, control falls
                                            // through to movement. When the first queued event
                                            // wants a fade-in, the switch goes through nextMode.
                                            // Otherwise the event at currentEventIndex (0 after
                                            // the last queue was cleared) begins now.
                                            if (_checkEventInWalk())
                                            {
                                                currentFigure3D.stop();
                                                if (currentEvents[0].IsFadein)
                                                {
                                                    modeChangeFadeoutBeginTime = msecProgressTime;
                                                    nextMode = roomMode.RM_EVENT;
                                                }
                                                else
                                                {
                                                    currentMode = roomMode.RM_EVENT;
                                                    currentEvents[currentEventIndex].begin(msecProgressTime);
                                                }
                                                break;
                                            }
                                        }
                                        else
                                        //時間によるイベント
                                        if (_checkEventInTime())
                                        {
                                            // Time-triggered events are checked only on frames
                                            // where Enter is not pressed. They use the same fade
                                            // or no-fade choice as the Enter path.
                                            currentFigure3D.stop();
                                            if (currentEvents[0].IsFadein)
                                            {
                                                modeChangeFadeoutBeginTime = msecProgressTime;
                                                nextMode = roomMode.RM_EVENT;
                                            }
                                            else
                                            {
                                                currentMode = roomMode.RM_EVENT;
                                                currentEvents[currentEventIndex].begin(msecProgressTime);
                                            }
                                            break;
                                        }

                                        //入力がカメラ操作にあたえられたら移動
                                        if (iState.doMove)
                                        {
                                            // doA is passed through to move. Leaving the walkable
                                            // area starts the stage fade-out with isOut set, so
                                            // _End reports Next.
                                            currentFigure3D.move(iState.directionX, iState.directionY, iState.doA);
                                            //エリアを出たので遷移
                                            if (currentFigure3D.IsOutOfRoom)
                                            {
                                                msecFadeoutBeginTime = msecProgressTime;
                                                isOut = true;
                                            }
                                        }
                                        else
                                        {
                                            // The figure is stopped whenever there is no movement
                                            // input this frame.
                                            currentFigure3D.stop();
                                        }
                                        // Runs on every walk frame that did not break out early,
                                        // so room objects keep animating while the figure stands
                                        // still.
                                        updateWalkBackground();
                                    }
                                    break;

                                //イベント中
                                case (roomMode.RM_EVENT):
                                    //イベントが終了したら
                                    if (currentEvents[currentEventIndex].IsEnd)
                                    {
                                        //終了イベントの場合
                                        if (currentEventIndex + 1 == currentEvents.Count())
                                        {
                                            //フェードアウト
                                            if (currentEvents[currentEventIndex].IsFadeout)
                                            {
                                                // Last event in the queue; for example, with 3
                                                // events, index 2 gives 2 + 1 == 3. With a fade-out,
                                                // the switch to walk mode and the queue cleanup
                                                // happen in the completion block above, once the
                                                // overlay is full.
                                                nextMode = roomMode.RM_WALK;
                                                modeChangeFadeoutBeginTime = msecProgressTime;
                                            }
                                            //フェードアウトなしだったら
                                            else
                                            {
                                                // Without a fade-out, this performs the same cleanup
                                                // as the completion block, but at once: finalize,
                                                // reset and restart the figure if the event used it,
                                                // return to walk mode, and clear the queue.
                                                currentEvents[currentEventIndex].finalize();
                                                if (currentEvents[currentEventIndex].HasFigure)
                                                {
                                                    currentFigure3D.setDefault();
                                                    currentFigure3D.begin(msecProgressTime);
                                                }

                                                currentMode = roomMode.RM_WALK;
                                                currentEventIndex = 0;
                                                currentEvents.Clear();
                                            }
                                        }
                                        //終了ではないの場合
                                        else
                                        {
                                            //フェードアウト
                                            if (currentEvents[currentEventIndex].IsFadeout)
                                            {
                                                // A middle event that wants a fade-out sets nextMode
                                                // to RM_EVENT. The completion block then advances
                                                // the index and begins the next event after the
                                                // fade.
                                                nextMode = roomMode.RM_EVENT;
                                                modeChangeFadeoutBeginTime = msecProgressTime;
                                            }
                                            //フェードアウトなしだったら
                                            else
                                            {
                                                // Advances straight to the next event, with the same
                                                // figure restart rule as the faded path.
                                                currentMode = roomMode.RM_EVENT;
                                                currentEventIndex++;
                                                currentEvents[currentEventIndex].begin(msecProgressTime);

                                                //カメラ操作を切り替え
                                                if (!currentEvents[currentEventIndex].HasFigure && currentEvents[currentEventIndex - 1].HasFigure)
                                                {
                                                    currentFigure3D.begin(msecProgressTime);
                                                }
                                            }
                                        }
                                    }
                                    else
                                    {
                                        // A running event gets the input state. When it asks for
                                        // the walk background, the figure and room objects keep
                                        // updating behind it.
                                        currentEvents[currentEventIndex].Update(msecProgressTime, iState);
                                        if (currentEvents[currentEventIndex].IsBackgroundWalk)
                                        {
                                            updateWalkBackground();
                                        }
                                    }
                                    break;

                                //メニュー操作中
                                case (roomMode.RM_MENU):
                                    //メニューがキャンセルされたら
                                    if (iState.doCancel && canCancel)
                                    {
                                        // Cancel takes effect only while the menu is neither
                                        // closing nor closed, so end is not requested a second
                                        // time during the closing animation.
                                        if (!currentMenu.IsEnding && !currentMenu.IsEnd)
                                        {
                                            currentMenu.unlockSelect();
                                            currentMenu.end(msecProgressTime);
                                        }
                                    }
                                    //メニューが終了したら
                                    if (currentMenu.IsEnd)
                                    {
                                        //選んだとき
                                        if (currentMenu.IsSelected)
                                        {
                                            // A menu that closed with a selection enters event
                                            // mode. This relies on _checkEventInItem having filled
                                            // currentEvents on the no-fade path below, where only
                                            // currentMenu.end was called.
                                            currentMode = roomMode.RM_EVENT;
                                            currentEvents[currentEventIndex].begin(msecProgressTime);
                                        }
                                        else
                                        {
                                            // A menu that closed without a selection returns to
                                            // walk mode.
                                            currentMode = roomMode.RM_WALK;
                                        }
                                    }
                                    else
                                    {
                                        // The selection is handled only once per choice: after the
                                        // menu starts ending, IsEnding keeps this block from
                                        // running again.
                                        currentMenu.setInput(iState, msecProgressTime);
                                        //セーブを押したら
                                        if (currentMenu.IsSelected && !currentMenu.IsEnding)
                                        {
                                            // The save item starts the stage fade-out with isSave
                                            // set, so _End reports Save.
                                            if (currentMenu.SelectedItem.Equals(RoomMenu.ITEM_SAVE))
                                            {
                                                msecFadeoutBeginTime = msecProgressTime;
                                                isSave = true;
                                                soundSE.PlayCue("sel");
                                            }
                                            //以外なら
                                            else
                                            {
                                                //イベント発生
                                                if (_checkEventInItem())
                                                {
                                                    // A fade-in event switches modes through the fade,
                                                    // straight from menu mode. A no-fade event closes
                                                    // the menu first, and the event begins when IsEnd
                                                    // turns true (see above). The break skips this
                                                    // frame's menu and background update.
                                                    if (currentEvents[0].IsFadein)
                                                    {
                                                        modeChangeFadeoutBeginTime = msecProgressTime;
                                                        nextMode = roomMode.RM_EVENT;
                                                    }
                                                    else
                                                    {
                                                        currentMenu.end(msecProgressTime);
                                                    }
                                                    soundSE.PlayCue("sel");
                                                    break;
                                                }
                                                else
                                                {
                                                    // An item with no event here unlocks the selection
                                                    // so the player can choose again. The "boo" cue is
                                                    // played instead of "sel".
                                                    currentMenu.unlockSelect();
                                                    soundSE.PlayCue("boo");
                                                }
                                            }
                                        }
                                        // The menu and the walk scene behind it both advance each
                                        // frame while the menu is open.
                                        currentMenu.Update(msecProgressTime);
                                        updateWalkBackground();
                                    }
                                    break;
                            }

                        }
                    }

                }
                //フェードアウトが始まったらフェードアウトの終了時間に合わせて終了
                else
                {
                    // After the stage fade-out has run longer than msecFadeoutDur, the figure is
                    // stopped and _End picks the end message from the flags.
                    if (msecProgressTime - msecFadeoutBeginTime > msecFadeoutDur)
                    {
                        currentFigure3D.stop();
                        _End();
                    }
                }
            }
            timeRular.endMark(0, "Update_Room");

        }

        /// <summary>
        /// 透明度を変えつつ部屋名のタイトルを表示
        /// </summary>
        protected void updateTitle()
        {
            // The title timeline is measured from msecTitleBeginTime, which is set on the first
            // call. That first call can happen only after the stage fade-in, because _Update calls
            // this method only then. With the static constants, the per-character fades run from
            // 300 to 5500 ms and the string fades in from 4500 to 7700 ms. The whole title fades
            // out from 10000 to 12000 ms, after which drawing stops.
            if (isDrawTitle)
            {
                if (msecTitleBeginTime == null)
                {
                    soundZingle.PlayCue("title");
                    msecTitleBeginTime = msecProgressTime;
                }
                // Final fade of the background and the string, in the 2000 ms after the 10000 ms
                // mark.
                if (msecProgressTime - msecTitleBeginTime > msecTitleDur
                    && msecProgressTime - msecTitleBeginTime - msecTitleDur < msecTitleFadeoutDur)
                {
                    // The alpha falls linearly from 255 to 0. For example, 11000 ms after the
                    // start, 255 * (1 - 1000 / 2000) = 127.5, and the byte cast truncates it to
                    // 127.
                    byte alpha = (byte)(255 * (1 - (msecProgressTime - msecTitleBeginTime.Value - msecTitleDur) / msecTitleFadeoutDur));
                    titleBackgroundColor.A = alpha;
                    titleStringColor.A = alpha;
                }
                else if (msecProgressTime - msecTitleBeginTime > msecTitleDur)
                {
                    // Once the final fade is over, both alphas are set to 0 and isDrawTitle is
                    // cleared. From then on this method and drawTitle do nothing.
                    titleBackgroundColor.A = 0;
                    titleStringColor.A = 0;

                    isDrawTitle = false;
                }
                else
                {
                    // The character count comes from titleCharPoss, but the loops write
                    // titleCharColors[i]. Derived rooms must therefore give titleCharColors at
                    // least as many entries as positions.
                    int charCount = titleCharPoss.Count();

                    //部屋名文字の透明度変更
                    if (msecProgressTime - msecTitleBeginTime >= msecTitleCharBeginTime &&
                        msecProgressTime - msecTitleBeginTime - msecTitleCharBeginTime < msecTitleCharDur)
                    {
                        // The per-character fade-in window runs from 300 ms to 4300 ms after the
                        // title starts (msecTitleCharBeginTime plus msecTitleCharDur).
                        for (int i = 0; i < charCount; i++)
                        {
                            // The character start times are spread over the window minus one fade
                            // length. With 4 characters the offsets are 300 + 3000 * i / 4, that
                            // is 300, 1050, 1800 and 2550 ms. Each character then takes 1000 ms,
                            // so the last one is fully shown at 3550 ms, before the window closes
                            // at 4300 ms.
                            double beginTime = msecTitleBeginTime.Value + msecTitleCharBeginTime + (msecTitleCharDur - msecTitleCharFadeinDur) * ((double)i / charCount);
                            double fadeinEndTime = beginTime + msecTitleCharFadeinDur;
                            byte alpha = 0;
                            if (msecProgressTime < beginTime)
                            {
                                alpha = 0;
                            }
                            else if (msecProgressTime < fadeinEndTime)
                            {
                                // A linear ramp: 500 ms into a character's 1000 ms fade gives 255
                                // * 500 / 1000 = 127.5, truncated to 127.
                                alpha = (byte)(255 * (msecProgressTime - beginTime) / msecTitleCharFadeinDur);
                            }
                            else
                            {
                                alpha = 255;
                            }
                            titleCharColors[i] = new Color((byte)255, (byte)255, (byte)255, alpha);
                        }
                    }
                    else if (msecProgressTime - msecTitleBeginTime - msecTitleCharBeginTime - msecTitleCharDur >= 0
                        && msecProgressTime - msecTitleBeginTime - msecTitleCharBeginTime - msecTitleCharDur < msecTitleCharFadeoutDur)
                    {
                        for (int i = 0; i < charCount; i++)
                        {
                            // Every character uses the same rate in the 1200 ms after 4300 ms. At
                            // 4900 ms the rate is 0.5, so the alpha is 127. After 5500 ms neither
                            // branch runs, and the colors keep their last written values.
                            double rate = (msecProgressTime - msecTitleBeginTime.Value - msecTitleCharBeginTime - msecTitleCharDur) / msecTitleCharFadeoutDur;
                            byte alpha = (byte)(255 * (1 - rate));
                            titleCharColors[i] = new Color((byte)255, (byte)255, (byte)255, alpha);
                        }
                    }
                    //部屋名の背景・部屋名文字列の透明度変更
                    if (msecProgressTime - msecTitleBeginTime < msecTitleStringBeginTime)
                    {
                        // The string stays hidden until 4500 ms after the title starts.
                        titleStringColor.A = 0;
                    }
                    else
                        if (msecProgressTime - msecTitleBeginTime - msecTitleStringBeginTime < msecTitleStringFadeinDur)
                        {
                            // The string fades in over 3200 ms. At 6100 ms the rate is 0.5, giving
                            // an alpha of 127. From 7700 ms it is held at 255 until the final fade
                            // begins.
                            double rate = (msecProgressTime - msecTitleBeginTime.Value - msecTitleStringBeginTime) / msecTitleStringFadeinDur;
                            byte alpha = (byte)(255 * rate);
                            titleStringColor.A = alpha;
                        }
                        else
                        {
                            titleStringColor.A = 255;
                        }
                }
            }

        }

        /// <summary>
        /// 移動時の背景の更新
        /// </summary>
        protected void updateWalkBackground()
        {
            // Shared by the walk and menu modes and by events that request it. It advances the
            // figure and every room object to the current time.
            currentFigure3D.Update(msecProgressTime);
            currentRoomObjects.ForEach(RO => RO.Update(msecProgressTime));
        }


        /// <summary>
        /// ROOMの終了処理
        /// </summary>
        protected virtual void _End()
        {
            //1つ前に戻る
            if (isEnter)
            {
                // The flags are tested in a fixed order (isEnter, isOut, isSave, isConfig), and
                // the first one set decides the message. If none is set, no End call is made.
                End("GameStage Ended Back");
            }
            //次のステージに行く
            else
                if (isOut)
                {
                    End("GameStage Ended Next");
                }
            //セーブアイテム
                else
                    if (isSave)
                    {
                        End("GameStage Ended Save");
                    }
            //環境設定へ
                    else
                        if (isConfig)
                        {
                            End("GameStage Ended Config");
                        }
        }

        /// <summary>
        /// 描画
        /// </summary>
        protected override void _Draw()
        {
            timeRular.beginMark(1, "Draw_Room", Color.Yellow);
            // The screen is cleared before the mode's content is drawn.
            Game.GraphicsDevice.Clear(Color.Red);

            //処理
            switch (currentMode)
            {
                //  歩行パート:部屋オブジェクト・メニューボタンを描く
                case roomMode.RM_WALK:
                    // Walk and menu modes both draw the room scene. An event draws it only when
                    // IsBackgroundWalk is set, and always draws itself on top.
                    drawRoomObjectsAndFigure();
                    break;

                //  イベントパート:イベントメッセージを描く
                case roomMode.RM_EVENT:
                    if (currentEvents[currentEventIndex].IsBackgroundWalk)
                    {
                        drawRoomObjectsAndFigure();
                    }
                    currentEvents[currentEventIndex].Draw(spriteBatch);
                    break;

                //  メニューパート:メニュー・メニューボタンを描く
                case roomMode.RM_MENU:
                    drawRoomObjectsAndFigure();
                    currentMenu.Draw(spriteBatch);
                    break;
            }

            //部屋名の背景とテキスト画像を表示
            drawTitle();

            //フェードアウト用のコード
            if (modeChangeFadeoutBeginTime != null)
            {
                // The overlay's alpha rises from 0 to 255 over modeChangeFadeoutDur; for example,
                // 250 ms gives 63. The rate is clamped at 1 because the overlay keeps drawing at
                // full strength until the update switches mode and clears the start time.
                double rate = (msecProgressTime - modeChangeFadeoutBeginTime.Value) / modeChangeFadeoutDur;
                if (rate > 1)
                {
                    rate = 1;
                }
                Color colorFadeoutTmp = new Color((byte)255, (byte)255, (byte)255, (byte)(255 * rate));
                spriteBatch.Draw(fadeTexture, new Vector2(0, 0), colorFadeoutTmp);
            }
            //フェードイン用のコード
            if (modeChangeFadeinBeginTime != null && msecProgressTime - modeChangeFadeinBeginTime < modeChangeFadeinDur)
            {
                // The fade-in is drawn only within its duration and runs the other way. For
                // example, 250 ms into the 1000 ms fade gives 255 * 0.75 = 191.25, drawn as 191.
                double rate = (msecProgressTime - modeChangeFadeinBeginTime.Value) / modeChangeFadeinDur;
                if (rate > 1)
                {
                    rate = 1;
                }
                Color colorFadeinTmp = new Color((byte)255, (byte)255, (byte)255, (byte)(255 * (1 - rate)));
                spriteBatch.Draw(fadeTexture, new Vector2(0, 0), colorFadeinTmp);
            }
            timeRular.endMark(1, "Draw_Room");
        }

        /// <summary>
        /// 部屋名の背景とテキスト画像を表示
        /// </summary>
        protected void drawTitle()
        {
            if (isDrawTitle)
            {
                // The background is drawn first, then the characters, then the whole string. The
                // character loop indexes titleCharTextures, titleCharPoss and titleCharColors
                // together, so all three lists must be the same length.
                spriteBatch.Draw(titleBackgroundTexture, Vector2.Zero, titleBackgroundColor);

                //部屋名文字画像を表示
                for (int i = 0; i < titleCharTextures.Count(); i++)
                {
                    spriteBatch.Draw(titleCharTextures[i], titleCharPoss[i], titleCharColors[i]);
                }
                //部屋名文字列画像を表示
                spriteBatch.Draw(titleStringTexture, titleStringPos, titleStringColor);
            }

        }

        /// <summary>
        /// 部屋オブジェクトと主人公キャラクターを描く
        /// </summary>
        protected void drawRoomObjectsAndFigure()
        {
            // One scroll offset is computed from the figure's screen position. It is stored in the
            // figure's display positions and passed to every draw call, so the figure and the room
            // shift together.
            Vector2 posDiff = getPosDiff(currentFigure3D.ScreenPosition);
            currentFigure3D.DisplayPosition = currentFigure3D.ScreenPosition + posDiff;
            currentFigure3D.DisplayPositionTop = currentFigure3D.ScreenPositionTop + posDiff;
            // Makes sure the figure is drawn exactly once, among the room objects.
            bool drawnFig = false;

            //部屋オブジェクトの表示
            currentRoomObjects.ForEach(delegate(RoomObject RO)
            {
                if (RO.IsVisible)
                {
                    if (!drawnFig)
                    {
                        if (!RO.IsBackground)
                        {
                            // List order is draw order. The figure is drawn just before the first
                            // visible, non-background object whose isFront is true for the
                            // figure's 3D position. Drawing the figure first puts it behind that
                            // object and every object after it.
                            if (RO.isFront(currentFigure3D.Position3D))
                            {
                                currentFigure3D.Draw(spriteBatch, posDiff);
                                drawnFig = true;
                            }
                        }
                    }

                    RO.Draw(spriteBatch, posDiff);
                }
            });

            // If no object qualified, the figure is drawn last, over every object.
            if (!drawnFig)
            {
                currentFigure3D.Draw(spriteBatch, posDiff);
                drawnFig = true;
            }
        }

        /// <summary>
        /// 主人公の画面上の位置から表示画像の移動するベクトルを計算する
        /// </summary>
        /// <param name="figPos">主人公の画面上の位置</param>
        /// <returns>表示画像の移動するベクトル</returns>
        public Vector2 getPosDiff(Vector2 figPos)
        {
            // The scroll is half the figure's screen position, negated, and clamped to between
            // -width/2 and 0 on X and between -height/2 and 0 on Y. For example, a figure at (300,
            // -40) gives (-150, 20). Y is clamped to 0, and X stays -150 as long as width/2 is at
            // least 150. The int casts truncate toward zero, so whole-pixel offsets are used.
            Vector2 posDiff = -figPos / 2;
            if (posDiff.X > 0)
                posDiff.X = 0;
            else
                if (posDiff.X < -(float)GameProgress.width / 2)
                    posDiff.X = -(float)GameProgress.width / 2;
            if (posDiff.Y > 0)
                posDiff.Y = 0;
            else
                if (posDiff.Y < -(float)GameProgress.height / 2)
                    posDiff.Y = -(float)GameProgress.height / 2;
            posDiff.X = (int)posDiff.X;
            posDiff.Y = (int)posDiff.Y;
            return posDiff;
        }

        /// <summary>
        /// 主人公と指定平面の交差判定
        /// </summary>
        /// <param name="rect">指定平面の長方形</param>
        /// <param name="dist">主人公の正面方向に調べる距離</param>
        /// <returns>交差判定の真偽</returns>
        protected bool isCross(DoubleRectangle rect, double dist)
        {
            // Points are sampled straight ahead of the figure on the x/z plane, from distance 0 to
            // dist inclusive. The method returns true as soon as one sample lies inside rect. The
            // step is half of the rect's smaller side.
            double distance = 0;
            double dDistance = rect.Height / 2;
            if (rect.Height > rect.Width) dDistance = rect.Width / 2;
            Vector2 figVec = new Vector2((float)currentFigure3D.Position3D.x, (float)currentFigure3D.Position3D.z);

            while (distance <= dist)
            {
                // The heading is Rotation - π/2, with x increased by the cosine and z decreased by
                // the sine. For example, Rotation = π/2 gives angle 0, so the samples lie along
                // +x.
                Vector2 AheadOfFig = new Vector2((float)(figVec.X + distance * Math.Cos(currentFigure3D.Rotation - Math.PI / 2)),
                    (float)(figVec.Y - distance * Math.Sin(currentFigure3D.Rotation - Math.PI / 2)));
                if (rect.contains(AheadOfFig))
                {
                    return true;
                }
                distance += dDistance;
            }
            return false;

        }

        /// <summary>
        /// 円周に沿って並べた長方形の配列を求める
        /// </summary>
        /// <param name="center">円の中心</param>
        /// <param name="radius">円の半径</param>
        /// <param name="rectNum">四分円あたりの長方形の数</param>
        /// <returns>円周に沿った長方形配列</returns>
        protected static Rectangle[] getCircleRect(Vector3 center, int radius, int rectNum)
        {
            // Returns rectNum rectangles for each of the four quadrants, on the x/z plane
            // (center.Y is not used). The angle step is dRing = (π/2) / (rectNum + 1), so the arc
            // points fall strictly inside each quadrant. Each rectangle spans, on one axis, from
            // the previous point's x to the current point's x. On the other axis it spans from the
            // current point's z to the circle's extreme z on that side (xp). The rectangles
            // therefore fill the band between the arc and the circle's bounding square.
            Rectangle[] rect = new Rectangle[rectNum * 4];
            double dRing = Math.PI / 2 / (rectNum + 1);
            for (int i = 0; i < 4; i++)
            {
                double rad = Math.PI / 2 * i + dRing;
                // yp starts at the quadrant's first axis point, for example center.X + radius when
                // i is 0. After each rectangle it becomes that rectangle's arc x, so neighbouring
                // strips join.
                float yp = (int)(center.X + radius * Math.Cos(Math.PI / 2 * i));
                // xp is center.Z + radius when the sine is positive and center.Z - radius when it
                // is negative, which chooses the near edge of the bounding square.
                float xp = (int)(center.Z + radius * Math.Sign((Math.Sin(rad))));
                for (int j = 0; j < rectNum; j++)
                {
                    Vector2 p2 = new Vector2();
                    p2.X = (float)(center.X + radius * Math.Cos(rad));
                    p2.Y = (float)(center.Z + radius * Math.Sin(rad));
                    Vector2 rectStartPoint = new Vector2();
                    Vector2 rectExit = new Vector2();
                    // With center 0, radius 100 and rectNum 1, quadrant 0 uses angle π/4 and the
                    // point (70.7, 70.7). That gives a rectangle from (70, 70) to (100, 100), the
                    // corner outside the arc.
                    rectStartPoint.X = (int)Math.Min(p2.X, yp);
                    rectStartPoint.Y = (int)Math.Min(p2.Y, xp);
                    rectExit.X = (int)Math.Max(p2.X, yp);
                    rectExit.Y = (int)Math.Max(p2.Y, xp);
                    // Starts are truncated by the int cast. An end is raised by 1 when truncation
                    // left it below the exact maximum, so the rectangle still covers the exact
                    // span.
                    if (rectExit.X < Math.Max(p2.X, yp)) rectExit.X += 1;
                    if (rectExit.Y < Math.Max(p2.Y, xp)) rectExit.Y += 1;
                    int width = (int)(rectExit.X - rectStartPoint.X);
                    int height = (int)(rectExit.Y - rectStartPoint.Y);
                    // Zero-sized spans are widened to 1, so every rectangle has an area.
                    if (width == 0) width = 1;
                    if (height == 0) height = 1;
                    rect[i * rectNum + j] = new Rectangle((int)rectStartPoint.X, (int)rectStartPoint.Y, width, height);
                    rad += dRing;
                    yp = p2.X;
                }
            }
            return rect;
        }

        /// <summary>
        /// Returns an array of the same length as getCircleRect's result, rectNum * 4, with every
        /// entry equal to height, so the two arrays can be matched index by index.
        /// </summary>
        protected static int[] getCircleHeight(int height, int rectNum)
        {
            int[] rectHeight = new int[rectNum * 4];
            for (int i = 0; i < rectHeight.Length; i++)
            {
                rectHeight[i] = height;
            }
            return rectHeight;
        }

        /// <summary>
        /// 部屋オブジェクトの表示フラグの設定メソッド
        /// </summary>
        /// <param name="name">表示フラグを設定する部屋オブジェクトの名前</param>
        /// <param name="isVisible">表示フラグにセットする値(true=表示,false=非表示)</param>
        public void setVisible(string name, bool isVisible)
        {
            // Every object with that exact name is updated, not just the first. string.Equals here
            // is an ordinal, case-sensitive comparison.
            for (int i = 0; i < currentRoomObjects.Count(); i++)
            {
                if (currentRoomObjects[i].Name.Equals(name)) currentRoomObjects[i].IsVisible = isVisible;
            }
        }

        /// <summary>
        /// アイテムをメニューに追加
        /// </summary>
        /// <param name="name">アイテムの名前</param>
        /// <param name="texturePath">アイテム画像のパス</param>
        /// <param name="exp">アイテムの説明</param>
        public void addItem(string name, string texturePath, string exp)
        {
            // This method and the item methods below only pass the call on to the current menu.
            // The menu state they change is written out by currentMenu.save.
            currentMenu.addItem(name, texturePath, exp);
        }

        /// <summary>
        /// 現在のメニューから指定した名前のアイテムを削除する。
        /// </summary>
        /// <param name="name">削除するアイテムの名前</param>
        public void removeItem(string name)
        {
            currentMenu.removeItem(name);
        }

        /// <summary>
        /// アイテムの名前を変える
        /// </summary>
        /// <param name="name">アイテムの名前</param>
        /// <param name="newName">新しいアイテムの名前</param>
        public void changeItemName(string name, string newName)
        {
            currentMenu.changeItemName(name, newName);
        }

        /// <summary>
        /// アイテムのテクスチャを変える
        /// </summary>
        /// <param name="name">アイテムの名前</param>
        /// <param name="newTexPath">新しいアイテムの画像パス</param>
        public void changeItemTexture(string name, string newTexPath)
        {
            currentMenu.changeItemTexture(name, newTexPath);
        }

        /// <summary>
        /// アイテムの説明を変える
        /// </summary>
        /// <param name="name">アイテムの名前</param>
        /// <param name="newExp">新しいアイテムの説明</param>
        public void changeItemExp(string name, string newExp)
        {
            currentMenu.changeItemExp(name, newExp);
        }

        public void setWalkRects(List<Rectangle> newRects, List<int> newHeights)
        {
            // Replaces the figure's walkable rectangles together with their matching heights.
            currentFigure3D.setWalkRect(newRects, newHeights);
        }

        /// <summary>
        /// 保存
        /// </summary>
        /// <param name="stageData">保存するデータのリスト</param>
        public override void save(List<string> stageData)
        {
            // The list is cleared first, so it ends up holding this room's data only. The order
            // written here is the order load reads back: a start marker, then name and bool-string
            // pairs, an end marker, then the menu, the figure, and the room's own data.
            stageData.Clear();
            stageData.Add("RoomObject IsVisible START ----------");
            currentRoomObjects.ForEach(delegate(RoomObject RO)
            {
                stageData.Add(RO.Name);
                // bool.ToString writes "True" or "False", which bool.Parse accepts on load.
                stageData.Add(RO.IsVisible.ToString());
            });
            stageData.Add("RoomObject IsVisible END ----------");

            currentMenu.save(stageData);

            currentFigure3D.save(stageData);

            _save(stageData);
        }

        /// <summary>
        /// 保存したデータでロード
        /// </summary>
        /// <param name="stageData">読み込むデータのリスト</param>
        public override void load(List<string> stageData)
        {
            // A loaded room starts in walk mode with no pending switch, an empty event queue and
            // no title animation.
            currentMode = roomMode.RM_WALK;
            nextMode = roomMode.RM_NOMODE;

            currentEvents = new List<Event>();
            isDrawTitle = false;

            // count is a cursor into stageData. Each section consumes lines from it in the same
            // order save wrote them.
            int count = 0;
            //ルームオブジェクトの表示・非表示読み込み
            if (stageData[count].Equals("RoomObject IsVisible START ----------"))
            {
                count++;
                while (!stageData[count].Equals("RoomObject IsVisible END ----------"))
                {
                    string str = stageData[count];
                    bool isVisible = bool.Parse(stageData[count + 1]);

                    for (int i = 0; i < currentRoomObjects.Count(); i++)
                    {
                        if (currentRoomObjects[i].Name.Equals(str))
                        {
                            currentRoomObjects[i].IsVisible = isVisible;
                            break;
                        }
                    }

                    count += 2;
                }
            }
            count++;

            //アイテムメニューの読み込み
            string[] strData = new string[stageData.Count() - count];
            // Each section gets a copy of the remaining lines. The menu's load returns the number
            // of lines it consumed, and that number moves the cursor on to the figure's section.
            stageData.CopyTo(count, strData, 0, stageData.Count() - count);
            List<string> tmpList = new List<string>(strData);
            count += currentMenu.load(tmpList);

            //フィギュアの読み込み
            strData = new string[stageData.Count() - count];
            stageData.CopyTo(count, strData, 0, stageData.Count() - count);
            tmpList = new List<string>(strData);
            // The figure reports its own line count the same way. Whatever remains after it goes
            // to the room's own _load.
            count += currentFigure3D.load(tmpList);

            //その他部屋の読み込み
            strData = new string[stageData.Count() - count];
            stageData.CopyTo(count, strData, 0, stageData.Count() - count);
            tmpList = new List<string>(strData);
            _load(tmpList);
        }

        /// <summary>
        /// Title timeline values in milliseconds, measured from msecTitleBeginTime and used in
        /// updateTitle.
        /// </summary>
        protected static double msecTitleCharBeginTime = 300;
        protected static double msecTitleCharDur = 4000;
        protected static double msecTitleCharFadeinDur = 1000;
        protected static double msecTitleCharFadeoutDur = 1200;
        protected static double msecTitleStringBeginTime = 4500;
        protected static double msecTitleStringFadeinDur = 3200;
        protected static double msecTitleDur = 10000;
        protected static double msecTitleFadeoutDur = 2000;
        /// <summary>
        /// Durations in milliseconds of the mode-change fade-out and fade-in overlays.
        /// </summary>
        protected static double modeChangeFadeoutDur = 1000;
        protected static double modeChangeFadeinDur = 1000;

        /// <summary>
        /// RM_NOMODE is used only in nextMode, to mean that no switch is pending. currentMode is
        /// always one of the other three values.
        /// </summary>
        protected enum roomMode
        {
            RM_NOMODE = 0,
            RM_WALK = 1,
            RM_EVENT = 2,
            RM_MENU = 3,
        }


        protected roomMode currentMode;
        protected roomMode nextMode;
        /// <summary>
        /// An index into currentEvents. It is reset to 0 whenever the queue is cleared or a new
        /// queue begins.
        /// </summary>
        protected int currentEventIndex = 0;
        /// <summary>
        /// Only one of these end flags is expected to be set before the stage fade-out. _End reads
        /// them in the order they are declared here.
        /// </summary>
        protected bool isEnter = false;
        protected bool isOut = false;
        protected bool isSave = false;
        protected bool isConfig = false;
        /// <summary>
        /// Starts true so the title plays once when the room is entered. load clears it.
        /// </summary>
        protected bool isDrawTitle = true;

        protected List<RoomObject> currentRoomObjects;
        protected Figure3D currentFigure3D;
        protected List<Event> currentEvents;
        protected RoomMenu currentMenu;

        protected Texture2D titleBackgroundTexture;
        protected Texture2D titleStringTexture;
        protected Vector2 titleStringPos;

        /// <summary>
        /// The per-character title lists run in parallel: texture, color and position share the
        /// same index.
        /// </summary>
        protected List<Texture2D> titleCharTextures = new List<Texture2D>();
        protected Color titleBackgroundColor = new Color(255, 255, 255, 255);
        protected List<Color> titleCharColors = new List<Color>();
        /// <summary>
        /// The string starts transparent and becomes visible only from msecTitleStringBeginTime.
        /// </summary>
        protected Color titleStringColor = new Color(255, 255, 255, 0);
        protected List<Vector2> titleCharPoss = new List<Vector2>();


        /// <summary>
        /// Null until updateTitle first runs.
        /// </summary>
        protected double? msecTitleBeginTime = null;
        protected double? modeChangeFadeoutBeginTime;
        protected double? modeChangeFadeinBeginTime;

        /// <summary>
        /// 部屋オブジェクトのロード
        /// </summary>
        protected abstract void _loadRoomObjects();

        /// <summary>
        /// 主人公のロード
        /// </summary>
        protected abstract void _loadFigure3D();

        /// <summary>
        /// アイテムメニューのロード
        /// </summary>
        protected abstract void _loadMenu();

        /// <summary>
        /// 入室イベントの判定
        /// </summary>
        /// <returns>入室イベントが存在するかの真偽</returns>
        protected abstract bool _setInitEvent();

        /// <summary>
        /// 移動モード中のイベントの判定
        /// </summary>
        /// <returns>イベントが存在するの真偽</returns>
        protected abstract bool _checkEventInWalk();

        /// <summary>
        /// 時間に依存するイベントの判定
        /// </summary>
        /// <returns>イベントが存在するの真偽</returns>
        protected abstract bool _checkEventInTime();

        /// <summary>
        /// アイテムを使うときのイベントの判定
        /// </summary>
        /// <returns>イベントが存在するの真偽</returns>
        protected abstract bool _checkEventInItem();

        /// <summary>
        /// 部屋ごとの追加データの保存
        /// </summary>
        /// <param name="stageData">保存するデータのリスト</param>
        protected abstract void _save(List<string> stageData);

        /// <summary>
        /// 部屋ごとの追加データのロード
        /// </summary>
        /// <param name="stageData">読み込むデータのリスト</param>
        protected abstract void _load(List<string> stageData);

    }
}
