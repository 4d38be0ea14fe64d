/*
 * Runs the title screen: eight title glyphs fade in, footprints wander behind them, and a
 * three-item menu then takes Up, Down and Enter. Initialize starts the BGM, and LoadContent builds
 * the footprints and glyphs. _Update gates input in three stages. Enter during the fade skips the
 * fade; menu input waits 200 ms after a skip or move; and after a choice the screen waits for
 * msecFadeoutDur and for the door and laugh cues to end before stopping the footsteps and calling
 * End with the item's name.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;

namespace MayonakaMayoiga
{
    public class Start : GameProgress {
        /// <summary>
        /// The numeric values index menuItems and set the cursor row: NEWGAME, value 1, is row 0
        /// and CONFIG, value 3, is row 2.
        /// </summary>
        protected enum menuID { STMENU_NOTSELECTED, STMENU_NEWGAME, STMENU_CONTINUE, STMENU_CONFIG };
        protected static string[] menuItems = { "NotSelected", "NewGame", "Continue", "Config" }; 
        protected static Vector2 menuAreaPos = new Vector2(560, 425);
        protected static int menuBlankHeight = 55;
        private static Vector2 cursorStartPos = new Vector2(475, 410);
        protected static double msecCursorRotationDur = 4000;
        protected static int msecMenuFadeinDur = 2000; //タイトル画面のメニュー部分フェードインをさせる
        /// <summary>
        /// The menu starts fading in at 2500 ms and is fully shown at 2500 + 2000 = 4500 ms.
        /// </summary>
        protected static int msecMenuFadeinWaitDur = 2500;
        protected static int msecMenuWeightDur = 200; //メニューのセレクト時の待機時間

        //いろんな画像の読み込み定義
        protected Texture2D backgroundTexture;
        protected List<TitleFont> titleFonts;
        protected FootStamp footStamp; //フットスタンプの実態
        protected menuID menuCursorPos;
        protected string selectedMenu;
        protected Texture2D menuTexture;
        protected Texture2D cursorTexture;
        protected Texture2D cursorLineTexture;
        //タイトル画像の操作をスキップするためのフラグ
        protected bool animeCanceled;
        //現在のモードからの移行時間
        protected double? msecMenuWeightBegin;
        protected Cue doorCue;
        protected Cue laughCue;

        //このクラスのコンストラクタ
        //インスタンス化するときに必要となるもの　データの準備
        public Start(Game game) : base(game) {
            gameProgressName = "Start";
            menuCursorPos = menuID.STMENU_NEWGAME;
            // menuItems[1] is NewGame, which matches the initial cursor.
            selectedMenu = menuItems[1];
            msecMenuWeightBegin = null;
            animeCanceled = false;
            titleFonts = new List<TitleFont>();
        }
        public override void Initialize() {
            base.Initialize();
            doorCue = soundSE.GetCue("door"); //扉の開閉音準備
            laughCue = soundSE.GetCue("laugh");
            cueBGM = soundBGM.GetCue("ninngyouasobi");
            cueBGM.Play();
        }
        protected override void LoadContent() {
            backgroundTexture = Game.Content.Load<Texture2D>("start/background");
            // FootStamp starts the footstep cue in its constructor, so the cue plays from load
            // onward.
            footStamp = new FootStamp(Game.Content.Load<Texture2D>("start/footstamp"), soundSE.GetCue("fstep")); //テクスチャ、足音SE
            //タイトルフォントを書く　位置情報、表示開始位置、フォントの絵を持ってくる
            titleFonts.Add(new TitleFont(new Vector2(130, 65), 200, Game.Content.Load<Texture2D>("start/title_ma")));
            // Every glyph in both rows of four (y 65 and 225) starts its 3500 ms fade at 200 ms,
            // so all of them finish at 3700 ms, before the 4500 ms menu gate.
            titleFonts.Add(new TitleFont(new Vector2(250, 65), 200, Game.Content.Load<Texture2D>("start/title_yo")));
            titleFonts.Add(new TitleFont(new Vector2(400, 65), 200, Game.Content.Load<Texture2D>("start/title_na")));
            titleFonts.Add(new TitleFont(new Vector2(530, 65), 200, Game.Content.Load<Texture2D>("start/title_ka")));
            titleFonts.Add(new TitleFont(new Vector2(130, 225), 200, Game.Content.Load<Texture2D>("start/title_ma")));
            titleFonts.Add(new TitleFont(new Vector2(250, 225), 200, Game.Content.Load<Texture2D>("start/title_yo")));
            titleFonts.Add(new TitleFont(new Vector2(400, 225), 200, Game.Content.Load<Texture2D>("start/title_i")));
            titleFonts.Add(new TitleFont(new Vector2(530, 225), 200, Game.Content.Load<Texture2D>("start/title_ga")));
            menuTexture = Game.Content.Load<Texture2D>("start/menu");
            cursorTexture = Game.Content.Load<Texture2D>("start/cursor");
            cursorLineTexture = Game.Content.Load<Texture2D>("start/cursor_line");

            base.LoadContent();
        }
        protected override void UnloadContent() {
            base.UnloadContent();
        }
        //時間経過に伴って変化する部分の処理: ゲームプログラムの時間
        protected override void _Update() {
            // Glyphs and footprints keep updating while the menu is shown.
            titleFonts.ForEach(E => { E.Update(msecProgressTime, animeCanceled); });
            footStamp.Update(msecProgressTime);

            //タイトル画像のフェードインが完了しているならtrue
            bool isEndFadein = msecProgressTime > msecMenuFadeinWaitDur + msecMenuFadeinDur | animeCanceled;
            titleFonts.ForEach(E => { isEndFadein = isEndFadein && E.IsEndFadein; });
            if (!isEndFadein)
            {
                // canEnter is cleared after an accepted Enter and set again on any frame without
                // Enter, so a held key acts only once.
                if (iState.doEnter)
                {
                    if (canEnter)
                    {
                        animeCanceled = true;
                        // The skip also starts the 200 ms menu input wait.
                        msecMenuWeightBegin = msecProgressTime;
                        canEnter = false;
                    }
                }
                else
                {
                    canEnter = true;
                }
            }
            else
            {
                //一つ目はタイトル表示のパート、二枚目は３つのタイトル描写が終了した後、もしくはすでに画像が見れた状態にいる時
                //メニュー画面の遷移時間中はカーソル移動ができない
                if (isEndFadein && !msecFadeoutBeginTime.HasValue)
                {
                    // Up and Down are both checked in the same frame. If both are set, both move
                    // cues play and the Up target, counted from the original item, is kept.
                    if (msecMenuWeightBegin == null || msecProgressTime - msecMenuWeightBegin.Value >= msecMenuWeightDur)
                    {
                        var doCursorMove = false;
                        switch (menuCursorPos)
                        {
                            // The items wrap around: Down goes NewGame → Continue → Config →
                            // NewGame, and Up goes the reverse way.
                            case menuID.STMENU_NEWGAME:
                                if (iState.doDown) {
                                    soundSE.PlayCue("move");
                                    menuCursorPos = menuID.STMENU_CONTINUE;
                                    doCursorMove = true;
                                }
                                if (iState.doUp) {
                                    soundSE.PlayCue("move");
                                    menuCursorPos = menuID.STMENU_CONFIG;
                                    doCursorMove = true;
                                }
                                break;
                            case menuID.STMENU_CONTINUE:
                                if (iState.doDown) {
                                    soundSE.PlayCue("move");
                                    menuCursorPos = menuID.STMENU_CONFIG;
                                    doCursorMove = true;
                                }
                                if (iState.doUp) {
                                    soundSE.PlayCue("move");
                                    menuCursorPos = menuID.STMENU_NEWGAME;
                                    doCursorMove = true;
                                }
                                break;
                            case menuID.STMENU_CONFIG:
                                if (iState.doDown) {
                                    soundSE.PlayCue("move");
                                    menuCursorPos = menuID.STMENU_NEWGAME;
                                    doCursorMove = true;
                                }
                                if (iState.doUp) {
                                    soundSE.PlayCue("move");
                                    menuCursorPos = menuID.STMENU_CONTINUE;
                                    doCursorMove = true;
                                }
                                break;

                            //カーソルがおかしくなった場合
                            default:
                                // Any other cursor value shows an error box and exits the game.
                                Guide.BeginShowMessageBox(PlayerIndex.One, "エラー", "menuCursorPosの値が不正です.\n" +
                                    "Start.Update()", Common.MsgButton, 0, MessageBoxIcon.Error, null, null);
                                Game.Exit();
                                break;
                        }
                        if (iState.doEnter)
                        {
                            //AButtonが押されていなときはfalseを返す、押されていないときに処理が入らない
                            if (canEnter)
                            {
                                // New Game plays the door cue and, when Next(10) returns 0 (1
                                // chance in 10), also the laugh cue; the other items play the
                                // select cue.
                                if (menuCursorPos == menuID.STMENU_NEWGAME)
                                {
                                    doorCue.Play();
                                    //ドアsEの生成処理
                                    Random randam = new Random();
                                    int randResult = randam.Next(10);
                                    if (randResult == 0)
                                    {
                                        laughCue.Play();
                                    }
                                }
                                else
                                {
                                    soundSE.PlayCue("sel");
                                }
                                selectedMenu = menuItems[(int)menuCursorPos];
                                // Setting the fade-out time closes this input block, which runs
                                // only while msecFadeoutBeginTime has no value, so only one choice
                                // is accepted.
                                msecFadeoutBeginTime = msecProgressTime;
                                cueBGM.Stop(AudioStopOptions.AsAuthored);
                            }
                        }
                        else
                        {
                            canEnter = true;
                        }
                        if (doCursorMove)
                        {
                            msecMenuWeightBegin = msecProgressTime;
                        }
                    }
                }
                else if (msecFadeoutBeginTime.HasValue)
                {
                    //フェードアウト後、SEの再生が終わったら開始画面を終了する
                    if (msecProgressTime - msecFadeoutBeginTime.Value >= msecFadeoutDur && !doorCue.IsPlaying && !laughCue.IsPlaying)
                    {
                        // The screen ends only after the fade-out time has passed and both the
                        // door and laugh cues have stopped, so the laugh can lengthen it. The
                        // footstep cue is stopped first, because FootStamp keeps it playing.
                        footStamp.stopFootStep();
                        End("Start Ended " + selectedMenu);
                    }
                }
            }
        }
        protected override void _Draw() {
            //背景画像描く
            spriteBatch.Draw(backgroundTexture, Vector2.Zero, Color.White);
            //足跡描く
            footStamp.Draw(spriteBatch);
            //スタート画面の文字を全て描く
            titleFonts.ForEach(E => { E.Draw(spriteBatch); });

            // Menu drawing begins at 2500 ms.
            if(msecProgressTime > msecMenuFadeinWaitDur || animeCanceled == true)
            {
                //メニュー画面フェードイン
                double menuSizeRatio;
                if (!animeCanceled && msecProgressTime - msecMenuFadeinWaitDur <= msecMenuFadeinDur)
                {
                    //経過時間に応じてアルファ値を変えることでフェードイン
                    menuSizeRatio = ((double)(msecProgressTime - msecMenuFadeinWaitDur)) / msecMenuFadeinDur;
                }
                else
                {
                    menuSizeRatio = 1;
                }

                // Alpha is 255 × (t - 2500) / 2000 until 4500 ms and full after that or on a skip;
                // for example, 3500 ms gives 127. The row offset is 55 × (item - 1), so NewGame is
                // 0, Continue is 55 and Config is 110 pixels below cursorStartPos.
                Color drawColor = new Color((byte)255, (byte)255, (byte)255, (byte)(255 * menuSizeRatio));
                //ラインとカーソル　何選が選ばれているのか
                spriteBatch.Draw(cursorLineTexture, cursorStartPos + new Vector2(0, menuBlankHeight * ((int)menuCursorPos - 1)), drawColor);
                //メニュー
                spriteBatch.Draw(menuTexture, menuAreaPos, drawColor);
                // The cursor is drawn plain white, so it is not faded, and it turns 360 × t / 4000
                // degrees about its centre.
                spriteBatch.Draw(cursorTexture, cursorStartPos + new Vector2(0, menuBlankHeight * ((int)menuCursorPos - 1)) + new Vector2(cursorTexture.Width / 2, cursorTexture.Height / 2), null, Color.White, MathHelper.ToRadians((float)(360 * msecProgressTime / msecCursorRotationDur)), new Vector2(cursorTexture.Width / 2, cursorTexture.Height / 2), 1, SpriteEffects.None, 0);
            }
        }
        public override void Begin() {
            base.Begin();
        }
    }
}
