using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Net;
using Xunit;
using ZombieGameEditor;

namespace VelbeTo.Tests
{
    /// <summary>
    /// A round, from joining on the sign-in screen through the lobby, the loading screen, play,
    /// pause and game over to the results and the saved profile, as a player at the keyboard (pad
    /// one) gets there; then the rules these rest on. A second player is joined through the
    /// program's own list of players at pads (the keyboard is pad one only); waits the tests don't
    /// need (the break) are cut short through the round's own fields.
    /// </summary>
    public class RoundTests
    {
        private const BindingFlags Hidden = BindingFlags.NonPublic | BindingFlags.Instance;

        #region Job 1: joining players

        [Fact]
        public void InTheTrialTheFirstAGoesStraightOnToTheLobby()
        {
            GameHost.Run(true, play =>
            {
                ToMainMenu(play);
                Tap(play, Keys.Enter);
                Until(play, () => Active(play.Find<JoinGameSignIn>()), "the sign-in screen");
                Assert.Null(NetworkComponent.FindSessionComponent(play.Game));

                Tap(play, Keys.Enter);
                Until(play, () => Active(play.Find<CreateGame>()), "the lobby");
                NetworkSession session = Net(play).TheNetworkSession;
                Assert.Equal(NetworkSessionType.Local, session.SessionType);
                Assert.Equal(Gamer.SignedInGamers[PlayerIndex.One], Assert.Single(Net(play).LocalGamersPlaying));
                Assert.IsType<PlayerTag>(Assert.Single(session.LocalGamers).Tag);
                Assert.Empty(play.Popups);
            });
        }

        /// <summary>
        /// Two already joined in the trial (as the program's own list would hold them), a sign-in
        /// with X goes on to the lobby once.
        /// </summary>
        [Fact]
        public void InTheTrialASignInWithTwoJoinedGoesOnToTheLobbyOnce()
        {
            GameHost.Run(true, play =>
            {
                ToMainMenu(play);
                Tap(play, Keys.Enter);
                Until(play, () => Active(play.Find<JoinGameSignIn>()), "the sign-in screen");
                Guide.ShowSignIn(1, false);
                Get<List<SignedInGamer>>(play.Find<JoinGameSignIn>(), "localGamersPlaying").AddRange(Gamer.SignedInGamers);

                Tap(play, Keys.R);
                Until(play, () => Active(play.Find<CreateGame>()), "the lobby");
                Assert.Single(play.Game.Components.OfType<NetworkComponent>());
            });
        }

        [Fact]
        public void InTheFullVersionAJoinsXSignsInBDropsOutAndStartGoesOnWithSomeoneJoined()
        {
            GameHost.Run(false, play =>
            {
                ToMainMenu(play);
                Tap(play, Keys.Enter);
                Until(play, () => Active(play.Find<JoinGameSignIn>()), "the sign-in screen");
                List<SignedInGamer> joined = Get<List<SignedInGamer>>(play.Find<JoinGameSignIn>(), "localGamersPlaying");

                // Nobody signed in on pad one: A signs a profile in there and joins it (the title's
                // own sign-in prompt is held off).
                play.ScreenManager.IntroOver = false;
                SignOutEveryone();
                Tap(play, Keys.Enter);
                SignedInGamer one = Gamer.SignedInGamers[PlayerIndex.One];
                Assert.NotNull(one);
                Assert.Equal(one, Assert.Single(joined));

                // X asks for a sign-in (the stand-in signs the next profile in, on pad two); pad
                // one stays joined, once.
                Tap(play, Keys.R);
                Assert.Equal(2, Gamer.SignedInGamers.Count);
                Assert.Equal(one, Assert.Single(joined));

                Tap(play, Keys.Escape);
                Assert.Empty(joined);
                Tap(play, Keys.P);
                Assert.Null(NetworkComponent.FindSessionComponent(play.Game));
                Assert.NotNull(play.Find<JoinGameSignIn>());

                Tap(play, Keys.Enter, Keys.P);
                Assert.NotNull(NetworkComponent.FindSessionComponent(play.Game));
                SaveGameWarning notice = Assert.IsType<SaveGameWarning>(play.Popups.Last());
                Assert.Equal(Strings.Loading, Get<string>(notice, "message"));
                NewProfile(play);
                Until(play, () => Active(play.Find<CreateGame>()) && play.Popups.Count == 0, "the lobby");
                Assert.Equal(one, Assert.Single(Net(play).LocalGamersPlaying));
            });
        }

        #endregion

        #region Job 2: the lobby

        [Fact]
        public void TheLobbyTogglesReadyKeepsTheOnlyCharacterAndMapShowsPlayerInfoAndLeavesOnAConfirmedB()
        {
            GameHost.Run(true, play =>
            {
                ToLobby(play, true);
                NetworkComponent net = Net(play);
                LocalNetworkGamer one = net.TheNetworkSession.LocalGamers[0];
                LocalNetworkGamer two = net.TheNetworkSession.LocalGamers[1];
                string map = Game1.DataManager.Maps.Keys.Single();
                string character = Game1.DataManager.Players.Keys.Single();
                Assert.Equal(character, ((PlayerTag)one.Tag).Character);
                Assert.Equal(map, play.ScreenManager.CurrentMap);

                // Pad two has joined but isn't ready: pad one's Y toggles only pad one.
                Tap(play, Keys.F);
                Assert.True(one.IsReady);
                Assert.False(two.IsReady);
                Assert.Equal(NetworkSessionState.Lobby, net.TheNetworkSession.SessionState);
                Tap(play, Keys.F);
                Assert.False(one.IsReady);

                // One character and one map: X and the shoulders step round to the same one.
                Tap(play, Keys.R, Keys.E, Keys.Q);
                Assert.Equal(character, ((PlayerTag)one.Tag).Character);
                Assert.Equal(map, play.ScreenManager.CurrentMap);

                Tap(play, Keys.Enter);
                PlayerInfo info = play.Find<PlayerInfo>();
                Until(play, () => Active(info), "the player info");
                Assert.Same(one, info.Gamer_t);
                Tap(play, Keys.Escape);
                Until(play, () => play.Find<PlayerInfo>() == null, "the player info to close");
                Assert.Empty(play.Popups);

                Tap(play, Keys.Escape);
                MessageAcceptBox box = Assert.IsType<MessageAcceptBox>(Assert.Single(play.Popups));
                Assert.Equal(Strings.ConfirmEndSession, Get<string>(box, "message"));
                Until(play, () => Active(box), "the confirm box");
                Tap(play, Keys.Escape);
                Until(play, () => play.Popups.Count == 0, "the confirm box to close");
                Assert.Same(net, NetworkComponent.FindSessionComponent(play.Game));

                Tap(play, Keys.Escape);
                box = Assert.IsType<MessageAcceptBox>(Assert.Single(play.Popups));
                Until(play, () => Active(box), "the confirm box");
                Tap(play, Keys.Enter);
                Assert.Null(NetworkComponent.FindSessionComponent(play.Game));
                Assert.Null(play.Find<CreateGame>());
                Until(play, () => Active(play.Find<MainMenu>()), "the main menu");
            });
        }

