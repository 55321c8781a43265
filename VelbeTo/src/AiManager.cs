/*
 * Runs a fixed pool of zombie AI slots: it spawns zombies at spawn points near the camera but out
 * of view, updates the live ones each frame, and removes dead or distant ones. SetMap must run
 * before Update, spawning or rendering, because it stores the camera, map, audio and player
 * references and allocates the 60-slot array and the alive list. Each instance sits in aiInstances
 * at the slot index stored on its AI character as Instance, and also in aliveAiInstances;
 * ZombieDeath and ClearAiInstances keep the two in step. Update spawns on a timer until the alive
 * count reaches ZombiesToSpawn, and AIMaxHealth and AISpeed are added to each spawn's random stat
 * scales.
 */
namespace VelbeTo
{
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Graphics;
    using System;
    using System.Collections.Generic;
    using ZombieGameEditor;

    public class AiManager
    {
        /// <summary>
        /// Seconds between the sweeps in Update that remove AI farther than MaxAIDistanceFromCamera
        /// from the camera.
        /// </summary>
        private double AIDistanceFromPlayerMaxTime = 5.0;

        /// <summary>
        /// Radius in world units. Off-screen spawners must lie closer than this, and each distance
        /// sweep removes live AI that are farther away.
        /// </summary>
        private const float MaxAIDistanceFromCamera = 1500f;
        /// <summary>
        /// Slot array indexed by each AI's Instance number, where null marks a free slot; SetMap
        /// sizes it to 60.
        /// </summary>
        private AiInstance[] aiInstances;
        /// <summary>
        /// Iteration list of spawned instances; ZombieDeath removes an entry from both this list
        /// and aiInstances.
        /// </summary>
        private List<AiInstance> aliveAiInstances;
        private BulletManager bulletManager;
        /// <summary>
        /// Static, so one state object of each kind is shared across all managers.
        /// </summary>
        public static ClassicZombieAttackState classicZombieAttackState = new ClassicZombieAttackState();
        public static ClassicZombieHitState classicZombieHitState = new ClassicZombieHitState();
        public static ClassicZombieMoveState classicZombieMoveState = new ClassicZombieMoveState();
        /// <summary>
        /// Countdown to the next distance sweep; it starts at zero, so the first Update sweeps at
        /// once.
        /// </summary>
        private double checkAIDistanceTime;
        private Camera camera;
        /// <summary>
        /// Difficulty values set through the public properties; SetMap resets them to zero, and
        /// aquireAIInstance adds aiMaxHealth and aiSpeed to each spawn's random scales.
        /// </summary>
        private float aiDamage;
        private float aiSpeed;
        private float aiMaxHealth;
        private List<SpawnPoint> spawnPoints;
        private GameAudio gameAudio;
        private SystemDataManager manager;
        private Map map;
        private PlayerManager playerManager;
        private float playTime;
        /// <summary>
        /// Target live count; Update spawns only while fewer than this are alive.
        /// </summary>
        private int zombiesToSpawn;
        /// <summary>
        /// Seconds left before the next spawn: 2 after SetMap, then 0.5 between spawns.
        /// </summary>
        private float spawnDelay;
        private bool gameOver;
        /// <summary>
        /// Reused scratch vector; it carries the chosen spawner centre from SpawnAI into
        /// aquireAIInstance.
        /// </summary>
        private Vector2 spawnLocation = new Vector2();
        private Vector2 spawnPointLocation = new Vector2();
        private List<SpawnPoint> onScreenSpawners = new List<SpawnPoint>();
        private Vector2 spawnerPointLoc = new Vector2();

        public AiManager(SystemDataManager manager)
        {
            this.manager = manager;
        }

        /// <summary>
        /// Resets per-map state: it allocates a fresh slot array and alive list and zeroes play
        /// time, the spawn target and the difficulty values.
        /// </summary>
        public void SetMap(Camera camera, GameAudio gameAudio, Map map, PlayerManager playerManager, BulletManager bulletManager)
        {
            this.camera = camera;
            this.gameAudio = gameAudio;
            this.map = map;
            this.spawnPoints = map.AISpawnpoints;
            this.playerManager = playerManager;
            this.bulletManager = bulletManager;
            aiInstances = new AiInstance[60];
            aliveAiInstances = new List<AiInstance>(64);
            playTime = 0f;
            zombiesToSpawn = 0;
            spawnDelay = 2f;
            aiMaxHealth = 0;
            aiSpeed = 0;
            aiDamage = 0;
        }

