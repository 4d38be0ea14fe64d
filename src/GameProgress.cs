/*
 * Base game component for one stage or screen: it counts milliseconds since its first update,
 * rebuilds input state each frame, loads the XACT audio banks and draws white fade overlays at
 * start and end. Update computes elapsed time, takes a new input snapshot, runs the subclass hook
 * _Update, then refreshes the can flags, so during _Update those flags still describe the previous
 * frame's input. Draw clears the screen, runs _Draw and lays the fades on top inside one
 * SpriteBatch. Begin and End set isEnded and the message that EndedMsg returns.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Storage;
using Microsoft.Xna.Framework.Input;
using System.Diagnostics;

namespace MayonakaMayoiga
{
    /// <summary>
    /// ゲーム中において全体的なゲームの進行度合を管理する能力のある
    /// DrawableGameComponentみたいなやつ
    /// </summary>
    public class GameProgress : DrawableGameComponent
    {
        /// <summary>
        /// Set to a placeholder in the constructor; returned by GameProgressName and printed in the
        /// Begin and End debug lines.
        /// </summary>
        protected string gameProgressName;

        /// <summary>
        /// 終わったか
        /// </summary>
        protected bool isEnded;

        /// <summary>
        /// 終わったときゲームステートに渡すメッセージ
        /// </summary>
        protected string endedMsg;

        /// <summary>
        /// ゲームプログレスの開始時刻
        /// </summary>
        protected TimeSpan? progressStartTime;

        /// <summary>
        /// ゲームプログレスに入ってからの経過時間[ミリ秒]
        /// </summary>
        protected double msecProgressTime;

        /// <summary>
        /// ゲームプログレスに保存されたゲーム時間
        /// </summary>
        protected GameTime currentGameTime;

        //入力を有効化するか
        /// <summary>
        /// 決定キーの有効化
        /// </summary>
        protected bool canEnter = true;

        /// <summary>
        /// ポーズキーの有効化
        /// </summary>
        protected bool canPause = true;

        /// <summary>
        /// ↑キーの有効化
        /// </summary>
        protected bool canUp = true;

        /// <summary>
        /// ↓キーの有効化
        /// </summary>
        protected bool canDown = true;

        /// <summary>
        /// ←キーの有効化
        /// </summary>
        protected bool canLeft;

        /// <summary>
        /// →キーの有効化
        /// </summary>
        protected bool canRight;

        /// <summary>
        /// キャンセルキーの有効化
        /// </summary>
        protected bool canCancel = true;

        /// <summary>
        /// XKeyの有効化
        /// </summary>
        protected bool canX;

        /// <summary>
        /// YKeyの有効化
        /// </summary>
        protected bool canY;

        /// <summary>
        /// AKeyの有効化
        /// </summary>
        protected bool canA;

        //ゲームにアクセスするためのゲームステート
        protected IGameState gameState;

        /// <summary>
        /// フェードインフェードアウト時間設定
        /// </summary>
        protected double msecFadeinDur = 1000.0;
        /// <summary>
        /// Fade-out length; drawFadeout ramps the overlay to opaque over this many milliseconds
        /// after msecFadeoutBeginTime.
        /// </summary>
        protected double msecFadeoutDur = 1000.0;

        /// <summary>
        /// ゲームプログレスの名前
        /// </summary>
        public string GameProgressName
        {
            get { return gameProgressName; }
        }

        /// <summary>
        /// ゲームプログレスが終わったか否か
        /// </summary>
        public bool IsEnded
        {
            get { return isEnded; }
        }

        /// <summary>
        /// 終わったときのメッセージ
        /// </summary>
        public string EndedMsg
        {
            get { return endedMsg; }
        }

        public GameTime CurrentGameTime
        {
            get { return currentGameTime; }
        }

        public bool CanEnter
        {
            get { return canEnter; }
        }

        public bool CanPause
        {
            get { return canPause; }
        }

        public bool CanUp
        {
            get { return canUp; }
        }

        public bool CanDown
        {
            get { return canDown; }
        }

        public bool CanLeft
        {
            get { return canLeft; }
        }

        public bool CanRight
        {
            get { return canRight; }
        }

        public bool CanCancel
        {
            get { return canCancel; }
        }

        public bool CanX
        {
            get { return canX; }
        }

        public bool CanY
        {
            get { return canY; }
        }

        public bool CanA
        {
            get { return canA; }
        }

        /// <summary>
        /// Replaced every Update; the constructor's snapshot has no mouse state or time.
        /// </summary>
        protected InputState iState;

        protected SpriteBatch spriteBatch;

        protected Texture2D fadeTexture;

        /// <summary>
        /// Null means no fade-out is drawn; measured on the same millisecond scale as
        /// msecProgressTime, counted from the progress start.
        /// </summary>
        protected double? msecFadeoutBeginTime;

        protected AudioEngine audio;
        protected WaveBank waveSE;
        protected WaveBank waveZingle;
        protected WaveBank waveBGM;
        protected SoundBank soundSE;
        protected SoundBank soundZingle;
        protected SoundBank soundBGM;

        /// <summary>
        /// Only the latest BGM cue is kept, which lets playBGM stop it before starting another.
        /// </summary>
        protected Cue cueBGM;

        /// <summary>
        /// 時間錨
        /// </summary>
        protected ITimeRular timeRular;

        /// <summary>
        /// An IGameState service must already be registered, because InitializeInConstructor reads
        /// its volume settings.
        /// </summary>
        public GameProgress(Game game)
            : base(game)
        {
            gameProgressName = "Progress to be implemented";

            progressStartTime = null;

            gameState = (IGameState)Game.Services.GetService(typeof(IGameState));

            msecFadeoutBeginTime = null;

            this.InitializeInConstructor();
        }

        public void InitializeInConstructor()
        {
            // Snapshot taken at construction so checkCanInput runs once: any key already held when
            // the progress is created starts with its can flag false.
            iState = new InputState(GamePad.GetState(PlayerIndex.One), Keyboard.GetState(PlayerIndex.One));

            this.checkCanInput();

            audio = new AudioEngine("Content/mayonakaMayoigaAudio.xgs");

            waveSE = new WaveBank(audio, "Content/SE.xwb");
            waveZingle = new WaveBank(audio, "Content/ZINGLE.xwb");
            // MonoGame's DesktopGL does not stream XACT wave banks, so the BGM bank is loaded
            // whole like the SE and jingle banks.
            waveBGM = new WaveBank(audio, "Content/BGM.xwb");

            soundSE = new SoundBank(audio, "Content/SE.xsb");
            soundZingle = new SoundBank(audio, "Content/ZINGLE.xsb");
            soundBGM = new SoundBank(audio, "Content/BGM.xsb");

            audio.Update();
            // The Default category gets the SE volume and Music the music volume; both are set
            // only here, so later volume changes in the game state are not applied by this class.
            audio.GetCategory("Default").SetVolume(gameState.SEVolume);
            audio.GetCategory("Music").SetVolume(gameState.MusicVolume);


            timeRular = (ITimeRular)Game.Services.GetService(typeof(ITimeRular));
        }

        public override void Initialize()
        {
            base.Initialize();
        }

        /// <summary>
        /// Each flag becomes true only when its key was not down in the current iState snapshot.
        /// </summary>
        protected void checkCanInput()
        {
            canEnter = !iState.doEnter;
            canPause = !iState.doPause;
            canUp = !iState.doUp;
            canDown = !iState.doDown;
            canLeft = !iState.doLeft;
            canRight = !iState.doRight;
            canCancel = !iState.doCancel;
            canX = !iState.doX;
            canY = !iState.doY;
            canA = !iState.doA;
        }

        protected override void LoadContent()
        {
            this.spriteBatch = new SpriteBatch(Game.GraphicsDevice);

            this.fadeTexture = Game.Content.Load<Texture2D>("fadeout");

            base.LoadContent();
        }

        public override void Update(GameTime gameTime)
        {
            this.calcProgressTime(gameTime);

            // This snapshot adds the mouse and the elapsed milliseconds to the gamepad and
            // keyboard state.
            iState = new InputState(GamePad.GetState(PlayerIndex.One), Keyboard.GetState(PlayerIndex.One), Mouse.GetState(), msecProgressTime);

            _Update();

            // Runs after _Update, so the hook compares this frame's input with flags from the
            // previous frame.
            checkCanInput();

            // Called every frame so XACT can advance playing cues.
            audio.Update();
            
            base.Update(gameTime);
        }

        /// <summary>
        /// 時刻を計算し各フィールドを設定する
        /// </summary>
        /// <param name="gameTime"></param>
        public void calcProgressTime(GameTime gameTime)
        {
            // 新規開始時刻が未設定だったら設定する
            if (progressStartTime == null)
            {
                // The first call fixes the start, so elapsed time counts from the first Update,
                // not from construction: first Update at 5000 ms total gives 0, one at 5250 ms
                // gives 250.
                progressStartTime = gameTime.TotalGameTime;
            }

            msecProgressTime = gameTime.TotalGameTime.TotalMilliseconds - progressStartTime.Value.TotalMilliseconds;

            currentGameTime = gameTime;
        }

        /// <summary>
        /// 始まったことを明示する
        /// </summary>
        public virtual void Begin()
        {
            System.Diagnostics.Debug.WriteLine(gameProgressName + "開始");
            // Only the flag is cleared; progressStartTime is kept, so elapsed time still runs from
            // the first Update.
            isEnded = false;
        }

        /// <summary>
        /// 終了したことを明示する
        /// </summary>
        public virtual void End(string msg)
        {
            System.Diagnostics.Debug.WriteLine(gameProgressName + "終了");
            isEnded = true;
            // Stored for the game state to read through EndedMsg.
            endedMsg = msg;
        }

        public override void Draw(GameTime gameTime)
        {
            // XNA 3.1's SpriteBatch blended straight (non-premultiplied) alpha.
            spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied);

            // The clear runs at once, while the deferred batch draws its sprites only at
            // spriteBatch.End, so the white background lies under everything.
            Game.GraphicsDevice.Clear(Color.White);

            _Draw();

            // Fades come after _Draw so they cover the stage's content.
            this.drawFadein();

            this.drawFadeout();

            spriteBatch.End();

            base.Draw(gameTime);
        }

        virtual protected void _Update()
        {
        }

        virtual protected void _Draw()
        {
        }

        virtual protected void drawFadein()
        {
            if (msecProgressTime < msecFadeinDur)
            {
                // Alpha falls from 255 to 0 across the fade-in: at 250 ms of 1000, d is 0.25 and
                // alpha is 255 × 0.75 = 191 after the byte cast.
                double d = msecProgressTime / msecFadeinDur;
                Color c = new Color((byte)255, (byte)255, (byte)255, (byte)(255.0 * (1.0 - d)));
                spriteBatch.Draw(fadeTexture, new Vector2(0, 0), c);
            }
        }

        virtual protected void drawFadeout()
        {
            if (msecFadeoutBeginTime != null)
            {
                // Example with the fade starting at 3000: at 3500 ms d is 0.5 and alpha is 127; d
                // is clamped to 1, so after 4000 ms the overlay stays fully opaque.
                if (msecProgressTime > msecFadeoutBeginTime.Value)
                {
                    double d = (msecProgressTime - msecFadeoutBeginTime.Value) / msecFadeoutDur;
                    if (d > 1)
                    {
                        d = 1.0;
                    }
                    Color c = new Color((byte)255, (byte)255, (byte)255, (byte)(255.0 * d));
                    spriteBatch.Draw(fadeTexture, new Vector2(0, 0), c);
                }
            }
        }

        /// <summary>
        /// Hooks for stage data; the base versions do nothing.
        /// </summary>
        virtual public void save(List<string> stageData)
        {
        }

        virtual public void load(List<string> stageData)
        {
        }


        /// <summary>
        /// Static, so every progress shares the same width and height.
        /// </summary>
        public static int height = 1200, width = 1600;

        /// <summary>
        /// BGM再生 再生中のBGMは停止する
        /// </summary>
        /// <param name="name"></param>
        public void playBGM(string name)
        {
            // The old cue stops with AudioStopOptions.AsAuthored before the new one is fetched and
            // played.
            if (cueBGM != null && cueBGM.IsPlaying)
            {
                cueBGM.Stop(AudioStopOptions.AsAuthored);
            }
            cueBGM = soundBGM.GetCue(name);
            cueBGM.Play();
        }


        public void playZingle(string name)
        {
            // Jingles and sound effects play without a kept handle, so unlike the BGM they cannot
            // be stopped later through this class.
            soundZingle.PlayCue(name);
        }

        public void playSE(string name)
        {
            soundSE.PlayCue(name);
        }

        public Cue getSECue(string name)
        {
            // Returns the cue without playing it, leaving playback to the caller.
            return soundSE.GetCue(name);
        }
    }
    
}
