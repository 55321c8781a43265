using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace VelbeTo
{
    /// <summary>
    /// "Please wait" popup (loading, saving, searching) that shows only its message and has no
    /// selection items. Its callers close it by setting it Closing, at times from the save thread
    /// or a network callback.
    /// </summary>
    class SaveGameWarning : AbstractPopupScreen
    {
        #region Members
        private SpriteFont spriteFont;
        private SpriteBatch spriteBatch;

        private string message;

        public string Message
        {
            set { message = value; }
        }
        #endregion

        #region Constructor
        public SaveGameWarning(Dictionary<string, GameScreen> PopupList)
            : base(PopupList)
        {
            this.RequiredTransitionOnTime = TimeSpan.FromSeconds(0.2);
            this.RequiredTransitionOffTime = TimeSpan.FromSeconds(0.2);
        }
        #endregion

        public override void LoadContent()
        {
            base.LoadContent();
            this.spriteFont = this.CurrentManager.SpriteFont;
            this.spriteBatch = this.CurrentManager.SpriteBatch;
        }

        /// <summary>
        /// The message is centred across the screen and fades with the transition.
        /// </summary>
        public override void Draw(GameTime gameTime)
        {
            base.Draw(gameTime);

            Viewport viewport = this.ScreenManager.GraphicsDevice.Viewport;
            Vector2 textSize = this.spriteFont.MeasureString(message);

            this.spriteBatch.DrawString(this.spriteFont, message,
                                    new Vector2((viewport.Width - textSize.X) / 2, 300),
                                    new Color(Color.White, transitionMovementPercent / 100f),
                                    0f, new Vector2(0f, 0f), 1f, SpriteEffects.None, 0.1f);
        }
    }
}
