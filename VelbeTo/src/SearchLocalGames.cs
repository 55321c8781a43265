/*
 * A menu screen that searches for system-link network sessions, lists each host with its game mode
 * as a selectable row, and joins the chosen one. Update starts an asynchronous find whenever the
 * screen is Active or Hidden and no search is flagged, and shows the shared SaveGameWarning popup.
 * The find callback closes that popup, rebuilds the rows from the results followed by a Back row,
 * and restarts the opening transition. Pressing Y clears the search flag so the next Update
 * searches again. Pressing A on a session row begins a join, and its callback checks for a team
 * error before handing the session to NetworkComponent.Create. Update also scrolls a window of up
 * to six rows over the list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Net;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Audio;

namespace VelbeTo
{
    class SearchLocalGames : MenuItem
    {
        #region Members
        private SpriteFont spriteFont;
        private SpriteBatch spriteBatch;
        private Texture2D blank;
        private Texture2D yButton;

        /// <summary>
        /// The transition fraction, recomputed each Update and used as the text alpha in Draw.
        /// </summary>
        private float textFader;

        /// <summary>
        /// Passed as the async state for the find and join calls; the callbacks here do not read it
        /// back.
        /// </summary>
        object stateobj;
        /// <summary>
        /// Set when a find starts. It is cleared only on Closing or a Y press, not by the callback,
        /// so a finished search is not repeated on its own.
        /// </summary>
        private bool searching;
        /// <summary>
        /// Results of the last EndFind. Row i maps to session i because rows are added in the same
        /// order, with Back last.
        /// </summary>
        private AvailableNetworkSessionCollection availableSessions;

        /// <summary>
        /// Index of the first session row in the visible scroll window.
        /// </summary>
        private int selectedItem;
        #endregion

        #region Constructor
        public SearchLocalGames(Dictionary<string, GameScreen> MenuScreenList)
            : base(MenuScreenList)
        {
            RequiredTransitionOnTime = TimeSpan.FromSeconds(0.5);
            RequiredTransitionOffTime = TimeSpan.FromSeconds(0.5);
        }
        #endregion

        #region Load Content
        public override void LoadContent()
        {
            base.LoadContent();

            spriteFont = CurrentManager.SpriteFont;
            spriteBatch = CurrentManager.SpriteBatch;

            blank = Content.Load<Texture2D>("blank");
            yButton = Content.Load<Texture2D>("ButtonImages\\xboxControllerButtonY");
        }
        #endregion

        #region Update
        public override void Update(GameTime gametime)
        {
            this.textFader = transitionMovementPercent / 100;

            // Hidden also qualifies, so a search can start while another screen covers this one.
            if ((this.TheCurrentScreenState == CurrentScreenState.Active || this.TheCurrentScreenState == CurrentScreenState.Hidden)
                && !this.searching)
            {
                this.stateobj = "Get Available NetworkGames";

                // No search properties are given, so the find is not filtered by game mode.
                NetworkSession.BeginFind(NetworkSessionType.SystemLink, this.ScreenManager.MaxLocalGamers,
                     null, new AsyncCallback(this.FindAvailableSessions), this.stateobj);

                searching = true;

                // The popup is fetched by key and cast; a missing key or a different screen type
                // throws here.
                SaveGameWarning saveGameWarning = (SaveGameWarning)this.ScreenManager.PopupList["SaveGameWarning"];
                saveGameWarning.Message = Strings.Searching;
                saveGameWarning.CurrentManager.AddScreen(saveGameWarning);
            }

            // Clearing the flag on Closing lets the next visit to the screen start a fresh search.
            if (TheCurrentScreenState == CurrentScreenState.Closing)
            {
                searching = false;
            }
            base.Update(gametime);

            // Each frame every session row is first moved off screen to y 10000, and only the rows
            // inside the window are placed back below. Back stays fixed at (150, 600).
            for (int i = 0; i < SelectionItems.Count; i++)
            {
                if (SelectionItems[i].Text == Strings.Back)
                {
                    SelectionItems[i].ItemPosition = new Vector2(150f, 600f);
                }
                else
                {
                    SelectionItems[i].ItemPosition = new Vector2(150f, 10000);

                    //Check for Scrolling
                    if (SelectionItems[i].IsSelected && selectedItem + 5 < i)
                    {
                        selectedItem++;
                    }

                    // When the selection is above the window, the window moves up one row per
                    // Update until it reaches the selection.
                    if (SelectionItems[i].IsSelected && selectedItem > i)
                    {
                        selectedItem--;
                    }
                }
            }
            int y = 210;

            // modifier is the number of rows placed. The last item, Back, is always left out of
            // the window. With three sessions plus Back, rows land at y 210, 270 and 330. An empty
            // list gives -1, so nothing is placed.
            int modifier = 6;
            if (SelectionItems.Count < 6)
            {
                modifier = SelectionItems.Count - 1;
            }

            // Each placed row sits 60 pixels below the previous one, starting at y 210.
            for (int i = selectedItem; i < modifier + selectedItem && i < SelectionItems.Count - 1; i++)
            {
                SelectionItems[i].ItemPosition = new Vector2(150f, y);
                y += 60;
            }
        }
        #endregion

        #region HandleInput
        public override void HandleInput(KeyboardInput keyboardInput)
        {
            base.HandleInput(keyboardInput);

            // Players One to Four are checked by adding the loop index to PlayerIndex.One.
            for (int i = 0; i < 4; i++)
            {
                if (keyboardInput.ButtonPressed(Microsoft.Xna.Framework.PlayerIndex.One + i, Buttons.Y) == true)
                {
                    // This only clears the flag. The new search starts on the next Update,
                    // provided the screen is Active or Hidden.
                    this.searching = false;
                }
            }

            for (int j = 0; j < 4; j++)
            {
                if (keyboardInput.ButtonPressed(Microsoft.Xna.Framework.PlayerIndex.One + j, Buttons.A) == true)
                {
                    // The selected row's index is used directly as the index into
                    // availableSessions, which relies on the matching order kept by
                    // FindAvailableSessions.
                    for (int i = 0; i < this.SelectionItems.Count; i++)
                    {
                        if (this.SelectionItems[i].IsSelected && this.SelectionItems[i].Text == Strings.Back)
                        {
                            continue;
                        }

                        if (this.SelectionItems[i].IsSelected)
                        {
                            try
                            {
                                this.stateobj = "Join Available NetworkGames";
                                // If BeginJoin or the popup lookup throws at once, the catch below
                                // passes the error to CrashedSession with the search setup type.
                                NetworkSession.BeginJoin(this.availableSessions[i],
                                    new AsyncCallback(this.JoinAvailableSessions), this.stateobj);

                                SaveGameWarning saveGameWarning = (SaveGameWarning)this.ScreenManager.PopupList["SaveGameWarning"];
                                saveGameWarning.Message = Strings.Loading;
                                saveGameWarning.CurrentManager.AddScreen(saveGameWarning);
                            }
                            catch (Exception e)
                            {
                                NetworkComponent.CrashedSession(e, this.ScreenManager, CurrentManager,
                                                                GameSetupType.SystemLinkSearch);
                            }
                        }
                    }
                }
            }
        }
        #endregion

        #region Draw
        public override void Draw(GameTime gameTime)
        {
            base.Draw(gameTime);

            // This copy, capped at 200, sets only the gray list panel's alpha. The title, prompt
            // and Y icon use textFader directly.
            float percent = this.textFader;
            if (percent > 200)
            {
                percent = 200;
            }

            // The title is centred around x 640 by subtracting half of its measured width.
            spriteBatch.DrawString(spriteFont, Strings.JoinGame, new Vector2(640
                    - spriteFont.MeasureString(Strings.JoinGame).X / 2, 60), new Color(Color.White, this.textFader),
                    0f, new Vector2(0f, 0f), 1.2f, SpriteEffects.None, 0.5f);

            spriteBatch.DrawString(spriteFont, Strings.PressYToRefresh, new Vector2(180, 110), new Color(Color.White, this.textFader),
                    0f, new Vector2(0f, 0f), 1f, SpriteEffects.None, 0.5f);

            spriteBatch.Draw(yButton, new Rectangle(355, 110, 50, 50),
                null, new Color(Color.White, this.textFader), 0, new Vector2(0, 0), SpriteEffects.None, 0.6f);


            // The column headings at x 160 and 750 sit above the host names and the padded
            // game-mode text of the rows.
            spriteBatch.DrawString(spriteFont, Strings.HostName, new Vector2(160, 170), new Color(1f, 1f, 0.8f, this.textFader),
                    0f, new Vector2(0f, 0f), 1f, SpriteEffects.None, 0.5f);

            spriteBatch.DrawString(spriteFont, Strings.GameType, new Vector2(750, 170), new Color(1f, 1f, 0.8f, this.textFader),
                    0f, new Vector2(0f, 0f), 1f, SpriteEffects.None, 0.5f);

            spriteBatch.Draw(blank, new Rectangle(140, 180, 1000, 400),
                            null, new Color(Color.Gray, percent), 0, new Vector2(0, 0), SpriteEffects.None, 0.6f);
        }
        #endregion


        #region Callbacks
        /// <summary>
        /// Runs when BeginFind completes. It closes the searching popup before EndFind, so the
        /// popup is closed even if EndFind throws.
        /// </summary>
        private void FindAvailableSessions(IAsyncResult result)
        {
            SaveGameWarning saveGameWarning = (SaveGameWarning)ScreenManager.PopupList["SaveGameWarning"];
            saveGameWarning.TheCurrentScreenState = CurrentScreenState.Closing;

            this.availableSessions = NetworkSession.EndFind(result);

            // The rows are rebuilt from scratch, so rows from an earlier search do not remain.
            this.SelectionItems.Clear();

            if (this.availableSessions != null)
            {
                foreach (AvailableNetworkSession availablesession in this.availableSessions)
                {
                    string gameType = "";
                    // A mode matching neither Survival nor FirstToGo leaves gameType empty, and
                    // the row shows only the host name.
                    if (availablesession.SessionProperties[(int)SessionProperty.GameMode] == (int)GameMode.Survival)
                    {
                        gameType = Strings.Survival;
                    }

                    if (availablesession.SessionProperties[(int)SessionProperty.GameMode] == (int)GameMode.FirstToGo)
                    {
                        gameType = Strings.FirstToGo;
                    }

                    // Spaces are added one at a time until host name, spaces and mode together
                    // measure at least 900 pixels. If host and mode measure 600, padding grows
                    // until the total reaches 900, so the mode appears near a common right column.
                    float distance = this.spriteFont.MeasureString(availablesession.HostGamertag).X
                            + this.spriteFont.MeasureString(gameType).X;

                    string spaces = " ";

                    while (distance < 900)
                    {
                        spaces += " ";
                        distance = this.spriteFont.MeasureString(availablesession.HostGamertag).X
                            + this.spriteFont.MeasureString(spaces).X + this.spriteFont.MeasureString(gameType).X;
                    }

                    string text = availablesession.HostGamertag + spaces + gameType;
                    // Session rows lead to the CreateGame screen.
                    this.SelectionItems.Add(new SelectionItem(text, false, this.MenuScreenList_t["CreateGame"], this, true));
                }
            }
            // Back is always appended last, even when nothing was found, which the scroll window
            // in Update relies on.
            this.SelectionItems.Add(new SelectionItem(Strings.Back, true, this.MenuScreenList_t["SystemLink"], this, true));
            this.selectedItem = 0;
            // Resetting to Opening with zero transition makes the new list fade in from nothing.
            this.TheCurrentScreenState = CurrentScreenState.Opening;
            this.transitionMovementPercent = 0;
        }

        private void JoinAvailableSessions(IAsyncResult result)
        {
            try
            {
                SaveGameWarning saveGameWarning = (SaveGameWarning)ScreenManager.PopupList["SaveGameWarning"];
                saveGameWarning.TheCurrentScreenState = CurrentScreenState.Closing;
                
                NetworkSession networkSession = NetworkSession.EndJoin(result);
                
                //Check for teamless gamers
                JoinGameSignIn joinGameSignIn = (JoinGameSignIn)this.MenuScreenList_t["JoinGameSignIn"];
                // On a team error the session is disposed, and a SessionFull join error is thrown
                // so the catch below handles it like any other failed join.
                if (joinGameSignIn.CheckForTeamError(networkSession) == true)
                {
                    networkSession.Dispose();
                    throw new NetworkSessionJoinException() { JoinError = NetworkSessionJoinError.SessionFull };
                }

                CreateGame createGame = (CreateGame)this.MenuScreenList_t["CreateGame"];
                // The CreateGame screen's setup type is set to SystemLinkGame before the network
                // component is created for the joined session.
                createGame.GameSetup = GameSetupType.SystemLinkGame;

                NetworkComponent.Create(this.ScreenManager, networkSession);
            }
            catch (Exception e)
            {
                // Any failure here, including in EndJoin or the team check, is routed to
                // CrashedSession with the search setup type.
                NetworkComponent.CrashedSession(e, this.ScreenManager, CurrentManager, GameSetupType.SystemLinkSearch);
            }
        }
        #endregion
    }
}
