using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Net;
using Microsoft.Xna.Framework.GamerServices;

namespace VelbeTo
{
	public class NetworkComponent : GameComponent
	{
		public NetworkSession TheNetworkSession
		{
			get { return networkSession; }
		}

		public int GameStartTimer
		{
			get { return gameStartTimer; }
			set { gameStartTimer = value; }
		}

		/// <summary>
		/// A list of all players playing on our machine.  This is used so that when people disconnect in the network game we can cross reference which player actually disconnected.  Since their gamertags will still be the same, we can keep their profile stats saved.
		/// </summary>
		public List<SignedInGamer> LocalGamersPlaying
		{
			get { return localGamersPlaying; }
			set { localGamersPlaying = value; }
		}

		private int gameStartTimer = 60;

		NetworkComponent(ScreenManager screenManager, NetworkSession networkSession)
			: base(screenManager.Game)
		{
			this.screenManager = screenManager;
			this.networkSession = networkSession;

			sessionType = networkSession.SessionType;

			TeamOne = new List<NetworkGamer>();
			TeamTwo = new List<NetworkGamer>();

			//enable host migration
			this.networkSession.AllowHostMigration = true;
			this.networkSession.AllowJoinInProgress = false;

			networkPacket = NetworkPacket.Create(screenManager, this);

			localGamersPlaying = new List<SignedInGamer>();

			//ok sandwich, for some reason the game will auto enable players to join in progress no matter what you set before this.
			//THIS ONLY TAKES EFFECT ONCE THE NETWORK SESSION HAS BEEN STARTED!
			TheNetworkSession.AllowJoinInProgress = false;

			// Hook session events.
			networkSession.GamerJoined += GamerJoined;
			networkSession.GamerLeft += GamerLeft;
			networkSession.SessionEnded += NetworkSessionEnded;
			networkSession.HostChanged += HostChange;
			networkSession.GameStarted += GameStarted;
			networkSession.GameEnded += GameEnded;

			// Start listening for game invites.
			NetworkSession.InviteAccepted += InviteAccepted;
		}

		public static void Create(ScreenManager screenManager, NetworkSession networkSession)
		{
			Game game = screenManager.Game;
			game.Services.AddService(typeof(NetworkSession), networkSession);
			game.Components.Add(new NetworkComponent(screenManager, networkSession));
		}

		public override void Initialize()
		{
			base.Initialize();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				networkPacket.Dispose();
				NetworkSession.InviteAccepted -= InviteAccepted;
				Game.Components.Remove(this);
				Game.Services.RemoveService(typeof(NetworkSession));

				if (networkSession != null)
				{
					networkSession.Dispose();
					networkSession = null;
				}
			}

			base.Dispose(disposing);
		}

		public override void Update(GameTime gameTime)
		{
			//dispose disposes at the end of the game
			if (networkSession == null)
				return;

			networkSession.Update();

			if (networkSession == null)
				return;

			if (networkSession.SessionState == NetworkSessionState.Ended)
				LeaveSession();
		}

		void GamerJoined(object sender, GamerJoinedEventArgs e)
		{
			if (e.Gamer.Tag == null)
			{
				e.Gamer.Tag = new PlayerTag();
			}

			//if we are creating a session we need to clone the existing players gamerservices gamer tags and stick them into the tag.
			if (e.Gamer.IsLocal)
			{
				foreach (SignedInGamer gamer in SignedInGamer.SignedInGamers)
				{
					if (gamer.Gamertag == e.Gamer.Gamertag)
						e.Gamer.Tag = gamer.Tag;
				}
			}

			PlayerTag gamertag = (PlayerTag)e.Gamer.Tag;

			//if we are assigning teams manually it is handled in SetTeams below
			if (networkSession.SessionType == NetworkSessionType.PlayerMatch && networkSession.SessionProperties[(int)SessionProperty.PrivateGame] == 0)
			{
				SetTeams();
			}
			else
			{
				if (screenManager.GameSetupType_t != GameSetupType.LiveGame && TheNetworkSession.MaxGamers > 8 && TheNetworkSession.RemoteGamers.Count > 0)
					gamertag.playerTeam = Team.Undecided;
				else
					gamertag.playerTeam = Team.One;
			}

			if (!e.Gamer.IsLocal)
			{
				foreach (LocalNetworkGamer localGamer in networkSession.LocalGamers)
				{
					NetworkPacket.ProfileStats(localGamer);
				}
			}
		}