        #endregion

        #region Job 3: the loading screen

        [Fact]
        public void TheLoadingScreenPagesWithAAndBOverTheBuiltGameWhichStartsAfterTheLastPage()
        {
            GameHost.Run(true, play =>
            {
                ToLobby(play, false);
                Tap(play, Keys.F);
                GameScreen loading = Assert.Single(play.Popups);
                Assert.Equal("LoadingScreen", loading.GetType().Name);
                GameManager game = play.ScreenManager.GetScreens.OfType<GameManager>().Single();
                Assert.IsType<RabbitsVsSheep>(game.ScreenList["GameCore"]);
                Assert.Empty(game.Screens);

                Tap(play, Keys.Enter);
                Assert.Equal(1, Get<int>(loading, "InstrucCounter"));
                Tap(play, Keys.Escape);
                Assert.Equal(0, Get<int>(loading, "InstrucCounter"));
                Tap(play, Keys.Escape);
                Assert.Equal(0, Get<int>(loading, "InstrucCounter"));

                Tap(play, Keys.Enter, Keys.Enter, Keys.Enter);
                Assert.Same(loading, Assert.Single(play.Popups));
                Assert.Empty(game.Screens);
                Tap(play, Keys.Enter);
                Assert.Empty(play.Popups);
                Until(play, () => Active(play.Find<GameCore>()), "the round");
                Assert.Equal(RoundManager.GameStatus.TimeBetweenRounds, Round(play).Status);
            });
        }

        #endregion

        #region Job 4: play

        [Fact]
        public void ThePlayerMovesSprintsOnStaminaAimsFiresReloadsAndPicksUpWhileTheHudFollows()
        {
            GameHost.Run(true, play =>
            {
                GameCore core = ToRound(play, false);
                PlayerInstance player = Players(play).Player1;
                PlayerTag tag = (PlayerTag)Net(play).TheNetworkSession.LocalGamers[0].Tag;
                GUIItem window = Get<List<GUIItem>>(StatusWindows(core).Single(), "guiItems").Single();
                GUIItem roundInformation = Hud(core).OfType<GUIRoundInformation>().Single();
                Assert.Equal(" 0", Get<string>(Get<GUILabel>(roundInformation, "roundDisplay"), "value"));
                // The break's countdown fades out from the loading frame and in again: it counts
                // once shown.
                GUILabel breakTime = Get<GUILabel>(roundInformation, "breakTime");
                Until(play, () => breakTime.Status.Status == GUIFadeStatus.GUIStatus.Static && breakTime.Alpha == 1, "the countdown");
                Fast(play, 1);
                Assert.InRange(Round(play).GapBonus, 9, 12);
                Assert.Equal(Round(play).GapBonus.ToString(), Get<string>(breakTime, "value").Trim());

                Vector2 start = player.Position;
                play.Hold(Keys.D);
                Fast(play, 20);
                float walked = player.Position.X - start.X;
                Assert.InRange(walked, 40, 81);
                Assert.Equal(start.Y, player.Position.Y);

                play.Hold(Keys.D, Keys.LeftShift);
                Fast(play, 20);
                Assert.True(player.Position.X - start.X - walked > walked * 1.4f, "sprinting is faster");
                Assert.InRange(player.Stamina, 0.9f, 0.95f);
                Assert.Equal(player.Stamina, Get<GUIInformationalBar>(window, "stamina").Value);
                play.Hold();
                Fast(play, 20);
                Assert.True(player.Stamina > 0.95f, "stamina comes back standing still");

                play.Hold(Keys.K);
                Fast(play, 40);
                Assert.Equal(MathHelper.PiOver2, player.AimingRotation, 3);
                play.Hold(Keys.LeftControl);
                Fast(play, 2);
                Assert.True(Get<PlayerRenderHandler>(player, "renderer").Aiming);
                play.Hold();
                Fast(play, 2);
                Assert.False(Get<PlayerRenderHandler>(player, "renderer").Aiming);

                // Facing left, the feet turn towards the side he aims at, half as far.
                PlayerRenderHandler renderer = Get<PlayerRenderHandler>(player, "renderer");
                player.Character.Rotate(MathHelper.Pi - player.Character.Rotation);
                foreach (float aside in new[] { 0.5f, -0.5f })
                {
                    renderer.AimRotRad = MathHelper.Pi + aside;
                    Set(renderer, "aimRotationChange", 0f);
                    renderer.Update(new GameTime(), Get<Camera>(core, "camera"));
                    Assert.Equal(aside / 2, Get<float>(renderer, "feetRotation"), 3);
                }

                // The club has no clip: its ammo is stocked as a gun's would be.
                Dictionary<string, WeaponAmmoInformation> ammo = Get<Dictionary<string, WeaponAmmoInformation>>(Get<WeaponAmmoManager>(player, "ammoManager"), "weaponAmmo");
                ammo["club"] = new WeaponAmmoInformation("club", 2, 10, 5, 10);
                int shot = tag.gameResultsTable.bulletsShot;
                Tap(play, Keys.Space);
                Assert.Equal(shot + 1, tag.gameResultsTable.bulletsShot);
                Assert.Equal("1", player.AmmoInClip);
                Assert.NotEmpty(Get<IList>(Get<BulletManager>(core, "bulletManager"), "bullets"));
                Tap(play, Keys.R);
                Until(play, () => player.AmmoInClip == "5", "the reload");
                Assert.Equal("6", player.TotalAmmo);
                Fast(play, 1);
                GUIItem ammoDisplay = Get<GUIItem>(window, "bulletDisplay");
                Assert.Equal("5", Get<string>(Get<GUILabel>(ammoDisplay, "currentAmmo"), "value"));
                Assert.Equal("6", Get<string>(Get<GUILabel>(ammoDisplay, "maxAmmo"), "value"));
                // The labels are drawn over the bar's background.
                Assert.IsType<GUIImage>(Get<List<GUIItem>>(ammoDisplay, "guiItems")[0]);

                // A weapon with a clip and no reserve is dropped with its last shot; the player
                // walks and stands unarmed (his hands on their "Stand" key) and picks a club up.
                ammo["club"] = new WeaponAmmoInformation("club", 1, 0, 1, 0);
                Fast(play, 30);
                Tap(play, Keys.Space);
                Assert.Null(player.CurrentWeapon);
                play.Hold(Keys.A);
                Fast(play, 10);
                play.Hold();
                Fast(play, 10);
                Assert.Equal("Stand", Get<CharacterPart>(Get<PlayerRenderHandler>(player, "renderer"), "hands").CurrentAnimation);
                Item club = PlaceClub(core, player.Position + new Vector2(20, 0));
                Tap(play, Keys.Enter);
                Assert.Same(club, player.CurrentWeapon);
                Assert.DoesNotContain(club, Get<List<Item>>(Get<ItemManager>(core, "itemManager"), "managedItems"));
                Assert.Null(club.SpawnPointOwner);

                // The windows take the players that are there, whatever their slots.
                GUIItem arrangement = new GUIPlayerStatusArrangement(Vector2.Zero, null, player, null, null);
                Assert.Same(player, Get<PlayerInstance>(Get<List<GUIItem>>(arrangement, "guiItems").Single(), "player"));
            });
        }

