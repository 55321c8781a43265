/*
 * A menu screen that darkens the whole view and, while a network session component exists, draws
 * four gray panels stacked down the screen. Each Update looks up the session component and picks
 * the panels' starting height from the number of local gamers. Draw uses the stored component and
 * height, so panels appear only after an Update has found a component. The fade and the panel
 * alpha both follow transitionMovementPercent. Pressing X moves the screen to Closing.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Net;

namespace VelbeTo
{
    class ProfileEditScreen : MenuItem
    {
        private SpriteBatch spriteBatch;
        private SpriteFont spriteFont;
        private Texture2D blank;
        /// <summary>
        /// Replaced on every Update; null when no session component is found, and then Draw skips
        /// the panels.
        /// </summary>
        private NetworkComponent networkComp;

        /// <summary>
        /// The top used until a gamer count sets a new value.
        /// </summary>
        private int yDrawPosition = 72;

        public ProfileEditScreen(Dictionary<string, GameScreen> MenuScreenList)
            : base(MenuScreenList)
        {
            this.RequiredTransitionOnTime = System.TimeSpan.FromSeconds(0.5);
            this.RequiredTransitionOffTime = System.TimeSpan.FromSeconds(0.5);
        }

        public override void LoadContent()
        {
            base.LoadContent();

            this.spriteFont = this.CurrentManager.SpriteFont;
            this.spriteBatch = this.CurrentManager.SpriteBatch;

            this.blank = this.Content.Load<Texture2D>("blank");
        }

        public override void Update(GameTime gametime)
        {
            base.Update(gametime);

            // The lookup repeats every frame, so the panels appear or disappear as soon as a
            // session component comes or goes.
            this.networkComp = NetworkComponent.FindSessionComponent(this.ScreenManager.Game);

            if (networkComp != null)
            {
                // One, two and three gamers give 288, 216 and 144, each extra gamer moving the
                // start up by 72. Any other count leaves the previous value, starting at 72.
                if (networkComp.TheNetworkSession.LocalGamers.Count == 1)
                {
                    this.yDrawPosition = 288;
                }
                else if (networkComp.TheNetworkSession.LocalGamers.Count == 2)
                {
                    this.yDrawPosition = 216;
                }
                else if (networkComp.TheNetworkSession.LocalGamers.Count == 3)
                {
                    this.yDrawPosition = 144;
                }
            }
        }

        public override void HandleInput(KeyboardInput keyboardInput)
        {
            base.HandleInput(keyboardInput);

            // null is passed instead of a player index; which controllers that covers is decided
            // by KeyboardInput.ButtonPressed.
            if (keyboardInput.ButtonPressed(null, Buttons.X) == true)
            {
                this.TheCurrentScreenState = CurrentScreenState.Closing;
            }
        }

        public override void Draw(GameTime gameTime)
        {
            base.Draw(gameTime);

            // The overlay is drawn at layer depth 0.4 and the panels at 0.3. Their order on screen
            // therefore depends on the sort mode the shared batch was begun with.
            this.FadeToBlack();

            if (this.networkComp != null)
            {
                // Panels start at yDrawPosition and step by 144; from 72, tops land at
                // 74, 218, 362 and 506, each 140 tall, at x 128 and 1024 wide.
                int yPos = this.yDrawPosition;

                for (int i = 0; i < 4; i++)
                {
                    // The panel alpha is transitionMovementPercent divided by 100, so the panels
                    // fade in and out with the screen transition.
                    this.spriteBatch.Draw(this.blank, new Rectangle(128, (yPos + 2), 1024, 140), null, new Color(Color.Gray, (transitionMovementPercent / 100)), 0f, new Vector2(0f, 0f), SpriteEffects.None, 0.3f);

                    yPos += 144;
                }
            }
        }

        public void FadeToBlack()
        {
            // The alpha is 0.8 times the transition fraction, so even a finished transition leaves
            // the black overlay partly see-through.
            Color colour = new Color(Color.Black, 0.8f * (transitionMovementPercent / 100));
            Viewport viewport = base.ScreenManager.GraphicsDevice.Viewport;
            // The rectangle covers the whole current viewport, so the fade adapts to any
            // resolution.
            Rectangle destinationRectangle = new Rectangle(0, 0, viewport.Width, viewport.Height);
            this.spriteBatch.Draw(this.blank, destinationRectangle, null, colour, 0f, new Vector2(0f, 0f), 
                SpriteEffects.None, 0.4f);
        }
    }
}
