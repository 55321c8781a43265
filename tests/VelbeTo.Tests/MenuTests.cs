/*
 * Drives the whole game through its menus as a player on pad one would. GameHost.Run starts it in
 * trial or full mode by its flag and hands over a Play object that holds keys, steps frames and
 * finds screens and popups. Tests move with key presses and then wait with Until, which steps
 * frames until a condition holds; otherwise it fails, listing every screen and popup with its
 * state. Title, ToMainMenu, Choose, Lobby and NewProfile chain these steps into the common routes.
 * Private state such as the menu song, the active sounds, popup messages and the exit flag is read
 * by reflection.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Serialization;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Net;
using Microsoft.Xna.Framework.Storage;
using Xunit;

namespace VelbeTo.Tests
{
    /// <summary>
    /// From the intro to the menus and popups, as a player at the keyboard (pad one) gets there.
    /// </summary>
    public class MenuTests
    {
        /// <summary>
        /// These flags pick the private instance fields and methods read by reflection throughout.
        /// </summary>
        private const BindingFlags Hidden = BindingFlags.NonPublic | BindingFlags.Instance;

        #region Jobs 1-3: title and main menu

        /// <summary>
        /// With the sign-in list emptied, the intro must end on the title with the menu background
        /// showing and its song still playing. Enter must then sign pad one in, make it the active
        /// player and open the trial main menu highlighted on Tutorial.
        /// </summary>
        [Fact]
        public void TheIntroLeadsToTheTitleAndStartOpensTheMainMenu()
        {
            GameHost.Run(true, play =>
            {
                // Emptying the list first means the later check on pad one's profile shows that
                // the press itself signed it in.
                SignOutEveryone();
                Title(play);
                Assert.NotNull(play.Find<MenuBackground>());
                Assert.Null(play.Find<MainMenu>());
                Assert.False(Song(play).IsDisposed);

                play.Press(Keys.Enter);

                MainMenu menu = play.Find<MainMenu>();
                Assert.NotNull(menu);
                Assert.Equal(PlayerIndex.One, play.ScreenManager.ActivePlayer);
                Assert.NotNull(Gamer.SignedInGamers[PlayerIndex.One]);
                Assert.Equal(Strings.Tutorial, Selected(menu.SelectionItems).Text);
            });
        }

        /// <summary>
        /// In trial mode Multiplayer is marked restricted and drawn in half grey. One Down must
        /// start a menu sound and land on Controls, and Up returns to Tutorial. Choosing Tutorial
        /// replaces the main menu with the sign-in screen set up for the tutorial, and Escape
        /// brings the main menu back.
        /// </summary>
        [Fact]
        public void TheTrialMainMenuSkipsItsRestrictedEntriesAndTheTutorialLeadsToSignIn()
        {
            GameHost.Run(true, play =>
            {
                MainMenu menu = ToMainMenu(play);
                SelectionItem multiplayer = menu.SelectionItems.Single(item => item.Text == Strings.Multiplayer);
                Assert.True(multiplayer.RestrictedByTrial);
                Assert.Equal(new Color(0.5f, 0.5f, 0.5f, 1f), multiplayer.ItemColor);

                // SoundsOf taps Down itself, so this call also moves the highlight.
                Assert.NotEmpty(SoundsOf(play, Keys.Down));
                Assert.Equal(Strings.Controls, Selected(menu.SelectionItems).Text);
                Tap(play, Keys.Up);
                Assert.Equal(Strings.Tutorial, Selected(menu.SelectionItems).Text);

                play.Press(Keys.Enter);
                JoinGameSignIn signIn = play.Find<JoinGameSignIn>();
                Assert.NotNull(signIn);
                Assert.Equal(GameSetupType.Tutorial, signIn.GameSetup);
                Assert.Null(play.Find<MainMenu>());

                play.Press(Keys.Escape);
                Assert.Null(play.Find<JoinGameSignIn>());
                Assert.NotNull(play.Find<MainMenu>());
            });
        }

        /// <summary>
        /// Here the title is left with P. The full menu starts on Local Game with Multiplayer right
        /// below it, and Local Game leads to the sign-in screen set up for a local game.
        /// </summary>
        [Fact]
        public void TheFullMainMenuOffersLocalGameAndMultiplayer()
        {
            GameHost.Run(false, play =>
            {
                Title(play);
                play.Press(Keys.P);
                MainMenu menu = play.Find<MainMenu>();
                Assert.Equal(Strings.LocalGame, Selected(menu.SelectionItems).Text);
                Tap(play, Keys.Down);
                Assert.Equal(Strings.Multiplayer, Selected(menu.SelectionItems).Text);
                Tap(play, Keys.Up);

                play.Press(Keys.Enter);
                JoinGameSignIn signIn = play.Find<JoinGameSignIn>();
                Assert.NotNull(signIn);
                Assert.Equal(GameSetupType.LocalGame, signIn.GameSetup);
            });
        }

        #endregion

        #region Jobs 4-6: popups, options and exit

        /// <summary>
        /// The loop opens the popup from the main menu twice, closing it first with Enter on the
        /// highlighted Resume and then with Escape. Each time no popup may remain and the main menu
        /// must still be there.
        /// </summary>
        [Fact]
        public void TheControlsPopupClosesWithAOnResumeOrWithB()
        {
            GameHost.Run(true, play =>
            {
                ToMainMenu(play);
                foreach (Keys close in new[] { Keys.Enter, Keys.Escape })
                {
                    Choose<MainMenu>(play, Strings.Controls);
                    ControlsPopup controls = Assert.IsType<ControlsPopup>(Assert.Single(play.Popups));
                    Assert.Equal(Strings.Resume, Selected(controls.SelectionItems).Text);

                    play.Press(close);
                    Assert.Empty(play.Popups);
                    Assert.NotNull(play.Find<MainMenu>());
                }
            });
        }

        /// <summary>
        /// The first Down moves from the popup's first entry to music. Four Rights must end on 100
        /// and one Left on 90, so the top is 100 and a step is 10. Eight Lefts must bring sound
        /// effects to 0 and three Rights to 30. The menu song then plays at 0.9, and once the popup
        /// closes every sound a Down starts plays at 0.3, so both levels are applied on a 0 to 1
        /// scale.
        /// </summary>
        [Fact]
        public void TheGameVolumePopupChangesEachVolumeByTenWithinBoundsAndTheMenuAudioFollows()
        {
            GameHost.Run(true, play =>
            {
                ToMainMenu(play);
                Choose<MainMenu>(play, Strings.Options);
                Choose<Options>(play, Strings.GameVolume);
                GameVolumePopup popup = Assert.IsType<GameVolumePopup>(Assert.Single(play.Popups));

                Tap(play, Keys.Down);
                Assert.Equal(Strings.MusicVolume, Selected(popup.SelectionItems).Text);
                Tap(play, Keys.Right, Keys.Right, Keys.Right, Keys.Right);
                Assert.Equal(100, play.ScreenManager.MusicVolume);
                Tap(play, Keys.Left);
                Assert.Equal(90, play.ScreenManager.MusicVolume);

                Tap(play, Keys.Down);
                Assert.Equal(Strings.SoundEffectsVol, Selected(popup.SelectionItems).Text);
                Tap(play, Keys.Left, Keys.Left, Keys.Left, Keys.Left, Keys.Left, Keys.Left, Keys.Left, Keys.Left);
                Assert.Equal(0, play.ScreenManager.SoundEffectsVolume);
                Tap(play, Keys.Right, Keys.Right, Keys.Right);
                Assert.Equal(30, play.ScreenManager.SoundEffectsVolume);
                // Changing sound effects leaves the music level where it was.
                Assert.Equal(90, play.ScreenManager.MusicVolume);

                // The song's volume is read only after ten frames have run with the new level.
                play.Frames(10);
                Assert.Equal(0.9f, Song(play).Volume, 3);

                play.Press(Keys.Escape);
                Assert.Empty(play.Popups);
                List<SoundEffectInstance> sounds = SoundsOf(play, Keys.Down);
                Assert.NotEmpty(sounds);
                Assert.All(sounds, sound => Assert.Equal(0.3f, sound.Volume, 3));
            });
        }

        /// <summary>
        /// Credits open as a popup over Options with Resume highlighted. The first Escape closes
        /// only the popup and leaves Options; the second leaves Options for the main menu.
        /// </summary>
        [Fact]
        public void OptionsOpenTheCreditsAndBackReturnsToTheMainMenu()
        {
            GameHost.Run(true, play =>
            {
                ToMainMenu(play);
                Choose<MainMenu>(play, Strings.Options);
                Choose<Options>(play, Strings.Credits);
                Credits credits = Assert.IsType<Credits>(Assert.Single(play.Popups));
                Assert.Equal(Strings.Resume, Selected(credits.SelectionItems).Text);

                play.Press(Keys.Escape);
                Assert.Empty(play.Popups);
                Assert.NotNull(play.Find<Options>());

                play.Press(Keys.Escape);
                Assert.Null(play.Find<Options>());
                Assert.NotNull(play.Find<MainMenu>());
            });
        }

        /// <summary>
        /// Up from Tutorial, the first trial entry, must wrap to Exit at the bottom. Enter on Exit
        /// makes the game begin to exit, as read from the platform's flag.
        /// </summary>
        [Fact]
        public void ExitQuitsTheGame()
        {
            GameHost.Run(true, play =>
            {
                MainMenu menu = ToMainMenu(play);
                Tap(play, Keys.Up);
                Assert.Equal(Strings.Exit, Selected(menu.SelectionItems).Text);
                Assert.False(Exiting(play));

                play.Press(Keys.Enter);
                Assert.True(Exiting(play));
            });
        }

        #endregion

        #region Jobs 7-9: multiplayer

        /// <summary>
        /// Multiplayer, then System Link, Create Game and First To Go lead to the sign-in screen
        /// holding that setup and mode. After joining, the lobby's session must be of the
        /// SystemLink type, with the chosen mode stored as an int in session property 0.
        /// </summary>
        [Fact]
        public void SystemLinkCreateGameHostsASystemLinkSessionInTheLobby()
        {
            GameHost.Run(false, play =>
            {
                ToMainMenu(play);
                Choose<MainMenu>(play, Strings.Multiplayer);
                Choose<Multiplayer>(play, Strings.SystemLink);
                Choose<SystemLink>(play, Strings.CreateGame);
                Choose<GameTypeSelection>(play, Strings.FirstToGo);
                JoinGameSignIn signIn = play.Find<JoinGameSignIn>();
                Assert.Equal(GameSetupType.SystemLinkGame, signIn.GameSetup);
                Assert.Equal(GameMode.FirstToGo, signIn.GameMode_t);

                NetworkSession session = Lobby(play);
                Assert.Equal(NetworkSessionType.SystemLink, session.SessionType);
                Assert.Equal((int)GameMode.FirstToGo, session.SessionProperties[0]);
            });
        }

        /// <summary>
        /// After joining and answering the new-profile question, the search must settle with only
        /// Back listed, as nothing is found. F, the key the test name calls Y, held for one frame,
        /// must bring up a save warning, after which the search runs to the same result. Escape
        /// then leaves for the System Link menu.
        /// </summary>
        [Fact]
        public void SystemLinkJoinGameSearchesFindsNothingRefreshesWithYAndGoesBack()
        {
            GameHost.Run(false, play =>
            {
                ToMainMenu(play);
                Choose<MainMenu>(play, Strings.Multiplayer);
                Choose<Multiplayer>(play, Strings.SystemLink);
                Choose<SystemLink>(play, Strings.JoinGame);
                Assert.Equal(GameSetupType.SystemLinkSearch, play.Find<JoinGameSignIn>().GameSetup);

                play.Press(Keys.Enter, Keys.P);
                NewProfile(play);
                SearchLocalGames search = play.Find<SearchLocalGames>();
                // The search counts as done once it is active, lists at least one entry and has no
                // popup left over it.
                Until(play, () => Active(search) && search.SelectionItems.Count > 0 && play.Popups.Count == 0, "the search");
                Assert.Equal(Strings.Back, Assert.Single(search.SelectionItems).Text);

                play.Hold(Keys.F);
                play.Frames(1);
                play.Hold();
                Assert.IsType<SaveGameWarning>(Assert.Single(play.Popups));
                Until(play, () => Active(search) && play.Popups.Count == 0, "the search again");
                Assert.Equal(Strings.Back, Assert.Single(search.SelectionItems).Text);

                play.Press(Keys.Escape);
                Assert.Null(play.Find<SearchLocalGames>());
                Assert.NotNull(play.Find<SystemLink>());
            });
        }

        /// <summary>
        /// The lobby counts down from 60 and starts the round on the map it shows.
        /// </summary>
        [Fact]
        public void FindMatchFindsNoSessionHostsAPlayerMatchAndItsCountdownStartsTheRoundOnTheLobbysMap()
        {
            // When no session is found, a player match is hosted with 0 in session property 1,
            // where the private match stores 1. Once the session plays and a loading screen is on
            // top, four Enters page through it. The round must then run on the map the lobby
            // showed and still be active 60 frames later.
            GameHost.Run(false, play =>
            {
                ToMainMenu(play);
                Choose<MainMenu>(play, Strings.Multiplayer);
                Choose<Multiplayer>(play, Strings.XboxLive);
                Choose<XboxLive>(play, Strings.FindMatch);
                Choose<GameTypeSelection>(play, Strings.Survival);
                Assert.Equal(GameSetupType.LiveGame, play.Find<JoinGameSignIn>().GameSetup);

                NetworkSession session = Lobby(play);
                Assert.Equal(NetworkSessionType.PlayerMatch, session.SessionType);
                Assert.Equal(0, session.SessionProperties[1]);
                // The lobby's private mapSelected is read before the countdown ends, so the
                // round's map can be compared with the one shown.
                string shown = (string)typeof(CreateGame).GetField("mapSelected", Hidden).GetValue(play.Find<CreateGame>());

                // 60 × 60 frames, a minute at 60 frames per second, cover the countdown.
                play.Frames(60 * 60);
                Until(play, () => session.SessionState == NetworkSessionState.Playing && play.Popups.Count > 0 && play.Popups[0] is LoadingScreen,
                    "the round's tutorial pages");
                Assert.Equal(shown, play.ScreenManager.CurrentMap);

                play.Press(Keys.Enter, Keys.Enter, Keys.Enter, Keys.Enter);
                Until(play, () => Active(play.Find<GameCore>()) && play.Popups.Count == 0, "the round");
                // The round's map is read from GameCore's private map field.
                Assert.Equal(shown, ((ZombieGameEditor.Map)typeof(GameCore).GetField("map", Hidden).GetValue(play.Find<GameCore>())).Name);
                play.Frames(60);
                Assert.True(Active(play.Find<GameCore>()));
            });
        }

        [Fact]
        public void PrivateMatchHostsAPrivateSessionInTheLobby()
        {
            // This takes the same route through Private Match. The hosted session is still a
            // player match, told apart by 1 in session property 1.
            GameHost.Run(false, play =>
            {
                ToMainMenu(play);
                Choose<MainMenu>(play, Strings.Multiplayer);
                Choose<Multiplayer>(play, Strings.XboxLive);
                Choose<XboxLive>(play, Strings.PrivateMatch);
                Choose<GameTypeSelection>(play, Strings.Survival);
                Assert.Equal(GameSetupType.LivePrivate, play.Find<JoinGameSignIn>().GameSetup);

                NetworkSession session = Lobby(play);
                Assert.Equal(NetworkSessionType.PlayerMatch, session.SessionType);
                Assert.Equal(1, session.SessionProperties[1]);
            });
        }

        /// <summary>
        /// The stand-in's profiles may all play online, so only an empty sign-in list (with the
        /// title's sign-in prompt held off) leaves nobody allowed.
        /// </summary>
        [Fact]
        public void XboxLiveWithNobodyAllowedOnlineShowsNetworkRestricted()
        {
            GameHost.Run(false, play =>
            {
                ToMainMenu(play);
                Choose<MainMenu>(play, Strings.Multiplayer);
                play.ScreenManager.IntroOver = false;
                SignOutEveryone();

                // With nobody signed in, choosing the online entry must show a NetworkRestricted
                // popup instead of opening its menu, and Escape closes it back to Multiplayer.
                Choose<Multiplayer>(play, Strings.XboxLive);
                Assert.IsType<NetworkRestricted>(Assert.Single(play.Popups));
                Assert.Null(play.Find<XboxLive>());

                play.Press(Keys.Escape);
                Assert.Empty(play.Popups);
                Assert.NotNull(play.Find<Multiplayer>());
            });
        }

        [Fact]
        public void AnAcceptedInviteRebuildsTheMenuAndJoinsThroughTheSignInScreen()
        {
            // The private InviteAccepted handler is called with no sender and empty event args.
            // The menu manager must then be replaced by a new one showing the sign-in screen set
            // up for an invite.
            GameHost.Run(false, play =>
            {
                ToMainMenu(play);
                // Exactly one screen manager is open at the main menu; it is kept to show that the
                // invite builds a new one.
                Manager oldMenu = play.ScreenManager.GetScreens.Single();

                typeof(ScreenManager).GetMethod("InviteAccepted", Hidden)
                    .Invoke(play.ScreenManager, new object[] { null, new InviteAcceptedEventArgs() });
                Until(play, () => Active(play.Find<JoinGameSignIn>()), "the sign-in screen");
                Assert.NotSame(oldMenu, play.ScreenManager.GetScreens.Single());
                Assert.Equal(GameSetupType.LiveInvite, play.Find<JoinGameSignIn>().GameSetup);

                // The stand-in can't find the inviting session: the join fails with SessionNotFound.
                SavedProfile();
                // With a saved profile there is no new-profile question, so Enter and P go
                // straight to the join.
                play.Press(Keys.Enter, Keys.P);
                // The wait ends on either outcome, so the checks below, not a timeout, report
                // which one came.
                Until(play, () => Active(play.Find<XboxLive>()) || play.Popups.OfType<MessageAcceptBox>().Any(Active),
                    "the failed join");
                Assert.Null(NetworkComponent.FindSessionComponent(play.Game));
                MessageAcceptBox error = Assert.IsType<MessageAcceptBox>(Assert.Single(play.Popups));
                Assert.Equal(Strings.ErrorSessionNotFound, typeof(MessageAcceptBox).GetField("message", Hidden).GetValue(error));

                play.Press(Keys.Enter);
                Until(play, () => Active(play.Find<XboxLive>()) && play.Popups.Count == 0, "the Xbox LIVE menu");
            });
        }

        #endregion

        #region Job 10: trial expired

        [Fact]
        public void TheTrialExpiresAfterSixAndAHalfMinutesStaysAfterTheStoreAndBQuits()
        {
            // Updates go straight to the screen manager with chosen total game times. At 6.4
            // minutes no popup may appear, and by 6.6 the TrialExpired popup must be up. Enter on
            // it leaves the popup in place and the game running, while Escape starts the exit.
            GameHost.Run(true, play =>
            {
                ToMainMenu(play);
                UpdateAt(play, TimeSpan.FromMinutes(6.4));
                Assert.Empty(play.Popups);
                UpdateAt(play, TimeSpan.FromMinutes(6.5));
                UpdateAt(play, TimeSpan.FromMinutes(6.6));
                Assert.IsType<TrialExpired>(Assert.Single(play.Popups));

                play.Press(Keys.Enter);
                Assert.IsType<TrialExpired>(Assert.Single(play.Popups));
                Assert.False(Exiting(play));

                play.Press(Keys.Escape);
                Assert.True(Exiting(play));
            });
        }

        #endregion

        #region The rules these jobs rest on

        [Fact]
        public void OnlyTheTopPopupTakesInputAndTheScreensUnderThePopupsTakeNone()
        {
            // With Controls open, the Credits popup is added over it through its own manager. A
            // Down must not move the main menu's highlight off Controls, and one Escape must close
            // only Credits, leaving the controls popup alone.
            GameHost.Run(true, play =>
            {
                MainMenu menu = ToMainMenu(play);
                Choose<MainMenu>(play, Strings.Controls);
                GameScreen credits = play.ScreenManager.PopupList["Credits"];
                credits.CurrentManager.AddScreen(credits);
                Until(play, () => Active(credits), "the credits over the controls");

                Tap(play, Keys.Down);
                Assert.Equal(Strings.Controls, Selected(menu.SelectionItems).Text);
                play.Press(Keys.Escape);
                Assert.IsType<ControlsPopup>(Assert.Single(play.Popups));
            });
        }

        [Fact]
        public void LeavingTheTrialStopsTheOldMenuSongAndRebuildsTheMenuWithTheFullEntries()
        {
            // Turning SimulateTrialMode off must, within one frame, dispose the playing menu song
            // and take the main menu down. Going through the title again must give the full menu,
            // starting on Local Game.
            GameHost.Run(true, play =>
            {
                ToMainMenu(play);
                SoundEffectInstance song = Song(play);

                Guide.SimulateTrialMode = false;
                play.Frames(1);
                Assert.True(song.IsDisposed);
                Assert.Null(play.Find<MainMenu>());

                Assert.Equal(Strings.LocalGame, Selected(ToMainMenu(play).SelectionItems).Text);
            });
        }

        [Fact]
        public void TheFullVersionNeverExpires()
        {
            // In full mode, an update at ten minutes, past the trial limit checked above, followed
            // by two more frames must raise no popup.
            GameHost.Run(false, play =>
            {
                ToMainMenu(play);
                UpdateAt(play, TimeSpan.FromMinutes(10));
                play.Frames(2);
                Assert.Empty(play.Popups);
            });
        }

        #endregion

        #region Helpers

        /// <summary>
        /// Steps frames until "Press Start" shows: the intro plays for a second of real time.
        /// </summary>
        private static void Title(Play play)
        {
            // Because of the && order, Find is called only once a ScreenManager is among the
            // game's components; the 10000-frame cap leaves room for the intro.
            Until(play, () => play.Game.Components.OfType<ScreenManager>().Any() && Active(play.Find<StartButton>()),
                "the title", 10000);
        }

        /// <summary>
        /// Waits for the title and presses A (Enter) on it.
        /// </summary>
        private static MainMenu ToMainMenu(Play play)
        {
            Title(play);
            play.Press(Keys.Enter);
            MainMenu menu = play.Find<MainMenu>();
            Assert.NotNull(menu);
            return menu;
        }

        /// <summary>
        /// Steps frames until the condition holds (at most ten seconds of game time unless told).
        /// </summary>
        private static void Until(Play play, Func<bool> done, string what, int frames = 600)
        {
            // The condition is tested before each frame, so one that already holds steps nothing.
            // The loop ends only on success or when Assert.Fail throws.
            for (int i = 0; !done(); i++)
            {
                // Reaching the cap, 600 frames by default, fails with every manager's screens
                // followed by the popups, each with its state. The message reads none yet when no
                // ScreenManager exists.
                if (i == frames)
                {
                    string screens = !play.Game.Components.OfType<ScreenManager>().Any() ? "none yet" : string.Join(", ",
                        play.ScreenManager.GetScreens.SelectMany(manager => manager.Screens).Concat(play.Popups)
                            .Select(screen => screen.GetType().Name + " " + screen.TheCurrentScreenState));
                    Assert.Fail("Still waiting for " + what + "; screens: " + screens);
                }
                play.Frames(1);
            }
        }

        private static bool Active(GameScreen screen)
        {
            // A missing screen counts as inactive, so waits can ask for screens that do not exist
            // yet.
            return screen != null && screen.TheCurrentScreenState == CurrentScreenState.Active;
        }

        /// <summary>
        /// Moves the highlight of that menu down to the entry and presses A on it.
        /// </summary>
        private static void Choose<T>(Play play, string text) where T : MenuItem
        {
            T screen = play.Find<T>();
            Assert.NotNull(screen);
            // Only Down is pressed, so the entry must lie below the highlight or be reached by
            // wrapping. After as many taps as the menu has entries without a match, the entry
            // counts as unreachable and the test fails instead of looping.
            for (int i = 0; Selected(screen.SelectionItems).Text != text; i++)
            {
                Assert.True(i < screen.SelectionItems.Count, text + " can't be highlighted on " + typeof(T).Name);
                Tap(play, Keys.Down);
            }
            play.Press(Keys.Enter);
        }

        /// <summary>
        /// Joins pad one on the sign-in screen, starts, and returns the lobby's session.
        /// </summary>
        private static NetworkSession Lobby(Play play)
        {
            play.Press(Keys.Enter, Keys.P);
            NewProfile(play);
            Until(play, () => Active(play.Find<CreateGame>()) && play.Popups.Count == 0, "the lobby");
            JoinGameSignIn signIn = play.Find<JoinGameSignIn>();
            // Once the lobby is active, the sign-in screen must be gone, not just covered; if it
            // is still there, its state goes into the failure message.
            Assert.True(signIn == null, "The sign-in screen stays over the lobby, " + signIn?.TheCurrentScreenState);
            // The session comes from the game's network component, which must exist once the lobby
            // shows.
            NetworkComponent net = NetworkComponent.FindSessionComponent(play.Game);
            Assert.NotNull(net);
            return net.TheNetworkSession;
        }

        /// <summary>
        /// Answers A to the question a player without a profile gets when the game starts: his
        /// profile is made and saved.
        /// </summary>
        private static void NewProfile(Play play)
        {
            // The wait ends only when the top popup is an active MessageAcceptBox. Its private
            // message must be pad one's gamertag followed by the file-not-found text.
            Until(play, () => play.Popups.Count > 0 && Active(play.Popups[0]) && play.Popups[0] is MessageAcceptBox,
                "the question for a new profile");
            Assert.Equal(Gamer.SignedInGamers[PlayerIndex.One].Gamertag + Strings.FileNotFound,
                typeof(MessageAcceptBox).GetField("message", Hidden).GetValue(play.Popups[0]));
            play.Press(Keys.Enter);
        }

        /// <summary>
        /// Saves a profile for pad one, as a player who has played before has: the game loads it
        /// without a question.
        /// </summary>
        private static void SavedProfile()
        {
            // Begin and End are paired at once, so the storage selector is answered synchronously
            // for pad one.
            StorageDevice device = Guide.EndShowStorageDeviceSelector(Guide.BeginShowStorageDeviceSelector(PlayerIndex.One, null, null));
            // The profile is a default SaveThisData written as XML to profile.svr in the game's
            // storage container.
            using (StorageContainer container = device.OpenContainer("BloodOnTheDanceFloor"))
            using (FileStream stream = File.Create(Path.Combine(container.Path, "profile.svr")))
                new XmlSerializer(typeof(PlayerTag.SaveThisData)).Serialize(stream, new PlayerTag.SaveThisData());
        }

        /// <summary>
        /// Presses and releases each key within two frames: enough for a highlight or a volume.
        /// </summary>
        private static void Tap(Play play, params Keys[] keys)
        {
            // Each key is held one frame and released for one frame before the next, so repeats of
            // the same key, such as four Rights, are separate presses.
            foreach (Keys key in keys)
            {
                play.Hold(key);
                play.Frames(1);
                play.Hold();
                play.Frames(1);
            }
        }

        private static SelectionItem Selected(List<SelectionItem> items)
        {
            // Single throws unless exactly one entry is highlighted, so a menu with none or
            // several fails here.
            return items.Single(item => item.IsSelected);
        }

        /// <summary>
        /// One ScreenManager update at that total game time.
        /// </summary>
        private static void UpdateAt(Play play, TimeSpan total)
        {
            // The elapsed time is one 60th of a second, and only the screen manager updates, not
            // the rest of the game.
            play.ScreenManager.Update(new GameTime(total, TimeSpan.FromTicks(TimeSpan.TicksPerSecond / 60)));
        }

        private static MenuAudio Audio(Play play)
        {
            // The single MainMenuEntry manager owns the menu audio.
            return (MenuAudio)play.ScreenManager.GetScreens.OfType<MainMenuEntry>().Single().Audio;
        }

        private static SoundEffectInstance Song(Play play)
        {
            // musicEffect is the private instance that plays the menu song.
            return (SoundEffectInstance)typeof(MenuAudio).GetField("musicEffect", Hidden).GetValue(Audio(play));
        }

        /// <summary>
        /// The menu sounds that a tap of the key starts, read in the frame of the press, as the
        /// sounds are short.
        /// </summary>
        private static List<SoundEffectInstance> SoundsOf(Play play, Keys key)
        {
            List<SoundEffectInstance> sounds = (List<SoundEffectInstance>)typeof(MenuAudio)
                .GetField("activeSoundEffects", Hidden).GetValue(Audio(play));
            // The snapshot is taken before the press; instances present after one held frame but
            // missing from it are the ones the press started.
            List<SoundEffectInstance> before = sounds.ToList();
            play.Hold(key);
            play.Frames(1);
            List<SoundEffectInstance> started = sounds.Except(before).ToList();
            play.Hold();
            play.Frames(1);
            return started;
        }

        /// <summary>
        /// Game.Exit() under RunOneFrame only tells the platform to leave its run loop.
        /// </summary>
        private static bool Exiting(Play play)
        {
            // The check reads the game's private Platform field and its int _isExiting, which is
            // above zero once Exit has been called.
            object platform = typeof(Game).GetField("Platform", Hidden).GetValue(play.Game);
            return (int)platform.GetType().GetField("_isExiting", Hidden).GetValue(platform) > 0;
        }

        /// <summary>
        /// The Gamer Services stand-in has no sign-out: this empties its list of signed-in profiles.
        /// </summary>
        private static void SignOutEveryone()
        {
            ((IList)typeof(Gamer).GetField("signedIn", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null)).Clear();
        }

        #endregion
    }
}