        [Fact]
        public void ZombiesComeRoundAfterRoundAndHitThePlayerWhileBulletsKillThemLeavingBloodBodiesAndFootprints()
        {
            GameHost.Run(true, play =>
            {
                GameCore core = ToRound(play, false);
                RoundManager round = Round(play);
                AiManager zombies = Get<AiManager>(core, "aiManager");
                EffectManager effects = Get<EffectManager>(core, "effectManager");
                PlayerInstance player = Players(play).Player1;
                PlayerTag tag = (PlayerTag)Net(play).TheNetworkSession.LocalGamers[0].Tag;
                GUIItem window = Get<List<GUIItem>>(StatusWindows(core).Single(), "guiItems").Single();
                GUIItem roundInformation = Hud(core).OfType<GUIRoundInformation>().Single();

                EndBreak(play);
                Assert.Equal(RoundManager.GameStatus.RoundGoing, round.Status);
                Assert.Equal(1, round.Round);
                Until(play, () => zombies.NumberOfZombies == 9, "the round's zombies");

                // Face the nearest zombie and fire until two are down and one has hit back.
                bool rumbled = false;
                for (int i = 0; tag.gameResultsTable.zombiesKilled < 2 || player.Health == 100; i++)
                {
                    Assert.True(i < 600, "kills " + tag.gameResultsTable.zombiesKilled + ", health " + player.Health);
                    AiInstance near = Alive(zombies).OrderBy(zombie => Vector2.Distance(zombie.Position, player.Position)).First();
                    Vector2 way = near.Position - player.Position;
                    List<Keys> keys = new List<Keys> { Keys.Space };
                    if (way.X > Math.Abs(way.Y) / 2) keys.Add(Keys.L);
                    if (-way.X > Math.Abs(way.Y) / 2) keys.Add(Keys.J);
                    if (way.Y > Math.Abs(way.X) / 2) keys.Add(Keys.K);
                    if (-way.Y > Math.Abs(way.X) / 2) keys.Add(Keys.I);
                    play.Hold(keys.ToArray());
                    Fast(play, 5);
                    rumbled |= Get<IList>(core, "activeVibrations").Count > 0;
                    // Once hit, the player is spared (later hits take 1) so that the club can
                    // finish its second kill.
                    if (player.Health < 100)
                        zombies.AIDamage = 1;
                }
                play.Hold();
                Assert.True(tag.gameResultsTable.zombiesHit >= 2);
                Assert.True(rumbled, "a hit rumbles the pad");
                Assert.Equal(player.Health / 100, Get<GUIInformationalBar>(window, "health").Value);
                Assert.NotEmpty(Get<List<Effect>>(effects, "effects"));
                List<Effect> bodies = Get<List<Effect>>(effects, "bodies");
                Assert.NotEmpty(bodies);

                // Time is up and the last zombies fall: a coffee break with a tip, then round two.
                Set(round, "roundTime", TimeSpan.Zero);
                Until(play, () =>
                {
                    foreach (AiInstance zombie in Alive(zombies))
                        zombie.Health = 0;
                    return round.Status == RoundManager.GameStatus.TimeBetweenRounds;
                }, "the break");
                GUIAnnouncement announcement = Hud(core).OfType<GUIAnnouncement>().Single();
                Assert.Same(Game1.DataManager.GameGameCoffeeBreak, Get<GUIImage>(announcement, "image").Texture);
                Assert.True(Get<bool>(Hud(core).OfType<GUITipDisplay>().Single(), "activated"));
                // In the break, standing on a body soaks the shoes; walking on leaves prints.
                player.Position = bodies[0].Position;
                Fast(play, 16);
                play.Hold(Keys.S);
                Fast(play, 40);
                play.Hold();
                Assert.True(Get<List<Effect>>(effects, "bloodyFeet").Count >= 2, "prints: " + Get<List<Effect>>(effects, "bloodyFeet").Count
                    + ", blood " + Get<float>(player.BloodyShoes, "blood") + ", health " + player.Health);

                EndBreak(play);
                Assert.Equal(2, round.Round);
                Assert.Same(Game1.DataManager.GameGameNewRound, Get<GUIImage>(announcement, "image").Texture);
                Until(play, () => Get<string>(Get<GUILabel>(roundInformation, "roundDisplay"), "value") == " 2", "the round's number");
                Until(play, () => zombies.NumberOfZombies == 10, "round two's zombies");

                // A zombie with every spawner nearer than its detection distance still gets a target.
                AiInstance asking = Alive(zombies)[0];
                asking.AiParameters.barrierDetectionDist = 100000;
                System.Threading.Tasks.Task<Vector2> target = System.Threading.Tasks.Task.Run(() => zombies.GetNewTarget(asking.Position, asking));
                Assert.True(target.Wait(TimeSpan.FromSeconds(10)), "a new target");
            });
        }

