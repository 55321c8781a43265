/*
 * Base class for every screen. It holds the ScreenManager, the owning Manager and a
 * ContentManager, along with popup and thread flags, and it drives a fade between Opening, Active
 * and Closing. Update moves transitionMovementPercent up toward 100 while Opening and down toward
 * 0 while Closing, at rates set by RequiredTransitionOnTime and RequiredTransitionOffTime. When
 * the fade-out finishes, the screen asks its Manager to remove it. The input and draw methods are
 * empty hooks for subclasses to override.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using System.Threading;

namespace VelbeTo
{
    public abstract class GameScreen
    {
        private ScreenManager screenManager;
        private Manager manager;
        private ContentManager content;
        private CurrentScreenState currentScreenState;
        /// <summary>
        /// Fade progress from 0 (hidden) to 100 (fully shown); it is internal so that screens can
        /// use it as draw alpha.
        /// </summary>
        internal float transitionMovementPercent = 0.0f;
        private TimeSpan requiredTransitionOnTime = TimeSpan.Zero;
        private TimeSpan requiredTransitionOffTime = TimeSpan.Zero;
        private bool isPopup = false;
        private Thread thread;
        private bool threadedScreen = false;

        public CurrentScreenState TheCurrentScreenState
        {
            get { return currentScreenState; }
            protected internal set { currentScreenState = value; }
        }

        public ScreenManager ScreenManager
        {
            get { return screenManager; }
            internal set { screenManager = value; }
        }

        public Manager CurrentManager
        {
            get { return manager; }
            internal set { manager = value; }
        }

        public ContentManager Content
        {
            get { return content; }
        }

        public TimeSpan RequiredTransitionOnTime
        {
            get { return requiredTransitionOnTime;}
            protected internal set {requiredTransitionOnTime = value;}
        }

        public TimeSpan RequiredTransitionOffTime
        {
            get { return requiredTransitionOffTime;}
            protected internal set {requiredTransitionOffTime = value;}
        }

        public bool IsPopup
        {
            get { return isPopup; }
            protected internal set { isPopup = value; }
        }
        public bool ThreadedScreen
        {
            get { return threadedScreen; }
            protected internal set { threadedScreen = value;}
        }

        public Thread ScreenThread
        {
            get { return thread; }
            protected internal set { thread = value;}
        }


        /// <summary>
        /// ScreenManager must be set before the first call, because the content manager is built
        /// from its game's services; later calls keep the same content manager.
        /// </summary>
        public virtual void LoadContent()
        {
            if (content == null)
                content = new ContentManager(ScreenManager.Game.Services, "Content");
        }

        public virtual void UnloadContent()
        {
            screenManager = null;
        }

        public virtual void Update(GameTime gametime)
        {

            // A frame with zero elapsed time leaves both the state and the progress unchanged.
            if (gametime.ElapsedGameTime != TimeSpan.Zero)
            {
                // A screen whose direct base class is named Manager never fades out here, so it
                // stays Closing.
                if (currentScreenState == CurrentScreenState.Closing)
                    if (this.GetType().BaseType.Name != "Manager")
                    {
                        if (requiredTransitionOffTime == TimeSpan.Zero)
                        {
                            transitionMovementPercent = 0.0f;
                            currentScreenState = CurrentScreenState.Opening;
                            CurrentManager.RemoveScreen(this);
                        }
                        else
                        {
                            // With a 200 ms off time and 16 ms frames, this removes 8 points per
                            // frame, so from 100 the value drops below zero on the 13th frame.
                            transitionMovementPercent -=
                                (float)(gametime.ElapsedGameTime.TotalMilliseconds / this.requiredTransitionOffTime.TotalMilliseconds) * 100.0f;
                            if (transitionMovementPercent < 0.0f)
                            {
                                transitionMovementPercent = 0.0f;
                                // The state goes back to Opening before removal, so the Opening
                                // block below runs in this same call and starts the fade-in again
                                // from 0.
                                currentScreenState = CurrentScreenState.Opening;
                                CurrentManager.RemoveScreen(this);
                            }
                        }
                    }

                if (currentScreenState == CurrentScreenState.Opening)
                {
                    if (requiredTransitionOnTime == TimeSpan.Zero)
                    {
                        transitionMovementPercent = 100.0f;
                        currentScreenState = CurrentScreenState.Active;                                                                   
                    }
                    else
                    {
                        transitionMovementPercent +=
                                (float)(gametime.ElapsedGameTime.TotalMilliseconds / this.requiredTransitionOnTime.TotalMilliseconds) * 100.0f;
                        // Only a value above 100 ends the fade; landing exactly on 100 waits one
                        // more frame before the screen becomes Active.
                        if (transitionMovementPercent > 100.0f)
                        {
                            transitionMovementPercent = 100.0f;
                            currentScreenState = CurrentScreenState.Active;
                        }
                    }
                }                                                                 

            }
        }

        public virtual void HandleInput(KeyboardInput keyboardInput)
        {
        }

        public virtual void Draw(GameTime gameTime)
        {
        }
        public virtual void DrawTextureBackground(GameTime gameTime)
        {

        }
        public virtual void DrawMain(GameTime gameTime)
        {

        }
        public virtual void DrawForeGround(GameTime gameTime)
        {

        }
        public virtual void DrawGUI(GameTime gameTime)
        {

        }
    }
}
