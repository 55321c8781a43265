using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace VelbeTo
{
    /// <summary>
    /// a manager base class, controls a list of screens
    /// that it can update and draw. closing a manager will
    /// close all attached screens.
    /// </summary>
    public abstract class Manager : GameScreen
    {
        private string spriteFontName;
        private SpriteFont spriteFont;
        private SpriteBatch spriteBatch;
        /// <summary>
        /// Screens is the draw and update stack, index 0 on top; ScreenList holds every screen by
        /// name for loading and lookup
        /// </summary>
        private List<GameScreen> screens;
        private Dictionary<string, GameScreen> screenList;
        private bool firstScreenLoaded;

        #region === Self Reference Screens ===
        private GameScreen firstScreen;
        private GameScreen audio;

        protected internal GameScreen FirstScreen
        {
            set { firstScreen = value; }
        }
        public GameScreen Audio
        {
            get
            {
                return audio;
            }
            set
            {
                audio = value;
            }
        }
        #endregion

        #region === Accessors ===
        protected internal string SpriteFontName
        {
            set
            {
                spriteFontName = value;
            }
        }

        protected internal List<GameScreen> Screens
        {
            get
            {
                return screens;
            }
            set
            {
                screens = value;
            }
        }
        protected internal Dictionary<string, GameScreen> ScreenList
        {
            get
            {
                return screenList;
            }
            set
            {
                screenList = value;
            }
        }

        public SpriteBatch SpriteBatch
        {
            get
            {
                return spriteBatch;
            }
            set
            {
                spriteBatch = value;
            }
        }
        public SpriteFont SpriteFont
        {
            get
            {
                return spriteFont;
            }
            set
            {
                spriteFont = value;
            }
        }
        #endregion

        #region === Constructors ===
        public Manager(Dictionary<string, GameScreen> ScreenList)
            : base()
        {
            this.ScreenList = ScreenList;
            this.Screens = new List<GameScreen>();
            // the manager is its own CurrentManager, so screens opened through it land in this
            // stack
            this.CurrentManager = this;
        }
        #endregion

        #region === Methods ===
        #region -- Gamestate Handling Methods --
        /// <summary>
        /// loads the content for the manager and all of its screens
        /// </summary>
        public override void LoadContent()
        {
            //load base content first
            base.LoadContent();

            //set the sprite font and sprite batch for the manager
            spriteFont = Content.Load<SpriteFont>(spriteFontName);
            spriteBatch = new SpriteBatch(ScreenManager.GraphicsDevice);

            //load the content for the other screens
            foreach (GameScreen screen in ScreenList.Values)
            {
                // the manager may be listed in its own screen list; skipping it avoids loading
                // itself again
                if (screen != this)
                {
                    screen.ScreenManager = ScreenManager;
                    screen.LoadContent();
                }
            }

            // loading can take long, so the elapsed time is reset so the next update does not see
            // a large jump
            ScreenManager.Game.ResetElapsedTime();
        }
        /// <summary>
        /// unload the content of all the screens
        /// </summary>
        public override void UnloadContent()
        {
            //unload base content first
            base.UnloadContent();

            //unload all the screens
            foreach (GameScreen screen in screenList.Values)
            {
                if (screen != this)
                {
                    screen.UnloadContent();
                }
            }

            screenList.Clear();

        }
        /// <summary>
        /// update the selectionscreen
        /// </summary>
        /// <param name="gametime"></param>
        public override void Update(GameTime gametime)
        {
            //call base update first
            base.Update(gametime);

            // the first screen is added once, and only after it has a ScreenManager
            if (firstScreen != null)
            {
                if (!firstScreenLoaded)
                {
                    if (firstScreen.ScreenManager != null)
                    {
                        Screens.Add(firstScreen);
                        firstScreenLoaded = true;
                    }
                }
            }

            //update all the screens
            if (audio != null)
                this.audio.Update(gametime);

            // a copy is walked because a screen can add or remove screens; AddScreen inserts at
            // 0, which shifts later screens. A screen removed meanwhile is left out
            foreach (GameScreen screen in Screens.ToArray())
            {
                if (screen.TheCurrentScreenState != CurrentScreenState.Paused && Screens.Contains(screen))
                {
                    screen.Update(gametime);
                }
            }

            if (TheCurrentScreenState == CurrentScreenState.Closing)
            {
                // the manager removes itself only once all child screens have gone; until then it
                // marks each child as closing every frame
                if (screens.Count == 0)
                    ScreenManager.RemoveScreen(this);

                foreach (GameScreen screen in screens)
                {
                    screen.TheCurrentScreenState = CurrentScreenState.Closing;
                }
            }
        }

        /// <summary>
        /// handle the input for the screen
        /// </summary>
        /// <param name="keyboardInput"></param>
        public override void HandleInput(KeyboardInput keyboardInput)
        {
            //handle base input first
            base.HandleInput(keyboardInput);

            //handle all the input for the screens, each once, as in Update
            foreach (GameScreen screen in Screens.ToArray())
            {
                if (screen.TheCurrentScreenState == CurrentScreenState.Active && Screens.Contains(screen))
                {
                    screen.HandleInput(keyboardInput);
                }
            }
        }
        /// <summary>
        /// drawth the manager and it's screens
        /// </summary>
        /// <param name="gameTime"></param>
        public override void Draw(GameTime gameTime)
        {
            //draw base first
            base.Draw(gameTime);

            //start drawing
            SpriteBatch.Begin(SpriteSortMode.BackToFront,
                BlendState.NonPremultiplied);

            //draw all the screens
            foreach (GameScreen screen in screens)
            {
                screen.Draw(gameTime);
            }

            //end the draw calls
            SpriteBatch.End();

        }
        #endregion
        #region -- Screen Operations --
        /// <summary>
        /// add a screen to be displayed on top
        /// </summary>
        /// <param name="screen"></param>
        public void AddScreen(GameScreen screen)
        {
            // new screens go at index 0, so they update and take input before older screens; a
            // screen still on the stack (closing) moves there, so it is never on it twice
            Screens.Remove(screen);
            Screens.Insert(0, screen);
        }
        
        /// <summary>
        /// closed the next screen down the chain. open the current screen
        /// </summary>
        /// <param name="screen"></param>
        public void RemoveScreen(GameScreen screen)
        {
            // the screen is set back to Opening as it leaves the stack, so it can be shown again
            screen.TheCurrentScreenState = CurrentScreenState.Opening;
            Screens.Remove(screen);
        }
        #endregion
        #endregion

    }
}