        /// <summary>
        /// Pad two's player is downed and pad one's Y, pressed again and again beside him, brings
        /// him back; the revive counts for pad one.
        /// </summary>
        [Fact]
        public void YPressedAgainAndAgainRevivesADownedTeamMate()
        {
            GameHost.Run(true, play =>
            {
                GameCore core = ToRound(play, true);
                PlayerInstance one = Players(play).Player1;
                PlayerInstance two = Players(play).Player2;
                Assert.Equal(PlayerIndex.Two, two.PlayerIndex);
                Assert.Equal(2, Get<List<GUIItem>>(StatusWindows(core).Single(), "guiItems").Count);

                two.Health = 0;
                Assert.True(two.Dead);
                one.Position = two.Position + new Vector2(20, 0);
                for (int i = 0; i < 19; i++)
                    Tap(play, Keys.F);
                Assert.True(two.Dead);
                Assert.Equal(0.95f, two.ReviveLevel, 3);
                Tap(play, Keys.F);
                Assert.False(two.Dead);
                Assert.Equal(50, two.Health);
                Assert.Equal(1, Get<PlayerTag>(one, "tag").gameResultsTable.cPRs);
                Assert.Equal(0, Get<PlayerTag>(two, "tag").gameResultsTable.cPRs);
            });
        }

        #endregion

        #region Job 5: pause

        [Fact]
        public void StartPausesTheRoundWithResumeVolumeControlsAndExitAndExitEndsTheGameAsGameOverDoes()
        {
            GameHost.Run(true, play =>
            {
                ToRound(play, false);
                PlayerInstance player = Players(play).Player1;
                // The pause menu waits for a press of Start.
                Fast(play, 10);
                Assert.Empty(play.Popups);

                Tap(play, Keys.P);
                StartMenuPopup pause = Assert.IsType<StartMenuPopup>(Assert.Single(play.Popups));
                Until(play, () => Active(pause), "the pause menu");
                Assert.Equal(new[] { Strings.Resume, Strings.GameVolume, Strings.Controls, Strings.Exit },
                    pause.SelectionItems.Select(item => item.Text));
                TimeSpan gap = Get<TimeSpan>(Round(play), "gap");
                Vector2 position = player.Position;
                play.Hold(Keys.D);
                Fast(play, 20);
                play.Hold();
                Assert.Equal(position, player.Position);
                Assert.Equal(gap, Get<TimeSpan>(Round(play), "gap"));

                Tap(play, Keys.Enter);
                Until(play, () => play.Popups.Count == 0, "the round again");
                play.Hold(Keys.D);
                Fast(play, 10);
                play.Hold();
                Assert.True(player.Position.X > position.X);

                Tap(play, Keys.P);
                Until(play, () => Active(pause), "the pause menu");
                Tap(play, Keys.Down, Keys.Down, Keys.Down);
                Assert.Equal(Strings.Exit, pause.SelectionItems.Single(item => item.IsSelected).Text);
                Tap(play, Keys.Enter);
                Until(play, () => play.Find<CreateGame>() != null && play.Popups.Count == 1, "the lobby");
                Assert.Null(play.Find<GameCore>());
                Assert.IsType<GameResults>(play.Popups[0]);
                Assert.Equal(NetworkSessionState.Lobby, Net(play).TheNetworkSession.SessionState);
            });
        }

        #endregion

        #region Job 6: game over

        [Fact]
        public void WhenEveryoneIsDownTheGameEndsAfterAWaitInTheLobbyUnderTheResultsWhichBackCloses()
        {
            GameHost.Run(true, play =>
            {
                GameCore core = ToRound(play, false);
                RoundManager round = Round(play);
                PlayerTag tag = (PlayerTag)Net(play).TheNetworkSession.LocalGamers[0].Tag;
                EndBreak(play);
                Players(play).Player1.Health = 0;
                Fast(play, 1);
                Assert.Equal(RoundManager.GameStatus.PlayersDead, round.Status);
                Assert.True(Get<AiManager>(core, "aiManager").GameOver);
                Assert.Same(Game1.DataManager.GameEnd[0], Get<GUIImage>(Hud(core).OfType<GUIAnnouncement>().Single(), "image").Texture);

                Fast(play, 470);
                Assert.NotNull(play.Find<GameCore>());
                Until(play, () => play.Find<CreateGame>() != null, "the lobby");
                Assert.Null(play.Find<GameCore>());
                GameResults results = Assert.IsType<GameResults>(Assert.Single(play.Popups));
                Until(play, () => Active(results), "the results");
                Assert.Equal(1, tag.gameResultsTable.round);

                Tap(play, Keys.Enter);
                Until(play, () => play.Popups.Count == 0, "the results to close");
                Assert.Equal(0, tag.gameResultsTable.round);
                Until(play, () => Active(play.Find<CreateGame>()), "the lobby");
            });
        }

        #endregion

        #region Job 7: saving

