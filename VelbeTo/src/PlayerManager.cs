/*
 * Owns the local players of a match. SetupPlayers builds one player per local gamer in the network
 * component's playing list, all placed at corners of one randomly chosen spawn point, and stores
 * each in both a list and a numbered slot. SetCamera must be called before SetupPlayers and before
 * input, since both use the camera. Each frame, HandleInput turns a living player's pad state into
 * actions through UpdatePlayerState, while Update and Render walk the list. EffectManager also
 * reads the list to put blood on shoes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using ZombieGameEditor;
using Microsoft.Xna.Framework.Net;

namespace VelbeTo
{
    /// <summary>
    /// The four slots and the list point to the same PlayerInstance objects; the list drives Update
    /// and Render, and the slots drive input.
    /// </summary>
    public class PlayerManager
    {
        #region Fields
        private List<PlayerInstance> players = new List<PlayerInstance>(4);
        /// <summary>
        /// Slot n holds the player created for instance number n. Unused slots stay null, which
        /// HandleInput checks for players two to four.
        /// </summary>
        private PlayerInstance player1, player2, player3, player4; //The variables are pointers to whatever people they want.
        private Camera camera;
        private EffectManager effectManager;
        private BulletManager bulletManager;
        private GameAudio gameAudio;
        private ItemManager itemManager;
        #endregion

        #region Constructor
        public PlayerManager(GameAudio gameAudio, EffectManager effectManager)
        {
            this.gameAudio = gameAudio;
            this.effectManager = effectManager;
        }

        public void SetCamera(Camera camera)
        {
            this.camera = camera;
        }

        /// <summary>
        /// This gets the spawn position.
        /// </summary>
        private Vector2 GetSpawnPosition(SpawnPoint spawn, int i)
        {
            // Each index gets a corner inset by 64 from the spawn bounds: 0 top-left, 1 top-right,
            // 2 bottom-right, 3 bottom-left. Example: bounds at (0, 0) sized 512x256 put index 1
            // at (448, 64).
            if (i == 0)
                return new Vector2(spawn.WorldBounds.X+64, spawn.WorldBounds.Y+64);

            if (i == 1)
                return new Vector2(spawn.WorldBounds.Right-64, spawn.WorldBounds.Y+64);

            if (i == 2)
                return new Vector2(spawn.WorldBounds.Right-64, spawn.WorldBounds.Bottom-64);

            if (i == 3)
                return new Vector2(spawn.WorldBounds.X+64, spawn.WorldBounds.Bottom-64);

            // Indices past 3 reuse the bottom-left corner.
            return new Vector2(spawn.WorldBounds.Left + 64, spawn.WorldBounds.Bottom - 64);
        }

        public PlayerInstance TurnInstanceNumberIntoPlayerInstance(int instanceNumber)
        {
            // Looks the player up by position in the list; a number outside the list throws.
            return players[instanceNumber];
        }

        /// <summary>
        /// Setups up players properly for the game.
        /// </summary>
        public void SetupPlayers(GamerCollection<LocalNetworkGamer> localGamers, Map map, 
            BulletManager bulletManager, ItemManager itemManager, Game game)
        {
            this.itemManager = itemManager;
            this.bulletManager = bulletManager;
            // One spawn point is picked for the whole team, so all local players start around the
            // same area.
            SpawnPoint spawnPoint = GetRandomSpawner(map.PlayerSpawnpoints);
            NetworkComponent net = NetworkComponent.FindSessionComponent(game);

            //Note: Used because many player instances may have the same player index, but the 
            //Instance Number differs!
            for(int i = 0; i < net.LocalGamersPlaying.Count; i++)
            {
                //Find local gamer with same tag, so we can get the PlayerIndex out of him!
                //NOTE: I know this isn't optimal, but there is no other solution
                for (int j = 0; j < net.TheNetworkSession.LocalGamers.Count; j++)
                {
                    // The matching session gamer provides the LocalNetworkGamer and profile passed
                    // to the new player. A playing entry with no match creates no player and fills
                    // no slot.
                    if (net.TheNetworkSession.LocalGamers[j].Gamertag == net.LocalGamersPlaying[i].Gamertag)
                    {
                        // i serves as both the instance number and the spawn corner. Each player
                        // gets its own BloodyShoeManager, tied to the shared effect manager.
                        PlayerInstance newPlayer = new PlayerInstance(i,
                                net.LocalGamersPlaying[i].PlayerIndex,
                                gameAudio,
                                effectManager,
                                this.bulletManager,
                                net.TheNetworkSession.LocalGamers[j],
                                map,
                                new BloodyShoeManager(effectManager),
                                this.itemManager,
                                GetSpawnPosition(spawnPoint, i));

                        newPlayer.SetProfile(net.TheNetworkSession.LocalGamers[j].GetProfile());
                        if (i == 0)
                        {
                            player1 = newPlayer;
                        }
                        if (i == 1)
                        {
                            player2 = newPlayer;
                        }
                        if (i == 2)
                        {
                            player3 = newPlayer;
                        }
                        if (i == 3)
                        {
                            player4 = newPlayer;
                        }
                        players.Add(newPlayer);
                        //Center camera on this player!
                        camera.SetCamera();
                        // Stops at the first gamertag match, so each playing entry creates at most
                        // one player.
                        break;
                    }
                }
            }
        }

        private SpawnPoint GetRandomSpawner(List<SpawnPoint> spawners)
        {
            // An empty spawn list makes Next(0) return 0, and the indexer then throws.
            return spawners[RandomHelper.Random.Next(spawners.Count)];
        }
        #endregion

        #region Public Functions

        public void HandleInput(KeyboardInput keyboardInput)
        {
            // player1 is read without a null check, so SetupPlayers must have created at least one
            // player first.
            if (!player1.Dead)
                StartUpdateState(player1, keyboardInput);
            if (player2 != null && !player2.Dead)
                StartUpdateState(player2, keyboardInput);
            if (player3 != null && !player3.Dead)
                StartUpdateState(player3, keyboardInput);
            if (player4 != null && !player4.Dead)
                StartUpdateState(player4, keyboardInput);
        }

        public void StartUpdateState(PlayerInstance instance, KeyboardInput keyboardInput)
        {
            // Pad layout: left stick moves, A picks up, right trigger fires, X reloads, right
            // stick aims, left stick click sprints, Y revives and left trigger aims.
            UpdatePlayerState(instance, 
                keyboardInput.LeftThumbStick(instance.PlayerIndex),
                keyboardInput.ButtonPressState(instance.PlayerIndex, Buttons.A),
                keyboardInput.ButtonPressState(instance.PlayerIndex, Buttons.RightTrigger),
                keyboardInput.ButtonPressState(instance.PlayerIndex, Buttons.X),
                keyboardInput.RightThumbStick(instance.PlayerIndex),
                keyboardInput.ButtonPressState(instance.PlayerIndex, Buttons.LeftStick),
                keyboardInput.ButtonPressState(instance.PlayerIndex, Buttons.Y),
                keyboardInput.ButtonPressState(instance.PlayerIndex, Buttons.LeftTrigger));
        }

        public void UpdatePlayerState(PlayerInstance instance, Vector2 movement,
            PressState pickup, PressState fire, PressState reload, Vector2 facing, PressState sprintActivated,
            PressState revive, PressState aim)
        {
            // Sprint and aim react only to press and release edges, so holding a button gives one
            // start call. The move and facing vectors are passed every frame.
            if (sprintActivated == PressState.JustPressed)
                instance.Sprint();
            else if (sprintActivated == PressState.JustReleased)
                instance.StopSprint();
            instance.SetMoveDirection(movement);
            if (aim == PressState.JustPressed)
                instance.StartAiming();
            else if (aim == PressState.JustReleased)
                instance.EndAiming();
            instance.SetAimDirection(facing);

            if (pickup == PressState.JustPressed)
                instance.PickUp();
            if (reload == PressState.JustPressed)
                instance.Reload();

            // Fire is called on every frame the trigger is down, and StopFire on every other
            // frame, including frames with no input.
            if (fire == PressState.Held || fire == PressState.JustPressed)
                instance.Fire();
            else 
                instance.StopFire();

            if (revive == PressState.JustPressed)
                instance.ReviveAttempt(camera);
        }

        public float CalculateAngle(Vector2 v)
        {
            // Example: (1, 0) gives 0 and (0, 1) gives −π/2, because Y is negated before Atan2.
            return (float)Math.Atan2(-v.Y, v.X);
        }
        #endregion

        #region Properties
        public PlayerInstance Player1
        {
            get { return player1; }
        }

        public PlayerInstance Player2
        {
            get { return player2; }
            set { player2 = value; }
        }

        public PlayerInstance Player3
        {
            get { return player3; }
        }

        public PlayerInstance Player4
        {
            get { return player4; }
        }
        #endregion

        #region Render/Update
        public void Render(SpriteBatch batch, Camera camera, GameTime time)
        {
            for (int i = 0; i < players.Count; i++)
            {
                players[i].Render(batch, camera, time);
            }
        }

        public void Update(GameTime gameTime)
        {
            for (int i = 0; i < players.Count; i++)
            {
                // Update passes the camera stored by SetCamera, while Render uses whatever camera
                // the caller gives.
                players[i].Update(gameTime, camera);
            }
        }
        #endregion

        #region GetSetPasta
        /// <summary>
        /// Returns the live list itself, so callers such as EffectManager see players as they are
        /// added.
        /// </summary>
        public List<PlayerInstance> PlayerInstances { get { return players; } }
        #endregion
    }
}
