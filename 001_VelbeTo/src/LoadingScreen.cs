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
    /// Tutorial pages paged with A and B while the game is built; a second thread keeps drawing and
    /// polling input meanwhile.
    /// </summary>
    internal class LoadingScreen : GameScreen
    {
        private GamePadState[] state;
        private GamePadState[] prevState;
        private bool delay = false;
        private Thread backgroundThread;
        private EventWaitHandle backgroundThreadExit;
        private GraphicsDevice graphicsDevice;
        private Texture2D Shot1;
        private Texture2D Shot2;
        private Texture2D Shot3;
        private Texture2D Shot4;
        private Texture2D aButton;
        private GameTime loadStartTime;
        private TimeSpan loadAnimationTimer;
        private int InstrucCounter = 0;

        private float colorFader = 1f;

        /// <summary>
        /// Blocks inside the constructor: the game is built on the calling thread while the worker
        /// draws, then waits until the player pages past the last tutorial before returning.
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
            // Both arrays start from the current pads so a button already held on entry does not
            // count as a new press.
            this.state = new GamePadState[4];
            this.prevState = new GamePadState[4];
            for (int i = 0; i < 4; i++)
            {
                this.state[i] = GamePad.GetState((PlayerIndex) i);
                this.prevState[i] = GamePad.GetState((PlayerIndex) i);
            }
            this.backgroundThread = new Thread(new ThreadStart(this.BackgroundWorkerThread));
            this.backgroundThreadExit = new ManualResetEvent(false);
            this.graphicsDevice = screenManager.GraphicsDevice;
            if (this.backgroundThread != null)
            {
                this.loadStartTime = gameTime;
                this.backgroundThread.Start();
            }
            // Runs on this thread while the worker thread presents frames to the same graphics
            // device.
            base.ScreenManager.CreateGame(base.ScreenManager.CurrentMap);
            // Returns only after the A button has been pressed past page four, even if the game
            // finished building earlier.
            while (!this.delay)
            {
                Thread.Sleep(200);
            }
            this.backgroundThreadExit.Set();
            this.backgroundThread.Join();
            // Keeps the long load from reaching the first game frame as one huge elapsed time.
            base.ScreenManager.Game.ResetElapsedTime();
        }

        public static void Load(ScreenManager screenManager, GameTime gameTime)
        {
            MenuAudio audio = (MenuAudio) screenManager.GetScreens[0].Audio;
            audio.ClearAudio();
            for (int i = screenManager.GetScreens.Count - 1; i >= 0; i--)
            {
                screenManager.RemoveScreen(screenManager.GetScreens[i]);
            }
            new LoadingScreen(screenManager, gameTime);
        }

        public override void Draw(GameTime gameTime)
        {
            SpriteBatch spriteBatch = base.ScreenManager.PopupList["StartMenuPopup"].CurrentManager.SpriteBatch;
            SpriteFont spriteFont = base.ScreenManager.PopupList["StartMenuPopup"].CurrentManager.SpriteFont;
            string message = Strings.Loading;
            Viewport viewport = base.ScreenManager.GraphicsDevice.Viewport;
            Vector2 x = new Vector2((float)viewport.Width, (float)viewport.Height);

            Vector2 vector3 = spriteFont.MeasureString(message);
            Vector2 position = (x - vector3) / 2f;

            Color color = Color.White;

            this.loadAnimationTimer += gameTime.ElapsedGameTime;
            // Adds 0 to 9 dots, one more every 0.2 seconds, wrapping every 2 seconds.
            int num = ((int)(this.loadAnimationTimer.TotalSeconds * 5.0)) % 10;
            message = message + new string('.', num);

            // Pulses brightness between 0.4 and 1.0.
            this.colorFader = (((float)Math.Sin(this.loadAnimationTimer.TotalSeconds * 4.0)) * 0.3f) + 0.7f;

            spriteBatch.Begin(SpriteSortMode.BackToFront, BlendState.NonPremultiplied);
            if (InstrucCounter == 0)
            {
                spriteBatch.Draw(this.Shot1, new Rectangle(0, 0, (int)x.X, (int)x.Y), null, Color.White, 0f, new Vector2(0f, 0f), SpriteEffects.None, 1f);
            }
            else if (InstrucCounter == 1)
            {
                spriteBatch.Draw(this.Shot2, new Rectangle(0, 0, (int)x.X, (int)x.Y), null, Color.White, 0f, new Vector2(0f, 0f), SpriteEffects.None, 1f);
            }
            else if (InstrucCounter == 2)
            {
                spriteBatch.Draw(this.Shot3, new Rectangle(0, 0, (int)x.X, (int)x.Y), null, Color.White, 0f, new Vector2(0f, 0f), SpriteEffects.None, 1f);
            }
            else if (InstrucCounter == 3)
            {
                spriteBatch.Draw(this.Shot4, new Rectangle(0, 0, (int)x.X, (int)x.Y), null, Color.White, 0f, new Vector2(0f, 0f), SpriteEffects.None, 1f);
            }

            // The A prompt shows while paging; once the last page is passed, the loading text
            // replaces it.
            if (delay == false)
            {
                spriteBatch.Draw(this.aButton, new Vector2(210f, 560f), null, new Color(colorFader, colorFader, colorFader), 0.0f, new Vector2(0.0f, 0.0f), 1f, SpriteEffects.None, 0.0f);
            }
            else
            {
                spriteBatch.DrawString(spriteFont, message, position, color);
            }
            
            spriteBatch.End();
        }

        private void BackgroundWorkerThread()
        {
            long startTimestamp = Stopwatch.GetTimestamp();
            // Waits about 33 ms between frames, roughly 30 per second, until the constructor
            // signals exit.
            while (!this.backgroundThreadExit.WaitOne(0x21, false))
            {
                GameTime gameTime = this.GetGameTime(ref startTimestamp);
                this.DrawLoadAnimation(gameTime);
                this.UpdateNetworkSession(gameTime);
                this.HandleInput();
            }
        }

        private void HandleInput()
        {
            for (int i = 0; i < 4; i++)
            {
                this.prevState[i] = this.state[i];
                this.state[i] = GamePad.GetState((PlayerIndex) i);
            }
            for (int i = 0; i < 4; i++)
            {
                // Counts a press only on the up-to-down edge, so a held button turns one page. Any
                // of the four pads can page.
                if (this.state[i].IsButtonDown(Buttons.A) && this.prevState[i].IsButtonUp(Buttons.A))
                {
                    InstrucCounter += 1;
                    if (InstrucCounter >= 4)
                    {
                        delay = true;
                    }
                }
                if (this.state[i].IsButtonDown(Buttons.B) && this.prevState[i].IsButtonUp(Buttons.B))
                {
                    // Going back is blocked once the last page is passed, so the exit flag cannot
                    // be undone.
                    if (InstrucCounter > 0)
                    {
                        if (delay == false)
                        {
                            InstrucCounter -= 1;
                        }
                    }
                }
            }
        }

        private GameTime GetGameTime(ref long lastTime)
        {
            long timestamp = Stopwatch.GetTimestamp();
            long num2 = timestamp - lastTime;
            lastTime = timestamp;
            // Converts Stopwatch ticks to TimeSpan ticks, 10,000,000 per second; multiplying first
            // keeps precision for short intervals.
            TimeSpan span = TimeSpan.FromTicks((num2 * 0x989680L) / Stopwatch.Frequency);
            return new GameTime(this.loadStartTime.TotalGameTime + span, span);
        }

        private void DrawLoadAnimation(GameTime gameTime)
        {
            // The device may be disposed while loading ends; drawing then would throw.
            if ((this.graphicsDevice == null) || this.graphicsDevice.IsDisposed)
            {
                return;
            }

            this.graphicsDevice.Clear(Color.Black);

            this.Draw(gameTime);
            
            this.graphicsDevice.Present();
        }

        private void UpdateNetworkSession(GameTime gameTime)
        {
            NetworkComponent theSessionComponent = NetworkComponent.FindSessionComponent(this.ScreenManager.Game);
            if ((theSessionComponent == null) || (theSessionComponent.TheNetworkSession.SessionState == NetworkSessionState.Ended))
            {
                // Drops back to the menu when no session exists or it has ended.
                this.ScreenManager.ForceLoadMenu();
            }
            else
            {
                theSessionComponent.Update(gameTime);
            }
        }
    }
}
