/*
 * Shows a popup with a message and up to three controller choices: A to accept, B to cancel and Y
 * to retry. CreateMessageBox configures the box, loads its textures and adds it to the popup
 * manager. HandleInput raises the matching event and starts the box closing, and Draw fades the
 * button icons and text in and out with the screen transition.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Graphics;

namespace VelbeTo
{
     internal class MessageAcceptBox : GameScreen
     {
        private SpriteFont spriteFont;
        private SpriteBatch spriteBatch;
        private PlayerIndex playerIndex;
        private Texture2D texture2D;
        private String message;
        private bool includeAccept, includeCancel, includeRetry; 

        private Texture2D  aButton, bButton, yButton;



        public event EventHandler<PlayerIndexEventArgs> Accepted;
        public event EventHandler<PlayerIndexEventArgs> Cancelled;
        public event EventHandler<PlayerIndexEventArgs> Retry;

        /// <summary>
        /// Sets a 0.2 second fade in each direction, which GameScreen.Update turns into
        /// transitionMovementPercent steps.
        /// </summary>
        public MessageAcceptBox()
        {
            RequiredTransitionOnTime = TimeSpan.FromSeconds(.2);
            RequiredTransitionOffTime = TimeSpan.FromSeconds(.2);
        }

        

        /// <summary>
        /// ScreenManager must be assigned before LoadContent, because the base class builds its
        /// content manager from the game's services; the PopupList entry must be a Manager. Without
        /// an index, the box listens to the default PlayerIndex.One.
        /// </summary>
        public static MessageAcceptBox CreateMessageBox(String message, bool includeAccept, bool includeCancel, ScreenManager manager, PlayerIndex? index, bool includeRetry)
        {
            MessageAcceptBox box = new MessageAcceptBox();

            box.CurrentManager = (Manager) manager.PopupList["PopupInitializer"];
            box.ScreenManager = manager;
            box.IsPopup = true;
            box.message = message;
            if (index.HasValue)
                box.playerIndex = index.Value;

            box.includeAccept = includeAccept;
            box.includeCancel = includeCancel;
            box.includeRetry = includeRetry;

            box.LoadContent();
            box.CurrentManager.AddScreen(box);
            return box;
        }
        public override void LoadContent()
        {
            base.LoadContent();
            
            spriteFont = CurrentManager.SpriteFont;
            spriteBatch = CurrentManager.SpriteBatch;
            texture2D = Content.Load<Texture2D> ("background");

            aButton = Content.Load<Texture2D>("ButtonImages\\xboxControllerButtonA");
            bButton = Content.Load<Texture2D>("ButtonImages\\xboxControllerButtonB");
            yButton = Content.Load<Texture2D>("ButtonImages\\xboxControllerButtonY");
        }

        /// <summary>
        /// The checks run in a fixed order, A, then B, then Y, and each handled press returns at
        /// once, so one frame raises at most one event.
        /// </summary>
        public override void HandleInput(KeyboardInput keyboardInput)
        {
            if (keyboardInput.ButtonPressed(playerIndex, Buttons.A) && includeAccept)
            {
                if (Accepted != null)
                {
                    Accepted(this, new PlayerIndexEventArgs(playerIndex));
                }
                TheCurrentScreenState = CurrentScreenState.Closing;
                return;
            }

            if (keyboardInput.ButtonPressed(playerIndex, Buttons.B)  && includeCancel)
            {
                if (Cancelled != null)
                {
                    Cancelled(this, new PlayerIndexEventArgs(playerIndex));
                }
                TheCurrentScreenState = CurrentScreenState.Closing;
                return;
            }

            if (keyboardInput.ButtonPressed(playerIndex, Buttons.Y) && includeRetry)
            {
                if (Retry != null)
                {
                    Retry(this, new PlayerIndexEventArgs(playerIndex));
                }
                TheCurrentScreenState = CurrentScreenState.Closing;
                return;
            }


            // An A or B press whose option is disabled still closes the box but raises no event; Y
            // does nothing when retry is off.
            if (keyboardInput.ButtonPressed(playerIndex, Buttons.A) || keyboardInput.ButtonPressed(playerIndex, Buttons.B))
            {
                TheCurrentScreenState = CurrentScreenState.Closing;
            }
        }

        /// <summary>
        /// Draws without calling Begin or End, so the caller's sprite batch must already be open.
        /// The layer depths (.05 for the backdrop, .04 for the rest) only order the sprites if that
        /// batch sorts by depth.
        /// </summary>
        public override void Draw(GameTime gameTime)
        {
            
            Viewport viewport = ScreenManager.GraphicsDevice.Viewport;
            Vector2 viewportSize = new Vector2(viewport.Width, viewport.Height);
            Vector2 textSize = spriteFont.MeasureString(message);

            // The message is scaled to 0.8, or to 0.6 when its unscaled width exceeds 700 pixels,
            // and the scaled width is used to centre it at y 200. On a 1280-wide viewport, a
            // 1000-pixel message becomes 600 wide and starts at x 340.
            float perc = .8f;
            if (textSize.X > 700)
                perc = .6f;
            textSize.X *= perc;
            
            Vector2 textPosition = new Vector2((viewportSize.X - textSize.X) / 2, 200);
                    // Alpha follows the transition, from transparent at 0 to opaque at 100.
                    Color transitionColor = new Color(255f, 255f, 255f, transitionMovementPercent / 100);
  
            
            Rectangle boundaryRectangle = new Rectangle(0, 0, viewport.Width, viewport.Height);





            // The backdrop covers the whole viewport in black at alpha 200 and does not fade with
            // the transition.
            spriteBatch.Draw(texture2D, boundaryRectangle, null, new Color(Color.Black, 200), 0f, new Vector2(0, 0),
              SpriteEffects.None, .05f);


           if (includeAccept)
            {
                String acceptTest = Strings.Accept;
                // With retry turned on, the A row offers to start a new profile instead of
                // accepting.
                if (includeRetry)
                    acceptTest = Strings.StartNewProfile;

                // The rows sit 100 pixels apart at fixed positions, and each label is placed 100
                // pixels right of and 20 pixels below its button.
                Vector2 acceptPosition = new Vector2(400, 330);
                spriteBatch.Draw(aButton, acceptPosition, null, transitionColor, 0f, new Vector2(0, 0),
                         1f, SpriteEffects.None, .04f);
                spriteBatch.DrawString(spriteFont, acceptTest, new Vector2(500, 350), transitionColor, 0f,
                    new Vector2(0, 0), 0.8f, SpriteEffects.None, .04f); 
            }

            if (includeCancel)
            {
                Vector2 cancelPosition = new Vector2(400, 430);
                spriteBatch.Draw(bButton, cancelPosition, null, transitionColor, 0f, new Vector2(0, 0),
                     1f, SpriteEffects.None, .04f);
                spriteBatch.DrawString(spriteFont, Strings.Cancel, new Vector2(500, 450), transitionColor, 0f,
                     new Vector2(0, 0), 0.8f, SpriteEffects.None, .04f); 
            }

            if (includeRetry)
            {
                Vector2 retryPosition = new Vector2(400, 530);
                spriteBatch.Draw(yButton, retryPosition, null, transitionColor, 0f, new Vector2(0, 0),
                          1f, SpriteEffects.None, .04f);
                spriteBatch.DrawString(spriteFont, Strings.Retry, new Vector2(500, 550), transitionColor, 0f,
                    new Vector2(0, 0), 0.8f, SpriteEffects.None, .04f); 
            }

            spriteBatch.DrawString(spriteFont, message, textPosition, transitionColor, 0f, new Vector2(0, 0), perc, SpriteEffects.None, .04f);

        }




    }
}
