/*
 * Shows the multiplayer menu with Xbox Live, System Link and Back entries, built once on the first
 * update. Over them it draws a centred title that fades with the screen transition.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace VelbeTo
{
    class Multiplayer : MenuItem
    {
        private SpriteFont spriteFont;

        private SpriteBatch spriteBatch;
        bool isInitialized;
        public Multiplayer(Dictionary<string, GameScreen> MenuScreenList)
            : base(MenuScreenList)
        {
            RequiredTransitionOnTime = TimeSpan.FromSeconds(0.5);
            RequiredTransitionOffTime = TimeSpan.FromSeconds(0.5);
        }

        public override void LoadContent()
        {
            base.LoadContent();
            // Draw uses the cached font and batch, so LoadContent must run before the first Draw.
            this.spriteFont = this.CurrentManager.SpriteFont;
            this.spriteBatch = this.CurrentManager.SpriteBatch;
        }
        public override void Update(GameTime gametime)
        {
            base.Update(gametime);
            // Same one-time guard as the other menus, so the three entries are not appended again
            // every frame.
            if (!isInitialized)
            {
                this.SelectionItems.Add(new SelectionItem(Strings.XboxLive, true, this.MenuScreenList_t["XboxLive"], this, true));
                this.SelectionItems.Add(new SelectionItem(Strings.SystemLink, false, this.MenuScreenList_t["SystemLink"], this, true));
                this.SelectionItems.Add(new SelectionItem(Strings.Back, false, this.MenuScreenList_t["MainMenu"], this));
                isInitialized = true;
            }
        }

        /// <summary>
        /// This method draws the contents of the scene
        /// </summary>
        /// <param name="gameTime">This is the time elapsed in the game.</param>
        public override void Draw(GameTime gameTime)
        {
            base.Draw(gameTime);

            Viewport viewport = this.ScreenManager.GraphicsDevice.Viewport;

            // The x value centres the title: a 1280-wide viewport and a 200-pixel-wide string give
            // (1280 - 200) / 2 = 540. Alpha is the transition percent over 100, so 50 draws the
            // title at half opacity.
            this.spriteBatch.DrawString(this.spriteFont, Strings.Multiplayer, new Vector2((viewport.Width - this.spriteFont.MeasureString(Strings.Multiplayer).X) / 2.0f, 200),
                new Color(Color.White, this.transitionMovementPercent / 100f), 0.0f, new Vector2(0.0f, 0.0f), 1.0f, SpriteEffects.None, 0.5f);
        }
    }
}
