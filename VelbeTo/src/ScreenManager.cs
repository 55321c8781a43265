using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Net;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.GamerServices;

namespace VelbeTo
{
    /// <summary>
    /// Owns the stack of screen managers and the named popup screens. Each frame it checks trial
    /// status, handles input and updates, then draws the screens and, last, the popup layer over
    /// them.
    /// </summary>
    public class ScreenManager : DrawableGameComponent
    {
        private KeyboardInput keyboardInput;
        private List<Manager> screens;   

        /// <summary>
        /// Seeded from the current trial status so that the first Update sees no change and does
        /// not force a second menu reload.
        /// </summary>
        private bool isTrialGame = Guide.IsTrialMode;
        private bool wasTrialGame;

        // Check if everything has been loaded
        private bool loaded = false;

        // Keeps track of whether someone is playing a network game
        private bool networkGameActive = false;

        // Check if there is a controller is connected to your console
        private bool[] controllerConnected;

        // Check is popup is enable or not
        private bool popup = false;

        // Intro sequence
        private bool introOver = false;

        // Popup screens, looked up by name
        private Dictionary<string, GameScreen> popupList;

        /// <summary>
        /// Volumes run from 0 to 100 in steps of 10, set by the volume popup. Both start at 70.
        /// </summary>
        private int audioMusicVolume = 70;
        private int audioSFxVolume = 70;

        // Keeps track of the game's GameTime
        private GameTime gameTime = new GameTime();

        // Keeps track of how many gamers are allowed per game type
        private Dictionary<GameMode, int> maxGamers;
        /// <summary>
        /// Matches the four gamepad slots polled in Update.
        /// </summary>
        private int maxLocalGamers = 4;

        // Keeps track of whether the entry screen should be skipped
        private bool skipEntryScreen;

        // Keeps track of game type selected
        private GameSetupType gameSetupType;

        // Used to restart from same map if necessary
        private string currentMap;
        /// <summary>
        /// Set on the first Update, so the startup check for trial mode runs only once.
        /// </summary>
        private bool initialized;

        public ScreenManager(Game game)
            : base(game)
        {
            // Screens are inserted at index 0, so the newest manager is updated and drawn first.
            screens = new List<Manager>();
            keyboardInput = new KeyboardInput(this);
            controllerConnected = new bool[4];

            // These are per-mode session limits. A mode with no entry here throws
            // KeyNotFoundException when looked up through MaxGamers.
            maxGamers = new Dictionary<GameMode, int>();
            maxGamers.Add(GameMode.FirstToGo, 16);
            maxGamers.Add(GameMode.Survival, 8);
            maxGamers.Add(GameMode.Tutorial, 4);

            // A static event, so this handler stays attached for the life of the process.
            NetworkSession.InviteAccepted += InviteAccepted;
        }

        /// <summary>
        /// Builds a fresh menu screen set that shares one dictionary, so each screen can find the
        /// others by name. Only the entry screen is handed this manager.
        /// </summary>
        public void CreateMenu()
        {
            Dictionary<string, GameScreen> screenList = new Dictionary<string, GameScreen>();
            MainMenuEntry mainMenuEntryScreen;
            mainMenuEntryScreen = new MainMenuEntry(screenList);
            screenList.Add("MainMenuEntry", mainMenuEntryScreen);
            screenList.Add("MenuBackground", new MenuBackground(screenList));
            screenList.Add("StartButton", new StartButton(screenList));
            screenList.Add("Multiplayer", new Multiplayer(screenList));
            screenList.Add("Options", new Options(screenList));
            screenList.Add("XboxLive", new XboxLive(screenList));
            screenList.Add("SystemLink", new SystemLink(screenList));
            screenList.Add("MainMenu", new MainMenu(screenList));
            screenList.Add("MenuAudio", new MenuAudio());
            // Host Game Screens
            screenList.Add("GameTypeSelection", new GameTypeSelection(screenList));
            screenList.Add("CreateGame", new CreateGame(screenList));
            // Join Game Screens
            screenList.Add("JoinGameSignIn", new JoinGameSignIn(screenList));
            screenList.Add("SearchLocalGames", new SearchLocalGames(screenList));
            // PlayerTable Screen
            screenList.Add("PlayerTable", new PlayerTable(screenList));
            screenList.Add("PlayerInfo", new PlayerInfo(screenList));
            screenList.Add("TeamSelectionScreen", new TeamSelectionScreen(screenList));
            screenList.Add("ProfileEditScreen", new ProfileEditScreen(screenList));
            mainMenuEntryScreen.ScreenManager = this;
            // Before LoadContent has run, content is loaded later by the loop in LoadContent.
            // After that, a newly created manager has to load itself here.
            if (Loaded) mainMenuEntryScreen.LoadContent(); // HACK HACK HACK
        }

