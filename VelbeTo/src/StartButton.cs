using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.GamerServices;

namespace VelbeTo
{
    class StartButton : MenuItem
    {
        #region Member Variables

        /// <summary>
        /// This is the sprite font to use for this sprite.
        /// </summary>
        private SpriteFont spriteFont;

        /// <summary>
        /// This is the sprite batch to use.
        /// </summary>
        private SpriteBatch spriteBatch;

        /// <summary>
        /// This is the position of the text
        /// </summary>
        private Vector2 textPosition;

        /// <summary>
        /// This is the time that the game is set to start updating.
        /// </summary>
        private double initialGameTime;

        /// <summary>
        /// This ensures that the initial game time can only be set once.
        /// </summary>
        private bool initialGameTimeSet = false;

        /// <summary>
        /// This is the value for the word fading shade (it has a dependency on the initial game time).
        /// </summary>
        private float wordFadeColorValue;


        #endregion

        /// <summary>
        /// This is the main menu constructor.
        /// </summary>
        /// <param name="MenuScreenList">This is the menu screen list.</param>
        public StartButton(Dictionary<string, GameScreen> MenuScreenList)
            : base(MenuScreenList)
        {
            RequiredTransitionOnTime = TimeSpan.FromSeconds(0);
            RequiredTransitionOffTime = TimeSpan.FromSeconds(0);
        }

        /// <summary>
        /// This method loads in the content for the main menu.
        /// </summary>
        public override void LoadContent()
        {
            base.LoadContent();
            this.spriteFont = this.CurrentManager.SpriteFont;
            this.spriteBatch = this.CurrentManager.SpriteBatch;
        }

        

        /// <summary>
        /// This method updates the main menu to check for entry and exit from the menu.
        /// </summary>
        /// <param name="gametime">This is the time between updates.</param>
        public override void Update(GameTime gametime)
        {
            // SkipEntryScreen is cleared right away so the jump to a menu happens only once.
            if (this.ScreenManager.SkipEntryScreen)
            {
                this.ScreenManager.SkipEntryScreen = false;
                this.ScreenManager.IntroOver = true;
                this.TheCurrentScreenState = CurrentScreenState.Closing;
                // The menu reopened depends on the setup type that was last chosen.
                if (this.ScreenManager.GameSetupType_t == GameSetupType.LocalGame || this.ScreenManager.GameSetupType_t == GameSetupType.Tutorial)
                {
                    this.MenuScreenList_t["MainMenu"].CurrentManager.AddScreen(this.MenuScreenList_t["MainMenu"]);
                }
                else if (this.ScreenManager.GameSetupType_t == GameSetupType.LiveGame || this.ScreenManager.GameSetupType_t == GameSetupType.LivePrivate)
                {
                    this.MenuScreenList_t["XboxLive"].CurrentManager.AddScreen(this.MenuScreenList_t["XboxLive"]);
                }
                else if (this.ScreenManager.GameSetupType_t == GameSetupType.SystemLinkGame || this.ScreenManager.GameSetupType_t == GameSetupType.SystemLinkSearch)
                {
                    this.MenuScreenList_t["SystemLink"].CurrentManager.AddScreen(this.MenuScreenList_t["SystemLink"]);
                }
                else if (this.ScreenManager.GameSetupType_t == GameSetupType.LiveInvite)
                {
                    this.MenuScreenList_t["JoinGameSignIn"].CurrentManager.AddScreen(this.MenuScreenList_t["JoinGameSignIn"]);
                    JoinGameSignIn joinGameSignIn = (JoinGameSignIn)this.MenuScreenList_t["JoinGameSignIn"];
                    joinGameSignIn.GameSetup = GameSetupType.LiveInvite;
                    // An invite is passed to the sign-in screen, and the shared setup type then
                    // becomes LiveGame so later returns go to the Live menu.
                    this.ScreenManager.GameSetupType_t = GameSetupType.LiveGame;
                }
                else
                {
                    this.ScreenManager.ForceLoadMenu();
                }
            }
            // IntroOver is cleared once this screen is active again.
            if (this.ScreenManager.IntroOver && this.TheCurrentScreenState == CurrentScreenState.Active)
            {
                this.ScreenManager.IntroOver = false;
            }
            base.Update(gametime);

            // The first update sets the fade's start time, so the pulse begins at the same point
            // each time.
            if (!this.initialGameTimeSet)
            {
                this.initialGameTime = gametime.TotalGameTime.TotalSeconds;
                this.initialGameTimeSet = true;
            }

            // The alpha swings between 0.4 and 1.0; at 0.5 seconds in, sin(2) is about 0.91,
            // giving about 0.97.
            this.wordFadeColorValue = (float)Math.Sin((gametime.TotalGameTime.TotalSeconds - this.initialGameTime) * 4) * 0.3f + 0.7f;
        }

        /// <summary>
        /// This allows the player to handle keyboard input.
        /// </summary>
        /// <param name="keyboardInput">This stores the current keyboard input.</param>
        public override void HandleInput(KeyboardInput keyboardInput)
        {
            base.HandleInput(keyboardInput);
            // All four pad slots are checked, and the one that pressed becomes the active player.
            for (int i = 0; i < 4; i++)
            {
                if (keyboardInput.ButtonPressed((PlayerIndex)i, Buttons.Start) == true || keyboardInput.ButtonPressed((PlayerIndex)i, Buttons.A) == true)
                {
                    this.TheCurrentScreenState = CurrentScreenState.Closing;
                    this.CurrentManager.AddScreen(this.MenuScreenList_t["MainMenu"]);
                    this.ScreenManager.IntroOver = true;
                    keyboardInput.ActivePlayer = (PlayerIndex)i;
                    break;
                }
            }
        }

        /// <summary>
        /// This method draws the contents of the scene.
        /// </summary>
        /// <param name="gametime">This is the gametime, storing information about how long the game has been running.</param>
        public override void Draw(GameTime gametime)
        {
            base.Draw(gametime);

            this.textPosition = new Vector2(450, 400);

            this.spriteBatch.DrawString(this.spriteFont, Strings.StartButton, this.textPosition, new Color(1.0f, 1.0f, 1.0f, this.wordFadeColorValue), 0.0f, new Vector2(0.0f, 0.0f), 1.0f, SpriteEffects.None, 0.5f);
            
        }
    }
}