		private void SetTeams()
		{
			//add all gamers and determine number of people per network machine
			List<NetworkMachine> AllMachinesSorted = new List<NetworkMachine>();
			foreach (var player in networkSession.AllGamers)
			{
				if (!AllMachinesSorted.Contains(player.Machine))
					AllMachinesSorted.Add(player.Machine);
			}

			int halfTeams = (int)Math.Round(networkSession.AllGamers.Count / 2.0, 0);
			AllMachinesSorted.Sort(delegate(NetworkMachine p1, NetworkMachine p2)
			{
				return p1.Gamers.Count.CompareTo(p2.Gamers.Count);
			});
			AllMachinesSorted.Reverse();

			TeamOne.Clear();
			TeamTwo.Clear();

			//put the biggest machine into team number one
			foreach (NetworkGamer gamer in AllMachinesSorted[0].Gamers)
			{
				TeamOne.Add(gamer);
				PlayerTag tag = (PlayerTag)gamer.Tag;
				tag.playerTeam = Team.One;
			}

			//remove the biggest machine from the list
			AllMachinesSorted.Remove(AllMachinesSorted[0]);

			List<int> gamersRemoved = new List<int>();
			for (int i = 0; i < AllMachinesSorted.Count; i++)
			{
				//if team one plus the number of people on the vector is still less than half the players
				if (TeamOne.Count + AllMachinesSorted[i].Gamers.Count <= halfTeams)
				{
					foreach (NetworkGamer gamer in AllMachinesSorted[i].Gamers)
					{
						TeamOne.Add(gamer);
						PlayerTag tag = (PlayerTag)gamer.Tag;
						tag.playerTeam = Team.One;
					}
					//so we know which ones to remove
					gamersRemoved.Add(i);
				}
			}

			for (int j = gamersRemoved.Count - 1; j >= 0; j--)
				AllMachinesSorted.Remove(AllMachinesSorted[gamersRemoved[j]]);

			//the rest go into team two
			foreach (NetworkMachine machine in AllMachinesSorted)
			{
				foreach (NetworkGamer gamer in machine.Gamers)
				{
					TeamTwo.Add(gamer);
					PlayerTag tag = (PlayerTag)gamer.Tag;
					tag.playerTeam = Team.Two;
				}
			}
		}

		void GamerLeft(object sender, GamerLeftEventArgs e)
		{
			if (networkSession.SessionState != NetworkSessionState.Playing && networkSession.SessionType == NetworkSessionType.PlayerMatch && networkSession.SessionProperties[(int)SessionProperty.PrivateGame] == 0)
			{
				SetTeams();
			}

			for (int i = localGamersPlaying.Count - 1; i >= 0; i--)
			{
				if (localGamersPlaying[i].IsDisposed)
					localGamersPlaying.Remove(localGamersPlaying[i]);
			}

			if (LocalGamersPlaying.Count == 0)
			{
				sessionEndMessage = "";
				LeaveSession();
			}
		}

		void HostChange(object sender, HostChangedEventArgs e)
		{

		}

		void GameStarted(object sender, GameStartedEventArgs e)
		{
			foreach (LocalNetworkGamer localGamer in networkSession.LocalGamers)
			{
				foreach (NetworkGamer remoteGamer in networkSession.RemoteGamers)
				{
					PlayerTag localTag = (PlayerTag)localGamer.Tag;
					PlayerTag remoteTag = (PlayerTag)remoteGamer.Tag;

					//if we are both teammates or we are both free for all
					if (localTag.playerTeam == remoteTag.playerTeam)
					{
						localGamer.EnableSendVoice(remoteGamer, true);
                    
					}
					else
					{
						localGamer.EnableSendVoice(remoteGamer, false);
                   
					}
				}
			}

			LoadingScreen.Load(screenManager, new GameTime());
		}

