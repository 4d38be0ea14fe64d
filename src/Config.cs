/*
 * Runs the options screen: a cursor moves over four rows (full screen, music volume, sound-effect
 * volume, exit), left and right change the first three, and Enter on the exit row or cancel
 * leaves. Timing, input, sound and the fade-out come from the GameProgress base. Each frame,
 * _Update reads iState and msecProgressTime, writes settings into gameState and the audio
 * categories, and may start the fade-out, after which the music stops and End is called. Volumes
 * are kept as whole steps from 0 to maxVolumeCount, which _Draw turns into bar segments.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Input;

using Microsoft.Xna.Framework.Audio;

namespace MayonakaMayoiga
{
    /// <summary>
    /// コンフィグ設定のメニュー画面の動作をしたりする画面のクラスのためのベースクラス
    /// </summary>
    public class Config : GameProgress{
        #region フィールド

        protected Texture2D backgroundTexture;
        private System.Nullable<double> msecSelDispBeginTime;
        private double msecSelDispDur = 1000;

        /// <summary>
        /// Progress time of the last direction press; _Update ignores all input for
        /// msecMenuWeightDur (200 ms) after it, so a held key steps the menu about five times a
        /// second instead of once per frame.
        /// </summary>
        protected System.Nullable<double> msecMenuWeightBegin;
        private static int msecMenuWeightDur = 200;

        /// <summary>
        /// Chooses the End message: true ends with "Ended Start", false with "Ended Menu".
        /// </summary>
        protected bool fromStart;

        //カーソルの座標の一覧
        protected static Vector2[] cursorPoss = {
                                            new Vector2( 128, 135),
                                            new Vector2( 169, 278),
                                            new Vector2( 169, 335),
                                            new Vector2( 128, 435)
                                        };
        protected Texture2D cursorTexture;//カーソルのリソース PNG
        /// <summary>
        /// Row order. _Draw indexes cursorPoss by this value, so the four members must stay in the
        /// same order as the four positions, and _Update wraps rows by integer arithmetic on it.
        /// </summary>
        protected enum cursor{
            CURSOR_FULLSCREEN,
            CURSOR_MUSIC,
            CURSOR_SE,
            CURSOR_EXIT
        }
        protected cursor cursorPos;

        protected Texture2D roundTexture;//ラジオボタンの丸を表示するリソースのPNG
        protected static Vector2[] roundPos = { 
                                          new Vector2(415,133),
                                          new Vector2(509,133),
                                      };

        protected Texture2D barTexture;
        /// <summary>
        /// Only Left, Top and Width are used: Width divided by maxVolumeCount is the step between
        /// segments (220 / 20 = 11 px).
        /// </summary>
        protected static Rectangle musicBarRect = new Rectangle(368,290,220,25);
        protected static Rectangle SEBarRect = new Rectangle(368,345,220,25);

        #endregion

        #region 初期化

        protected Config(Game game) : base(game) {
            gameProgressName = "Config";
        }

        GraphicsDeviceManager graphicsDeviceManager;
        public Config(Game game, bool _fromStart, GraphicsDeviceManager _manager) : base(game){
            gameProgressName = "Config";
            fromStart = _fromStart;
            cursorPos = cursor.CURSOR_FULLSCREEN;
            graphicsDeviceManager = _manager;
                msecSelDispBeginTime = null;
        }

        public override void Initialize()
        {
            base.Initialize();

            // Background music cue; _Update stops it immediately just before calling End.
            cueBGM = this.soundBGM.GetCue("wappenya");
            cueBGM.Play();
        }

        protected override void LoadContent() {
            this.backgroundTexture = Game.Content.Load<Texture2D>("config/background");
            this.cursorTexture = Game.Content.Load<Texture2D>("config/cursor");
            this.roundTexture = Game.Content.Load<Texture2D>("config/round");
            this.barTexture = Game.Content.Load<Texture2D>("config/bar");

            // Converts the stored 0–1 volumes to whole steps, truncating. Example: 0.33 gives
            // (int)(20 × 0.33) = 6, and the first right press then rewrites the volume as 7 / 20 =
            // 0.35.
            musicVolumeCount = (int)(maxVolumeCount * gameState.MusicVolume);
            seVolumeCount = (int)(maxVolumeCount * gameState.SEVolume);

            base.LoadContent();
        }

        protected override void UnloadContent()
        {
            base.UnloadContent();
        }
        #endregion

        #region 更新
        //上下移動に使う
        protected static int maxVolumeCount = 20;
        protected int musicVolumeCount;
        protected int seVolumeCount;
        protected override void _Update()
        {
            // Input counts only after the fade-in has finished, while msecSelDispBeginTime is
            // unset, and once 200 ms have passed since the last direction press. Example: a press
            // at 3000 ms blocks direction keys, Enter and cancel until 3200 ms.
            bool canOperate = msecProgressTime >= msecFadeinDur && !msecSelDispBeginTime.HasValue
                && !(msecMenuWeightBegin.HasValue && msecProgressTime - msecMenuWeightBegin.Value < msecMenuWeightDur);
            if (canOperate) {
                // Set by any direction press, even one that changes nothing, such as right at full
                // volume, so that press still starts the 200 ms wait.
                bool msecMenuWeightContinue = false;
                // Down moves one row and wraps from exit back to full screen; up does the reverse.
                // Holding both in one frame applies both moves.
                if (iState.doDown) {
                    soundSE.PlayCue("move");
                    msecMenuWeightContinue = true;
                    //カーソル位置次へ
                    if ((int)cursorPos < (int)cursor.CURSOR_EXIT) {
                        cursorPos = (cursor)((int)cursorPos + 1);
                    }
                    else {
                        cursorPos = cursor.CURSOR_FULLSCREEN;
                    }
                }
                if (iState.doUp){
                    soundSE.PlayCue("move");
                    msecMenuWeightContinue = true;
                    //カーソル位置前へ
                    if ((int)cursorPos > (int)cursor.CURSOR_FULLSCREEN) {
                        cursorPos = (cursor)((int)cursorPos - 1);
                    }
                    else {
                        cursorPos = cursor.CURSOR_EXIT;
                    }
                }

                if (iState.doRight) {
                    msecMenuWeightContinue = true;
                    switch((cursor)cursorPos){
                        case cursor.CURSOR_FULLSCREEN:
                            // The left radio button is full screen and the right one windowed,
                            // matching roundPos in _Draw, so right acts only while full screen is
                            // on. The flag is written together with ToggleFullScreen so the two
                            // stay in step.
                            if (gameState.IsFullScreen) {
                                soundSE.PlayCue("move");
                                gameState.IsFullScreen = false;
                                graphicsDeviceManager.ToggleFullScreen();
                                
                            }
                            break;
                        case cursor.CURSOR_MUSIC:
                            // Raises one step up to maxVolumeCount; at the limit the count stays
                            // pinned and no sound plays, but the volume is still written back.
                            // Example: 19 becomes 20, giving MusicVolume 1.0.
                            if (musicVolumeCount < maxVolumeCount) {
                                soundSE.PlayCue("move");
                                musicVolumeCount++;
                            }
                            else {
                                musicVolumeCount = maxVolumeCount;
                            }
                            gameState.MusicVolume = (float)musicVolumeCount / (float)maxVolumeCount;
                            this.audio.GetCategory("Music").SetVolume(gameState.MusicVolume);
                            break;
                        case cursor.CURSOR_SE:
                            if (seVolumeCount < maxVolumeCount) {
                                soundSE.PlayCue("move");
                                seVolumeCount++;
                            }
                            else {
                                seVolumeCount = maxVolumeCount;
                            }
                            gameState.SEVolume = (float)seVolumeCount / (float)maxVolumeCount;
                            this.audio.GetCategory("Default").SetVolume(gameState.SEVolume);
                            break;
                    } 
                }

                if (iState.doLeft){
                    msecMenuWeightContinue = true;
                    switch((cursor)cursorPos){
                        case cursor.CURSOR_FULLSCREEN:
                            // Mirror of the right-hand case: left selects full screen and acts
                            // only while it is off.
                            if(!gameState.IsFullScreen){
                                soundSE.PlayCue("move");
                                gameState.IsFullScreen = true;
                                graphicsDeviceManager.ToggleFullScreen();    
                            }
                            break;
                        case cursor.CURSOR_MUSIC:
                            // Lowers one step down to 0, pinned there without a sound; 0 steps
                            // give volume 0.
                            if (musicVolumeCount > 0) {
                                soundSE.PlayCue("move");
                                musicVolumeCount--;
                            }
                            else {
                                musicVolumeCount = 0;
                            }
                            gameState.MusicVolume = (float)musicVolumeCount / (float)maxVolumeCount;
                            this.audio.GetCategory("Music").SetVolume(gameState.MusicVolume);
                            break;
                        case cursor.CURSOR_SE:
                            if (seVolumeCount > 0) {
                                soundSE.PlayCue("move");
                                seVolumeCount--;
                            }
                            else {
                                seVolumeCount = 0;
                            }
                            gameState.SEVolume = (float)seVolumeCount / (float)maxVolumeCount;
                            this.audio.GetCategory("Default").SetVolume(gameState.SEVolume);
                            break;
                    } 
                }

                if (iState.doEnter){
                    // Enter acts only on the exit row and does nothing on the other rows.
                    if (canEnter) {
                        switch((cursor)cursorPos){
                            case cursor.CURSOR_EXIT:
                                soundSE.PlayCue("sel");
                                msecFadeoutBeginTime = msecProgressTime;
                                break;
                        }
                    }
                }

                //戻るのキー(BackSpaceキーかAボタンなのです)
                if (iState.doCancel && canCancel) {
                    soundSE.PlayCue("sel");
                    msecFadeoutBeginTime = msecProgressTime;
                }
                // If canEnter starts false, an Enter still held on arrival is ignored until it has
                // been released on a frame where input is accepted.
                if (!iState.doEnter) {
                    canEnter = true;//はやとちり防止なのです。
                }

                // Stamping the time after all keys are read starts the 200 ms wait tested at the
                // top of later frames.
                if (msecMenuWeightContinue) {
                    msecMenuWeightBegin = msecProgressTime;
                }
            }

            if (msecSelDispBeginTime.HasValue && !msecFadeoutBeginTime.HasValue && msecProgressTime - msecSelDispBeginTime.Value >= msecSelDispDur) {
                msecFadeoutBeginTime = msecProgressTime;
            }

            // Once the fade-out has run for msecFadeoutDur, the music is cut first and the screen
            // then ends with a message that depends on fromStart.
            if (msecFadeoutBeginTime.HasValue && msecProgressTime - msecFadeoutBeginTime.Value >= msecFadeoutDur) {
                cueBGM.Stop(AudioStopOptions.Immediate);
                if (fromStart) {
                    End(gameProgressName + " Ended Start");
                }
                else {
                    End(gameProgressName + " Ended Menu");
                }
            }
            #endregion
        }

        #region 描画

        protected override void _Draw()
        {
            spriteBatch.Draw(backgroundTexture, new Vector2(0,0), Color.White);
            spriteBatch.Draw(cursorTexture, cursorPoss[(int)cursorPos], Color.White);

            if(gameState.IsFullScreen){
                spriteBatch.Draw(roundTexture, roundPos[0], Color.White);
            }else{
                spriteBatch.Draw(roundTexture, roundPos[1], Color.White);
            }

            // Each step draws one bar image and moves 220 / 20 = 11 px right; 10 steps put the
            // last segment's left edge at 368 + 9 × 11 = 467.
            Vector2 tmpPos = new Vector2(musicBarRect.Left, musicBarRect.Top);
            for (int i = 0; i < musicVolumeCount; i++) {
                spriteBatch.Draw(barTexture, tmpPos, Color.White);
                tmpPos.X = tmpPos.X + (float)(musicBarRect.Width) / (float)maxVolumeCount;
            }

            tmpPos = new Vector2(SEBarRect.Left, SEBarRect.Top);
            for (int i = 0; i < seVolumeCount; i++) {
                spriteBatch.Draw(barTexture, tmpPos, Color.White);
                tmpPos.X = tmpPos.X + (float)(SEBarRect.Width) / (float)maxVolumeCount;
            }
        }
        #endregion
    }
}
