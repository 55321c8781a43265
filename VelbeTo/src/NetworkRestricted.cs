/*
 * A popup that tells the player the network is restricted and offers a single Back selection. It
 * fades in over 0.5 s and out over 0.1 s. The Back item is added on the first Update rather than
 * in the constructor, guarded by a flag. After that, every Update moves all selection items to
 * (100, 100). LoadContent takes the shared font and batch that Draw later uses for the message.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace VelbeTo
{
    class NetworkRestricted : AbstractPopupScreen
    {
        #region Members
        private SpriteFont spriteFont;
        private SpriteBatch spriteBatch;

        /// <summary>
        /// Stays false until the first Update has added the Back item, so later updates do not add
        /// a duplicate.
        /// </summary>
        private bool isInitialized;
        #endregion

        #region Constructor
        public NetworkRestricted(Dictionary<string, GameScreen> PopupList)
            : base(PopupList)
        {
            RequiredTransitionOnTime = TimeSpan.FromSeconds(0.5);
            RequiredTransitionOffTime = TimeSpan.FromSeconds(0.1);
        }
        #endregion

        /// <summary>
        /// Load graphics content for the menu item.
        /// </summary>
        public override void LoadContent()
        {
            base.LoadContent();
            spriteFont = CurrentManager.SpriteFont;
            spriteBatch = CurrentManager.SpriteBatch;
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
            if (this.isInitialized == false)
            {
                // This runs after base.Update, so in the very first frame the base class handles
                // an empty selection list.
                SelectionItems.Add(new SelectionItem(Strings.Back, true, null, this, false));
                this.isInitialized = true;
            }

            // Positions are reassigned every frame, so any item in the list ends up at (100, 100).
            // With only Back present, that gives one item at that point.
            foreach (SelectionItem si in SelectionItems)
            {
                si.ItemPosition = new Vector2(100, 100);
            }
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
            base.Draw(gameTime);

            // Drawn after base.Draw at (200, 280), so the message appears over the base popup's
            // content.
            spriteBatch.DrawString(spriteFont, Strings.ErrorNetworkRestricted,
                                    new Vector2(200, 280), Color.White,
                                    0f, new Vector2(0f, 0f), 1f, SpriteEffects.None,
                                    0);
        }
    }
}