        /// <summary>
        /// Builds the game screen set for the given map. It follows the same loading rule as
        /// CreateMenu.
        /// </summary>
        public void CreateGame(string mapName)
        {
            Dictionary<string, GameScreen> screenList = new Dictionary<string, GameScreen>();
            GameManager gameScreen;
            gameScreen = new GameManager(screenList);
            screenList.Add("GameManager", gameScreen);
            screenList.Add("GameAudio", new GameAudio());
            screenList.Add("GameCore", new RabbitsVsSheep(screenList, mapName));
            gameScreen.ScreenManager = this;
            if (Loaded) gameScreen.LoadContent(); // HACK HACK HACK
        }

        /// <summary>
        /// PopupList must be assigned before this runs, or the popup lookup throws. Resetting
        /// elapsed time keeps the load time from counting as one long frame.
        /// </summary>
        protected override void LoadContent()
        {
            loaded = true;
            ContentManager content = Game.Content;

            // Initialize Popup
            popupList["PopupInitializer"].LoadContent();

            foreach (GameScreen screen in screens)
                screen.LoadContent();

            this.Game.ResetElapsedTime();
        }

        /// <summary>
        /// Unloads the popup layer and every screen, then empties the list. Screens must be
        /// recreated before they are used again.
        /// </summary>
        protected override void UnloadContent()
        {
            popupList["PopupInitializer"].UnloadContent();

            foreach (GameScreen screen in screens)
                screen.UnloadContent();

            screens.Clear();
        }

        public override void Initialize()
        {
            base.Initialize();
        }

