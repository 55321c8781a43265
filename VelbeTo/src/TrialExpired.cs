/*
 * Full-screen trial-expired popup that reacts to any of the four controllers: A opens the
 * Marketplace for a gamer signed in to Live, and B exits the game. Both transition times are zero,
 * so the screen appears and disappears at once.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;


namespace VelbeTo
{
    class TrialExpired : AbstractPopupScreen
    {

        //Graphics
        private SpriteFont spriteFont;
        private SpriteBatch spriteBatch;

        string message;

        Texture2D trialImage;

        public string Message
        {
            set { message = value; }
        }



        public TrialExpired(Dictionary<string, GameScreen> PopupList)
            : base(PopupList)
        {
            this.RequiredTransitionOnTime = TimeSpan.FromSeconds(0.0);
            this.RequiredTransitionOffTime = TimeSpan.FromSeconds(0.0);
        }


        public override void LoadContent()
        {
            base.LoadContent();
            this.spriteFont = this.CurrentManager.SpriteFont;
            this.spriteBatch = this.CurrentManager.SpriteBatch;
            trialImage = Content.Load<Texture2D>("TrialExpired");
        }

        public override void UnloadContent()
        {
            base.UnloadContent();
        }

        public override void HandleInput(KeyboardInput keyboardInput)
        {
            base.HandleInput(keyboardInput);

            // Casts 0 to 3 to PlayerIndex to check controllers One to Four; on a given controller,
            // A is checked first, so B counts only when A was not pressed.
            for (int i = 0; i < 4; i++)
            {
                if (keyboardInput.ButtonPressed((PlayerIndex)i, Buttons.A))
                {
                    // A does nothing unless that controller's gamer is signed in, is on Live, and
                    // the Guide is not already showing.
                    if (Gamer.SignedInGamers[(PlayerIndex)i] != null)
                    {
                        if (Gamer.SignedInGamers[(PlayerIndex)i].IsSignedInToLive)
                        {
                            if (!Guide.IsVisible)
                            {
                                Guide.ShowMarketplace((PlayerIndex)i);
                            }
                        }
                    }
                   
                }
                else if (keyboardInput.ButtonPressed((PlayerIndex)i, Buttons.B))
                {
                    this.ScreenManager.Game.Exit();

                }

            }

        }
        public override void Draw(GameTime gameTime)
        {
            base.Draw(gameTime);

            Viewport viewport = this.ScreenManager.GraphicsDevice.Viewport;
            Vector2 viewportSize = new Vector2((float)viewport.Width, (float)viewport.Height);

            // Stretches the image over the current viewport at depth 0.
            spriteBatch.Draw(trialImage, new Rectangle(0, 0, (int)viewportSize.X, (int)viewportSize.Y),
               null, Color.White, 0f, new Vector2(0, 0), SpriteEffects.None, 0f);



        }



    }
}