        /// <summary>
        /// Returns null for a free slot; an ID outside 0 to 59 throws.
        /// </summary>
        public AiInstance GetZombie(int ID)
        {
            return aiInstances[ID];
        }

        public int ZombiesToSpawn
        {
            get
            {
                return zombiesToSpawn;
            }
            set
            {
                // Negative values or values above the slot count of 60 are ignored and the
                // previous target is kept; reading aiInstances.Length needs SetMap to have run.
                if ((value >= 0) && (value <= aiInstances.Length))
                {
                    zombiesToSpawn = value;
                }
            }
        }

        public BulletManager BulletManager
        {
            get
            {
                return bulletManager;
            }
        }


        public PlayerManager PlayerManager
        {
            get
            {
                return playerManager;
            }
        }

        /// <summary>
        /// Picks a random off-screen spawner, stores its centre in spawnLocation, then fills the
        /// first null slot. If no slot is null, nothing is created, and an empty spawnPoints list
        /// makes GetRandomSpawner throw.
        /// </summary>
        private void SpawnAI(Camera camera)
        {
            SpawnPoint randomSpawner = GetRandomSpawner(GetOffScreenSpawners(camera));
            spawnLocation.X = randomSpawner.WorldBounds.Center.X;
            spawnLocation.Y = randomSpawner.WorldBounds.Center.Y;
            for (int i = 0; i < aiInstances.Length; i++)
            {
                if (aiInstances[i] == null)
                {
                    // Passing the array element by ref lets aquireAIInstance write the new
                    // instance straight into slot i.
                    aquireAIInstance(ref aiInstances[i], i);//Constructor here
                    break;
                }
            }
        }