        public override void Update(GameTime gameTime)
        {
            if (!initialized)
            {
                // Starting in trial mode forces a fresh menu once, through the same path used when
                // trial status changes; otherwise the first menu is created here, once loaded.
                if (Guide.IsTrialMode)
                    ForceLoadMenu();
                else
                    CreateMenu();

                initialized = true;
            }

            this.gameTime = gameTime;

            // The status is sampled every frame. Either change, trial to full or full to trial,
            // tears down the current screens.
            wasTrialGame = isTrialGame;
            isTrialGame = Guide.IsTrialMode;

            // If we change from or to a trial mode, force back to main menu.
            if ((isTrialGame && !wasTrialGame) ||
                (!isTrialGame && wasTrialGame))
            {
                ForceLoadMenu();
            }

            if (Guide.IsTrialMode)
            {
                // The trial expired popup is added once after 6.5 minutes of total game time. The
                // Contains check keeps it from being stacked every frame.
                if (gameTime.TotalGameTime >= TimeSpan.FromMinutes(6.5) &&
                    !popupList["TrialExpired"].CurrentManager.Screens.Contains(popupList["TrialExpired"]))
                {
                    popupList["TrialExpired"].CurrentManager.AddScreen(popupList["TrialExpired"]);
                }
            }

            // Once the intro is over, a signed-out console keeps prompting for one profile
            // whenever the Guide is closed.
            if (Gamer.SignedInGamers.Count == 0 && !Guide.IsVisible && introOver)
            {
                Guide.ShowSignIn(1, false);
            }

            CheckForNetworkGame();
            keyboardInput.Update();

            /*********************** HANDLE AND UPDATE POPUP SCREEN ***********************/
            // Handle input and update
            popupList["PopupInitializer"].HandleInput(keyboardInput);
            popupList["PopupInitializer"].Update(gameTime);
            PopupInitializer tempPopupInitializer = (PopupInitializer)popupList["PopupInitializer"];

            // Each of the four pads can open the pause popup. The pad that pressed Start becomes
            // the popup's active player.
            for (int i = 0; i < 4; i++)
            {
                // Enable the popup menu for gameplay
                if (keyboardInput.ButtonPressed((PlayerIndex)i, Buttons.Start) == true)
                {
                    // Pausing is allowed only when no menu screen is loaded and no popup is
                    // already showing.
                    if (!CheckForMenu() && !popup)
                    {
                        tempPopupInitializer.ActiveIndex = (PlayerIndex)i;
                        popupList["StartMenuPopup"].CurrentManager.AddScreen(popupList["StartMenuPopup"]);
                    }
                }
            }

            // Stop all controller vibration while a popup is shown
            if (popup)
            {
                // Clears rumble on all four pads every frame while a popup is up, so vibration set
                // during gameplay does not continue under it.
                for (int i = 0; i < 4; ++i)
                {
                    GamePad.SetVibration((PlayerIndex)i, 0, 0);
                }
            }
            /*********************** END OF HANDLE AND UPDATE POPUP SCREEN ***********************/
            // A copy is walked because HandleInput may add or remove screens. A screen inserted at
            // index 0 would shift the others down, so a screen could be handled twice or skipped
            // in that frame; a screen removed meanwhile is left out.
            foreach (Manager screen in screens.ToArray())
            {
                if (screen.TheCurrentScreenState == CurrentScreenState.Active &&
                    Game.IsActive && !popup && screens.Contains(screen))
                {
                    screen.HandleInput(keyboardInput);
                }
            }


            foreach (Manager screen in screens.ToArray())
            {
                // A network game keeps updating while paused or in the background, so remote
                // players stay in sync. The condition reads as (IsActive and no popup) or
                // networkGameActive.
                if ((Game.IsActive && !popup || networkGameActive) && screens.Contains(screen))
                {
                    screen.Update(gameTime);
                }
            }


            //update each screens audio mananger
            foreach (Manager manager in screens)
                if (manager.Audio != null) manager.Audio.Update(gameTime);
        }

        public override void Draw(GameTime gameTime)
        {
            for (int i = 0; i < screens.Count; i++)
            {
                screens[i].Draw(gameTime);
            }

            // The popup layer is drawn after all screens so it appears on top.
            if (popup)
            {
                popupList["PopupInitializer"].Draw(gameTime);
            }
        }

        /// <summary>
        /// New managers go to the front of the list.
        /// </summary>
        public void AddScreen(Manager screen)
        {
            screens.Insert(0, screen);
        }

        public void RemoveScreen(Manager screen)
        {
            // Resets the state to Opening so the screen transitions in again if it is added back
            // later.
            screen.TheCurrentScreenState = CurrentScreenState.Opening;
            screen.UnloadContent();
            screens.Remove(screen);
        }

        /// <summary>
        /// Removes every top-level screen. If one of them owns "GameCore", it also unloads that
        /// manager's child screens and clears its audio.
        /// </summary>
        public void UnloadGameContent()
        {
            GameManager gameManager = null;

            // Iterate backwards through all screens to grab the game manager, since each one is removed.
            for (int i = GetScreens.Count - 1; i >= 0; --i)
            {
                if (GetScreens[i].ScreenList.ContainsKey("GameCore"))
                {
                    gameManager = (GameManager)GetScreens[i];
                }

                // Remove the screen. No sense in keeping a menu screen alive once
                // in game.
                RemoveScreen(GetScreens[i]);
            }

            // Do nothing if the game manager doesn't exists.
            if (gameManager == null)
                return;

            // Remove all game specific screens
            for (int i = gameManager.Screens.Count - 1; i >= 0; i--)
            {
                gameManager.Screens[i].UnloadContent();
                gameManager.RemoveScreen(gameManager.Screens[i]);
            }

            // Finally, unload the main game manager.
            gameManager.UnloadContent();

            // Clear all game audio
            GameAudio gameAudio = (GameAudio)gameManager.Audio;
            gameAudio.ClearAudio();
        }

