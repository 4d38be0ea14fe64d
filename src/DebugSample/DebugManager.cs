/*
 * Holds debug drawing resources: a sprite batch, a font from its own Content/Debug folder and a
 * 1×1 white texture. It also registers itself in the game's services so other code can fetch it by
 * type.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace DebugSample
{
    public class DebugManager : DrawableGameComponent
    {
        #region プロパティ

        public ContentManager Content
        {
            private set;
            get;
        }

        public SpriteBatch SpriteBatch
        {
            private set;
            get;
        }

        public Texture2D WhiteTexture
        {
            get;
            private set;
        }

        public SpriteFont DebugFont
        {
            get;
            private set;
        }

        #endregion

        #region 初期化

        public DebugManager(Game game)
            : base(game)
        {
            // GameServiceContainer.AddService throws if a DebugManager is already registered, so
            // only one can be constructed per game.
            Game.Services.AddService(typeof(DebugManager), this);
            //Componentをsharingしているので容易に消してはならないので、あまりに容易にDisposeしてはならないぜ。

            Content = new ContentManager(game.Services, "Content/Debug");

            // With both off, the framework calls neither Update nor Draw; the component only
            // serves its resources.
            this.Enabled = false;
            this.Visible = false;
        }

        protected override void LoadContent()
        {
            this.SpriteBatch = new SpriteBatch(GraphicsDevice);

            this.DebugFont = Content.Load<SpriteFont>("DebugFont");

            // One white pixel, which can be scaled and tinted to draw filled rectangles.
            this.WhiteTexture = new Texture2D(GraphicsDevice, 1, 1);
            Color[] _initTexture = new Color[] { Color.White };
            WhiteTexture.SetData<Color>(_initTexture);
            base.LoadContent();
        }

        #endregion
    }
}