		void GameEnded(object sender, GameEndedEventArgs e)
		{
			List<SignedInGamer> localGamersLeft = new List<SignedInGamer>();

			foreach (NetworkGamer gamer in networkSession.AllGamers)
			{
				foreach (SignedInGamer localGamer in LocalGamersPlaying)
				{
					if (gamer.Gamertag == localGamer.Gamertag)
					{
						localGamersLeft.Add(localGamer);

						PlayerTag networkTag = (PlayerTag)gamer.Tag;
						PlayerTag localTag = (PlayerTag)localGamer.Tag;

						//profilestats are incremented, but profilestats are each hosts own stats, which should be zero, so must take the results from the network game and put it into saveData and profilestats each local play, barring a player leaves midway

						localTag.saveData.zombiesKilled = networkTag.profileStats.zombiesKilled;
						localTag.profileStats.zombiesKilled = networkTag.profileStats.zombiesKilled;

						localTag.saveData.bestRound = networkTag.saveData.bestRound;
						localTag.profileStats.bestRound = networkTag.saveData.bestRound;

					}
				}
			}

			foreach (LocalNetworkGamer localGamer in networkSession.LocalGamers)
			{
				foreach (NetworkGamer remoteGamer in networkSession.RemoteGamers)
				{
					localGamer.EnableSendVoice(remoteGamer, true);
				}
			}

			Manager gameManager = null;

			for (int i = 0; i < screenManager.GetScreens.Count; i++)
			{
				if (screenManager.GetScreens[i].ScreenList.ContainsKey("GameCore"))
				{
					gameManager = screenManager.GetScreens[i];
				}
			}

			//load the results screen on top of the core screen
			if (gameManager == null)
				return;

			GameAudio gameAudio = (GameAudio)gameManager.Audio;

			//end game
			screenManager.UnloadGameContent();
			screenManager.CreateMenu();

			Manager menuManager = null;

			for (int i = 0; i < screenManager.GetScreens.Count; i++)
			{
				if (screenManager.GetScreens[i].ScreenList.ContainsKey("MenuBackground"))
				{
					menuManager = screenManager.GetScreens[i];
				}
			}

			if (menuManager == null)
			{
				screenManager.SkipEntryScreen = true;
				return;
			}

			//automatically set the system link game type menu options to enabled with no transition
			menuManager.ScreenList["MenuBackground"].transitionMovementPercent = 100;
			menuManager.ScreenList["MenuBackground"].TheCurrentScreenState = CurrentScreenState.Active;
			menuManager.Update(new GameTime());
			menuManager.ScreenList["MenuBackground"].Update(new GameTime());

			for (int i = menuManager.Screens.Count - 1; i >= 0; i--)
			{
				if (menuManager.Screens[i] != menuManager.ScreenList["MenuBackground"])
					menuManager.RemoveScreen(menuManager.Screens[i]);
			}

			menuManager.AddScreen(menuManager.ScreenList["CreateGame"]);

            if (!screenManager.TrialGame)
            {
                //if the screen manager requires saving, let's save
                SaveData.LoadSaving(LocalGamersPlaying, (AbstractPopupScreen)screenManager.PopupList["SaveGameWarning"], screenManager);
            }

			screenManager.PopupList["GameResults"].CurrentManager.AddScreen(screenManager.PopupList["GameResults"]);
		}

		void NetworkSessionEnded(object sender, NetworkSessionEndedEventArgs e)
		{
			//Display a message to the user telling them why the session ended.
			switch (e.EndReason)
			{
				case NetworkSessionEndReason.ClientSignedOut:
					sessionEndMessage = null;
					break;

				case NetworkSessionEndReason.HostEndedSession:
					sessionEndMessage = Strings.ErrorHostEndedSession;
					break;

				case NetworkSessionEndReason.RemovedByHost:
					sessionEndMessage = Strings.ErrorRemovedByHost;
					break;

				case NetworkSessionEndReason.Disconnected:
				default:
					sessionEndMessage = Strings.ErrorDisconnected;
					break;
			}
		}

		void InviteAccepted(object sender, InviteAcceptedEventArgs e)
		{
			LeaveSession();
		}

		public static bool IsOnlineSessionType(NetworkSessionType sessionType)
		{
			switch (sessionType)
			{
				case NetworkSessionType.Local:
				case NetworkSessionType.SystemLink:
					return false;

				case NetworkSessionType.PlayerMatch:
				case NetworkSessionType.Ranked:
					return true;

				default:
					throw new NotSupportedException();
			}
		}

		public static IEnumerable<SignedInGamer> ChooseGamers(NetworkSessionType sessionType, List<SignedInGamer> playersPlaying, ScreenManager manager, GameScreen activeScreen)
		{
			List<SignedInGamer> gamers = new List<SignedInGamer>();

			// If we are looking for multiple gamers (in a system link session), we can
			// continue with any other non-guest profiles, and finally with guests too.
			foreach (SignedInGamer gamer in SignedInGamer.SignedInGamers)
			{
				if (gamers.Count >= manager.MaxLocalGamers)
					break;

				if (!IsOnlineSessionType(sessionType) || (gamer.IsSignedInToLive && gamer.Privileges.AllowOnlineSessions))
				{
					// Prefer to add non-guest gamers before guest gamers.
					if (gamers.Count > 0 && gamers[0].IsGuest && !gamer.IsGuest)
						gamers.Insert(0, gamer);
					else
						gamers.Add(gamer);

					//set their tag for game stats and save data
					gamer.Tag = new PlayerTag();
				}
			}

			//load the save data for this player, we use critical loading because if we don't we can't read the damn save files. 
			AbstractPopupScreen saveGameWarning = (AbstractPopupScreen)manager.PopupList["SaveGameWarning"];
			SaveData.LoadLoading(playersPlaying, saveGameWarning, manager, activeScreen);

			return gamers;
		}

