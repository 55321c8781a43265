/*
 * Removes every current screen and clears the menu audio, then shows four full-screen tutorial
 * images while the game is created. A pages forward and B pages back. After the A press that
 * passes the fourth page, Draw shows the loading text with animated dots instead, and the next
 * Update removes the screen and resets the game's elapsed time. Load is the only entry point
 * because the constructor is private. The constructor registers the screen with the popup manager
 * before calling CreateGame.
 */
namespace VelbeTo
{
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Graphics;
    using Microsoft.Xna.Framework.Input;
    using Microsoft.Xna.Framework.Net;
    using System;
    using System.Diagnostics;
    using System.Threading;
    using ZombieGameEditor;

    /// <summary>
    /// Tutorial pages paged with A and B while the game is built; the popup layer draws them over
    /// the game and keeps the game from updating meanwhile (MonoGame draws and reads input on the
    /// game's own thread only).
    /// </summary>
    internal class LoadingScreen : GameScreen
    {
        private bool delay = false;
        private Texture2D Shot1;
        private Texture2D Shot2;
        private Texture2D Shot3;
        private Texture2D Shot4;
        private Texture2D aButton;
        private TimeSpan loadAnimationTimer;
        private int InstrucCounter = 0;

        private float colorFader = 1f;

        /// <summary>
        /// Shows the first page on the popup layer and builds the game; the pages stay until the
        /// player pages past the last tutorial.
        /// </summary>
        private LoadingScreen(ScreenManager screenManager, GameTime gameTime)
        {
            base.RequiredTransitionOnTime = TimeSpan.FromSeconds(0.0);
            base.RequiredTransitionOffTime = TimeSpan.FromSeconds(0.0);
            base.ScreenManager = screenManager;
            this.Shot1 = base.ScreenManager.Game.Content.Load<Texture2D>("TutorialWalk");
            this.Shot2 = base.ScreenManager.Game.Content.Load<Texture2D>("TutorialShot1");
            this.Shot3 = base.ScreenManager.Game.Content.Load<Texture2D>("TutorialAiming");
            this.Shot4 = base.ScreenManager.Game.Content.Load<Texture2D>("TutorialController");
            this.aButton = base.ScreenManager.Game.Content.Load<Texture2D>("ButtonImages\\xboxControllerButtonA");
            // The screen joins the popup manager before CreateGame runs.
            this.CurrentManager = (Manager) screenManager.PopupList["PopupInitializer"];
            this.CurrentManager.AddScreen(this);
            base.ScreenManager.CreateGame(base.ScreenManager.CurrentMap);
        }

        public static void Load(ScreenManager screenManager, GameTime gameTime)
        {
            // The audio is taken from the first screen before any screen is removed. This requires
            // at least one screen, and that screen's Audio must be a MenuAudio.
            MenuAudio audio = (MenuAudio) screenManager.GetScreens[0].Audio;
            audio.ClearAudio();
            // Removing from the end keeps the remaining indices valid as the list shrinks.
            for (int i = screenManager.GetScreens.Count - 1; i >= 0; i--)
            {
                screenManager.RemoveScreen(screenManager.GetScreens[i]);
            }
            // The instance is not stored here, because the constructor adds it to the popup
            // manager.
            new LoadingScreen(screenManager, gameTime);
        }

        public override void Draw(GameTime gameTime)
        {
            SpriteBatch spriteBatch = base.ScreenManager.PopupList["StartMenuPopup"].CurrentManager.SpriteBatch;
            SpriteFont spriteFont = base.ScreenManager.PopupList["StartMenuPopup"].CurrentManager.SpriteFont;
            string message = Strings.Loading;
            Viewport viewport = base.ScreenManager.GraphicsDevice.Viewport;
            Vector2 screenSize = new Vector2(viewport.Width, viewport.Height);

            Vector2 textSize = spriteFont.MeasureString(message);
            // Centers the base text; the dots added later are not measured, so the text grows to
            // the right of center.
            Vector2 position = (screenSize - textSize) / 2f;

            Color color = Color.White;

            this.loadAnimationTimer += gameTime.ElapsedGameTime;
            // Five dots are added per second, wrapping at ten, so at 1.3 s there are 6 dots and
            // the cycle repeats every 2 s.
            int dotCount = ((int)(this.loadAnimationTimer.TotalSeconds * 5.0)) % 10;
            message = message + new string('.', dotCount);

            // The brightness swings between 0.4 and 1.0 with a period of about 1.57 s (2π / 4),
            // which makes the A-button prompt pulse.
            this.colorFader = (((float)Math.Sin(this.loadAnimationTimer.TotalSeconds * 4.0)) * 0.3f) + 0.7f;

            // The popup layer's batch is already begun, BackToFront with non-premultiplied alpha.
            if (InstrucCounter == 0)
            {
                spriteBatch.Draw(this.Shot1, new Rectangle(0, 0, (int)screenSize.X, (int)screenSize.Y), null, Color.White, 0f, new Vector2(0f, 0f), SpriteEffects.None, 1f);
            }
            else if (InstrucCounter == 1)
            {
                spriteBatch.Draw(this.Shot2, new Rectangle(0, 0, (int)screenSize.X, (int)screenSize.Y), null, Color.White, 0f, new Vector2(0f, 0f), SpriteEffects.None, 1f);
            }
            else if (InstrucCounter == 2)
            {
                spriteBatch.Draw(this.Shot3, new Rectangle(0, 0, (int)screenSize.X, (int)screenSize.Y), null, Color.White, 0f, new Vector2(0f, 0f), SpriteEffects.None, 1f);
            }
            else if (InstrucCounter == 3)
            {
                spriteBatch.Draw(this.Shot4, new Rectangle(0, 0, (int)screenSize.X, (int)screenSize.Y), null, Color.White, 0f, new Vector2(0f, 0f), SpriteEffects.None, 1f);
            }

            // Once delay is set, InstrucCounter is at least 4, so no tutorial image is drawn and
            // only the loading text shows.
            if (delay == false)
            {
                spriteBatch.Draw(this.aButton, new Vector2(210f, 560f), null, new Color(colorFader, colorFader, colorFader), 0.0f, new Vector2(0.0f, 0.0f), 1f, SpriteEffects.None, 0.0f);
            }
            else
            {
                spriteBatch.DrawString(spriteFont, message, position, color);
            }
        }

        public override void Update(GameTime gameTime)
        {
            base.Update(gameTime);
            // Once the A button has been pressed past page four the game goes on.
            if (this.delay)
            {
                // This runs on the first Update after delay is set, so the loading text is drawn
                // for at most that frame. ResetElapsedTime keeps the time spent here from counting
                // toward the next game update.
                this.CurrentManager.RemoveScreen(this);
                base.ScreenManager.Game.ResetElapsedTime();
            }
        }

        public override void HandleInput(KeyboardInput keyboardInput)
        {
            if (keyboardInput.ButtonPressed(null, Buttons.A))
            {
                // Further A presses after the fourth page keep raising the counter, which has no
                // further effect.
                InstrucCounter += 1;
                if (InstrucCounter >= 4)
                {
                    delay = true;
                }
            }
            // A is handled before B, so if both are pressed in one frame, the forward step applies
            // first.
            if (keyboardInput.ButtonPressed(null, Buttons.B))
            {
                if (InstrucCounter > 0)
                {
                    // Going back is blocked once delay is set, so the screen cannot leave the
                    // loading state.
                    if (delay == false)
                    {
                        InstrucCounter -= 1;
                    }
                }
            }
        }
    }
}
