/*
 * A popup screen that shows a fixed disconnected-controller message in white at (100, 300), drawn
 * over whatever the base popup draws. It opens and closes with no transition time. When content
 * loads it takes its font and sprite batch from the current manager. Update, input and unloading
 * are left to the base class.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace VelbeTo
{
    class ControllerDisconnected : AbstractPopupScreen
    {
        #region Members
        SpriteFont spriteFont;
        SpriteBatch spriteBatch;

        #endregion

        #region Constructor
        public ControllerDisconnected(Dictionary<string, GameScreen> PopupList)
            : base(PopupList)
        {
            // Zero transition times make the popup appear and vanish in a single frame instead of
            // fading.
            RequiredTransitionOnTime = TimeSpan.FromSeconds(0.0);
            RequiredTransitionOffTime = TimeSpan.FromSeconds(0.0);
        }
        #endregion

        /// <summary>
        /// Load graphics content for the menu item.
        /// </summary>
        public override void LoadContent()
        {
            base.LoadContent();
            // The font and batch are shared from CurrentManager rather than loaded here, so Draw
            // fails if it runs before LoadContent has assigned them.
            this.spriteFont = CurrentManager.SpriteFont;
            this.spriteBatch = CurrentManager.SpriteBatch;
        }

        /// <summary>
        /// Unload graphics content
        /// </summary>
        public override void UnloadContent()
        {
            base.UnloadContent();
        }

        /// <summary>
        /// Updates the menu.
        /// </summary>
        public override void Update(GameTime gametime)
        {
            base.Update(gametime);
        }

        /// <summary>
        /// Handle user input.
        /// </summary>
        public override void HandleInput(KeyboardInput keyboardInput)
        {
            base.HandleInput(keyboardInput);
        }

        /// <summary>
        /// Draw the components in the screen (and transition if necessary).
        /// </summary>
        public override void Draw(GameTime gameTime)
        {
            Vector2 displayPosition = new Vector2(100, 300);

            // The base class draws first, so the message text lands on top of it.
            base.Draw(gameTime);

            // No Begin or End is called here, so the shared batch must already be between Begin
            // and End when Draw runs.
            this.spriteBatch.DrawString(spriteFont, Strings.ControllerDisconnected,
                                    displayPosition, Color.White,
                                    0f, new Vector2(0f, 0f), 1f, SpriteEffects.None,
                                    0);
        }
    }
}
