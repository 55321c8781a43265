/*
 * Keeps one selectable row for each local gamer playing in the network session, and lets those
 * players move between rows and activate them. Update rebuilds and positions the rows from the
 * session each frame. It also stores the session component, which HandleInput and Draw check for
 * null, so input does nothing until Update has found a session. HandleInput activates rows,
 * handles Back, moves the selection with wrap-around and passes the gamer under the selection to
 * the PlayerInfo screen. Draw paints backing panels laid out by session size and setup type,
 * voice-status icons and the A-button prompt, all faded by the transition percentage.
 */
namespace VelbeTo
{
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Graphics;
    using Microsoft.Xna.Framework.GamerServices;
    using Microsoft.Xna.Framework.Input;
    using Microsoft.Xna.Framework.Net;
    using System;
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// The Player Table is a menu Item that holds the player slots in the game.
    /// It shows the 'A' button prompt, and pressing the "A" button on a slot
    /// pulls you into a menu to setup that player's information.
    /// </summary>
    class PlayerTable : MenuItem
    {
        /// <summary>
        /// Looked up again in every Update. It is null when no session component is found, which
        /// switches off most of HandleInput and Draw.
        /// </summary>
        NetworkComponent networkComp;
        GameSetupType gameSetup;
        SpriteBatch spriteBatch;
        SpriteFont spriteFont;
        Texture2D blank;
        Texture2D isTalking;
        Texture2D canTalk;
        Texture2D canNotTalk;
        Texture2D aButton;
        #region Accessors
        /// <summary>
        /// Used in three places: it suppresses the ready colour in live games, picks the panel
        /// layout in Draw, and hides voice icons in local games.
        /// </summary>
        public GameSetupType GameSetup 
        {
            set { gameSetup = value; }
            get { return gameSetup; }
        }
        #endregion
        #region Constructors and Content Loading
        public PlayerTable(Dictionary<string,GameScreen> MenuScreenList):base(MenuScreenList)
        {
            // These times drive transitionMovementPercent, which slides the rows, panels and
            // prompt in from the right and fades them.
            RequiredTransitionOnTime = TimeSpan.FromSeconds(0.5);
            RequiredTransitionOffTime = TimeSpan.FromSeconds(0.5);
        }
        public override void LoadContent()
        {
            base.LoadContent();
            spriteFont = CurrentManager.SpriteFont;
            spriteBatch = CurrentManager.SpriteBatch;
            isTalking = Content.Load<Texture2D>("LobbyChatImages\\chatTalking");
            canTalk = Content.Load<Texture2D>("LobbyChatImages\\chatAble");
            canNotTalk = Content.Load<Texture2D>("LobbyChatImages\\chatMute");
            blank = Content.Load<Texture2D>("blank");
            aButton = Content.Load<Texture2D>("ButtonImages\\xboxControllerButtonA");
        }
        #endregion
        #region Logic Functions
        /// <summary>
        /// This function adds a selection item for each local gamer that is playing,
        /// places it according to the gamer's team, and removes the items that are
        /// no longer needed.
        /// </summary>
        public override void Update(GameTime gametime)
        {
            base.Update(gametime);
            networkComp = NetworkComponent.FindSessionComponent(this.ScreenManager.Game);
            if (networkComp != null)
            {
                int j;
                // Rows for undecided players stack downward from y 160 and all other rows from y
                // 450, 30 pixels apart within each group.
                float startHeight = 160f;
                float redHeight = 450;
                // Row j mirrors the j-th playing gamer. When the loop ends, j equals the number of
                // playing gamers, and the trimming step after the loop relies on that.
                for (j = 0; j < networkComp.LocalGamersPlaying.Count; j++)
                {
                    for (int i = 0; i < networkComp.TheNetworkSession.LocalGamers.Count; i++)
                    {
                        // Gamers are matched by gamertag, and the break at the end of this block
                        // keeps only the first matching session gamer.
                        if (networkComp.TheNetworkSession.LocalGamers[i].Gamertag 
                            == networkComp.LocalGamersPlaying[j].Gamertag)
                        {
                            if (SelectionItems.Count > j)
                            {
                                // A row holding a different name gets a new row inserted in front
                                // of it instead of being replaced. Rows pushed past the end are
                                // removed by the trim after the loop.
                                if (SelectionItems[j].Text != networkComp.TheNetworkSession.LocalGamers[i].Gamertag)
                                {
                                    SelectionItems.Insert(j, new SelectionItem(networkComp.TheNetworkSession.LocalGamers[i].Gamertag,
                                        false, MenuScreenList_t["PlayerInfo"], this, false));
                                }
                            }
                            else
                            {
                                SelectionItems.Add(new SelectionItem(networkComp.TheNetworkSession.LocalGamers[i].Gamertag,
                                    false, MenuScreenList_t["PlayerInfo"], this, false));
                                // The first row added to an empty table becomes selected, so a
                                // newly filled table starts with a selection.
                                if (SelectionItems.Count == 1)
                                {
                                    SelectionItems[0].IsSelected = true;
                                }
                            }

                            // At 0 percent the row sits at x = 1300, and at 100 percent at x =
                            // 1300 - 530 = 770.
                            int position = 
                                (int) Math.Round(1300f - (transitionMovementPercent / 100f) * 530f, 0);
                            // Tag is cast to PlayerTag, so every matched local gamer's Tag must
                            // hold one, or the cast throws.
                            PlayerTag playerTag =
                                (PlayerTag)networkComp.TheNetworkSession.LocalGamers[i].Tag;
                            // Example: two undecided players and then one on a team land at y 160,
                            // 190 and 450.
                            if (playerTag.playerTeam == Team.Undecided)
                            {
                                SelectionItems[j].ItemPosition =
                                    new Vector2(position, startHeight);
                                SelectionItems[j].ItemScale = 0.7f;
                                startHeight += 30f;
                            }
                            else
                            {
                                SelectionItems[j].ItemPosition =
                                    new Vector2(position, redHeight);
                                SelectionItems[j].ItemScale = 0.7f;
                                redHeight += 30f;
                            }
                            // Ready players turn green except in a live game; the base Update colours
                            // every row again each frame, so a player who stops being ready loses it.
                            if (gameSetup != GameSetupType.LiveGame 
                                && networkComp.TheNetworkSession.LocalGamers[i].IsReady)
                            {
                                SelectionItems[j].ItemColor =
                                new Color(Color.Green, transitionMovementPercent / 100f);
                            }
                            break;
                        }
                    }

                }
                // Leftover rows are removed from the end down to index j; with three rows and two
                // players, only index 2 is removed.
                if (SelectionItems.Count > j)
                {
                    for (int i = SelectionItems.Count - 1; i > j-1; i--)
                    {
                        // Removing a selected row hands the selection to row 0 first.
                        if (SelectionItems[i].IsSelected && SelectionItems.Count > 0)
                        {
                            SelectionItems[0].IsSelected = true;
                        }
                        SelectionItems.Remove(SelectionItems[i]);
                    }
                }
            }
        }
        #endregion
        #region Input and Handling
        public override void HandleInput(KeyboardInput keyboardInput)
        {
            // Without a session there is nobody to take input from.
            if (networkComp == null)
                return;
            #region Current Item Activated
            // Every playing gamer's controller is read, so any of them can activate a row, go back
            // or move the shared selection.
            for (int i = 0; i < networkComp.LocalGamersPlaying.Count; i++)
            {
                if (keyboardInput.ButtonPressed(networkComp.LocalGamersPlaying[i].PlayerIndex,
                    Buttons.A))
                {
                    // A activates every row marked selected, playing the selection sound for each
                    // one.
                    if (SelectionItems.Count > 0)
                    {
                        foreach (SelectionItem selection in SelectionItems)
                        {
                            if (selection.IsSelected)
                            {
                                MenuAudio tempAudio = (MenuAudio)MenuScreenList_t["MenuAudio"];
                                tempAudio.PlaySound("selectionChange");
                                selection.itemActivated();
                            }
                        }
                    }
                }
                if (keyboardInput.ButtonPressed(networkComp.LocalGamersPlaying[i].PlayerIndex,
                    Buttons.B))
                {
                    foreach (SelectionItem selection in SelectionItems)
                    {
                        // B does not depend on the selection: it activates whichever rows have the
                        // Back text.
                        if (selection.Text == Strings.Back)
                        {
                            MenuAudio tempAudio = (MenuAudio)MenuScreenList_t["MenuAudio"];
                            tempAudio.PlaySound("selectionBack");
                            selection.itemActivated();
                        }
                    }
                }
                #endregion
                #region Change Current Selection
                if (keyboardInput.JoyStickPosition(networkComp.LocalGamersPlaying[i].PlayerIndex,
                    true,Direction.Up)
                    || keyboardInput.JoyStickPosition(networkComp.LocalGamersPlaying[i].PlayerIndex,
                    true,Direction.Down))
                {
                    MenuAudio tempAudio = (MenuAudio)MenuScreenList_t["MenuAudio"];
                    tempAudio.PlaySound("selectionMove");
                    // The move sound plays even with one row or none, but the selection only moves
                    // when there are at least two rows.
                    if (SelectionItems.Count > 1)
                    {
                        for (int j = 0; j < SelectionItems.Count; j++)
                        {
                            if (SelectionItems[j].IsSelected)
                            {
                                // Steps one row per pass, wrapping from the last row to row 0 and
                                // from row 0 to the last. In a trial game it keeps stepping past
                                // rows marked RestrictedByTrial. Example: with three rows and row
                                // 2 selected, Down gives j = 3, which wraps to 0.
                                do
                                {
                                    SelectionItems[j].IsSelected = false;
                                    if (keyboardInput.JoyStickPosition(networkComp.LocalGamersPlaying[i].PlayerIndex,
                                        true, Direction.Down))
                                    {
                                        j++;
                                    }
                                    if (keyboardInput.JoyStickPosition(networkComp.LocalGamersPlaying[i].PlayerIndex,
                                        true, Direction.Up))
                                    {
                                        j--;
                                    }
                                    if (j >= SelectionItems.Count)
                                    {
                                        j = 0;
                                    }
                                    if (j < 0)
                                    {
                                        j = SelectionItems.Count - 1;
                                    }
                                } while (SelectionItems[j].RestrictedByTrial && ScreenManager.TrialGame);

                                SelectionItems[j].IsSelected = true;
                                // Stops the outer scan so the newly selected row is not found
                                // again later in the same scan and moved a second time.
                                break;
                            }
                        }
                    }
                }
            }
            #endregion
            #region Find The Player Under Selection
            // Runs after the activation loop above. So on an A press, the selected row has already
            // been activated before PlayerInfo receives the session gamer whose gamertag matches
            // that row.
            for (int i = 0; i < networkComp.LocalGamersPlaying.Count; i++)
            {
                if (keyboardInput.ButtonPressed(networkComp.LocalGamersPlaying[i].PlayerIndex,
                    Buttons.A))
                {
                    for (int j = 0; j < SelectionItems.Count; j++)
                    {
                        if (SelectionItems[j].IsSelected)
                        {
                            for (int k = 0; k < networkComp.TheNetworkSession.LocalGamers.Count; k++)
                            {
                                if (networkComp.TheNetworkSession.LocalGamers[k].Gamertag == SelectionItems[j].Text)
                                {
                                    PlayerInfo playerInfo =
                                        (PlayerInfo)MenuScreenList_t["PlayerInfo"];
                                   playerInfo.Gamer_t=
                                        networkComp.TheNetworkSession.LocalGamers[k];
                                    break;
                                }
                            }
                        }
                    }
                }
            }
            #endregion
        }
        #endregion
        #region Draw Functions
        public override void Draw(GameTime gameTime)
        {
            base.Draw(gameTime);
            if (networkComp != null)
            {
                // Same slide as the rows but starting from 1250, so it ends at x = 720 at 100
                // percent.
                int rightPosition = (int)Math.Round(1250f - (transitionMovementPercent / 100f) * 530f, 0);
                // Eight-player sessions get one 460 by 240 panel. Live games get a second panel at
                // y 450 for the other group, and any other game gets one 480-high panel covering
                // both groups.
                if (networkComp.TheNetworkSession.MaxGamers == 8)
                {
                    // Panels use half the row alpha, so at 100 percent the grey is drawn at 0.5
                    // opacity.
                    spriteBatch.Draw(blank,
                            new Rectangle(rightPosition, 160, 460, 240), null,
                            new Color(Color.Gray, transitionMovementPercent / 200f), 0f, new Vector2(0, 0),
                            SpriteEffects.None, 0.6f);
                }
                else if(gameSetup == GameSetupType.LiveGame)
                {
                    spriteBatch.Draw(blank,
                            new Rectangle(rightPosition, 160, 460, 240), null,
                            new Color(Color.Gray, transitionMovementPercent / 200f), 0f, new Vector2(0, 0),
                            SpriteEffects.None, 0.6f);
                    spriteBatch.Draw(blank,
                            new Rectangle(rightPosition, 450, 460, 240), null,
                            new Color(Color.Gray, transitionMovementPercent / 200f), 0f, new Vector2(0, 0),
                            SpriteEffects.None, 0.6f);
                }
                else
                {
                    spriteBatch.Draw(blank,
                                new Rectangle(rightPosition, 160, 460, 480), null,
                                new Color(Color.Gray, transitionMovementPercent / 200f), 0f, new Vector2(0, 0),
                                SpriteEffects.None, 0.6f);
                }
                // Voice icons are skipped in a local game and in trial mode.
                if (gameSetup != GameSetupType.LocalGame && !Guide.IsTrialMode)
                {
                    // Each row is matched by gamertag against all session gamers, not only local
                    // ones. A match gets a 30 by 30 icon 50 pixels left of the row: the mute icon
                    // in red when the gamer has no voice, otherwise the talking or able-to-talk
                    // icon in green.
                    foreach (SelectionItem item in SelectionItems)
                    {
                        foreach (NetworkGamer networkGamer in networkComp.TheNetworkSession.AllGamers)
                        {
                            if (item.Text == networkGamer.Gamertag)
                            {
                                if (!networkGamer.HasVoice)
                                {
                                    spriteBatch.Draw(canNotTalk,
                                        new Rectangle((int)item.ItemPosition.X - 50,
                                            (int)item.ItemPosition.Y, 30, 30), null,
                                        new Color(Color.Red, transitionMovementPercent / 100f), 0f,
                                        new Vector2(0, 0), SpriteEffects.None, 0.5f);
                                }
                                else if (networkGamer.IsTalking)
                                {
                                    spriteBatch.Draw(isTalking,
                                        new Rectangle((int)item.ItemPosition.X - 50,
                                            (int)item.ItemPosition.Y, 30, 30), null,
                                        new Color(Color.Green, transitionMovementPercent / 100f), 0f,
                                        new Vector2(0, 0), SpriteEffects.None, 0.5f);
                                }
                                else
                                {
                                    spriteBatch.Draw(canTalk,
                                        new Rectangle((int)item.ItemPosition.X - 50,
                                            (int)item.ItemPosition.Y, 30, 30), null,
                                        new Color(Color.Green, transitionMovementPercent / 100f), 0f,
                                        new Vector2(0, 0), SpriteEffects.None, 0.5f);
                                }
                            }
                        }
                    }
                }
            }
            // The A prompt and its text are drawn even without a session, using the same slide as
            // the panels: at 100 percent the button sits at (900, 550) and the text at (730, 480).
            int Position = (int)Math.Round(1250f - (transitionMovementPercent / 100f) * 530f, 0);
            spriteBatch.Draw(aButton, new Vector2(Position + 180, 550), null,
                new Color(Color.White, transitionMovementPercent / 100f), 0.0f, new Vector2(0, 0),
                1.0f, SpriteEffects.None, 0.5f);
            spriteBatch.DrawString(spriteFont, Strings.SelectProfile, new Vector2(Position + 10, 480), new Color(Color.White, transitionMovementPercent / 100f),
                        0.0f, new Vector2(0, 0), 0.7f, SpriteEffects.None, 0.5f);
        }
        #endregion
    }
}
