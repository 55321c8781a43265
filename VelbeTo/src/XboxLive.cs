/*
 * Menu screen for online play that offers Find Match, Private Match and Back. Both match items
 * lead to the same GameTypeSelection screen. They differ only in the setup type that HandleInput
 * stores, on A, on that screen and on the ScreenManager. The item list is built once on the first
 * Update, LoadContent takes the font and sprite batch from CurrentManager, and Draw places a
 * centered title above the base menu.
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
    /// Menu screen offering the online match options.
    /// </summary>
    class XboxLive : MenuItem
    {
        #region Initialization

        /// <summary>
        /// Set in LoadContent and used in Draw, which therefore must not run before it.
        /// </summary>
        SpriteFont spriteFont;
        SpriteBatch spriteBatch;
        /// <summary>
        /// Guards the one-time item setup in Update so the three items are not appended every
        /// frame.
        /// </summary>
        bool isInitialized = false;
        /// <summary>
        /// Constructor.
        /// </summary>
        public XboxLive(Dictionary<string, GameScreen> MenuScreenList)
            : base(MenuScreenList)
        {
            RequiredTransitionOnTime = TimeSpan.FromSeconds(0.5);
            RequiredTransitionOffTime = TimeSpan.FromSeconds(0.5);
           

        }
        public override void LoadContent()
        {
            base.LoadContent();
            spriteFont = CurrentManager.SpriteFont;
            spriteBatch = CurrentManager.SpriteBatch;

        }

        public override void Update(GameTime gametime)
        {
            base.Update(gametime);
            if( !isInitialized)
            {
                // By this point the screen dictionary must already hold the GameTypeSelection and
                // Multiplayer keys, or the indexer throws.
                SelectionItems.Add(new SelectionItem(Strings.FindMatch, true, MenuScreenList_t["GameTypeSelection"], this, true));
                SelectionItems.Add(new SelectionItem(Strings.PrivateMatch, false, MenuScreenList_t["GameTypeSelection"], this, true));
                SelectionItems.Add(new SelectionItem(Strings.Back, false, MenuScreenList_t["Multiplayer"], this, true));
                isInitialized = true;
            }
        }
        #endregion

        #region Handle Input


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
                    // Each A press walks every item and acts on the selected one; if neither match
                    // item is selected, as when Back is chosen, no setup type is written.
                    if (item.IsSelected && item.Text == Strings.FindMatch)
                    {
                        GameTypeSelection gameTypeSelection = ((GameTypeSelection)MenuScreenList_t["GameTypeSelection"]);
                        gameTypeSelection.GameSetup = GameSetupType.LiveGame;
                        this.ScreenManager.GameSetupType_t = GameSetupType.LiveGame;
                      
                    }
                    if (item.Text == Strings.PrivateMatch && item.IsSelected)
                    {
                        GameTypeSelection gameTypeSelection = ((GameTypeSelection)MenuScreenList_t["GameTypeSelection"]);
                        gameTypeSelection.GameSetup = GameSetupType.LivePrivate;
                        this.ScreenManager.GameSetupType_t = GameSetupType.LivePrivate;
                       
                    }

                }


            }
        }

        #endregion
        /// <summary>
        /// Draws the screen title.
        /// </summary>
        public override void Draw(GameTime gameTime)
        {

            base.Draw(gameTime);
            // Title x = (viewport width - text width) / 2, e.g. (1280 - 400) / 2 = 440; y is fixed
            // at 200 and layer depth at 0.5.
            Viewport view = this.ScreenManager.GraphicsDevice.Viewport;

            spriteBatch.DrawString(spriteFont, Strings.XboxLive,
            new Vector2((view.Width - spriteFont.MeasureString(Strings.XboxLive).X) / 2, 200),
            new Color(Color.White, transitionMovementPercent / 100), 0.0f, new Vector2(0.0f, 0.0f), 1.0f,
            SpriteEffects.None, 0.5f);
        }
    }
}
