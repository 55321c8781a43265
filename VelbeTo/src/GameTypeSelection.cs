/*
 * Menu screen where the player picks Survival or FirstToGo, or goes Back to the XboxLive screen.
 * Its three items are built on the first Update from screens looked up in the shared
 * MenuScreenList_t dictionary. When A is pressed on a mode, HandleInput passes this screen's
 * GameSetup value and the chosen GameMode to the JoinGameSignIn screen, which both mode items name
 * as their target.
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
    class GameTypeSelection : MenuItem
    {

        //Graphics
        private SpriteFont spriteFont;
        private SpriteBatch spriteBatch;

        GameSetupType gameSetup;

        private bool isInitialized = false;

        /// <summary>
        /// Set from outside before this screen is used; HandleInput passes it on unchanged to
        /// JoinGameSignIn.
        /// </summary>
        public GameSetupType GameSetup
        {
            protected internal get { return gameSetup; }
            set { gameSetup = value; }
        }

        public GameTypeSelection(Dictionary<string, GameScreen> MenuScreenList)
            : base(MenuScreenList)
        {
            this.RequiredTransitionOnTime = TimeSpan.FromSeconds(.5);
            this.RequiredTransitionOffTime = TimeSpan.FromSeconds(.5);

        }

        public override void LoadContent()
        {
            base.LoadContent();
            this.spriteFont = this.CurrentManager.SpriteFont;
            this.spriteBatch = this.CurrentManager.SpriteBatch;

        }

        public override void Update(GameTime gametime)
        {
            base.Update(gametime);

            // If not initialized, Add the menu items the constructors don't work in the right order
            if (!isInitialized)
            {
                // Both mode items look up the JoinGameSignIn entry, so the dictionary must contain
                // it by the first Update; Back looks up the XboxLive entry.
                SelectionItems.Add(new SelectionItem(Strings.Survival, true, MenuScreenList_t["JoinGameSignIn"], this, true));
                SelectionItems.Add(new SelectionItem(Strings.FirstToGo, false, MenuScreenList_t["JoinGameSignIn"], this, true));
                SelectionItems.Add(new SelectionItem(Strings.Back, false, MenuScreenList_t["XboxLive"], this, false));
                isInitialized = true;
            }

        }

        public override void HandleInput(KeyboardInput keyboardInput)
        {
            base.HandleInput(keyboardInput);

            if (keyboardInput.ButtonPressed(null, Buttons.A))
            {
                // Find the item the player selected
                foreach (SelectionItem item in SelectionItems)
                {

                    // Items are told apart by their display text, so the Survival, FirstToGo and
                    // Back strings must all differ. The cast below also requires the
                    // JoinGameSignIn entry to really be a JoinGameSignIn.
                    if (item.IsSelected && item.Text != Strings.Back)
                    {
                        JoinGameSignIn signInScreen = (JoinGameSignIn)MenuScreenList_t["JoinGameSignIn"];

                        signInScreen.GameSetup = gameSetup;

                        if (item.Text == Strings.FirstToGo && item.IsSelected)
                        {
                            signInScreen.GameMode_t = GameMode.FirstToGo;
                        }

                        if (item.Text == Strings.Survival && item.IsSelected)
                        {
                            signInScreen.GameMode_t = GameMode.Survival;
                        }
                    }
                }

            }

        }


        public override void Draw(GameTime gameTime)
        {
            base.Draw(gameTime);

            // The heading uses transitionMovementPercent as its alpha, so it fades in and out with
            // the screen.
            this.spriteBatch.DrawString(this.spriteFont, Strings.SelectGameMode,
                            new Vector2(230, 200), new Color(Color.White, this.transitionMovementPercent / 100f),
                            0f, new Vector2(0, 0), 1.0f, SpriteEffects.None, .5f);

        }

    }
}