        /// <summary>
        /// Chooses one of seven templates uniformly, since Next(0,7) gives 0 to 6, and copies it
        /// onto a new AI at spawnLocation. It records the slot number on the character, then sets
        /// the target, weapon and randomised stats. Cases 5 and 6 are PreTeen variants with half
        /// health, 1.5x turn rate and 1.6x speed before the random scaling.
        /// </summary>
        private void aquireAIInstance(ref AiInstance instance, int instanceNum)
        {
            switch (RandomHelper.Random.Next(0,7))
            {
                case 0:
                    instance = new AiInstance(playerManager, (AI)manager.Ais["zomzom"].CopyWorldObject(new AI(spawnLocation, map)), ZombieBrainType.Classic, this);
                    ((AI)(instance.Character)).Instance = instanceNum;
                    instance.AiParameters.aIType = AIType.RegZom;
                    break;
                case 1:
                    instance = new AiInstance(playerManager, (AI)manager.Ais["zomA"].CopyWorldObject(new AI(spawnLocation, map)), ZombieBrainType.Classic, this);
                    ((AI)(instance.Character)).Instance = instanceNum;
                    instance.AiParameters.aIType = AIType.AZom;
                    break;
                case 2:
                    instance = new AiInstance(playerManager, (AI)manager.Ais["zomB"].CopyWorldObject(new AI(spawnLocation, map)), ZombieBrainType.Classic, this);
                    ((AI)(instance.Character)).Instance = instanceNum;
                    instance.AiParameters.aIType = AIType.BZom;
                    break;
                case 3:
                    instance = new AiInstance(playerManager, (AI)manager.Ais["zomC"].CopyWorldObject(new AI(spawnLocation, map)), ZombieBrainType.Classic, this);
                    ((AI)(instance.Character)).Instance = instanceNum;
                    instance.AiParameters.aIType = AIType.CZom;
                    break;
                case 4:
                    instance = new AiInstance(playerManager, (AI)manager.Ais["zomD"].CopyWorldObject(new AI(spawnLocation, map)), ZombieBrainType.Classic, this);
                    ((AI)(instance.Character)).Instance = instanceNum;
                    instance.AiParameters.aIType = AIType.DZom;
                    break;
                case 5:
                    instance = new AiInstance(playerManager, (AI)manager.Ais["zomChPom"].CopyWorldObject(new AI(spawnLocation, map)), ZombieBrainType.Classic, this);
                    ((AI)(instance.Character)).Instance = instanceNum;
                    instance.AiParameters.aIType = AIType.PreTeen;
                    instance.AiParameters.maxHealth *= .5f;
                    instance.AiParameters.maxTurnRadians *= 1.5f;
                    instance.AiParameters.movementSpeed *= 1.6f;
                    instance.AiParameters.roundToSpawn = 4;
                    instance.AiParameters.playerAttackDistance = 40;
                    break;
                case 6:
                    instance = new AiInstance(playerManager, (AI)manager.Ais["zomChick"].CopyWorldObject(new AI(spawnLocation, map)), ZombieBrainType.Classic, this);
                    ((AI)(instance.Character)).Instance = instanceNum;
                    instance.AiParameters.aIType = AIType.PreTeen;
                    instance.AiParameters.maxHealth *= .5f;
                    instance.AiParameters.maxTurnRadians *= 1.5f;
                    instance.AiParameters.movementSpeed *= 1.6f;
                    instance.AiParameters.roundToSpawn = 4;
                    instance.AiParameters.playerAttackDistance = 40;
                    break;
                
            }
            // Each new zombie gets its player target from GetNewPlayerTarget at spawn time.
            instance.Brain.Target = GetNewPlayerTarget();
            // Builds the weapon from the Items template keyed by the character's Weapon, then
            // calls Destroy on that copy while the renderer keeps the reference.
            instance.Renderer.CurrentWeapon = (Item)manager.Items[((AI)(instance.Character)).Weapon].CopyWorldObject(new Item(Vector2.Zero, map));
            instance.Renderer.CurrentWeapon.Destroy();

            // The slot was already written through the ref parameter; this adds the same instance
            // to the alive list.
            aliveAiInstances.Add(instance);
            // healthScale is in 0.75 to 1.25 and speedScale in 0.75 to 1.5; with AIMaxHealth 1 and
            // healthScale 1.0, health doubles.
            float healthScale = (((float)RandomHelper.Random.NextDouble()) * 0.5f) + 0.75f;
            float speedScale = (((float)RandomHelper.Random.NextDouble()) * 0.75f) + 0.75f; //0.75f + 0.75f (min and max multi - speed modder)
            // Example: base maxHealth 100, aiMaxHealth 0.5 and healthScale 1.1 give 100 × 1.6 =
            // 160, and health starts full at 160.
            instance.AiParameters.maxHealth *= (aiMaxHealth + healthScale);
            instance.AiParameters.health = instance.AiParameters.maxHealth;
            // Applied after the PreTeen 1.6 factor, so a PreTeen with base speed 2, speedScale 1.0
            // and aiSpeed 0 ends at 2 × 1.6 × 1.0 = 3.2.
            instance.AiParameters.movementSpeed *= (speedScale + aiSpeed);
        }

        /// <summary>
        /// Keeps spawners whose bounds are outside the camera view but whose Location lies within
        /// 1500 units of the camera position, so zombies appear just off screen. If none qualify,
        /// every spawner is returned, which may place a spawn in view.
        /// </summary>
        private List<SpawnPoint> GetOffScreenSpawners(Camera camera)
        {
            List<SpawnPoint> list = new List<SpawnPoint>();
            for (int i = 0; i < spawnPoints.Count; i++)
            {
                if (!camera.RectangleTouchingCameraBounds(RectangleF.RectToRectF(spawnPoints[i].WorldBounds)))
                {
                    // The distance test uses Location, while the visibility test above uses
                    // WorldBounds.
                    spawnPointLocation.X = spawnPoints[i].Location.X;
                    spawnPointLocation.Y = spawnPoints[i].Location.Y;
                    if (Vector2.Distance(camera.Position, spawnPointLocation) < MaxAIDistanceFromCamera)
                    {
                        list.Add(spawnPoints[i]);
                    }
                }
            }
            if (list.Count == 0)
            {
                for (int j = 0; j < spawnPoints.Count; j++)
                {
                    list.Add(spawnPoints[j]);
                }
            }
            return list;
        }

