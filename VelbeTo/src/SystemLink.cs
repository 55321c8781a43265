/*
 * Menu screen for local network play that offers Join Game, Create Game and Back, each linked to a
 * screen taken from the shared screen dictionary. LoadContent caches the manager's font and sprite
 * batch, and Update builds the item list on its first call. When A is pressed, HandleInput records
 * the network setup the chosen item stands for on both the target screen and the ScreenManager.
 * Draw adds a horizontally centered title over the base menu drawing.
 */
#region Using Statements
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Storage;
#endregion

namespace VelbeTo
{
    /// <summary>
    /// Menu screen offering the local network match options.
    /// </summary>
    class SystemLink : MenuItem
    {
        #region Fields  
        /// <summary>
        /// Both are taken from CurrentManager in LoadContent and used by Draw, so LoadContent must
        /// run first.
        /// </summary>
        SpriteBatch spriteBatch;
        SpriteFont spriteFont;
        #endregion
        #region Initialization


        /// <summary>
        /// Constructor.
        /// </summary>
        public SystemLink(Dictionary<string, GameScreen> MenuScreenList)
            : base(MenuScreenList)
        {
            RequiredTransitionOnTime =TimeSpan.FromSeconds(0.5);
            RequiredTransitionOffTime = TimeSpan.FromSeconds(0.5);
        }
        #endregion
        public override void LoadContent()
        {
            base.LoadContent();
            spriteFont = CurrentManager.SpriteFont;
            spriteBatch = CurrentManager.SpriteBatch;
     
        }
        public override void Update(GameTime gametime)
        {
            base.Update(gametime);
            // The items are built on the first Update, and the flag keeps them from being appended
            // again each frame; every key looked up must already be in the dictionary, or the
            // indexer throws.
            if (!isInitialized)
            {
                SelectionItems.Add(new SelectionItem(Strings.JoinGame, true, MenuScreenList_t["JoinGameSignIn"], this, true));
                SelectionItems.Add(new SelectionItem(Strings.CreateGame, false, MenuScreenList_t["GameTypeSelection"], this, true));
                SelectionItems.Add(new SelectionItem(Strings.Back, false, MenuScreenList_t["Multiplayer"], this, false));
                isInitialized = true;
            }
        }


        #region Handle Input
        /// <summary>
        /// Declared here but read and set only by Update.
        /// </summary>
        private bool isInitialized = false;


        /// <summary>
        /// Responds to user input, storing the chosen game setup.
        /// </summary>
        public override void HandleInput(KeyboardInput keyboardInput)
        {
            base.HandleInput(keyboardInput);

            if (keyboardInput.ButtonPressed(null, Buttons.A) == true)
            {
                foreach (SelectionItem item in SelectionItems)
                {
                    // Items are matched by display text, so the Strings values must be distinct;
                    // the setup type goes to both the target screen and the ScreenManager.
                    if (item.Text == Strings.CreateGame && item.IsSelected)
                    {
                        GameTypeSelection gameTypeSelection = ((GameTypeSelection)MenuScreenList_t["GameTypeSelection"]);
                        gameTypeSelection.GameSetup = GameSetupType.SystemLinkGame;
                        this.ScreenManager.GameSetupType_t = GameSetupType.SystemLinkGame;

                    }
                    if (item.Text == Strings.JoinGame && item.IsSelected)
                    {
                        JoinGameSignIn joinGameSignIn = ((JoinGameSignIn)MenuScreenList_t["JoinGameSignIn"]);
                        joinGameSignIn.GameSetup = GameSetupType.SystemLinkSearch;
                        this.ScreenManager.GameSetupType_t = GameSetupType.SystemLinkSearch;
                    }

                }


            }
        }

        #endregion

        public override void Draw(GameTime gameTime)
        {
            base.Draw(gameTime);
           
            // The x position centers the title: with a viewport 1280 wide and text 300 wide, x =
            // (1280 - 300) / 2 = 490, and y stays at 200.
            Viewport view = this.ScreenManager.GraphicsDevice.Viewport;
            spriteBatch.DrawString(spriteFont, Strings.SystemLink,
                                   new Vector2((view.Width - spriteFont.MeasureString(Strings.SystemLink).X) / 2, 200),
                                       new Color(Color.White, transitionMovementPercent / 100), 0.0f, new Vector2(0.0f, 0.0f), 1.0f,
                                                SpriteEffects.None, 0.5f);
        }
        

        

       
    }
}