		/// <summary>
		/// A player at the ESC menu selects the leave game option.
		/// </summary>
		public static void LeaveSession(ScreenManager screenManager, PlayerIndex playerIndex)
		{
			NetworkComponent self = NetworkComponent.FindSessionComponent(screenManager.Game);

			if (self != null)
			{
				string message;

				// If we are the host, ending means the session will go away.
				if (self.networkSession.IsHost)
					message = Strings.ConfirmEndSession;
				else
					message = Strings.ConfirmEndSession;

				// Ask the user to confirm they really wanted to end their session.
				MessageAcceptBox acceptBox = MessageAcceptBox.CreateMessageBox(message, true, true, screenManager, playerIndex, false);
				acceptBox.Accepted += (sender, e) => self.LeaveSession();
			}
		}

		public static void CrashedSession(Exception exception, ScreenManager screenManager, Manager menuManager, GameSetupType gameMode)
		{
			NetworkComponent networkComponent = NetworkComponent.FindSessionComponent(screenManager.Game);
			if (networkComponent != null)
			{
				networkComponent.sessionEndMessage = NetworkComponent.GetErrorMessage(exception);
				networkComponent.LeaveSession();
			}
			else
			{
				screenManager.SkipEntryScreen = true;
				screenManager.ForceLoadMenu();

				//display the error over the new menu
				if (!string.IsNullOrEmpty(NetworkComponent.GetErrorMessage(exception)))
				{
					MessageAcceptBox acceptBox = MessageAcceptBox.CreateMessageBox(NetworkComponent.GetErrorMessage(exception), true, false, screenManager, null, false);
				}
			}
		}

		/// <summary>
		/// Leaves the NetworkSession.
		/// </summary>
		void LeaveSession()
		{
			Dispose();

			//turn us back to menu screen
			screenManager.SkipEntryScreen = true;
			screenManager.ForceLoadMenu();
			if (!string.IsNullOrEmpty(sessionEndMessage))
			{
				MessageAcceptBox acceptBox = MessageAcceptBox.CreateMessageBox(sessionEndMessage, true, false, screenManager, null, false);
			}
		}

		/// <summary>
		/// Helper method searches a game for the NetworkSessionComponent.
		/// </summary>
		public static NetworkComponent FindSessionComponent(Game game)
		{
			return game.Components.OfType<NetworkComponent>().FirstOrDefault<NetworkComponent>();
		}

		/// <summary>
		/// Converts an exception thrown by networking code into a useful error message.
		/// </summary>
		public static string GetErrorMessage(Exception exception)
		{
			System.Diagnostics.Trace.WriteLine("Network operation threw " + exception);

			// If the network session threw a gamer privilege exception, explain this problem.
			if (exception is GamerPrivilegeException)
				return Strings.ErrorNetworkRestricted;

			// If we tried to join but it didn't work, explain the problem.
			NetworkSessionJoinException joinException = exception as NetworkSessionJoinException;

			if (joinException != null)
			{
				switch (joinException.JoinError)
				{
					case NetworkSessionJoinError.SessionFull:
						return Strings.ErrorSessionFull;

					case NetworkSessionJoinError.SessionNotFound:
						return Strings.ErrorSessionNotFound;

					case NetworkSessionJoinError.SessionNotJoinable:
						return Strings.ErrorSessionNotJoinable;
				}
			}

			// If the network is not available, tell the user.
			if (exception is NetworkNotAvailableException)
				return Strings.ErrorNetworkNotAvailable;

			// If the network failed with a generic exception, tell the user there is a
			// problem without getting distracted by the low level details.
			if (exception is NetworkException)
				return Strings.ErrorNetwork;

			return Strings.ErrorUnknown;
		}

		/// <summary>
		/// Results whether the game mode is online or local network
		/// </summary>
		/// <param name="gameSetup">The game mode to check</param>
		/// <returns>NetworkSessionType.SystemLink, NetworkSessionType.PlayerMatch or NetworkSessionType.Local</returns>
		public static NetworkSessionType CurrentGameMode(GameSetupType gameSetup)
		{
			switch (gameSetup)
			{
				case GameSetupType.LiveGame:
				case GameSetupType.LiveInvite:
				case GameSetupType.LivePrivate:
					return NetworkSessionType.PlayerMatch;
			}

			if (gameSetup == GameSetupType.SystemLinkGame ||
				gameSetup == GameSetupType.SystemLinkSearch)
			{
				return NetworkSessionType.SystemLink;
			}

			return NetworkSessionType.Local;
		}

		private NetworkSession networkSession;
		private ScreenManager screenManager;
		private NetworkSessionType sessionType;
		List<NetworkGamer> TeamOne;
		List<NetworkGamer> TeamTwo;
		NetworkPacket networkPacket;
		string sessionEndMessage;
		/// <summary>
		/// A list of all players playing on our machine.  This is used so that when people disconnect in the network game we can cross reference which player actually disconnected.  Since their gamertags will still be the same, we can keep their profile stats saved.
		/// </summary>
		List<SignedInGamer> localGamersPlaying;
	}
}