        [Fact]
        public void TheFullVersionMakesAMissingProfileSavesItAtTheEndOfAGameAndTheNextLoadBringsItsKillsBestRoundAndCharacterBack()
        {
            GameHost.Run(false, play =>
            {
                // A second character (the first one's data), so that the choice shows.
                Game1.DataManager.Players.Add("Second", Game1.DataManager.Players.Values.Single());
                ToMainMenu(play);
                Tap(play, Keys.Enter);
                Until(play, () => Active(play.Find<JoinGameSignIn>()), "the sign-in screen");
                Tap(play, Keys.Enter, Keys.P);
                Assert.Equal(Strings.Loading, Get<string>(play.ScreenManager.PopupList["SaveGameWarning"], "message"));
                NewProfileQuestion(play);
                MessageAcceptBox question = (MessageAcceptBox)play.Popups[0];
                Assert.True(Get<bool>(question, "includeAccept") && Get<bool>(question, "includeCancel") && Get<bool>(question, "includeRetry"));
                Tap(play, Keys.F);
                NewProfileQuestion(play);
                Assert.NotSame(question, play.Popups[0]);
                Tap(play, Keys.Enter);
                Until(play, () => Active(play.Find<CreateGame>()) && play.Popups.Count == 0, "the lobby");
                string profile = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData),
                    "BloodOnTheDanceFloor", "Player1", "profile.svr");
                Assert.Equal(0, Saved(profile).zombiesKilled);

                AddChoice(play.Find<CreateGame>(), "characterList", "characters", "Second");
                Tap(play, Keys.R);
                Tap(play, Keys.F, Keys.Enter, Keys.Enter, Keys.Enter, Keys.Enter);
                Until(play, () => Active(play.Find<GameCore>()), "the round");
                for (int i = 0; i < 3; i++)
                    Players(play).Player1.AddKill();
                EndBreak(play);
                Players(play).Player1.Health = 0;
                Until(play, () => play.Find<CreateGame>() != null, "the end of the game");
                Assert.Equal(Strings.AutoSaving, Get<string>(play.ScreenManager.PopupList["SaveGameWarning"], "message"));
                Until(play, () => play.Popups.Count == 1 && Active(play.Popups[0]), "the save");
                PlayerTag.SaveThisData saved = Saved(profile);
                Assert.Equal(3, saved.zombiesKilled);
                Assert.Equal(1, saved.bestRound);
                Assert.Equal("Second", saved.character);

                // Back to the menu, and the next choice of players loads the profile.
                Tap(play, Keys.Enter);
                Until(play, () => Active(play.Find<CreateGame>()) && play.Popups.Count == 0, "the lobby");
                Tap(play, Keys.Escape);
                Until(play, () => play.Popups.Count == 1 && Active(play.Popups[0]), "the confirm box");
                Tap(play, Keys.Enter);
                Until(play, () => Active(play.Find<MainMenu>()), "the main menu");
                Tap(play, Keys.Enter);
                Until(play, () => Active(play.Find<JoinGameSignIn>()), "the sign-in screen");
                Tap(play, Keys.Enter, Keys.P);
                Until(play, () => Active(play.Find<CreateGame>()) && play.Popups.Count == 0 || play.Popups.OfType<MessageAcceptBox>().Any(), "the lobby");
                Assert.Empty(play.Popups);
                PlayerTag tag = (PlayerTag)Gamer.SignedInGamers[PlayerIndex.One].Tag;
                Assert.Equal(3, tag.saveData.zombiesKilled);
                Assert.Equal(3, tag.profileStats.zombiesKilled);
                Assert.Equal(1, tag.saveData.bestRound);
                Assert.Equal("Second", tag.Character);
            });
        }

        #endregion

        #region The rules these jobs rest on

        /// <summary>
        /// Y, X, B and the shoulders act on their press only (not on every frame they are up),
        /// and a closing lobby closes the profile screen only when it is open.
        /// </summary>
        [Fact]
        public void TheLobbyActsOnEachButtonOnlyWhenItIsPressed()
        {
            GameHost.Run(true, play =>
            {
                CreateGame lobby = ToLobby(play, true);
                string character = Game1.DataManager.Players.Keys.Single();
                string map = play.ScreenManager.CurrentMap;
                // A second character and two more maps, so that a step shows.
                AddChoice(lobby, "characterList", "characters", "Second");
                AddChoice(lobby, "mapList", "maps", "Second");
                AddChoice(lobby, "mapList", "maps", "Third");
                LocalNetworkGamer one = Net(play).TheNetworkSession.LocalGamers[0];
                PlayerTag tag = (PlayerTag)one.Tag;
                Action unchanged = () =>
                {
                    for (int i = 0; i < 3; i++)
                    {
                        bool ready = one.IsReady;
                        string chosen = tag.Character;
                        string current = play.ScreenManager.CurrentMap;
                        Fast(play, 1);
                        Assert.Equal(ready, one.IsReady);
                        Assert.Equal(chosen, tag.Character);
                        Assert.Equal(current, play.ScreenManager.CurrentMap);
                        Assert.Empty(play.Popups);
                    }
                };

                unchanged();
                Assert.False(one.IsReady);
                Assert.Equal(character, tag.Character);
                Tap(play, Keys.F);
                Assert.True(one.IsReady);
                Tap(play, Keys.R);
                Assert.Equal("Second", tag.Character);
                Tap(play, Keys.E);
                Assert.Equal("Second", play.ScreenManager.CurrentMap);
                Tap(play, Keys.Q, Keys.Q);
                Assert.Equal("Third", play.ScreenManager.CurrentMap);
                Tap(play, Keys.E);
                Assert.Equal(map, play.ScreenManager.CurrentMap);
                unchanged();

                GameScreen profile = lobby.MenuScreenList_t["ProfileEditScreen"];
                CurrentScreenState before = profile.TheCurrentScreenState;
                lobby.TheCurrentScreenState = CurrentScreenState.Closing;
                Fast(play, 1);
                Assert.Equal(before, profile.TheCurrentScreenState);
                lobby.CurrentManager.AddScreen(profile);
                Fast(play, 1);
                Assert.Equal(CurrentScreenState.Closing, profile.TheCurrentScreenState);
            });
        }

        /// <summary>
        /// All gamers here are on this machine, whose packets the game drops: the packet is passed
        /// on as if from the host on another machine.
        /// </summary>
        [Fact]
        public void TheHostsMapChangeReachesTheOtherMachinesThroughTheNetworkPacket()
        {
            GameHost.Run(true, play =>
            {
                CreateGame lobby = ToLobby(play, true);
                string map = play.ScreenManager.CurrentMap;
                AddChoice(lobby, "mapList", "maps", "Second");
                LocalNetworkGamer host = Net(play).TheNetworkSession.LocalGamers[0];
                LocalNetworkGamer other = Net(play).TheNetworkSession.LocalGamers[1];
                GameComponent packets = play.Game.Components.OfType<NetworkPacket>().Single();
                packets.Enabled = false;

                Tap(play, Keys.E);
                Assert.Equal("Second", play.ScreenManager.CurrentMap);
                Queue<KeyValuePair<NetworkGamer, byte[]>> inbox = Get<Queue<KeyValuePair<NetworkGamer, byte[]>>>(other, "inbox");
                KeyValuePair<NetworkGamer, byte[]> packet = Assert.Single(inbox);
                Assert.Same(host, packet.Key);

                inbox.Clear();
                NetworkGamer remoteHost = (NetworkGamer)Activator.CreateInstance(typeof(NetworkGamer), Hidden, null,
                    new object[] { "Host", (byte)4, true, host.Machine }, null);
                inbox.Enqueue(new KeyValuePair<NetworkGamer, byte[]>(remoteHost, packet.Value));
                play.ScreenManager.CurrentMap = map;
                packets.Update(new GameTime());
                Assert.Equal("Second", play.ScreenManager.CurrentMap);
                Assert.False(other.IsDataAvailable);
            });
        }

        [Fact]
        public void TheTrialsRoundHasFourMoreZombiesAndARoundEndingAsTheLastPlayerFallsIsGameOver()
        {
            GameHost.Run(true, play =>
            {
                GameCore core = ToRound(play, false);
                RoundManager round = Round(play);
                AiManager zombies = Get<AiManager>(core, "aiManager");
                EndBreak(play);
                // Round one has 7 zombies, the trial 4 more and a lone player 2 fewer.
                Assert.Equal(9, zombies.ZombiesToSpawn);

                // In one frame the round's time is up with no zombie left, and the last player falls.
                Set(round, "roundTime", TimeSpan.Zero);
                zombies.ZombiesToSpawn = 0;
                zombies.ClearAiInstances();
                Players(play).Player1.Health = 0;
                Fast(play, 1);
                Assert.Equal(RoundManager.GameStatus.PlayersDead, round.Status);
                Fast(play, 60);
                Assert.Equal(RoundManager.GameStatus.PlayersDead, round.Status);
            });
        }

        /// <summary>
        /// One bullet takes the zombie to exactly 0, and two more hit it in the same frame (before
        /// the zombie manager clears it away).
        /// </summary>
        [Fact]
        public void AZombieDiesAtExactlyZeroHealthAndCountsOneKillAndOneBodyHoweverManyBulletsHitIt()
        {
            GameHost.Run(true, play =>
            {
                GameCore core = ToRound(play, false);
                AiManager zombies = Get<AiManager>(core, "aiManager");
                EndBreak(play);
                Until(play, () => zombies.NumberOfZombies > 0, "a zombie");
                AiInstance zombie = Alive(zombies)[0];
                PlayerInstance player = Players(play).Player1;
                PlayerTag tag = (PlayerTag)Net(play).TheNetworkSession.LocalGamers[0].Tag;
                List<Effect> bodies = Get<List<Effect>>(Get<EffectManager>(core, "effectManager"), "bodies");
                BulletManager bullets = Get<BulletManager>(core, "bulletManager");
                Bullet template = player.CurrentWeapon.WeaponBullet;
                // A quarter of a bullet's damage (exact in floating point, and below any zombie's
                // maximum health) is what each bullet here takes off.
                zombie.Health = template.Damage * 0.25f;
                Assert.Equal(template.Damage * 0.25f, zombie.Health);
                for (int i = 0; i < 3; i++)
                    bullets.AddPlayerBullet(player, template, 0f, 0.25f);
                int hits = tag.gameResultsTable.zombiesHit;
                int kills = tag.gameResultsTable.zombiesKilled;
                int dead = bodies.Count;

                foreach (Bullet bullet in Get<List<Bullet>>(bullets, "bullets").ToList())
                {
                    bullet.MoveTo(zombie.Position - new Vector2(bullet.BulletSpeed, 0));
                    bullets.UpdateBullet(bullet, 1 / 60f);
                    Assert.Equal(0, zombie.Health);
                    Assert.False(zombie.Alive);
                    Assert.Equal(kills + 1, tag.gameResultsTable.zombiesKilled);
                    Assert.Equal(dead + 1, bodies.Count);
                }
                Assert.Equal(hits + 3, tag.gameResultsTable.zombiesHit);
            });
        }

        [Fact]
        public void EachPlayerIsOfferedTheItemNearestHim()
        {
            GameHost.Run(true, play =>
            {
                GameCore core = ToRound(play, true);
                PlayerInstance one = Players(play).Player1;
                PlayerInstance two = Players(play).Player2;
                two.Position = one.Position + new Vector2(300, 0);
                Item near = PlaceClub(core, one.Position + new Vector2(10, 0));
                Item far = PlaceClub(core, two.Position + new Vector2(40, 0));
                Fast(play, 1);
                List<ObjectShape> offered = Get<List<ObjectShape>>(Get<ItemManager>(core, "itemManager"), "closeEnoughItems");
                Assert.Equal(new WorldObject[] { near, far }, offered.Select(shape => shape.PartOf));
            });
        }

        [Fact]
        public void AFadingDecalLosesAlphaStepByStepUntilItIsRemoved()
        {
            GameTime step = new GameTime(TimeSpan.Zero, TimeSpan.FromSeconds(1 / 60.0));
            Effect effect = new Effect(Vector2.Zero, null, Color.DarkRed, 255);
            effect.Update(step);
            Assert.Equal(255, effect.Color.A);

            effect.SignalRemoval();
            for (int i = 1; i <= 10; i++)
            {
                effect.Update(step);
                Assert.InRange(effect.Color.A, 255 - 25 * i - 1, 255 - 25 * i);
                Assert.Equal(Color.DarkRed.R, effect.Color.R);
            }
            effect.Update(step);
            Assert.Equal(0, effect.Color.A);
            Assert.Equal(Effect.EffectStatus.Fading, effect.Status);
            effect.Update(step);
            Assert.Equal(Effect.EffectStatus.WaitingToBeRemoved, effect.Status);
        }

        [Fact]
        public void EachKillThresholdPassedRaisesTheRankInPlayerRankOrder()
        {
            Dictionary<PlayerRank, string> ranks = PlayerTag.Rank();
            PlayerTag tag = new PlayerTag();
            long[] thresholds = { 0, 50, 150, 450, 1350, 4050, 12150 };
            for (int rank = 0; rank < thresholds.Length; rank++)
            {
                tag.saveData.zombiesKilled = thresholds[rank];
                Assert.Equal(ranks[(PlayerRank)Math.Max(rank - 1, 0)], tag.RankName(ranks));
                tag.saveData.zombiesKilled = thresholds[rank] + 1;
                Assert.Equal(ranks[(PlayerRank)rank], tag.RankName(ranks));
            }
        }

        [Fact]
        public void BarriersUpdateOnAMapWithMoreOverheadBarriersThanInteractiveOnes()
        {
            Map map = new Map();
            Set(map, "interactiveLayerBarriers", new List<Barrier>());
            Set(map, "overheadLayer", new List<Barrier> { new Barrier(false, true, new Vector2(64, 64), "roof", false, 1) });
            BarrierManager barriers = new BarrierManager();
            barriers.Load(map);
            barriers.Update(new GameTime(TimeSpan.Zero, TimeSpan.FromSeconds(1 / 60.0)));
        }

        /// <summary>
        /// A 200 by 200 view over 200-pixel collision cells, with a crate in the first cell and one
        /// two cells further on both axes.
        /// </summary>
        [Fact]
        public void TheCameraListsWhatIsInViewFromTheFirstCellOnAfterEachZoomAndMove()
        {
            Map map = new Map(32, 32, 20, 20, 200, 200, "yard", null);
            Vector2[] square = { new Vector2(-10, -10), new Vector2(10, -10), new Vector2(10, 10), new Vector2(-10, 10) };
            Barrier corner = new Barrier(new Vector2(50, 50), map);
            corner.AddBoundsShape(Shape.ShapeType.rectangle, square);
            Barrier far = new Barrier(new Vector2(500, 500), map);
            far.AddBoundsShape(Shape.ShapeType.rectangle, square);
            Camera camera = new Camera(200, 200);
            camera.SetMap(map);
            camera.Position = new Vector2(100, 100);
            camera.Update(new GameTime());
            Assert.Equal(new[] { corner }, camera.VisibleBarriers);

            camera.Scale = 0.5f;
            camera.Update(new GameTime());
            Assert.Equal(400, camera.ViewingWidth);
            Assert.Equal(new[] { corner, far }, camera.VisibleBarriers);

            camera.Scale = 1;
            camera.MoveBy(new Vector2(400, 400));
            camera.Update(new GameTime());
            Assert.Equal(new[] { far }, camera.VisibleBarriers);
            Assert.False(corner.Visible);
        }

        /// <summary>
        /// Past the cap (140 decals in all), a decal added marks an old one of its own list: a
        /// first body has none to mark.
        /// </summary>
        [Fact]
        public void PastTheCapAFirstBodyIsAddedAndMarksNoOtherDecal()
        {
            EffectManager effects = new EffectManager();
            for (int i = 0; i < 141; i++)
                effects.AddEffect(new Effect(Vector2.Zero, null, Color.DarkRed, 255));
            Effect body = new Effect(Vector2.Zero, null, Color.DarkRed, 255);
            effects.AddNewBody(body);
            Assert.Same(body, Assert.Single(Get<List<Effect>>(effects, "bodies")));
            Assert.All(Get<List<Effect>>(effects, "effects"), effect => Assert.Equal(Effect.EffectStatus.Active, effect.Status));
        }

        #endregion

        #region Helpers

        private static int frame;

        /// <summary>
        /// Steps frames (each one update of a sixtieth of a second, at once); only every eighth
        /// frame is drawn.
        /// </summary>
        private static void Fast(Play play, int count)
        {
            for (int i = 0; i < count; i++)
            {
                if (++frame % 8 != 0)
                    play.Game.SuppressDraw();
                play.Frames(1);
            }
        }

        /// <summary>
        /// Presses and releases each key within two frames.
        /// </summary>
        private static void Tap(Play play, params Keys[] keys)
        {
            foreach (Keys key in keys)
            {
                play.Hold(key);
                Fast(play, 1);
                play.Hold();
                Fast(play, 1);
            }
        }

        /// <summary>
        /// Steps frames until the condition holds (at most twenty seconds of game time).
        /// </summary>
        private static void Until(Play play, Func<bool> done, string what)
        {
            for (int i = 0; !done(); i++)
            {
                // The save thread adds popups too: the lists are copied first. A message box says
                // which it is.
                Assert.True(i < 1200, "Still waiting for " + what + "; screens: " + string.Join(", ",
                    play.ScreenManager.GetScreens.ToArray().SelectMany(manager => manager.Screens.ToArray()).Concat(play.Popups.ToArray())
                        .Select(screen => screen.GetType().Name + " " + screen.TheCurrentScreenState
                            + (screen is MessageAcceptBox ? " (" + Get<string>(screen, "message") + ")" : ""))));
                Fast(play, 1);
            }
        }

        private static bool Active(GameScreen screen)
        {
            return screen != null && screen.TheCurrentScreenState == CurrentScreenState.Active;
        }

        /// <summary>
        /// Signs everyone out, skips the intro and presses A on the title.
        /// </summary>
        private static MainMenu ToMainMenu(Play play)
        {
            SignOutEveryone();
            Fast(play, 1);
            object video = typeof(Game1).GetField("vidPlayer", Hidden).GetValue(play.Game);
            video.GetType().GetMethod("Stop").Invoke(video, null);
            Until(play, () => play.Game.Components.OfType<ScreenManager>().Any() && Active(play.Find<StartButton>()), "the title");
            Tap(play, Keys.Enter);
            Until(play, () => Active(play.Find<MainMenu>()), "the main menu");
            return play.Find<MainMenu>();
        }

        /// <summary>
        /// From the title through the first menu entry (Tutorial in the trial, Local Game in the
        /// full version) and the sign-in screen to the lobby; in the full version the profile is
        /// loaded, or made when it is missing. With a second player, a profile is signed in on
        /// pad two and joined as pad two's A would join it (the keyboard is pad one only).
        /// </summary>
        private static CreateGame ToLobby(Play play, bool secondPlayer)
        {
            ToMainMenu(play);
            if (secondPlayer)
                Guide.ShowSignIn(1, false);
            Tap(play, Keys.Enter);
            Until(play, () => Active(play.Find<JoinGameSignIn>()), "the sign-in screen");
            Tap(play, Keys.Enter);
            if (!Guide.IsTrialMode)
            {
                Tap(play, Keys.P);
                Until(play, () => play.Popups.Count == 0 || play.Popups[0] is MessageAcceptBox, "the profile");
                if (play.Popups.Count > 0)
                    NewProfile(play);
            }
            Until(play, () => Active(play.Find<CreateGame>()) && Active(play.Find<PlayerTable>()) && play.Popups.Count == 0, "the lobby");
            if (secondPlayer)
                Net(play).LocalGamersPlaying.Add(Gamer.SignedInGamers[PlayerIndex.Two]);
            Fast(play, 1);
            return play.Find<CreateGame>();
        }

        /// <summary>
        /// From the title to the first break of a round: ready (Y) in the lobby, then A past the
        /// four tutorial pages. Pad two, when joined, is made ready as his Y would, and is taken
        /// off the list of players at pads once the game is built, or the game would stop for
        /// his missing pad; his player stays in the game, without input.
        /// </summary>
        private static GameCore ToRound(Play play, bool secondPlayer)
        {
            ToLobby(play, secondPlayer);
            if (secondPlayer)
                Net(play).TheNetworkSession.LocalGamers[1].IsReady = true;
            play.Hold(Keys.F);
            Fast(play, 1);
            if (secondPlayer)
                Net(play).LocalGamersPlaying.RemoveAt(1);
            play.Hold();
            Fast(play, 1);
            Tap(play, Keys.Enter, Keys.Enter, Keys.Enter, Keys.Enter);
            Until(play, () => Active(play.Find<GameCore>()), "the round");
            return play.Find<GameCore>();
        }

        /// <summary>
        /// Answers A to the question a player without a profile gets: his profile is made and saved.
        /// </summary>
        private static void NewProfile(Play play)
        {
            NewProfileQuestion(play);
            Tap(play, Keys.Enter);
        }

        /// <summary>
        /// Waits for the question a player without a profile gets.
        /// </summary>
        private static void NewProfileQuestion(Play play)
        {
            Until(play, () => play.Popups.Count > 0 && Active(play.Popups[0]) && play.Popups[0] is MessageAcceptBox,
                "the question for a new profile");
            Assert.Equal(Gamer.SignedInGamers[PlayerIndex.One].Gamertag + Strings.FileNotFound, Get<string>(play.Popups[0], "message"));
        }

        private static PlayerTag.SaveThisData Saved(string profile)
        {
            using (FileStream stream = File.OpenRead(profile))
                return (PlayerTag.SaveThisData)new System.Xml.Serialization.XmlSerializer(typeof(PlayerTag.SaveThisData)).Deserialize(stream);
        }

        /// <summary>
        /// Cuts the break short: the round starts on the next frame.
        /// </summary>
        private static void EndBreak(Play play)
        {
            Set(Round(play), "gap", TimeSpan.Zero);
            Fast(play, 2);
        }

        private static List<AiInstance> Alive(AiManager zombies)
        {
            return Get<List<AiInstance>>(zombies, "aliveAiInstances");
        }

        /// <summary>
        /// The Gamer Services stand-in has no sign-out: this empties its list of signed-in profiles.
        /// </summary>
        private static void SignOutEveryone()
        {
            ((IList)typeof(Gamer).GetField("signedIn", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null)).Clear();
        }

        private static NetworkComponent Net(Play play)
        {
            return NetworkComponent.FindSessionComponent(play.Game);
        }

        private static RoundManager Round(Play play)
        {
            return Get<RoundManager>(play.Find<GameCore>(), "roundManager");
        }

        private static PlayerManager Players(Play play)
        {
            return Get<PlayerManager>(play.Find<GameCore>(), "playerManager");
        }

        private static List<GUIItem> Hud(GameCore core)
        {
            return Get<List<GUIItem>>(Get<GUIManager>(core, "guiManager").Screen, "guiItems");
        }

        private static List<GUIPlayerStatusArrangement> StatusWindows(GameCore core)
        {
            return Hud(core).OfType<GUIPlayerStatusArrangement>().ToList();
        }

        /// <summary>
        /// Adds a character or map to the lobby's choices, with the first one's picture.
        /// </summary>
        private static void AddChoice(CreateGame lobby, string list, string pictures, string name)
        {
            Get<List<string>>(lobby, list).Add(name);
            Dictionary<string, Microsoft.Xna.Framework.Graphics.Texture2D> textures =
                Get<Dictionary<string, Microsoft.Xna.Framework.Graphics.Texture2D>>(lobby, pictures);
            textures.Add(name, textures.Values.First());
        }

        /// <summary>
        /// Lays a club on the map through an item spawner of the round's item manager, as a map's
        /// spawner would (the content's map has none), with the player's shape as its bounds so
        /// that players reach it (the content's club has none).
        /// </summary>
        private static Item PlaceClub(GameCore core, Vector2 position)
        {
            Spawner spawner = new Spawner();
            spawner.AddSpawnpoint(new SpawnPoint(position, 2, 2));
            spawner.AddSpawnableObject("club");
            spawner.SetLevel(0, Game1.DataManager);
            ItemManager items = Get<ItemManager>(core, "itemManager");
            items.SpawnerSpawn(spawner, spawner.Spawnpoints[0]);
            Item club = Get<List<Item>>(items, "managedItems").Last();
            ObjectShape shape = Get<PlayerManager>(core, "playerManager").Player1.Character.Bounds[0];
            club.AddBoundsShape(shape.ThisShapeType, new[] { shape.Vertecies[0], shape.Vertecies[4] });
            return club;
        }

        /// <summary>
        /// A private field of the object or of one of its base classes.
        /// </summary>
        private static T Get<T>(object owner, string field)
        {
            return (T)Field(owner, field).GetValue(owner);
        }

        private static void Set(object owner, string field, object value)
        {
            Field(owner, field).SetValue(owner, value);
        }

        private static FieldInfo Field(object owner, string field)
        {
            for (Type type = owner.GetType(); type != null; type = type.BaseType)
            {
                FieldInfo info = type.GetField(field, Hidden);
                if (info != null)
                    return info;
            }
            throw new MissingFieldException(owner.GetType().Name, field);
        }

        #endregion
    }
}
