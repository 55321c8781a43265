using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Net;

namespace VelbeTo
{
    /// <summary>
    /// The popup layer: a manager whose screens are the popups, drawn over every other screen.
    /// Only the top popup takes input, and while any popup shows, ScreenManager.Popup is set so
    /// that the screens under it stop.
    /// </summary>
    public class PopupInitializer : Manager
    {
        // The pad that opened the popup
        private PlayerIndex activeIndex;

        #region === Constructors ===
        public PopupInitializer(Dictionary<string, GameScreen> PopupList)
            : base(PopupList)
        {
            this.SpriteFontName = @"menufont";
        }
        #endregion

        /// <summary>
        /// Builds every popup in one dictionary, with this manager under "PopupInitializer", and
        /// hands it to the screen manager, whose LoadContent then loads it. Each popup opens
        /// through this manager and draws with its font and sprite batch.
        /// </summary>
        public static void Load(ScreenManager screenManager)
        {
            Dictionary<string, GameScreen> popupList = new Dictionary<string, GameScreen>();
            PopupInitializer popupInitializer = new PopupInitializer(popupList);
            popupInitializer.ScreenManager = screenManager;

            popupList.Add("PopupInitializer", popupInitializer);
            popupList.Add("StartMenuPopup", new StartMenuPopup(popupList));
            popupList.Add("TrialExpired", new TrialExpired(popupList));
            popupList.Add("SaveGameWarning", new SaveGameWarning(popupList));
            popupList.Add("ControlsPopup", new ControlsPopup(popupList));
            popupList.Add("Credits", new Credits(popupList));
            popupList.Add("GameResults", new GameResults(popupList));
            popupList.Add("GameVolumePopup", new GameVolumePopup(popupList));
            popupList.Add("NetworkRestricted", new NetworkRestricted(popupList));
            popupList.Add("ControllerDisconnected", new ControllerDisconnected(popupList));

            foreach (GameScreen popup in popupList.Values)
            {
                popup.CurrentManager = popupInitializer;
            }

            screenManager.PopupList = popupList;
        }

        /// <summary>
        /// Input goes to the top popup only, so a box over another popup doesn't also trigger the
        /// one beneath.
        /// </summary>
        public override void HandleInput(KeyboardInput keyboardInput)
        {
            if (Screens.Count > 0 && Screens[0].TheCurrentScreenState == CurrentScreenState.Active)
            {
                Screens[0].HandleInput(keyboardInput);
            }
        }

        /// <summary>
        /// Shows ControllerDisconnected while the pad of a gamer playing a game is disconnected,
        /// and closes it when the pad is back; then tells the screen manager whether a popup
        /// shows.
        /// </summary>
        public override void Update(GameTime gametime)
        {
            base.Update(gametime);

            bool disconnected = false;
            NetworkComponent net = NetworkComponent.FindSessionComponent(ScreenManager.Game);
            if (net != null && net.TheNetworkSession.SessionState == NetworkSessionState.Playing)
            {
                foreach (SignedInGamer gamer in net.LocalGamersPlaying)
                {
                    if (!ScreenManager.ControllerConnected[(int)gamer.PlayerIndex])
                        disconnected = true;
                }
            }

            GameScreen controllerDisconnected = ScreenList["ControllerDisconnected"];
            if (disconnected && !Screens.Contains(controllerDisconnected))
            {
                AddScreen(controllerDisconnected);
            }
            else if (!disconnected && Screens.Contains(controllerDisconnected))
            {
                controllerDisconnected.TheCurrentScreenState = CurrentScreenState.Closing;
            }

            ScreenManager.Popup = Screens.Count > 0;
        }

        #region === Accessors ===
        public PlayerIndex ActiveIndex
        {
            get { return activeIndex; }
            set { activeIndex = value; }
        }
        #endregion
    }
}
