/*
 * Hosts the game and runs one GameProgress screen at a time as its only component. Each Update
 * checks whether the current screen has ended and, if so, reads its EndedMsg string to pick and
 * start the next screen. Before the switch, it saves the ending screen's stage data into the
 * shared GameState. Update also hides the mouse cursor after three seconds without movement.
 * Update and Draw are both wrapped in timing marks of a WatchTimeRular, which is published as the
 * ITimeRular service. The GameState is published as the IGameState service and replaced whenever a
 * new game begins.
 */
using System;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.Storage;

namespace MayonakaMayoiga
{
    /// <summary>
    /// This is the main type for your game
    /// </summary>
    public class Game1 : Microsoft.Xna.Framework.Game
    {
        /// <summary>
        /// The screen now running; after each transition it is the one object added to Components.
        /// </summary>
        private GameProgress currentProgress;
        private GameState currentGameState;

        GraphicsDeviceManager graphics;
        SpriteBatch spriteBatch;

        private MouseState preMouseState;
        /// <summary>
        /// Milliseconds the mouse must stay still before the cursor is hidden.
        /// </summary>
        private static double msecMouseDrawDur = 3000;
        /// <summary>
        /// Null until the first Update, then the game time of the last mouse movement.
        /// </summary>
        private double? msecMouseDrawTime = null;
        private WatchTimeRular timeRular;
        public Game1()
        {
            graphics = new GraphicsDeviceManager(this);
            // The screens are laid out for XNA 3.1's default back buffer of 800x600.
            graphics.PreferredBackBufferWidth = 800;
            graphics.PreferredBackBufferHeight = 600;
            Content.RootDirectory = "Content";
            // Called after graphics is created because it may toggle full screen on it.
            setNewGameState();
            timeRular = new WatchTimeRular(this);
            this.Services.AddService(typeof(ITimeRular), timeRular);
        }

        protected override void Initialize()
        {
            this.IsMouseVisible = true;
            // The first screen is the opening credits; it is added before base.Initialize so XNA
            // initializes it along with the other components.
            currentProgress = new OpCredit(this);
            this.Components.Add(currentProgress);
            currentProgress.Begin();
            base.Initialize();
        }

        protected override void LoadContent()
        {
            spriteBatch = new SpriteBatch(GraphicsDevice);
        }