        /// <summary>
        /// Returns to a fresh menu from any state. It clears the game, the menu audio, all screens
        /// and popups, and disposes any network session. The intro flag is reset, so the sign-in
        /// prompt waits for the intro again.
        /// </summary>
        public void ForceLoadMenu()
        {
            // Only the newest MainMenuEntry has its audio cleared, before all screens are removed.
            for (int i = screens.Count - 1; i >= 0; i--)
            {
                if (screens[i].GetType() == typeof(MainMenuEntry))
                {
                    MenuAudio menuAudio = (MenuAudio)screens[i].Audio;
                    menuAudio.ClearAudio();
                    break;
                }
            }

            UnloadGameContent();

            for (int i = screens.Count - 1; i >= 0; i--)
            {
                RemoveScreen(screens[i]);
            }

            // Clear all Popup screens
            PopupInitializer popupManager = (PopupInitializer) popupList["PopupInitializer"];
            for (int i = popupManager.Screens.Count - 1; i >= 0; i--)
            {
                popupManager.RemoveScreen(popupManager.Screens[i]);
            }

            // Shutdown any network components.
            NetworkComponent session = NetworkComponent.FindSessionComponent(Game);
            if (session != null)
            {
                session.Dispose();
            }

            introOver = false;

            CreateMenu();
        }

        /// <summary>
        /// Checks to see if we are in a Network game.
        /// </summary>
        private void CheckForNetworkGame()
        {
            // A session counts as a network game only when it has remote gamers. A local-only
            // session leaves this false.
            networkGameActive = false;
            NetworkComponent net = NetworkComponent.FindSessionComponent(Game);
            if(net != null && net.TheNetworkSession.RemoteGamers.Count > 0)
            {
                networkGameActive = true;
            }
        }

        /// <summary>
        /// Returns true when a MainMenuEntry screen is present, meaning the player is in the menus
        /// rather than in a game.
        /// </summary>
        public bool CheckForMenu()
        {
            bool menuFound = false;

            foreach (GameScreen screen in screens)
            {
                if (screen.GetType().Name == "MainMenuEntry")
                {
                    menuFound = true;
                    break;
                }
            }

            return menuFound;
        }

        /// <summary>
        /// Accepting an invite drops whatever is running. The flags are set before the reload so
        /// the new menu skips its entry screen and uses the invite setup.
        /// </summary>
        private void InviteAccepted(object sender, InviteAcceptedEventArgs e)
        {
            // Load the main menu.
            SkipEntryScreen = true;
            GameSetupType_t = GameSetupType.LiveInvite;

            ForceLoadMenu();
        }

        public List<Manager> GetScreens
        {
            get { return screens; }
        }

        public PlayerIndex ActivePlayer
        {
            get { return keyboardInput.ActivePlayer; }
        }

        public Dictionary<string, GameScreen> PopupList
        {
            get { return popupList; }
            set { popupList = value; }
        }

        public bool[] ControllerConnected
        {
            get { return controllerConnected; }
            set { controllerConnected = value; }
        }

        public bool NetworkGameActive
        {
            get { return networkGameActive; }
        }

        public bool TrialGame
        {
            get { return isTrialGame; }
        }

        public bool Loaded
        {
            get { return loaded; }
        }

        public bool IntroOver
        {
            get { return introOver; }
            set { introOver = value; }
        }

        public bool Popup
        {
            get { return popup; }
            set { popup = value; }
        }

        public int MusicVolume
        {
            get { return audioMusicVolume; }
            set { audioMusicVolume = value; }
        }

        public int SoundEffectsVolume
        {
            get { return audioSFxVolume; }
            set { audioSFxVolume = value; }
        }

        public GameTime CurrentGameTime
        {
            get { return gameTime; }
        }

        public Dictionary<GameMode, int> MaxGamers
        {
            get { return maxGamers; }
        }

        public int MaxLocalGamers
        {
            get { return maxLocalGamers; }
        }

        public bool SkipEntryScreen
        {
            get { return skipEntryScreen; }
            set { skipEntryScreen = value; }
        }

        public GameSetupType GameSetupType_t
        {
            get { return gameSetupType; }
            set { gameSetupType = value; }
        }

        public string CurrentMap
        {
            get { return currentMap; }
            set { currentMap = value; }
        }

    }
}
