/*
 * Runs the round cycle as a state machine over GameStatus. The owner calls Update every frame;
 * Update dispatches to a per-state method, and those methods call EnterState to switch state.
 * Entering RoundGoing starts a new round, which raises zombie stats toward their caps and pushes
 * them to the AI manager. Entering TimeBetweenRounds starts a timed break and stops spawning. Once
 * every player slot is dead or empty, the state becomes PlayersDead, and after a delay the network
 * session's game is ended. The status field defaults to Loading, so the first Update moves
 * straight to a break.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Storage;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Net;

namespace VelbeTo
{
    public class RoundManager
    {
        private PlayerManager playerManager;
        private GUIManager guiManager;
        private GUIRoundInformation roundInformation;
        private int round;
        private NetworkComponent networkComponent;
        private TimeSpan roundTime;
        private TimeSpan gameTime;
        private TimeSpan gap;
        private AiManager aiManager;
        private ItemManager itemManager;
        /// <summary>
        /// Seconds counted since all players died; UpdatePlayersDead ends the session's game once
        /// this passes timeToWaitAfterPlayersAreDead (8).
        /// </summary>
        private float timeAfterGameOver = 0;
        private float timeToWaitAfterPlayersAreDead = 8;
        /// <summary>
        /// Starts at 0, as does AIZombieSpeed. Each round adds the matching factor while the sum
        /// stays within the cap. Number goes 6, 7, ... and reaches 21 in round 15. Damage goes from
        /// 10 to 28 in round 18.
        /// </summary>
        private float AIZombieHealth;
        private float AIZombieNumber = 6;
        private float AIZombieDamage = 10;
        private float AIZombieHealthFactor = 0.05f;
        private float AIZombieSpeed;
        private float AIZombieSpeedFactor = 0.03f;
        private float AIZombieNumberFactor = 1f;
        private float AIZombieDamageFactor = 1f;
        private float AIZombieHealthCap = 4;
        private float AIZombieSpeedCap = 6;
        private float AIZombieNumberCap = 21;
        private float AIZombieDamageCap = 28;
        private GUITipDisplay tipDisplay;
        private GUIAnnouncement annoucment;
        /// <summary>
        /// Break length and round length in seconds; they become gap and roundTime in EnterState
        /// and NewRound.
        /// </summary>
        private int gapTime = 15;
        private int timePerRound = 45;
        private int waitingForZombieTime = -5;
        private GameStatus status;
        private GameAudio gameAudio;

        /// <summary>
        /// create a new round manager
        /// </summary>
        /// <param name="itemManager"></param>
        /// <param name="gameAudio"></param>
        /// <param name="aiManager"></param>
        /// <param name="component"></param>
        /// <param name="guiManager"></param>
        /// <param name="playerManager"></param>
        public RoundManager(ItemManager itemManager, GameAudio gameAudio, AiManager aiManager, NetworkComponent component, GUIManager guiManager, PlayerManager playerManager)
        {
            this.itemManager = itemManager;
            this.gameAudio = gameAudio;
            this.aiManager = aiManager;
            this.networkComponent = component;
            this.guiManager = guiManager;
            this.playerManager = playerManager;
            
            //gui
            this.roundInformation = new GUIRoundInformation(new Vector2(0f, -300), this);
            guiManager.Screen.AddGUIItem(roundInformation);

            tipDisplay = new GUITipDisplay(new Vector2(0f, 0f));
            guiManager.Screen.AddGUIItem(tipDisplay);

            annoucment = new GUIAnnouncement(this, Game1.DataManager.GameEnd, Game1.DataManager.GameGameStart, Game1.DataManager.GameGameNewRound, Game1.DataManager.GameGameCoffeeBreak);
            guiManager.Screen.AddGUIItem(annoucment);

            // Level 0 holds until the first round, after which NewRound sets the level to the
            // round number.
            itemManager.SetLevel(0);
            
        }

        /// <summary>
        /// update, the game is still currently loading
        /// </summary>
        /// <param name="time"></param>
        public void UpdateLoading(GameTime time)
        {
            // EnterState still sees the old Loading status, so it plays the start announcement and
            // the transition sound, and shows the first-round tip.
            EnterState(GameStatus.TimeBetweenRounds);
        }

        /// <summary>
        /// update, the round is currently going on
        /// </summary>
        /// <param name="time"></param>
        public void UpdateRoundGoing(GameTime time)
        {
            // once everyone is dead the round stops here, so a round end cannot overwrite game over
            if (CheckIfAllDead())
            {
                aiManager.PlayersAreAllDead();
                EnterState(GameStatus.PlayersDead);
                return;
            }

            // When the timer runs out, spawning stops, but the break starts only once the AI
            // manager reports no zombies left. Until then the round keeps going and roundTime goes
            // below zero.
            if (roundTime.TotalSeconds <= 0)
            {
                aiManager.ZombiesToSpawn = 0;
                if (aiManager.NumberOfZombies <= 0)
                {
                    EnterState(GameStatus.TimeBetweenRounds);
                }
            }

            // gameTime grows only while a round is going, so breaks and loading do not count.
            gameTime = gameTime.Add(time.ElapsedGameTime);
            roundTime -= time.ElapsedGameTime;
        }

        /// <summary>
        /// update, the players are currently all dead, game is over
        /// </summary>
        /// <param name="time"></param>
        public void UpdatePlayersDead(GameTime time)
        {
            // Counts in seconds; after 8 have passed, EndGame is called on this and every later
            // update while the state stays PlayersDead.
            timeAfterGameOver += (float)time.ElapsedGameTime.TotalSeconds;
            
            if (timeAfterGameOver > timeToWaitAfterPlayersAreDead)
            {
                networkComponent.TheNetworkSession.EndGame();
            }
        }

        /// <summary>
        /// update, the coffee break
        /// </summary>
        /// <param name="time"></param>
        public void UpdateTimeBetweenRounds(GameTime time)
        {
            // The check comes before the subtraction, so the break ends on the first update after
            // gap has reached zero or below.
            if (gap.TotalSeconds <= 0)
            {
                EnterState(GameStatus.RoundGoing);
            }

            gap = gap.Subtract(time.ElapsedGameTime);
        }

        /// <summary>
        /// update the zombie stats
        /// </summary>
        private void UpdateZombieStats()
        {
            //update the damage done and health of zombies when a new round ticks over
            if (AIZombieHealth + AIZombieHealthFactor <= AIZombieHealthCap)
            {
                // A step that would overshoot the cap is skipped entirely, so a stat can stop just
                // below its cap. Health moves in float steps of 0.05, so rounding decides exactly
                // where it stops.
                this.AIZombieHealth += AIZombieHealthFactor;
            }
            if (AIZombieDamage + AIZombieDamageFactor <= AIZombieDamageCap)
            {
                this.AIZombieDamage += AIZombieDamageFactor;
            }
            if (AIZombieNumber + AIZombieNumberFactor <= AIZombieNumberCap)
            {
                this.AIZombieNumber += AIZombieNumberFactor;
            }
            if (AIZombieSpeed + AIZombieSpeedFactor <= AIZombieSpeedCap)
            {
                this.AIZombieSpeed += AIZombieSpeedFactor;
            }

            //push these settings to the spawning ai
            aiManager.AIDamage = AIZombieDamage;
            aiManager.AIMaxHealth = AIZombieHealth;
            aiManager.AISpeed = AIZombieSpeed;
            // The float count is truncated to an int, for example 7.0 becomes 7.
            aiManager.ZombiesToSpawn = (int)AIZombieNumber;

            // trial mode gets tougher zombies on top of the normal values
            if (Guide.IsTrialMode)
            {
                // The trial extras go only to the AI manager, not to the stored fields, so they
                // are added fresh each round and do not build up.
                aiManager.AIMaxHealth += 0.15f;
                aiManager.ZombiesToSpawn += 4;
            }
        }

        /// <summary>
        /// begin a new round
        /// </summary>
        public void NewRound()
        {
            // The round number rises before the stats, so the first round is 1 and gets the first
            // step of increases.
            round++;

            this.UpdateZombieStats();

            roundTime = new TimeSpan(0, 0, timePerRound);


            // Fewer zombies spawn for small groups: 2 fewer for one player, 1 fewer for two, and
            // no change otherwise. For example, round 1 outside trial gives 7, and one player
            // brings it to 5. The adjustment starts from the value UpdateZombieStats has just set,
            // so it does not build up.
            int zombieNumber = aiManager.ZombiesToSpawn;
            int playerCount = 0;
            playerCount = playerManager.PlayerInstances.Count;
            switch (playerCount)
            {
                case 1:
                    zombieNumber -= 2;
                    break;
                case 2:
                    zombieNumber--;
                    break;

            }
            aiManager.ZombiesToSpawn = zombieNumber;

            itemManager.SetLevel(round);
            
            //increment all team counts and update 
            PlayerTag playerTag;
            // Only local gamers' tags are updated: the round goes into the results table, and best
            // round is raised when it is beaten.
            foreach (LocalNetworkGamer gamer in networkComponent.TheNetworkSession.LocalGamers)
            {
                playerTag = (PlayerTag)gamer.Tag;
                playerTag.gameResultsTable.round = round;

                if (playerTag.saveData.bestRound < round)
                {
                    playerTag.saveData.bestRound = round;
                }
            }
        }


        /// <summary>
        /// set the play or desired state
        /// </summary>
        /// <param name="status"></param>
        public void EnterState(GameStatus status)
        {
            //mark if previous state was loading
            bool playRoundSound = false;

            // This checks the previous status before it is overwritten, so it fires only when
            // leaving Loading. playRoundSound then makes the break show the first-round tip
            // instead of the coffee-break announcement.
            if (this.status == GameStatus.Loading)
            {
                playRoundSound = true;
                annoucment.Announce(Annoucement.GameStarted, round);
                gameAudio.PlaySound("Transition");
            }


            // Stored before the switch, so NewRound and anything reading Status during the
            // announcements see the new state.
            this.status = status;

            switch (status)
            {
                default:
                    break;

                case GameStatus.Loading:
                    {
                        annoucment.Announce(Annoucement.GameStarted, round);
                        break;
                    }

                case GameStatus.PlayersDead:
                    {
                        gameAudio.PlaySound("Lose");
                        // Announces one less than the current round, so dying in round 3 announces
                        // 2.
                        annoucment.Announce(Annoucement.GameOver, this.round - 1);
                        break;
                    }

                case GameStatus.RoundGoing:
                    {
                        gameAudio.PlaySound("Success");
                        // This runs before NewRound increments round, so the announcement gets the
                        // previous number; for the first round that is 0.
                        annoucment.Announce(Annoucement.NewRound, round);

                        this.NewRound();
                        break;
                    }

                case GameStatus.TimeBetweenRounds:
                    {
                        if (!playRoundSound)
                        {
                            annoucment.Announce(Annoucement.CoffeeBreak, round);
                            gameAudio.PlaySound("Orchestral");
                            tipDisplay.DisplayRandomTip();
                        }
                        else
                        {
                            tipDisplay.DisplayTip(tips.FirstRound);
                        }

                        // Every break lasts gapTime (15 seconds) and stops spawning, whatever the
                        // previous state was.
                        gap = new TimeSpan(0, 0, gapTime);
                        aiManager.ZombiesToSpawn = 0;

                        //clear all the ai in the game
                        aiManager.ClearNotVisibleAI();
                        break;
                    }

            }
        }

        /// <summary>
        /// update the game for the current state
        /// </summary>
        /// <param name="time"></param>
        public void Update(GameTime time)
        {
            // Loading is handled only here, so until the first Update no break or round has
            // started.
            switch (status)
            {
                default:
                    break;

                case GameStatus.Loading:
                    {
                        this.UpdateLoading(time);
                        break;
                    }

                case GameStatus.PlayersDead:
                    {
                        this.UpdatePlayersDead(time);
                        break;
                    }

                case GameStatus.RoundGoing:
                    {
                        this.UpdateRoundGoing(time);
                        break;
                    }

                case GameStatus.TimeBetweenRounds:
                    {
                        this.UpdateTimeBetweenRounds(time);
                        break;
                    }
            }
        }

        /// <summary>
        /// return if the player is dead
        /// </summary>
        public bool PlayersDead
        {
            get
            {
                if (status == GameStatus.PlayersDead)
                {
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Each of the four slots counts as dead if it is empty or its player is Dead, and the
        /// method returns true only when all four count. For example, two players with one dead
        /// gives 2 empty slots plus 1 dead, which is 3, so it returns false.
        /// </summary>
        public bool CheckIfAllDead()
        {
            int deadPlayerCount = 0;
            if (playerManager.Player1 != null)
            {
                if (playerManager.Player1.Dead)
                {
                    deadPlayerCount += 1;
                }
            }
            else
            {
                deadPlayerCount += 1;
            }
            if (playerManager.Player2 != null)
            {
                if (playerManager.Player2.Dead)
                {
                    deadPlayerCount += 1;
                }
            }
            else
            {
                deadPlayerCount += 1;
            }
            if (playerManager.Player3 != null)
            {
                if (playerManager.Player3.Dead)
                {
                    deadPlayerCount += 1;
                }
            }
            else
            {
                deadPlayerCount += 1;
            }
            if (playerManager.Player4 != null)
            {
                if (playerManager.Player4.Dead)
                {
                    deadPlayerCount += 1;
                }
            }
            else
            {
                deadPlayerCount += 1;
            }

            if (deadPlayerCount == 4)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// the current state the game is in
        /// </summary>
        public GameStatus Status
        {
            get { return status; }
        }

        public float GapBonus
        {
            get
            {
                // Seconds is the seconds component of the remaining break, truncated: 9.7 seconds
                // left gives 9, and it turns negative once gap passes zero. Outside a break the
                // full 15 is returned.
                if (status == GameStatus.TimeBetweenRounds)
                    return gap.Seconds;
                else
                    return gapTime;
            }
        }

        public TimeSpan RoundTime
        {
            get { return roundTime; }
        }

        public int Round
        {
            get { return round; }
        }

        public enum GameStatus
        {
            /// <summary>
            /// Listed first, so it is the default value of status in a new RoundManager.
            /// </summary>
            Loading,
            RoundGoing,
            TimeBetweenRounds,
            PlayersDead
        }

        /// <summary>
        /// whether the zombie can damage the player
        /// </summary>
        public static bool ZombieDamage = true;

        /// <summary>
        /// whether the player and the zombies can collide with one another
        /// </summary>
        public static bool PlayerZombieCollision = true;
    }
}
