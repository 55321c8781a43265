/*
 * Runs the lobby screen where local players pick characters, the host picks a map and the round
 * gets started. Update keeps the PlayerTable, PlayerInfo and ProfileEditScreen companion screens
 * in step with this screen's state, runs the host's countdown in Live games, and gives each local
 * gamer's PlayerTag a known character. HandleInput reads each pad: Y toggles readiness, X cycles
 * characters, B leaves the session, and the shoulder buttons let the host cycle maps outside Live
 * games. Draw shows the title, map preview and one row per local gamer. LoadContent must run
 * first, because it fills the map and character lists the other methods index, and networkComp is
 * only refreshed in Update.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Net;
namespace VelbeTo
{
    #region CreateGame
    /// <summary>
    /// A MenuItem screen built from the shared screen dictionary, which it also uses to reach its
    /// companion screens by the keys "PlayerTable", "PlayerInfo", "ProfileEditScreen" and
    /// "TeamSelectionScreen".
    /// </summary>
    class CreateGame : MenuItem
    {
        #region Fields
        /// <summary>
        /// Both are borrowed from CurrentManager in LoadContent rather than created here.
        /// </summary>
        SpriteFont spriteFont;
        SpriteBatch spriteBatch;

        /// <summary>
        /// Decides which branches run: Live games get the automatic countdown, while the other
        /// setups use the ready flags and host map cycling.
        /// </summary>
        private GameSetupType gameSetup;

        /// <summary>
        /// Map and character names in DataManager order; list position is what the shoulder buttons
        /// and CharCounter step through.
        /// </summary>
        List<string> mapList;
        List<string> characterList;
        /// <summary>
        /// One character index per gamepad slot, indexed by PlayerIndex (0 to 3); it selects both
        /// the character set on X and the portrait drawn for that pad.
        /// </summary>
        private int[] CharCounter;

        /// <summary>
        /// Textures keyed by the same names as mapList and characterList, so every name in the
        /// lists has a texture to draw.
        /// </summary>
        Dictionary<string, Texture2D> maps;
        Dictionary<string, Texture2D> characters;
        /// <summary>
        /// Plain texture stretched into tinted panels; it is assigned in LoadContent, so it holds
        /// nothing until a CreateGame has loaded its content.
        /// </summary>
        public static Texture2D blank;
        string mapSelected;
        /// <summary>
        /// Looked up again at the start of every Update; HandleInput and Draw use whatever the
        /// latest Update found, including null when no session exists.
        /// </summary>
        NetworkComponent networkComp;

        //setup button icon textures
        Texture2D yButton;
        Texture2D xButton;
        Texture2D leftShoulder;
        Texture2D rightShoulder;
        #region Properties

        /// <summary>
        /// a public variable holding the cuttent setup type: <para></para>
        /// None, used for when we are selecting the setup mode, the data isn't set yet<para></para>
        /// SplitScreen, we know there are no remote gamers involved<para></para>
        /// LiveGame, We know there are no local gamers because they would be using splitscreen
        /// </summary>
        public GameSetupType GameSetup
        {
            protected internal get { return gameSetup; }
            set { gameSetup = value; }
        }

        /// <summary>
        /// Accumulates frame time between countdown ticks of networkComp.GameStartTimer; it is
        /// reset to zero on each tick.
        /// </summary>
        TimeSpan gameStartTimer = TimeSpan.FromSeconds(0);
        #endregion
        #endregion

        /// <summary>
        /// Transitions take one second each way; all collections start empty and are filled by
        /// LoadContent.
        /// </summary>
        public CreateGame( Dictionary<string, GameScreen> MenuScreenList)
            : base( MenuScreenList)
        {
            this.RequiredTransitionOnTime = TimeSpan.FromSeconds(1.0);
            this.RequiredTransitionOffTime = TimeSpan.FromSeconds(1.0);
            maps = new Dictionary<string, Texture2D>();
            characters = new Dictionary<string, Texture2D>();
            mapList = new List<string>(16);
            characterList = new List<string>();
            // Every pad begins on character index 0, the same default Update gives to gamers with
            // no known character.
            CharCounter = new int[4];

            for ( int i = 0; i < 4; i++)
            {
                CharCounter[i] = 0;
            }
            
        }



        /// <summary>
        /// Loads icons and fills the map and character tables; the base call comes first so Content
        /// and CurrentManager are available.
        /// </summary>
        public override void LoadContent()
        {
            base.LoadContent();

            spriteFont = CurrentManager.SpriteFont;
            spriteBatch = CurrentManager.SpriteBatch;

            blank = Content.Load<Texture2D>("blank");
            yButton = Content.Load<Texture2D>("ButtonImages\\xboxControllerButtonY");
            xButton = Content.Load<Texture2D>("ButtonImages\\xboxControllerButtonX");
            leftShoulder = Content.Load<Texture2D>("ButtonImages\\xboxControllerLeftShoulder");
            rightShoulder = Content.Load<Texture2D>("ButtonImages\\xboxControllerRightShoulder");
            // Each map's icon is read from MapIcons under the map's key, so a map without a
            // matching icon asset makes the load throw.
            foreach (KeyValuePair<string, ZombieGameEditor.Map> p in Game1.DataManager.Maps)
            {
                string mapName = "GameContent/Content/Maps/MapIcons/" + p.Key;
                maps.Add(p.Key, Content.Load<Texture2D>(mapName));
                mapList.Add(p.Key);
            }

            // Character portraits are looked up by the player's Name, while the dictionaries are
            // keyed by the entry key.
            foreach (KeyValuePair<string, ZombieGameEditor.Player> p in Game1.DataManager.Players)
            {
                characterList.Add(p.Key);
                characters.Add(p.Key, Content.Load<Texture2D>("CharacterProfilePics//" + p.Value.Name));
            }


            // The first map is the default selection; with no maps in DataManager, this index
            // throws.
            mapSelected = mapList[0];

        }

        /// <summary>
        /// Syncs companion screens, runs the Live countdown and repairs character choices, then
        /// calls the base update last.
        /// </summary>
        public override void Update(GameTime gametime)
        {
            networkComp = NetworkComponent.FindSessionComponent(ScreenManager.Game);
            PlayerTable theTable = (PlayerTable)MenuScreenList_t["PlayerTable"];
            // The player table opens alongside this screen once it is active and receives the same
            // setup type so both screens take the same branches.
            if(TheCurrentScreenState == CurrentScreenState.Active && CurrentManager.Screens.Contains(theTable) ==false)
            {
                theTable.GameSetup = gameSetup;
                theTable.CurrentManager.AddScreen(theTable);
            }
            // Closing cascades: when this screen closes, the table, info and profile-edit screens
            // are set to Closing too.
            if(TheCurrentScreenState == CurrentScreenState.Closing && theTable.TheCurrentScreenState != CurrentScreenState.Closing && CurrentManager.Screens.Contains(theTable))
            {
                theTable.TheCurrentScreenState = CurrentScreenState.Closing;
            }

            PlayerInfo theInfo = (PlayerInfo)MenuScreenList_t["PlayerInfo"];
            if (TheCurrentScreenState == CurrentScreenState.Closing && CurrentManager.Screens.Contains(theInfo))
            {
                theInfo.TheCurrentScreenState = CurrentScreenState.Closing;
            }

            // Only the host of a Live game drives the map broadcast and the start countdown.
            if((gameSetup == GameSetupType.LiveGame) && networkComp != null && networkComp.TheNetworkSession.IsHost )
            {
                // The map the lobby shows is the round's map, handed on as the other setups hand it on.
                if (ScreenManager.CurrentMap != mapSelected)
                    NetworkPacket.MapChange(networkComp.TheNetworkSession.LocalGamers[0], mapSelected);
                ScreenManager.CurrentMap = mapSelected;
                // With more than eight slots the countdown waits until at least one remote gamer
                // has joined; smaller sessions count down at once.
                if(networkComp.TheNetworkSession.MaxGamers <=8 || 
                    (networkComp.TheNetworkSession.IsHost && networkComp.TheNetworkSession.MaxGamers > 8 && networkComp.TheNetworkSession.RemoteGamers.Count >0))
                {
                    // Time builds up across frames; at 60 frames a second each step adds about
                    // 16.7 ms, so the tick fires on the frame where the total passes 1.0 s.
                    gameStartTimer += gametime.ElapsedGameTime;
                    if(gameStartTimer > TimeSpan.FromSeconds(1.0))
                    {
                        // One whole count is removed per tick, and the new value is sent from the
                        // first local gamer only when that gamer is the host; the loop ends after
                        // the first gamer either way.
                        networkComp.GameStartTimer--;
                        foreach(LocalNetworkGamer local in networkComp.TheNetworkSession.LocalGamers)
                        {
                            if(!local.IsHost)
                            {
                                break;
                            }
                            NetworkPacket.GameStartTimer(local, networkComp.GameStartTimer);
                            break;
                        }
                      
                        // Resetting to zero drops the part over one second, so each tick takes at
                        // least a full second.
                        gameStartTimer = TimeSpan.FromSeconds(0);
                    }
                    // StartGame is called only while the session is still in the Lobby state, so
                    // it does not run again once play has begun.
                    if(networkComp.GameStartTimer <=0 && networkComp.TheNetworkSession.SessionState == NetworkSessionState.Lobby)
                    {
                        networkComp.TheNetworkSession.StartGame();
                    }
                }
            }

            if (TheCurrentScreenState == CurrentScreenState.Closing && CurrentManager.Screens.Contains(MenuScreenList_t["ProfileEditScreen"]))
                MenuScreenList_t["ProfileEditScreen"].TheCurrentScreenState = CurrentScreenState.Closing;

            // When ProfileEditScreen has gone, this hidden screen comes back to Active.
            if (TheCurrentScreenState == CurrentScreenState.Hidden && CurrentManager.Screens.Contains(MenuScreenList_t["ProfileEditScreen"]) == false)
                TheCurrentScreenState = CurrentScreenState.Active;


            //If ProfileEditScreen is active we want these hidden. if it is Hidden we want it active, During transition we want non-active.
            if (CurrentManager.Screens.Contains(theTable) && theTable.TheCurrentScreenState == CurrentScreenState.Hidden
                 && CurrentManager.Screens.Contains(MenuScreenList_t["ProfileEditScreen"]) == false)
                theTable.TheCurrentScreenState = CurrentScreenState.Active;

            if (CurrentManager.Screens.Contains(theTable) && theTable.TheCurrentScreenState == CurrentScreenState.Active &&
                CurrentManager.Screens.Contains(MenuScreenList_t["ProfileEditScreen"]) == true)
                theTable.TheCurrentScreenState = CurrentScreenState.Hidden;


            if (CurrentManager.Screens.Contains(theInfo) && theInfo.TheCurrentScreenState == CurrentScreenState.Hidden &&
                 CurrentManager.Screens.Contains(MenuScreenList_t["ProfileEditScreen"]) == false)
                theInfo.TheCurrentScreenState = CurrentScreenState.Active;

            if (CurrentManager.Screens.Contains(theInfo) && theInfo.TheCurrentScreenState == CurrentScreenState.Active &&
                CurrentManager.Screens.Contains(MenuScreenList_t["ProfileEditScreen"]) == true)
                theInfo.TheCurrentScreenState = CurrentScreenState.Hidden;

          

            if (networkComp != null)
            {
                foreach (LocalNetworkGamer player in networkComp.TheNetworkSession.LocalGamers)
                {
                        // Both the signed-in gamer's Tag and the network gamer's Tag hold a
                        // PlayerTag. Each one without a known character (none yet, or a new
                        // profile's placeholder) gets the first character as a default, so
                        // characterList must not be empty. Each cast throws if the Tag holds
                        // anything other than a PlayerTag.
                        PlayerTag thePlayer = (PlayerTag)player.SignedInGamer.Tag;
                        if (!characterList.Contains(thePlayer.Character))
                        {
                            thePlayer.Character = characterList[0];
                        }

                        thePlayer = (PlayerTag)player.Tag;
                        if (!characterList.Contains(thePlayer.Character))
                        {
                            thePlayer.Character = characterList[0];
                        }
                }
            }
            
            base.Update(gametime);

        }
        /// <summary>
        /// Reads input for every local pad; the base input runs first, then readiness, character,
        /// leave and map handling in that order.
        /// </summary>
        public override void HandleInput(KeyboardInput keyboardInput)
        {
            base.HandleInput(keyboardInput);

            // Ready flags are used only outside Live games, where the countdown starts the round
            // instead.
            if ( networkComp != null && gameSetup != GameSetupType.LiveGame)
            {
                for (int i = 0; i < networkComp.LocalGamersPlaying.Count; i++)
                {
                    for (int j = 0; j < networkComp.TheNetworkSession.LocalGamers.Count; j++)
                    {
                        // Players are matched between LocalGamersPlaying and the session's
                        // LocalGamers by gamertag. The ready flag flips when Y is pressed.
                        if (networkComp.TheNetworkSession.LocalGamers[j].Gamertag == networkComp.LocalGamersPlaying[i].Gamertag &&
                            keyboardInput.ButtonPressed(networkComp.LocalGamersPlaying[i].PlayerIndex, Buttons.Y) == true)
                        {
                            if (networkComp.TheNetworkSession.LocalGamers[j].IsReady == false)
                            {
                                networkComp.TheNetworkSession.LocalGamers[j].IsReady = true;
                                break;
                            }

                            else if (networkComp.TheNetworkSession.LocalGamers[j].IsReady == true)
                            {
                                networkComp.TheNetworkSession.LocalGamers[j].IsReady = false;
                                break;
                            }
                        }
                    }
                }
                // AllReady stays true when there are no matched players, so an empty
                // LocalGamersPlaying counts as everyone ready.
                bool AllReady = true;
                for (int i = 0; i < networkComp.LocalGamersPlaying.Count; i++)
                {
                    for (int j = 0; j < networkComp.TheNetworkSession.LocalGamers.Count; j++)
                    {
                        if(networkComp.TheNetworkSession.LocalGamers[j].Gamertag == networkComp.LocalGamersPlaying[i].Gamertag)
                        {
                            if(!networkComp.TheNetworkSession.LocalGamers[j].IsReady)
                            {
                                AllReady = false;
                                break;
                            }
                        }
                    }
                }

                if (AllReady)
                {
                    // Sessions with more than eight slots go to team selection once a remote gamer
                    // is present; with no remote gamers yet, nothing happens.
                    if (networkComp.TheNetworkSession.MaxGamers > 8 && networkComp.TheNetworkSession.RemoteGamers.Count != 0)
                    {
                        TheCurrentScreenState = CurrentScreenState.Closing;
                        MenuScreenList_t["TeamSelectionScreen"].CurrentManager.AddScreen(MenuScreenList_t["TeamSelectionScreen"]);
                    }
                    else if (networkComp.TheNetworkSession.MaxGamers <= 8 && networkComp.TheNetworkSession.SessionState != NetworkSessionState.Playing)
                    {
                        // Smaller sessions start straight away, unless the session is already
                        // Playing.
                        networkComp.TheNetworkSession.StartGame();
                    }
                }
            }


            if (networkComp != null)
            {
                foreach (SignedInGamer player in networkComp.LocalGamersPlaying)
                {
                    if (keyboardInput.ButtonPressed(player.PlayerIndex, Buttons.X) == true)
                    {
                        // The branch runs when X is pressed. CharCounter is
                        // indexed by PlayerIndex, 0 to 3, which matches the four-slot array.
                        PlayerTag thePlayer = (PlayerTag)player.Tag;
                        //increase the counter
                        CharCounter[(int)player.PlayerIndex] = CharCounter[(int)player.PlayerIndex] + 1;

                        //if this has gonne outside the range, clamp max back to min
                        if (CharCounter[(int)player.PlayerIndex] >= characterList.Count)
                        {
                            // Example: with three characters, a counter at 2 becomes 3, which is
                            // not below 3, so it returns to 0.
                            CharCounter[(int)player.PlayerIndex] = 0;
                        }

                        // The choice is written only to the signed-in gamer's PlayerTag; Update
                        // then checks it against characterList.
                        thePlayer.Character = characterList[CharCounter[(int)player.PlayerIndex]];
                    }
                }
            }

            // Each of the four pad slots is tested; B leaves the session only for a pad owned by a
            // playing local gamer, and only while PlayerInfo is not on screen.
            for (int i = 0; i < 4; i++)
            {
                bool playerActive = false;

                // The null test sits in the loop condition, so with no network component no pad
                // counts as active.
                for (int j = 0; networkComp != null && j < networkComp.LocalGamersPlaying.Count; j++)
                {
                    if ((int)networkComp.LocalGamersPlaying[j].PlayerIndex == i)
                    {
                        playerActive = true;
                        break;
                    }
                }

                if ((keyboardInput.ButtonPressed(((PlayerIndex)i), Buttons.B) == true
                    && !CurrentManager.Screens.Contains(MenuScreenList_t["PlayerInfo"])) &&
                    playerActive)
                {
                    NetworkComponent.LeaveSession(ScreenManager, (PlayerIndex)i);
                }
            }

            // Only the host picks the map, and only outside Live games.
            if (networkComp != null && networkComp.TheNetworkSession.IsHost && gameSetup != GameSetupType.LiveGame)
            {
                for (int i = 0; i < 4; i++)
                {
                    bool playerActive = false;

                    for (int j = 0; j < networkComp.LocalGamersPlaying.Count; j++)
                    {
                        if ((int)networkComp.LocalGamersPlaying[j].PlayerIndex == i)
                        {
                            playerActive = true;
                            break;
                        }
                    }

                    if (keyboardInput.ButtonPressed(((PlayerIndex)i), Buttons.RightShoulder) == true && playerActive)
                    {
                        // The right shoulder moves to the next map, and from the last map wraps to
                        // the first; e.g. with maps A, B, C and C selected, A is picked.
                        for (int j = 0; j < mapList.Count; j++)
                        {
                            if (mapList[j] == mapSelected )
                            {
                                if (j == mapList.Count - 1)
                                {
                                    mapSelected = mapList[0];
                                    break;
                                }
                                mapSelected = mapList[j + 1];
                                break;
                            }
                        }


                    }

                    // The left shoulder searches from the end and moves to the previous map,
                    // wrapping from the first to the last.
                    if (keyboardInput.ButtonPressed(((PlayerIndex)i), Buttons.LeftShoulder) == true && playerActive)
                    {
                        // Each pad's press is handled in its own pass of the outer loop, so two
                        // pads pressing in one frame move the selection twice.
                        for (int j = mapList.Count - 1; j >= 0; j--)
                        {
                            if (mapList[j] == mapSelected)
                            {
                                if (j == 0)
                                {
                                    mapSelected = mapList[mapList.Count - 1];
                                    break;
                                }
                                mapSelected = mapList[j - 1];
                                break;
                            }
                            
                        }
                    }

                    // The chosen map is written back on every pass of the loop, so ScreenManager
                    // always holds the current selection; the other machines hear of a change.
                    if (ScreenManager.CurrentMap != mapSelected)
                        NetworkPacket.MapChange(networkComp.TheNetworkSession.LocalGamers[0], mapSelected);
                    ScreenManager.CurrentMap = mapSelected;
                }
            }
         
    



        }
        /// <summary>
        /// Draws the screen; text alpha follows transitionMovementPercent, so the screen fades in
        /// and out with its transition.
        /// </summary>
        public override void Draw(GameTime gameTime)
        {
            base.Draw(gameTime);

            Viewport viewport = ScreenManager.GraphicsDevice.Viewport;
            Vector2 viewportSize = new Vector2(viewport.Width, viewport.Height);

            String title;
            float titleYLocation = 60;


            // The title names the session type that NetworkComponent reports for the current
            // setup.
            if (NetworkComponent.CurrentGameMode(gameSetup) == NetworkSessionType.Local)
                title = Strings.LocalGame;
            else if (NetworkComponent.CurrentGameMode(gameSetup) == NetworkSessionType.SystemLink)
                title = Strings.SystemLink;
            else
                title = Strings.XboxLive;
            Vector2 titleSize = spriteFont.MeasureString(title);
            Vector2 titlePosition = new Vector2((viewportSize.X - titleSize.X) / 2f, titleYLocation);

            spriteBatch.DrawString(spriteFont, title, titlePosition, new Color(Color.White, transitionMovementPercent / 100.0f), 0.0f, new Vector2(0.0f, 0.0f), 1.0f,
               SpriteEffects.None,  0.5f);
            // Live games show either a waiting message or the countdown value in the same spot.
            if (networkComp != null && gameSetup == GameSetupType.LiveGame)
            {
                // Large sessions with no remote gamers are still waiting, which matches the
                // condition Update uses before it starts counting.
                if (networkComp.TheNetworkSession.MaxGamers > 8 && networkComp.TheNetworkSession.RemoteGamers.Count == 0)
                {
                    spriteBatch.DrawString(spriteFont, Strings.WaitingOnPlayers, new Vector2(140, 100),
                       new Color(Color.White, transitionMovementPercent / 100.0f), 0.0f, new Vector2(0.0f, 0.0f), 0.8f, SpriteEffects.None, 0.5f);
                }
                else
                {
                    spriteBatch.DrawString(spriteFont, networkComp.GameStartTimer.ToString(), new Vector2(140, 100),
                       new Color(Color.White, transitionMovementPercent / 100.0f), 0.0f, new Vector2(0.0f, 0.0f), 1.0f, SpriteEffects.None, 0.5f);
                }
            }

            // The shoulder icons appear only when this machine's shoulder buttons change the map.
            if (gameSetup != GameSetupType.LiveGame && networkComp != null && networkComp.TheNetworkSession.IsHost)
            {
                spriteBatch.Draw(leftShoulder, new Vector2(140, 190), null, Color.White, 0.0f, new Vector2(0.0f, 0.0f), 0.5f, SpriteEffects.None, 0.5f);
                spriteBatch.Draw(rightShoulder, new Vector2(450, 190), null, Color.White, 0.0f, new Vector2(0.0f, 0.0f), 0.5f, SpriteEffects.None, 0.5f);
            }

            // Panels use half the text alpha (percent / 200), so at a full transition of 100 they
            // are drawn at 0.5 alpha.
            spriteBatch.Draw(blank, new Rectangle(130, 140, 460, 160), null, new Color(Color.Gray, transitionMovementPercent / 200.0f),
              0.0f, new Vector2(0.0f, 0.0f), SpriteEffects.None, 0.6f);

            spriteBatch.DrawString(spriteFont, Strings.Map + mapSelected, new Vector2(260, 150),  Color.White,
            0.0f, new Vector2(0.0f, 0.0f), 0.8f, SpriteEffects.None, 0.5f);

            // The preview comes from the maps table, so mapSelected must be one of the loaded map
            // names.
            spriteBatch.Draw(maps[mapSelected], new Rectangle(280, 190, 150, 100), null, Color.White, 0.0f, new Vector2(0.0f, 0.0f), SpriteEffects.None, 0.5f);

            spriteBatch.DrawString(spriteFont, Strings.PressXToChangeWeapons, new Vector2(140, 310),
                       new Color(Color.White, transitionMovementPercent / 100.0f), 0.0f, new Vector2(0.0f, 0.0f), 0.6f, SpriteEffects.None, 0.5f);

            spriteBatch.Draw(xButton, new Vector2(240, 300), null, Color.White, 0.0f, new Vector2(0.0f, 0.0f), 0.5f, SpriteEffects.None, 0.5f);
            //Draw the list of local gamers and their appropriate characters
            if (networkComp != null)
            {
                // Rows start at y 350 and each row is 86 pixels high, matching the portrait
                // height.
                int yValue = 350;

                for (int i = 0; i < networkComp.LocalGamersPlaying.Count; i++)
                {
                    for (int j = 0; j < networkComp.TheNetworkSession.LocalGamers.Count; j++)
                    {
                        if (networkComp.TheNetworkSession.LocalGamers[j].Gamertag == networkComp.LocalGamersPlaying[i].Gamertag)
                        {
                            PlayerTag thePlayer = (PlayerTag)networkComp.TheNetworkSession.LocalGamers[j].Tag;

                            // The portrait is chosen from the pad's CharCounter slot, reached
                            // through the gamer's PlayerIndex.
                            spriteBatch.Draw(characters[characterList[CharCounter[(int)networkComp.TheNetworkSession.LocalGamers[j].SignedInGamer.PlayerIndex]]],
                                new Rectangle(140, yValue, 150, 86), null, Color.White, 0.0f, new Vector2(0.0f, 0.0f),
                                SpriteEffects.None, 0.5f);

                            spriteBatch.DrawString(spriteFont, networkComp.TheNetworkSession.LocalGamers[j].Gamertag, new Vector2(310, yValue + 15),
                               Color.White, 0.0f, new Vector2(0.0f, 0.0f), 0.75f, SpriteEffects.None, 0.5f);

                            yValue = yValue + 86;
                            break;
                        }
                    }
                }
                // The backing panel grows with the rows: two gamers leave yValue at 522, giving a
                // height of 522 + 10 - 310 = 222; with none it is 50.
                spriteBatch.Draw(blank, new Rectangle(130, 310, 550, (yValue + 10) - 310), null, new Color(Color.Gray, transitionMovementPercent / 200.0f),
                0.0f, new Vector2(0.0f, 0.0f), SpriteEffects.None, 0.6f);
            }
            // The ready prompt shows only where Y readiness is used, matching the branch in
            // HandleInput.
            if (gameSetup != GameSetupType.LiveGame)
            {
                spriteBatch.DrawString(spriteFont, Strings.PressYWhenReady, new Vector2(720, 120),
                   new Color(Color.White, transitionMovementPercent / 100.0f), 0.0f, new Vector2(0.0f, 0.0f), 0.7f, SpriteEffects.None, 0.5f);

                spriteBatch.Draw(yButton, new Vector2(830, 110), null, Color.White, 0.0f, new Vector2(0.0f, 0.0f), 0.6f, SpriteEffects.None, 0.5f);
            }

      
        }
    }
    #endregion
}