        /// <summary>
        /// Gets Spawners on screen.
        /// </summary>
        private List<SpawnPoint> GetOnScreenSpawners(Camera camera)
        {
            // Returns the shared field, so the next call replaces the contents a caller holds.
            onScreenSpawners.Clear();
            for (int i = 0; i < spawnPoints.Count; i++)
            {
                if (camera.RectangleTouchingCameraBounds(RectangleF.RectToRectF(spawnPoints[i].WorldBounds)))
                {
                    onScreenSpawners.Add(spawnPoints[i]);
                }
            }
            return onScreenSpawners;
        } 

        private SpawnPoint GetRandomSpawner(List<SpawnPoint> spawners)
        {
            // Uniform pick; an empty list throws, because Next(0) returns 0 and index 0 does not
            // exist.
            return spawners[RandomHelper.Random.Next(spawners.Count)];
        }

        /// <summary>
        /// Silently removes AI whose character is not Visible and that lie more than 2000 units
        /// from the camera stored by SetMap.
        /// </summary>
        public void ClearNotVisibleAI()
        {
            for (int i = 0; i < aliveAiInstances.Count; i++)
            {
                if (!((AI)(aliveAiInstances[i].Character)).Visible)
                {
                    spawnerPointLoc.X = aliveAiInstances[i].Position.X;
                    spawnerPointLoc.Y = aliveAiInstances[i].Position.Y;
                    if (Vector2.Distance(camera.Position, spawnerPointLoc) > 2000f)
                    {
                        ZombieDeath(((AI)(aliveAiInstances[i].Character)).Instance, false);
                    }
                }
            }        
        }

        /// <summary>
        /// Each frame it first runs the distance sweep when due, then updates live instances and
        /// removes dead ones. Last, it counts down spawnDelay and spawns one zombie every 0.5
        /// seconds while the alive count is below ZombiesToSpawn.
        /// </summary>
        public void Update(GameTime time, Camera camera)
        {
            //Checks for AI far away from camera
            checkAIDistanceTime -= time.ElapsedGameTime.TotalSeconds;
            int index = 0;
            if (checkAIDistanceTime <= 0.0)
            {
                // Reset to 5 seconds, so the sweep runs at most once per five seconds of game
                // time.
                checkAIDistanceTime = AIDistanceFromPlayerMaxTime;
                for (index = 0; index < aliveAiInstances.Count; index++)
                {
                    if (Vector2.Distance(camera.Position, aliveAiInstances[index].Position) > MaxAIDistanceFromCamera)
                    {
                        ZombieDeath(((AI)(aliveAiInstances[index].Character)).Instance, false); //kill function
                    }
                }
            }

            for (int i = 0; i < aliveAiInstances.Count; i++)
            {
                // The character's slot index maps this list entry back to its aiInstances slot.
                int instance = ((AI)(aliveAiInstances[i].Character)).Instance;
                if (aiInstances[instance].Alive)//Check if AI is alive
                {
                    // Each instance is passed the whole slot array, null slots included.
                    aiInstances[instance].Update(time, camera, aiInstances);
                }
                else
                {
                    // Dead instances are removed with the death sound.
                    ZombieDeath(((AI)(aliveAiInstances[i].Character)).Instance, true);
                }

            }
            playTime += (float)time.ElapsedGameTime.TotalSeconds;
            if (spawnDelay > 0f)
            {
                spawnDelay -= (float)time.ElapsedGameTime.TotalSeconds;
            }
            // At most one spawn per frame. For example, with ZombiesToSpawn 10 and none alive
            // after SetMap, filling takes about 2 s plus 9 × 0.5 s = 6.5 s.
            if ((spawnDelay <= 0f) && (aliveAiInstances.Count < zombiesToSpawn))
            {
                SpawnAI(camera);
                spawnDelay = 0.5f;
            }
        }

        public float AIDamage
        {
            get
            {
                return aiDamage;
            }
            set
            {
                aiDamage = value;
            }
        }

        public float AISpeed
        {
            get
            {
                return aiSpeed;
            }
            set
            {
                aiSpeed = value;
            }
        }