        protected override void UnloadContent()
        {
        }
        protected override void Update(GameTime gameTime)
        {
            timeRular.Update();
            // Mark 2 times the update; Draw uses mark 3.
            timeRular.beginMark(2, "Update_Game", Color.Red);

            if (GamePad.GetState(PlayerIndex.One).Buttons.Back == ButtonState.Pressed || Keyboard.GetState().IsKeyDown(Keys.Escape))
            {
                this.Exit();
            }
            // Starts the idle timer on the first frame, so the cursor stays visible for the first
            // three seconds.
            if (!msecMouseDrawTime.HasValue)
                msecMouseDrawTime = gameTime.TotalGameTime.TotalMilliseconds;

            MouseState nowMouseState = Mouse.GetState();
            // Any movement resets the idle time and shows the cursor. Otherwise it is hidden once
            // idle time passes 3000 ms; for example, last movement at 10000 and now 13001.
            if (nowMouseState.X != preMouseState.X || nowMouseState.Y != preMouseState.Y)
            {
                msecMouseDrawTime = gameTime.TotalGameTime.TotalMilliseconds;
                if (!this.IsMouseVisible)
                    this.IsMouseVisible = true;
            }
            else if((gameTime.TotalGameTime.TotalMilliseconds - msecMouseDrawTime)>msecMouseDrawDur)
            {
                if (this.IsMouseVisible)
                    this.IsMouseVisible = false;
            }
            preMouseState = nowMouseState;

            if (currentProgress.IsEnded)
            {
                // Read before Dispose, while the ending screen is still usable; its stage data is
                // saved for the same reason.
                String infoMsg = currentProgress.EndedMsg;
                currentGameState.saveStageData(currentProgress);
                // Removes every component, so the new screen added below is the only one that
                // runs.
                this.Components.Clear();
                currentProgress.Dispose();
                currentGameState.addTotalTime(gameTime.TotalGameTime);
                // These comparisons are exact and case-sensitive, so each literal must match the
                // EndedMsg text character for character, spellings included.
                if (infoMsg.Equals("Op Credit Ended"))
                {
                    currentProgress = new Start(this);
                }
                else if (infoMsg.Equals("Start Ended NewGame"))
                {
                    // Replaces the state first, so the stage comes from a fresh GameState.
                    setNewGameState();
                    currentProgress = currentGameState.getGameStage(this);
                }
                else if (infoMsg.Equals("Start Ended Continue"))
                {
                    String[] fileDes = new String[GameState.FileNumber];
                    TimeSpan[] passedTime = new TimeSpan[GameState.FileNumber];
                    currentGameState.getFileDes(fileDes, passedTime);
                    currentProgress = new Load(this, fileDes, passedTime);
                }
                else if (infoMsg.Equals("Start Ended Config"))
                {
                    currentProgress = new Config(this, true, graphics);
                }
                else if (infoMsg.StartsWith("Load Ended Selected"))
                {
                    // Skips the prefix plus one separator character. For example, "Load Ended
                    // Selected 2" yields "2" and loads slot 2. A non-numeric rest makes int.Parse
                    // throw, and a message with nothing after the prefix makes Substring throw.
                    String fileName = infoMsg.Substring("Load Ended Selected".Length + 1);
                    currentGameState.load(int.Parse(fileName));
                    currentProgress = currentGameState.getGameStage(this);
                }
                else if (infoMsg.Equals("Load Ended Canseld"))
                {
                    currentProgress = new Start(this);
                }
                else if (infoMsg.StartsWith("Save Ended Selected"))
                {
                    String fileName = infoMsg.Substring("Save Ended Selected".Length + 1);
                    currentGameState.save(int.Parse(fileName));
                    currentProgress = currentGameState.getGameStage(this);
                }
                else if (infoMsg.Equals("Save Ended Canseld"))
                {
                    currentProgress = currentGameState.getGameStage(this);
                }
                else if (infoMsg.Equals("Config Ended Start"))
                {
                    currentProgress = new Start(this);
                    currentGameState.configSave();
                }
                else if (infoMsg.Equals("Config Ended Menu"))
                {
                    currentProgress = currentGameState.getGameStage(this);
                    currentGameState.configSave();
                }

                else if (infoMsg.Equals("GameStage Ended Save"))
                {
                    String[] fileDes = new String[GameState.FileNumber];
                    TimeSpan[] passedTime = new TimeSpan[GameState.FileNumber];
                    currentGameState.getFileDes(fileDes, passedTime);
                    currentProgress = new Save(this, fileDes, passedTime);
                }
                else if (infoMsg.Equals("GameStage Ended Config"))
                {
                    currentProgress = new Config(this, false, graphics);
                }
                else if (infoMsg.Equals("GameStage Ended Next"))
                {
                    // Advances the stored stage first, so getGameStage builds the next stage.
                    currentGameState.goNextStage();
                    currentProgress = currentGameState.getGameStage(this);
                }
                else if (infoMsg.Equals("GameStage Ended Back"))
                {
                    currentGameState.goBackStage();
                    currentProgress = currentGameState.getGameStage(this);
                }
                else if (infoMsg.Equals("GameStage Ended End"))
                {
                    currentProgress = new Advertisement(this);
                }
                else if (infoMsg.Equals("Advertisement Ended"))
                {
                    currentProgress = new OpCredit(this);
                    setNewGameState();
                }
                else
                {
                    // Any unrecognized message falls back to a plain GameProgress screen.
                    currentProgress = new GameProgress(this);
                }
                this.Components.Add(currentProgress);
                // Each new screen is added and begun in the same frame that the old one ended.
                currentProgress.Begin();
                timeRular.addComponent(this);
            }
            base.Update(gameTime);
            timeRular.endMark(2, "Update_Game");
        }
        protected void setNewGameState()
        {
            currentGameState = new GameState(this);
            // Matches the display mode to the full-screen setting held by the new state.
            if (currentGameState.IsFullScreen != graphics.IsFullScreen)
            {
                graphics.ToggleFullScreen();
            }
            // Removed first because GameServiceContainer.AddService throws if the type is already
            // registered; removing an unregistered type is allowed, which covers the first call.
            this.Services.RemoveService(typeof(IGameState));
            this.Services.AddService(typeof(IGameState), currentGameState);
        }
        protected override void Draw(GameTime gameTime)
        {
            timeRular.beginMark(3, "Draw_Game", Color.Green);
            GraphicsDevice.Clear(Color.CornflowerBlue);
            // Draws the current screen, since it is the only component.
            base.Draw(gameTime);
            timeRular.endMark(3, "Draw_Game");
        }
    }
}
