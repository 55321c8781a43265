/*
 * Runs a sign-in screen where up to four controllers choose which signed-in profiles will play,
 * then starts or joins a network session for the chosen setup. HandleInput turns A, B, X and Start
 * presses into changes to localGamersPlaying or into a Guide sign-in request. Update waits for the
 * Guide to close and then calls PlayerSignedIn to add the new profile. Draw shows one panel per
 * controller with either the joined gamertag or a join prompt. GamersSelected either creates a
 * local, System Link or private Live session at once, opens the System Link search screen, or
 * starts an asynchronous Live find or invite join that FindLiveSession and JoinNetworkSession
 * finish. Trial play replaces the four panels with a single join box and always creates a
 * four-player Local session.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Storage;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Net;

namespace VelbeTo
{
    /// <summary>
    /// Leans on its MenuItem base for SelectionItems, MenuScreenList_t, ScreenManager,
    /// CurrentManager, Content and transitionMovementPercent; the Start and Back items added in
    /// Update are the only items this class puts into SelectionItems.
    /// </summary>
    class JoinGameSignIn : MenuItem
    {
        /// <summary>
        /// Set once the first Update has added the Start and Back items, so they are added a single
        /// time even though Update runs every frame.
        /// </summary>
        bool isInitialized;

        /// <summary>
        /// The Game Setup we are doing.
        /// </summary>
        GameSetupType gameSetup;
        /// <summary>
        /// Read by GamersSelected and by the Live callbacks to pick the session type and the
        /// sign-in mode. After an accepted invite, JoinNetworkSession overwrites the field with
        /// LiveGame or LivePrivate.
        /// </summary>
        public GameSetupType GameSetup
        {
            protected internal get { return gameSetup; }
            set { gameSetup = value; }
        }

        /// <summary>
        /// What our current game mode is.
        /// </summary>
        GameMode gameMode;
        /// <summary>
        /// Written into the GameMode session property and used as the key into
        /// ScreenManager.MaxGamers when a session is sized, so it has to be set before the gamers
        /// are confirmed.
        /// </summary>
        public GameMode GameMode_t
        {
            protected internal get { return gameMode; }
            set { gameMode = value; }
        }

        /// <summary>
        /// List that contains the list of local gamers playing.
        /// </summary>
        List<SignedInGamer> localGamersPlaying;

        /// <summary>
        /// Blank texture to draw boxes.
        /// </summary>
        Texture2D blank;

        /// <summary>
        /// Both are taken from CurrentManager in LoadContent, so Draw depends on LoadContent having
        /// run; Draw issues draw calls on this batch without calling Begin or End itself.
        /// </summary>
        SpriteBatch spriteBatch;
        SpriteFont spriteFont;

        /// <summary>
        /// Bool whether the Players are signging in.
        /// </summary>
        bool playerSigningIn;

        /// <summary>
        /// What player index is signing in.
        /// </summary>
        PlayerIndex playerIndexSigningIn;

        /// <summary>
        /// Buttons in the menu.
        /// </summary>
        Texture2D aButton, xButton, bButton;

        /// <summary>
        /// Whether we are starting the game.
        /// </summary>
        bool gameStarting;

        /// <summary>
        /// The screens this class later reads from MenuScreenList_t by key are CreateGame, MainMenu
        /// and SearchLocalGames, and a missing key fails only when that lookup runs. The gamer list
        /// is created here, so it is never null in Update, HandleInput or Draw. The screen takes
        /// half a second to transition on and none to transition off.
        /// </summary>
        public JoinGameSignIn(Dictionary<String, GameScreen> MenuScreenList) :
            base(MenuScreenList)
        {
            RequiredTransitionOnTime = TimeSpan.FromSeconds(.5);
            RequiredTransitionOffTime = TimeSpan.FromSeconds(0);
            localGamersPlaying = new List<SignedInGamer>();
        }

        /// <summary>
        /// Loads the fill texture for the panel boxes and the A, X and B prompt icons. Draw uses A
        /// for joining, X for switching profile and B for cancelling.
        /// </summary>
        public override void LoadContent()
        {
            base.LoadContent();
            spriteFont = CurrentManager.SpriteFont;
            spriteBatch = CurrentManager.SpriteBatch;
            // Load a blank texture that we will use to draw boxes
            // in a solid color
            blank = Content.Load<Texture2D>("blank");

            // Used in the menu.
            aButton = Content.Load<Texture2D>(@"ButtonImages\xboxControllerButtonA");
            xButton = Content.Load<Texture2D>(@"ButtonImages\xboxControllerButtonX");
            bButton = Content.Load<Texture2D>(@"ButtonImages\xboxControllerButtonB");
        }

        public override void Update(GameTime gametime)
        {
            base.Update(gametime);
            #region initialize
            // The items are built on the first Update instead of in the constructor, so the
            // CreateGame and MainMenu lookups happen at that point.
            if (isInitialized == false)
            {
                // Later code reads this Start item as SelectionItems[0] and Back as
                // SelectionItems[1]; those indices hold only if the list was empty before these
                // two adds.
                SelectionItems.Add(new SelectionItem(Strings.StartButton,
                    true, MenuScreenList_t["CreateGame"], this, false));

                SelectionItems.Add(new SelectionItem(Strings.Back,
                    false, MenuScreenList_t["MainMenu"], this, false));

                isInitialized = true;
            }
            #endregion

            // While the screen is opening, any sign-in still pending from an earlier visit is
            // dropped, so a Guide that closes later adds no gamer to this visit.
            if (TheCurrentScreenState == CurrentScreenState.Opening)
            {
                gameStarting = false;
                playerSigningIn = false;
            }

            // Since trial mode we don't draw these items.
            if (ScreenManager.TrialGame == false)
            {
                // Outside trial mode Start sits at (400, 620). In trial mode it moves to (900,
                // 1080), the spot Back uses, and Draw shows only the trial join box.
                SelectionItems[0].ItemPosition = new Vector2(400, 620);
            }
            else
            {
                SelectionItems[0].ItemPosition = new Vector2(900, 1080);
            }

            // Back always sits at (900, 1080). HandleInput activates it directly when B is pressed
            // while nobody has joined.
            SelectionItems[1].ItemPosition = new Vector2(900, 1080);

            // If there are no local gamers playing, don't want this button.
            if (localGamersPlaying.Count <= 0)
            {
                // Start is shown greyed out when nobody has joined; HandleInput also ignores the
                // Start button while the list is empty.
                SelectionItems[0].ItemColor = Color.Gray;
            }

            // The loop walks backwards so that removing an entry does not shift the ones still to
            // be checked. A gamer whose SignedInGamer has been disposed is dropped here, and its
            // panel goes back to the join prompt.
            for (int i = localGamersPlaying.Count - 1; i >= 0; i--)
            {
                if (localGamersPlaying[i].IsDisposed == true)
                {
                    localGamersPlaying.Remove(localGamersPlaying[i]);
                }
            }

            if (playerSigningIn == true)
            {
                // Is the Guide visible?
                if (Guide.IsVisible == false)
                {
                    // The Guide sign-in is shown asynchronously, so the result is read only after
                    // the Guide has closed. The last controller that pressed A or X decides which
                    // index is checked.
                    PlayerSignedIn((int)playerIndexSigningIn);
                }
            }
        }

        /// <summary>
        /// The four controllers are read in index order within one call. When several press in the
        /// same frame, the higher index overwrites playerIndexSigningIn, and an early return on one
        /// pad skips the pads after it.
        /// </summary>
        public override void HandleInput(KeyboardInput keyboardInput)
        {
            // Cycle through the 4 players to check for A, B, X presses.
            for (int i = 0; i < 4; i++)
            {
                // If A is pressed...
                if (keyboardInput.ButtonPressed((PlayerIndex)i, Buttons.A))
                {
                    // If the player is signed in..
                    if (Gamer.SignedInGamers[(PlayerIndex)i] != null)
                    {
                        // if it is a trial game...
                        if (ScreenManager.TrialGame == true && localGamersPlaying.Count > 1)
                        {
                            // In trial mode, once more than one gamer has joined, the session
                            // starts at once and this pad's gamer is not added.
                            GamersSelected();
                            return;
                        }

                        // Make sure the button A press doesn't add the Gamer more than once.
                        if (localGamersPlaying.Contains(Gamer.SignedInGamers[(PlayerIndex)i]) == false)
                        {
                            localGamersPlaying.Add(Gamer.SignedInGamers[(PlayerIndex)i]);
                        }

                        // if it is a trial game...
                        if (ScreenManager.TrialGame == true)
                        {
                            // In trial mode the first confirmed A press starts the session, so
                            // trial play begins with whoever pressed it.
                            GamersSelected();
                            return;
                        }
                    }
                    else
                    {
                        // if it is Live game show the signin livescreen, if not only signin to this machine.
                        if (gameSetup == GameSetupType.LiveGame ||
                            gameSetup == GameSetupType.LiveInvite ||
                            gameSetup == GameSetupType.LivePrivate)
                        {
                            // The second argument of ShowSignIn is onlineOnly, so Live setups
                            // offer only profiles that can go online while local and System Link
                            // setups accept any profile. The first argument asks for one sign-in
                            // pane.
                            Guide.ShowSignIn(1, true);
                        }
                        else
                        {
                            Guide.ShowSignIn(1, false);
                        }

                        // Update picks this up and calls PlayerSignedIn for this pad once the
                        // Guide is no longer visible.
                        playerSigningIn = true;
                        playerIndexSigningIn = (PlayerIndex)i;
                    }
                }

                // If B is pressed...
                if (keyboardInput.ButtonPressed((PlayerIndex)i, Buttons.B))
                {
                    // With nobody joined, B leaves the screen through the Back item, whose target
                    // is MainMenu.
                    if (localGamersPlaying.Count == 0)
                    {
                        SelectionItems[1].itemActivated();
                        return;
                    }
                    else
                    {
                        // Otherwise B removes only the gamer joined from this pad, and a pad with
                        // no joined gamer does nothing. The break stops after one removal, so the
                        // loop index never passes a shifted entry.
                        for (int j = 0; j < localGamersPlaying.Count; j++)
                        {
                            if ((int)localGamersPlaying[j].PlayerIndex == i)
                            {
                                localGamersPlaying.Remove(localGamersPlaying[j]);
                                break;
                            }
                        }
                    }
                }

                // If X is pressed...
                if (keyboardInput.ButtonPressed((PlayerIndex)i, Buttons.X))
                {
                    // X opens the sign-in Guide for this pad whether or not it already has a
                    // gamer, which is the SwitchProfile action Draw labels. Any earlier entry for
                    // the pad stays in the list until it is disposed or removed with B.
                    if (gameSetup == GameSetupType.LiveGame ||
                            gameSetup == GameSetupType.LiveInvite ||
                            gameSetup == GameSetupType.LivePrivate)
                    {
                        Guide.ShowSignIn(1, true);
                    }
                    else
                    {
                        Guide.ShowSignIn(1, false);
                    }
                    playerSigningIn = true;
                    playerIndexSigningIn = (PlayerIndex)i;
                }
            }
            // If start is pressed...
            if (keyboardInput.ButtonPressed(null, Buttons.Start))
            {
                // Start is checked with a null player index instead of per pad. It confirms the
                // gamers only when at least one has joined.
                if (localGamersPlaying.Count > 0)
                {
                    GamersSelected();
                }
            }
        }

        /// <summary>
        /// Boxes use layer depths 0.52 and 0.51 and all text and icons use 0.5, so under depth
        /// sorting the black frame, the gray fill and the content stack in that order whatever the
        /// call order. Box alpha divides transitionMovementPercent by 150 and content alpha by 100.
        /// With floating-point division, a value of 75 gives 0.5 for the boxes and 0.75 for the
        /// text.
        /// </summary>
        public override void Draw(GameTime gameTime)
        {
            base.Draw(gameTime);

            // If it is a trial game...
            if (ScreenManager.TrialGame == true)
            {
                // Trial mode draws a single box: a 500x292 black frame at (407, 157) with a
                // 480x272 gray fill inset 10 pixels, the JoinGame text and the A icon. It then
                // returns before the four player panels are drawn.
                spriteBatch.Draw(blank,
                    new Rectangle(407, 157, 500, 292), null,
                    new Color(Color.Black, this.transitionMovementPercent / 150),
                    0, new Vector2(0, 0), SpriteEffects.None, 0.52f);

                spriteBatch.Draw(blank,
                    new Rectangle(417, 167, 480, 272), null,
                    new Color(Color.Gray, this.transitionMovementPercent / 150),
                    0, new Vector2(0, 0), SpriteEffects.None, 0.51f);

                spriteBatch.DrawString(spriteFont, Strings.JoinGame,
                    new Vector2(550, 270),
                    new Color(Color.White, this.transitionMovementPercent / 100),
                    0, new Vector2(0, 0), 1f, SpriteEffects.None, 0.5f);

                spriteBatch.Draw(aButton, new Rectangle(500, 265, 50, 50), null,
                    new Color(Color.White, this.transitionMovementPercent / 100),
                    0, new Vector2(0, 0), SpriteEffects.None, 0.5f);

                return;
            }

            // Positions in the buttons menu
            #region buttons backgrounds and boxes

            spriteBatch.Draw(blank,
                new Rectangle(130, 40, 500, 292), null,
                new Color(Color.Black, this.transitionMovementPercent / 150),
                0, new Vector2(0, 0), SpriteEffects.None, 0.52f);

            // The four panels form a 2x2 grid with one panel per controller. Pads 0 and 1 are on
            // the top row at y 40, pads 2 and 3 are below at y 342, and the columns start at x 130
            // and x 650. Each gray fill sits 10 pixels inside its black frame.
            spriteBatch.Draw(blank,
                new Rectangle(140, 50, 480, 272), null,
                new Color(Color.Gray, this.transitionMovementPercent / 150),
                0, new Vector2(0, 0), SpriteEffects.None, 0.51f);

            spriteBatch.Draw(blank,
                new Rectangle(650, 40, 500, 292), null,
                new Color(Color.Black, this.transitionMovementPercent / 150),
                0, new Vector2(0, 0), SpriteEffects.None, 0.52f);

            spriteBatch.Draw(blank,
                new Rectangle(660, 50, 480, 272), null,
                new Color(Color.Gray, this.transitionMovementPercent / 150),
                0, new Vector2(0, 0), SpriteEffects.None, 0.51f);

            spriteBatch.Draw(blank,
                new Rectangle(130, 342, 500, 292), null,
                new Color(Color.Black, this.transitionMovementPercent / 150),
                0, new Vector2(0, 0), SpriteEffects.None, 0.52f);

            spriteBatch.Draw(blank,
                new Rectangle(140, 352, 480, 272), null,
                new Color(Color.Gray, this.transitionMovementPercent / 150),
                0, new Vector2(0, 0), SpriteEffects.None, 0.51f);

            spriteBatch.Draw(blank,
                new Rectangle(650, 342, 500, 292), null,
                new Color(Color.Black, this.transitionMovementPercent / 150),
                0, new Vector2(0, 0), SpriteEffects.None, 0.52f);

            spriteBatch.Draw(blank,
                new Rectangle(660, 352, 480, 272), null,
                new Color(Color.Gray, this.transitionMovementPercent / 150),
                0, new Vector2(0, 0), SpriteEffects.None, 0.51f);
            #endregion

            // Drawing the Strings and Images...
            for (int i = 0; i < 4; i++)
            {
                // True once a gamer for this index has been found.
                bool gamerFound = false;

                // Every joined gamer is checked for a PlayerIndex matching this pad, so a gamer's
                // place in localGamersPlaying has no effect on which panel shows it.
                for (int j = 0; j < localGamersPlaying.Count; j++)
                {
                    if ((int)localGamersPlaying[j].PlayerIndex == i)
                    {
                        gamerFound = true;

                        // Content is placed at fixed offsets from each panel's corner, with the
                        // gamertag 123 pixels right and 73 down. Panel 0 at (130, 40) gives (253,
                        // 113), and panel 3 at (650, 342) gives (773, 415). The X and B icons are
                        // 50-pixel squares whose right edge meets the left edge of their label,
                        // for example X spanning 173 to 223 and SwitchProfile starting at 223.
                        if (i == 0)
                        {
                            spriteBatch.DrawString(spriteFont, localGamersPlaying[j].Gamertag,
                                new Vector2(253, 113), new Color(Color.White, this.transitionMovementPercent / 100),
                                0, new Vector2(0, 0), .7f, SpriteEffects.None, 0.5f);

                            spriteBatch.DrawString(spriteFont, Strings.SwitchProfile,
                                new Vector2(223, 153), new Color(Color.White, this.transitionMovementPercent / 100),
                                0, new Vector2(0, 0), .8f, SpriteEffects.None, 0.5f);

                            spriteBatch.Draw(xButton, new Rectangle(173, 148, 50, 50), null,
                                new Color(Color.White, this.transitionMovementPercent / 100),
                                0, new Vector2(0, 0), SpriteEffects.None, 0.5f);

                            spriteBatch.DrawString(spriteFont, Strings.Cancel,
                                new Vector2(273, 213), new Color(Color.White, this.transitionMovementPercent / 100),
                                0, new Vector2(0, 0), .8f, SpriteEffects.None, 0.5f);

                            spriteBatch.Draw(bButton, new Rectangle(223, 208, 50, 50), null,
                                new Color(Color.White, this.transitionMovementPercent / 100),
                                0, new Vector2(0, 0), SpriteEffects.None, 0.5f);
                        }
                        else if (i == 1)
                        {
                            spriteBatch.DrawString(spriteFont, localGamersPlaying[j].Gamertag,
                                new Vector2(773, 113), new Color(Color.White, this.transitionMovementPercent / 100),
                                0, new Vector2(0, 0), .7f, SpriteEffects.None, 0.5f);

                            spriteBatch.DrawString(spriteFont, Strings.SwitchProfile,
                                new Vector2(743, 153), new Color(Color.White, this.transitionMovementPercent / 100),
                                0, new Vector2(0, 0), .8f, SpriteEffects.None, 0.5f);

                            spriteBatch.Draw(xButton, new Rectangle(693, 148, 50, 50), null,
                                new Color(Color.White, this.transitionMovementPercent / 100),
                                0, new Vector2(0, 0), SpriteEffects.None, 0.5f);

                            spriteBatch.DrawString(spriteFont, Strings.Cancel,
                                new Vector2(793, 213), new Color(Color.White, this.transitionMovementPercent / 100),
                                0, new Vector2(0, 0), .8f, SpriteEffects.None, 0.5f);

                            spriteBatch.Draw(bButton, new Rectangle(743, 208, 50, 50), null,
                                new Color(Color.White, this.transitionMovementPercent / 100),
                                0, new Vector2(0, 0), SpriteEffects.None, 0.5f);
                        }
                        else if (i == 2)
                        {
                            spriteBatch.DrawString(spriteFont, localGamersPlaying[j].Gamertag,
                                new Vector2(253, 415), new Color(Color.White, this.transitionMovementPercent / 100),
                                0, new Vector2(0, 0), .7f, SpriteEffects.None, 0.5f);

                            spriteBatch.DrawString(spriteFont, Strings.SwitchProfile,
                                new Vector2(223, 455), new Color(Color.White, this.transitionMovementPercent / 100),
                                0, new Vector2(0, 0), .8f, SpriteEffects.None, 0.5f);

                            spriteBatch.Draw(xButton, new Rectangle(173, 450, 50, 50), null,
                                new Color(Color.White, this.transitionMovementPercent / 100),
                                0, new Vector2(0, 0), SpriteEffects.None, 0.5f);

                            spriteBatch.DrawString(spriteFont, Strings.Cancel,
                                new Vector2(273, 515), new Color(Color.White, this.transitionMovementPercent / 100),
                                0, new Vector2(0, 0), .8f, SpriteEffects.None, 0.5f);

                            spriteBatch.Draw(bButton, new Rectangle(223, 510, 50, 50), null,
                                new Color(Color.White, this.transitionMovementPercent / 100),
                                0, new Vector2(0, 0), SpriteEffects.None, 0.5f);
                        }
                        else if (i == 3)
                        {
                            spriteBatch.DrawString(spriteFont, localGamersPlaying[j].Gamertag,
                                new Vector2(773, 415), new Color(Color.White, this.transitionMovementPercent / 100),
                                0, new Vector2(0, 0), .7f, SpriteEffects.None, 0.5f);

                            spriteBatch.DrawString(spriteFont, Strings.SwitchProfile,
                                new Vector2(743, 455), new Color(Color.White, this.transitionMovementPercent / 100),
                                0, new Vector2(0, 0), .8f, SpriteEffects.None, 0.5f);

                            spriteBatch.Draw(xButton, new Rectangle(693, 450, 50, 50), null,
                                new Color(Color.White, this.transitionMovementPercent / 100),
                                0, new Vector2(0, 0), SpriteEffects.None, 0.5f);

                            spriteBatch.DrawString(spriteFont, Strings.Cancel,
                                new Vector2(793, 515), new Color(Color.White, this.transitionMovementPercent / 100),
                                0, new Vector2(0, 0), .8f, SpriteEffects.None, 0.5f);

                            spriteBatch.Draw(bButton, new Rectangle(743, 510, 50, 50), null,
                                new Color(Color.White, this.transitionMovementPercent / 100),
                                0, new Vector2(0, 0), SpriteEffects.None, 0.5f);
                        }
                    }
                }

                // A pad with no joined gamer shows the JoinGame prompt at full scale with the A
                // icon in front of it, matching the A press that joins or signs in a gamer in
                // HandleInput.
                if (gamerFound == false)
                {
                    if (i == 0)
                    {
                        spriteBatch.DrawString(spriteFont, Strings.JoinGame,
                            new Vector2(273, 153), new Color(Color.White, this.transitionMovementPercent / 100),
                            0, new Vector2(0, 0), 1f, SpriteEffects.None, 0.5f);

                        spriteBatch.Draw(aButton, new Rectangle(223, 148, 50, 50), null,
                            new Color(Color.White, this.transitionMovementPercent / 100),
                            0, new Vector2(0, 0), SpriteEffects.None, 0.5f);
                    }
                    else if (i == 1)
                    {
                        spriteBatch.DrawString(spriteFont, Strings.JoinGame,
                            new Vector2(793, 153), new Color(Color.White, this.transitionMovementPercent / 100),
                            0, new Vector2(0, 0), 1f, SpriteEffects.None, 0.5f);

                        spriteBatch.Draw(aButton, new Rectangle(743, 148, 50, 50), null,
                            new Color(Color.White, this.transitionMovementPercent / 100),
                            0, new Vector2(0, 0), SpriteEffects.None, 0.5f);
                    }
                    else if (i == 2)
                    {
                        spriteBatch.DrawString(spriteFont, Strings.JoinGame,
                            new Vector2(273, 455), new Color(Color.White, this.transitionMovementPercent / 100),
                            0, new Vector2(0, 0), 1f, SpriteEffects.None, 0.5f);

                        spriteBatch.Draw(aButton, new Rectangle(223, 450, 50, 50), null,
                            new Color(Color.White, this.transitionMovementPercent / 100),
                            0, new Vector2(0, 0), SpriteEffects.None, 0.5f);
                    }
                    else if (i == 3)
                    {
                        spriteBatch.DrawString(spriteFont, Strings.JoinGame,
                            new Vector2(793, 455), new Color(Color.White, this.transitionMovementPercent / 100),
                            0, new Vector2(0, 0), 1f, SpriteEffects.None, 0.5f);

                        spriteBatch.Draw(aButton, new Rectangle(743, 450, 50, 50), null,
                            new Color(Color.White, this.transitionMovementPercent / 100),
                            0, new Vector2(0, 0), SpriteEffects.None, 0.5f);
                    }
                }
            }
        }

        /// <summary>
        /// Method called when the Gamers are selected.
        /// </summary>
        private void GamersSelected()
        {
            // Trial mode is read from Guide.IsTrialMode here, while Update, HandleInput and Draw
            // read ScreenManager.TrialGame. The trial path skips ChooseGamers and the session-type
            // choice below and always creates a Local session for at most 4 local and 4 total
            // gamers.
            if (Guide.IsTrialMode == true)
            {
                CreateGame createGame = ((CreateGame)MenuScreenList_t["CreateGame"]);
                createGame.GameSetup = gameSetup;

                NetworkSessionProperties nsp = new NetworkSessionProperties();
                // The game mode is written to property index 0 directly here, not through
                // SessionProperty.GameMode.
                nsp[0] = (int)gameMode;

                for (int i = 0; i < Gamer.SignedInGamers.Count; i++)
                {
                    // Tags go on every signed-in gamer, not only the ones in localGamersPlaying.
                    Gamer.SignedInGamers[i].Tag = new PlayerTag();
                }

                // The new session is handed to NetworkComponent.Create. The component is then
                // found from the game and given localGamersPlaying.
                NetworkComponent.Create(ScreenManager, NetworkSession.Create(NetworkSessionType.Local, 4, 4, 0, nsp));

                NetworkComponent networkSessionComponent = NetworkComponent.FindSessionComponent(this.ScreenManager.Game);
                networkSessionComponent.LocalGamersPlaying = localGamersPlaying;

                // Activating the Start item moves on to its target, the CreateGame screen set up
                // in Update.
                SelectionItems[0].itemActivated();
                return;
            }

            // Get the "Create Game" menu.
            CreateGame game = ((CreateGame)MenuScreenList_t["CreateGame"]);
            // The setup is passed to the CreateGame screen before any session work, so it is
            // already set when the asynchronous Live paths finish.
            game.GameSetup = gameSetup;

            // Setup player tags on gamers if necessary..
            NetworkComponent.ChooseGamers(NetworkComponent.CurrentGameMode(gameSetup),
                localGamersPlaying, ScreenManager, this);

            // Both properties are set for every setup below, and PrivateGame is 1 only for
            // LivePrivate. For LiveGame these same properties are the search filter handed to
            // BeginFind.
            NetworkSessionProperties networkSessionProperties = new NetworkSessionProperties();
            networkSessionProperties[(int)SessionProperty.GameMode] = (int)gameMode;

            if (gameSetup == GameSetupType.LivePrivate)
            {
                networkSessionProperties[(int)SessionProperty.PrivateGame] = 1;
            }
            else
            {
                networkSessionProperties[(int)SessionProperty.PrivateGame] = 0;
            }

            // If it is a Local game...
            if (gameSetup == GameSetupType.LocalGame)
            {
                // Local sessions allow 4 local gamers, while System Link and private Live allow
                // ScreenManager.MaxLocalGamers. In all three the total comes from
                // ScreenManager.MaxGamers[gameMode], and no private slots are reserved.
                NetworkComponent.Create(ScreenManager, NetworkSession.Create(NetworkSessionType.Local,
                    4, ScreenManager.MaxGamers[gameMode], 0, networkSessionProperties));
            }
            // If it is System Link...
            else if (gameSetup == GameSetupType.SystemLinkGame)
            {
                NetworkComponent.Create(ScreenManager, NetworkSession.Create(NetworkSessionType.SystemLink,
                    ScreenManager.MaxLocalGamers, ScreenManager.MaxGamers[gameMode], 0, networkSessionProperties));
            }
            // If it is a Live Private Game...
            else if (gameSetup == GameSetupType.LivePrivate)
            {
                NetworkComponent.Create(ScreenManager, NetworkSession.Create(NetworkSessionType.PlayerMatch,
                    ScreenManager.MaxLocalGamers, ScreenManager.MaxGamers[gameMode], 0, networkSessionProperties));
            }
            // A System Link search goes on in the search screen.
            else if (gameSetup == GameSetupType.SystemLinkSearch)
            {
                // The search screen is opened by building a one-off SelectionItem that targets it
                // and activating that item. No session is created, and the shared tail below is
                // skipped.
                SelectionItem search = new SelectionItem(Strings.JoinGame, false, MenuScreenList_t["SearchLocalGames"], this);
                search.itemActivated();
                return;
            }
            // A Live match and an invite go on in their callbacks, which close the loading popup.
            else
            {
                // LiveGame searches for a PlayerMatch that matches these properties and continues
                // in FindLiveSession. LiveInvite, and any other setup that reaches here, joins the
                // accepted invite with the joined gamers and continues in JoinNetworkSession.
                if (gameSetup == GameSetupType.LiveGame)
                    NetworkSession.BeginFind(NetworkSessionType.PlayerMatch, ScreenManager.MaxLocalGamers,
                        networkSessionProperties, new AsyncCallback(FindLiveSession), null);
                else
                    NetworkSession.BeginJoinInvited(localGamersPlaying, new AsyncCallback(JoinNetworkSession), null);
                // Returning here leaves the component setup and the Start activation to the
                // callbacks.
                return;
            }

            // Find the sessions component.
            NetworkComponent sessionComponent = NetworkComponent.FindSessionComponent(this.ScreenManager.Game);

            // Add local gamers to the sessions component.
            sessionComponent.LocalGamersPlaying = localGamersPlaying;

            // Only Local, System Link and private Live reach this point, because their sessions
            // were created synchronously above. The component gets the gamers before Start is
            // activated.
            SelectionItems[0].itemActivated();
        }

        /// <summary>
        /// Check if Player signs in.
        /// </summary>
        private void PlayerSignedIn(int playerSignedIn)
        {
            // The flag is cleared first, so a Guide closed without signing anyone in at this index
            // ends the wait without adding a gamer.
            playerSigningIn = false;

            // Cycle through all the Signed in players...
            foreach (SignedInGamer SuperGamer in Gamer.SignedInGamers)
            {
                // If the signed in gamer index is found to be with the player sign in index..
                if ((int)SuperGamer.PlayerIndex == playerSignedIn)
                {
                    // if it is trial and there is already one player playing..
                    if (ScreenManager.TrialGame == true && localGamersPlaying.Count > 1)
                    {
                        // This is the same trial rule as the A press in HandleInput: with more
                        // than one gamer already joined, the session starts without adding the new
                        // one.
                        GamersSelected();
                        return;
                    }

                    // Make sure the button A press doesn't add the Gamer more than once.
                    if (localGamersPlaying.Contains(Gamer.SignedInGamers[(PlayerIndex)playerSignedIn]) == false)
                    {
                        localGamersPlaying.Add(Gamer.SignedInGamers[(PlayerIndex)playerSignedIn]);
                    }

                    // if it is a trial game...
                    if (ScreenManager.TrialGame == true)
                    {
                        GamersSelected();
                    }

                    return;
                }
            }
        }

        /// <summary>
        /// Checks for a Joining a Live game with an signed in player.
        /// </summary>
        /// <param name="result"></param>
        void FindLiveSession(IAsyncResult result)
        {
            // Runs as the BeginFind callback. The SaveGameWarning popup is closed before anything
            // else, so it closes whether the search succeeded or failed.
            SaveGameWarning saveGameMenu = ((SaveGameWarning)ScreenManager.PopupList["SaveGameWarning"]);

            // Close the popup.
            saveGameMenu.TheCurrentScreenState = CurrentScreenState.Closing;

            AvailableNetworkSessionCollection availableSessions;
            try
            {
                // EndFind rethrows a failed search. CrashedSession handles the exception with the
                // current setup, and the method stops there.
                availableSessions = NetworkSession.EndFind(result);
            }
            catch (Exception e)
            {
                NetworkComponent.CrashedSession(e, ScreenManager,
                    CurrentManager, gameSetup);
                return;
            }

            CreateGame game = ((CreateGame)MenuScreenList_t["CreateGame"]);
            game.GameSetup = gameSetup;

            // Sorting through for the best service to join.
            List<AvailableNetworkSession> availableSessionsSorting = availableSessions.ToList<AvailableNetworkSession>();
            // Sessions are sorted ascending by AverageRoundtripTime so the lowest-latency ones are
            // tried first; sessions at 80, 30 and 50 ms are tried in the order 30, 50, 80.
            availableSessionsSorting.Sort((AvailableNetworkSession p1, AvailableNetworkSession p2) =>
                p1.QualityOfService.AverageRoundtripTime.CompareTo(p2.QualityOfService.AverageRoundtripTime));


            foreach (AvailableNetworkSession AvailableSession in availableSessionsSorting)
            {
                // Make sure there are spots.
                if (AvailableSession.OpenPublicGamerSlots >= Gamer.SignedInGamers.Count)
                {

                    // If 3 players are joining and the session already has 12 gamers, that is a bug.
                    // So it skips that session.
                    if ((AvailableSession.CurrentGamerCount == 12 && Gamer.SignedInGamers.Count == 3) == false)
                    {
                        // A session qualifies when its open public slots cover every profile
                        // signed in on this machine, counted from Gamer.SignedInGamers and not
                        // from localGamersPlaying. It must also not be the case of 12 gamers
                        // present with 3 joining, which CheckForTeamError also rejects. A
                        // BeginJoin that throws is ignored and the next session is tried. The
                        // first join that starts ends the method, and JoinNetworkSession continues
                        // from there.
                        try
                        {
                            object asyncState = ("Joining Network Session");

                            NetworkSession.BeginJoin(AvailableSession, new AsyncCallback(JoinNetworkSession), asyncState);
                            return;
                        }
                        catch
                        {
                        }
                    }
                }
            }

            // Since no games are available that we can join so we just make our own.
            NetworkSessionProperties networkSessionProperties = new NetworkSessionProperties();
            // When no session qualifies or none were found, this machine hosts a public
            // PlayerMatch with the same sizes as a private Live game. It then hands over the
            // gamers and activates Start, as the synchronous paths in GamersSelected do.
            networkSessionProperties[(int)SessionProperty.GameMode] = (int)gameMode;
            networkSessionProperties[(int)SessionProperty.PrivateGame] = 0;

            NetworkComponent.Create(ScreenManager, NetworkSession.Create(NetworkSessionType.PlayerMatch,
                    ScreenManager.MaxLocalGamers, ScreenManager.MaxGamers[gameMode], 0, networkSessionProperties));
            NetworkComponent.FindSessionComponent(ScreenManager.Game).LocalGamersPlaying = localGamersPlaying;
            SelectionItems[0].itemActivated();
        }

        /// <summary>
        /// Called when appropriate after a game creation or join invite is sent in the Live game.
        /// </summary>
        /// <param name="result"></param>
        void JoinNetworkSession(IAsyncResult result)
        {
            // Serves as the callback for both BeginJoin and BeginJoinInvited, and gameSetup
            // decides which End method is called. Any exception from ending the join, from the
            // team check or from setting up the component goes to CrashedSession.
            try
            {
                NetworkSession networkSession;
                // Joined via an invite...
                if (gameSetup == GameSetupType.LiveInvite)
                {
                    // The invited session's PrivateGame property decides whether this machine now
                    // treats the game as private or public Live, both in this screen and in
                    // ScreenManager. If the property was never set, reading Value on the nullable
                    // throws and the catch below handles it.
                    networkSession = NetworkSession.EndJoinInvited(result);

                    // Take over whether the invited session is private or not.
                    if (networkSession.SessionProperties[(int)SessionProperty.PrivateGame].Value == 1)
                    {
                        gameSetup = GameSetupType.LivePrivate;
                        ScreenManager.GameSetupType_t = GameSetupType.LivePrivate;
                    }
                    else
                    {
                        gameSetup = GameSetupType.LiveGame;
                        ScreenManager.GameSetupType_t = GameSetupType.LiveGame;
                    }
                }
                else
                {
                    networkSession = NetworkSession.EndJoin(result);
                }

                // Team Error Check for bug.
                if (CheckForTeamError(networkSession) == true)
                {
                    // SessionFull is set on purpose so that CrashedSession in the catch below
                    // handles this layout as a join failure. The session from EndJoin is left
                    // first.
                    networkSession.Dispose();
                    NetworkSessionJoinException e = new NetworkSessionJoinException();

                    // This is sent to the catch and generates a team queue error specifically.
                    e.JoinError = NetworkSessionJoinError.SessionFull;
                    throw e;
                }

                // After a successful join, CreateGame receives the setup, which an invite may have
                // just changed. The component then wraps the session and Start is activated.
                CreateGame game = ((CreateGame)MenuScreenList_t["CreateGame"]);
                game.GameSetup = gameSetup;

                NetworkComponent.Create(ScreenManager, networkSession);

                SelectionItems[0].itemActivated();

                // End all the popups.
                SaveGameWarning saveGameMenu = ((SaveGameWarning)ScreenManager.PopupList["SaveGameWarning"]);
                // The popup is closed here only when the join succeeds; the catch below does not
                // touch it.
                saveGameMenu.TheCurrentScreenState = CurrentScreenState.Closing;
            }
            catch (Exception e)
            {
                NetworkComponent.CrashedSession(e, ScreenManager,
                    CurrentManager, gameSetup);
            }
        }

        /// <summary>
        /// Checks for a Team Error.
        /// </summary>
        /// <param name="session"></param>
        /// <returns></returns>
        public bool CheckForTeamError(NetworkSession session)
        {
            // Returns true only when the session holds exactly 12 gamers, 3 of them local, and
            // every machine has exactly 3 gamers, which means four machines of three. Machines
            // with 3, 3, 3 and 3 gamers give true, while 3, 3, 2 and 4 give false at the machine
            // with 2. Any other total or local count returns false at once.
            if (session.AllGamers.Count == 12 && session.LocalGamers.Count == 3)
            {
                // Each distinct machine is collected once. Several gamers share a machine, and the
                // Contains check keeps the repeats out.
                List<NetworkMachine> machinesToCheck = new List<NetworkMachine>();
                foreach (NetworkGamer networkGamer in session.AllGamers)
                {
                    if (machinesToCheck.Contains(networkGamer.Machine) == false)
                    {
                        machinesToCheck.Add(networkGamer.Machine);
                    }
                }
                foreach (NetworkMachine netMach in machinesToCheck)
                {
                    if (netMach.Gamers.Count != 3)
                    {
                        return false;
                    }
                }
                return true;
            }
            else
            {
                return false;
            }
        }
    }
}