        public float AIMaxHealth
        {
            get
            {
                return aiMaxHealth;
            }
            set
            {
                aiMaxHealth = value;
            }
        }

        /// <summary>
        /// Frees a slot: it plays the optional grunt, calls Destroy on the character, removes the
        /// instance from the alive list, then nulls the slot. A null slot is skipped, so repeat
        /// calls for the same index do nothing.
        /// </summary>
        private void ZombieDeath(int index, bool sound)
        {
            if (aiInstances[index] != null)
            {
                if (sound)
                {
                    gameAudio.PlaySound("Grunt");
                }
                ((AI)(aiInstances[index].Character)).Destroy();
                aliveAiInstances.Remove(aiInstances[index]);
                aiInstances[index] = null;
            }
        }

        public void ClearAiInstances()
        {
            // Destroys every live character and frees its slot without changing the list inside
            // the loop, then empties the alive list in one step.
            for (int i = 0; i < aliveAiInstances.Count; i++)
            {
                ((AI)(aliveAiInstances[i].Character)).Destroy();
                aiInstances[((AI)(aliveAiInstances[i].Character)).Instance] = null;
            }
            aliveAiInstances.Clear();
        }

        public AiInstance GetAiFromAIInstanceIndex(int index)
        {
            // Same lookup as GetZombie.
            return aiInstances[index];
        }

        /// <summary>
        /// Loops until a spawner at least barrierDetectionDist away is drawn; if none is that far
        /// the first one drawn is taken.
        /// </summary>
        public Vector2 GetNewTarget(Vector2 currentPosition, AiInstance Ai)
        {
            SpawnPoint randomSpawner;
            Vector2 toSpawner;
            do
            {
                randomSpawner = GetRandomSpawner(spawnPoints);
                // Offset from the current position to the spawner centre; its length is compared
                // with barrierDetectionDist.
                toSpawner = new Vector2(randomSpawner.WorldBounds.Center.X - currentPosition.X, randomSpawner.WorldBounds.Center.Y - currentPosition.Y);
            }
            while(toSpawner.Length() < Ai.AiParameters.barrierDetectionDist
                && spawnPoints.Exists(point => Vector2.Distance(new Vector2(point.WorldBounds.Center.X, point.WorldBounds.Center.Y), currentPosition) >= Ai.AiParameters.barrierDetectionDist));

            // Returns the top-left X and Y of the spawner bounds, not the centre used in the
            // distance test.
            return new Vector2((float)randomSpawner.WorldBounds.X, (float)randomSpawner.WorldBounds.Y);
        }

        public int NumberOfZombies
        {
            get
            {
                return aliveAiInstances.Count;
            }
        }

        /// <summary>
        /// Only sets the flag; after this, GetNewPlayerTarget stops searching for a living player.
        /// </summary>
        public void PlayersAreAllDead()
        {
            gameOver = true;
        }

        /// <summary>
        /// Picks a random player. While the game is not over and that player is dead, it walks the
        /// list from index 0 and takes the first living player, or the last player if all are dead.
        /// An empty PlayerInstances list throws.
        /// </summary>
        public PlayerInstance GetNewPlayerTarget()
        {
            //Will assign a random player to the target
            PlayerInstance playTarget = playerManager.PlayerInstances[RandomHelper.Random.Next(playerManager.PlayerInstances.Count)];

            //This should only run while game still in progress
            if (!gameOver)
            {
                //search for a player that's alive
                for (int x = 0; !playTarget.Alive && x < playerManager.PlayerInstances.Count; x++)
                {
                    playTarget = playerManager.PlayerInstances[x];
                }
            }
            //Always has a target even if dead
            return playTarget;
        }

        /// <summary>
        /// Draws only the AI the camera lists as visible, mapping each back to its slot by
        /// Instance.
        /// </summary>
        public void Render(SpriteBatch batch, Camera camera)
        {
            for (int i = 0; i < camera.VisibleAI.Count; i++)
            {
                aiInstances[((AI)(camera.VisibleAI[i])).Instance].Render(batch);
            }
        }

        public bool GameOver
        {
            get
            {
                return gameOver;
            }
        }
    }
}
