using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using ZombieGameEditor;

namespace VelbeTo
{
    /// <summary>
    /// Steering brain for one AI. Each frame Update resets the per-frame state and refreshes the
    /// target, then ReactToWO sums the reactions to nearby objects into aiNewDir.
    /// </summary>
    public class AiBrain
    {
        protected AiInstance aiInstance;
        protected InteractionType aiType;  // The type of this AI., Determined by the map editor.

        protected Dictionary<InteractionType, List<Behavior>> behaviors;

        protected bool fleeing;  //Primarily for Bunny AI

        protected float reactionDistance;
        protected Vector2 aiNewDir;        // the Ai's new direction
        protected float aiNewSpeedMod;     // the Ai's new speedMod--to be used to slow down an Ai if another AI is on top of it
        protected int aiNumSeen;           // the number of Ai this Ai saw
        protected PlayerInstance target;

        private float time;
        private float timeUntilAttackTimer;

        private PlayerManager playerManager;
        /// <summary>
        /// SetAiInteractionType is virtual and runs before behaviors exists, so an override must
        /// not touch behaviors.
        /// </summary>
        public AiBrain(AiInstance aiInstance, PlayerManager playerManager)
        {
            this.playerManager = playerManager;
            this.aiInstance = aiInstance;
            SetAiInteractionType();
            behaviors = new Dictionary<InteractionType, List<Behavior>>();
            nearByWorldObjects = new List<WorldObject>(16);
            time = 0.0f;
            timeUntilAttackTimer = 0.0f;
        }

        /// <summary>
        /// This method should be in the parent class. Is used by the Ai Manager to determine
        /// what the derived class is when loading people in. Handles interpretation of static file that
        /// came from the editer.
        /// </summary>
        protected virtual void SetAiInteractionType()
        {
            aiType = InteractionType.Generic;
        }

        /// <summary>
        /// This method should be in the derived classes, differnt types of zombies will need
        /// differnt behaviours.
        /// </summary>
        protected virtual void BuildBehaviors()
        {
        }

        /// <summary>
        /// Clears everything that gets summed during a frame. aiNewSpeedMod starts at 1 because
        /// reactions multiply into it, while the direction sums start at zero.
        /// </summary>
        public void ResetThink()
        {
            Fleeing = false;
            aiNewDir.X = 0.0f;
            aiNewDir.Y = 0.0f;
            aiNumSeen = 0;
            tempAiNewDir.X = 0.0f;
            tempAiNewDir.Y = 0.0f;
            reactionDistance = 0.0f;
            aiNewSpeedMod = 1.0f;

        }

        /// <summary>
        /// Default tuning values. Distances are in world units and times in seconds.
        /// endCohesionRange works out to 580.
        /// </summary>
        public virtual void GenerateAiParameters(out AiParameters paramaters)
        {
            paramaters = new AiParameters();
            paramaters.detectionDist = 60.0f;
            paramaters.maxTurnRadians = 0.1f;
            paramaters.moveInMassDirInfluence = 1.0f;
            paramaters.moveInOldDirInfluence = 0.10f;
            paramaters.moveInRandomDirInfluence = 0.001f;
            paramaters.movementSpeed = 1.8f;
            paramaters.perDangerWeight = 70;
            paramaters.perMemberWeight = 1.0f;
            paramaters.separationDist = 60.0f;
            paramaters.minSeparationDist = 30.0f;
            paramaters.barrierDetectionDist = 35.0f;
            paramaters.playerAttackDistance = 55.0f;
            paramaters.moveInTargetDirInfluenceValue = 0.1f;
            paramaters.endCohesionRange = 540.0f + 40.0f;
            paramaters.secsToPauseForAfterHit = 0.6f;
            paramaters.attackSpeed = 1.0f;
            paramaters.roundToSpawn = 0;
            paramaters.maxHealth = 100f;
            paramaters.alive = true;
            paramaters.hit = false;
            paramaters.attack = false;
        }

        #region accessors and mutators

        /// <summary>
        /// Gets the radius of when an Ai first sees something and Updates.
        /// </summary>
        public float ReactionDistance
        {
            get
            {
                return reactionDistance;
            }
        }

        public AiInstance AIInstance //accessor
        {
            get { return aiInstance; }
        }

        public bool Fleeing
        {
            get
            {
                return fleeing;
            }
            set
            {
                fleeing = value;
            }
        }

        /// <summary>
        /// Get the target for this AI. (The player it is following)
        /// </summary>
        public PlayerInstance Target
        {
            get
            {
                return target;
            }
            set
            {
                target = value;
            }
        }

        /// <summary>
        /// Returns the newly chosen direction the Ai wants to move in.
        /// Direction should be normalized before use.
        /// </summary>
        public Vector2 AiNewDirection
        {
            get
            {
                return aiNewDir;
            }
        }

        /// <summary>
        /// Returns the type of this Ai Brain. Used for internal decision making.
        /// </summary>
        public InteractionType AiType
        {
            get
            {
                return aiType;
            }
            set
            {
                aiType = value;
            }
        }

        /// <summary>
        /// Returns the collection of all behaviors this Ai Brain uses.
        /// </summary>
        public Dictionary<InteractionType, List<Behavior>> Behaviors
        {
            get
            {
                return behaviors;
            }
        }

        private List<WorldObject> nearByWorldObjects;
        public List<WorldObject> NearByWO
        {
            get
            {
                return nearByWorldObjects;
            }
        }

        /// <summary>
        /// The StopWatch's Time value.
        /// </summary>
        public float StopWatchTime
        {
            get
            {
                return time;
            }
        }

        public void ResetStopWatchToZero()
        {
            time = 0;
        }

        /// <summary>
        /// Returns the time from when the zombie
        /// stopped chasing the last player to 
        /// when it starts chasing again. This variable
        /// keeps the zombies from attacking instantly
        /// after the last player is stunned.
        /// </summary>
        public float TimeUntilAttack
        {
            get
            {
                return timeUntilAttackTimer;
            }
            set
            {
                timeUntilAttackTimer = value;
            }
        }

        #endregion

        //for finding what part of the tilemap you are in
        private int[] farUpperLeftTile = new int[2];
        private int[] farBottemRightTile = new int[2];
        private int[] closeUpperLeftTile = new int[2];
        private int[] closeBottemRightTile = new int[2];

        public int[] FarUpperLeftTile
        {
            get{return farUpperLeftTile;}
        }

        public int[] FarBottemRightTile
        {
            get { return farBottemRightTile; }
        }

        public int[] CloseUpperLeftTile
        {
            get { return closeUpperLeftTile; }
        }
        public int[] CloseBottemRightTile
        {
            get { return closeBottemRightTile; }
        }

        /// <summary>
        /// Sets the tile arrays containing the ai's upper left tile and bottem right tile
        /// both for detection and for collision.
        /// </summary>
        /// <param name="currentmap">The current map</param>
        public void SetTileArrays(ZombieGameEditor.Map currentmap)
        {
            // Converts the square around the AI into tile coordinates, once for the detection
            // distance and once for the smaller barrier distance. With detectionDist 60 the far
            // box covers 120 by 120 units.
            currentmap.collisionTileCoords(aiInstance.Position.X - aiInstance.AiParameters.detectionDist,
                aiInstance.Position.Y - aiInstance.AiParameters.detectionDist, ref farUpperLeftTile[0], ref farUpperLeftTile[1]);
            currentmap.collisionTileCoords(aiInstance.Position.X + aiInstance.AiParameters.detectionDist,
                aiInstance.Position.Y + aiInstance.AiParameters.detectionDist, ref farBottemRightTile[0], ref farBottemRightTile[1]);
            currentmap.collisionTileCoords(aiInstance.Position.X - aiInstance.AiParameters.barrierDetectionDist,
                aiInstance.Position.Y - aiInstance.AiParameters.barrierDetectionDist, ref closeUpperLeftTile[0], ref closeUpperLeftTile[1]);
            currentmap.collisionTileCoords(aiInstance.Position.X + aiInstance.AiParameters.barrierDetectionDist,
                aiInstance.Position.Y + aiInstance.AiParameters.barrierDetectionDist, ref closeBottemRightTile[0], ref closeBottemRightTile[1]);
        
        }

        /// <summary>
        /// This function determines what collision tiles within tileset a player
        /// thinks he is able to "see" and reacts to.
        /// </summary>
        /// <param name="currentmap"></param>
        public void populateNearByWOList(ZombieGameEditor.Map currentmap)
        {
            // Gathers the AIs, players and barriers near this AI into nearByWorldObjects. The list
            // is not cleared here; ReactToWO clears it after use.
            SetTileArrays(currentmap);

            //range checking

            for (int i = farUpperLeftTile[0]; i <= farBottemRightTile[0]; ++i)
            {
                for (int j = farUpperLeftTile[1]; j <= farBottemRightTile[1]; ++j)
                {
                    CollisionTile ctile = currentmap.collisionTileAt(i, j);

                    for (int k = 0; k < ctile.ContainedWorldShapes.Count; ++k)
                    {
                        // An object can cover several tiles, so the Checked flag keeps it from
                        // being added twice. The flags must be cleared afterwards, or other brains
                        // will skip the object.
                        if (!ctile.ContainedWorldShapes[k].PartOf.Checked && ctile.ContainedWorldShapes[k].PartOf != aiInstance.Character)
                        {
                            if (ctile.ContainedWorldShapes[k].PartOf is AI)
                            {
                                ctile.ContainedWorldShapes[k].PartOf.Checked = true;
                                nearByWorldObjects.Add(ctile.ContainedWorldShapes[k].PartOf);
                            }
                            else if (ctile.ContainedWorldShapes[k].PartOf is Player)
                            {
                                ctile.ContainedWorldShapes[k].PartOf.Checked = true;
                                nearByWorldObjects.Add(ctile.ContainedWorldShapes[k].PartOf);
                            }
                            else if (i >= closeUpperLeftTile[0] && i <= closeBottemRightTile[0] && j >= closeUpperLeftTile[1] && j <= closeBottemRightTile[1])
                            {
                                if (ctile.ContainedWorldShapes[k].PartOf is Barrier)
                                {
                                    ctile.ContainedWorldShapes[k].PartOf.Checked = true;
                                    nearByWorldObjects.Add(ctile.ContainedWorldShapes[k].PartOf);
                                }
                            }
                        }
                    }
                }
            }
        }

        private Vector3 rightNormal = new Vector3();
        private Vector3 leftNormal = new Vector3();
        private Vector3 sharedVec1 = new Vector3();
        private Vector3 sharedVec2 = new Vector3();

        private Vector2 tempAiNewDir;

        /// <summary>
        /// Part of the main decision loop. For all ai's they should call this function
        /// after determining what behaviors exist. If a ai has more interation then the base 
        /// classes this function should be overloaded. This function causes the Ai to calculate 
        /// what it should do based on which other GameObjects it wants to react to OR see.
        /// </summary>
        /// <param name="currentmap">The current map</param>
        private WorldObjectBrain tempBrain;
        /// <summary>
        /// Order matters here: Update must already have set targetDirection and distanceToTarget.
        /// Barrier reactions go into tempAiNewDir so they can override the pull toward the target.
        /// </summary>
        public void ReactToWO(ZombieGameEditor.Map currentmap)
        {
            if (tempBrain == null)
                tempBrain = new WorldObjectBrain(playerManager);

            populateNearByWOList(currentmap);

            // Calculate how to react to all nearby WorldObjects
            for (int i = 0; i < nearByWorldObjects.Count; ++i)
            {
                if (nearByWorldObjects[i] is Player)
                {
                    Player pl = nearByWorldObjects[i] as Player;
                    PlayerInstance p = playerManager.TurnInstanceNumberIntoPlayerInstance(pl.PlayerInstance);

                    if (p.Alive == true)
                    {
                        tempBrain.SourceWorldObject = nearByWorldObjects[i];
                        tempBrain.aiType = InteractionType.Player;
                        ReactToWorldObject(tempBrain);
                        //if this player is closer to the ai - set it as their target
                        if (distanceToTarget > (p.Character.Center - AIInstance.Position).Length())
                        {
                            distanceToTarget = (p.Character.Center - AIInstance.Position).Length();
                            target = p;
                        }
                    }
                }
                else if (nearByWorldObjects[i] is AI)
                {
                        ReactToAi(aiInstance.Manager.GetAiFromAIInstanceIndex((nearByWorldObjects[i] as AI).Instance).Brain);
                }
                else if (nearByWorldObjects[i] is Barrier)
                {
                    tempBrain.aiType = InteractionType.Barrier;
                    tempBrain.SourceWorldObject = nearByWorldObjects[i];
                    ReactToBarrier(tempBrain);
                }
            }

            //add corrective screen based on another ai correction
            if (tempAiNewDir != Vector2.Zero)
            {
                //project
                sharedVec1.X = targetDirection.X;
                sharedVec1.Y = targetDirection.Y;
                sharedVec1.Z = 0;

                sharedVec2.X = tempAiNewDir.X;
                sharedVec2.Y = tempAiNewDir.Y;
                sharedVec2.Z = 0;

                float projection = Shape.Projection(sharedVec1, sharedVec2);
                // The barrier push points against the target direction, so the push is replaced by
                // whichever wall normal agrees with the current heading. This steers the AI along
                // the barrier instead of pushing it straight back. A projection of exactly zero
                // keeps the push unchanged.
                if (projection < 0)
                {
                    rightNormal.X = -tempAiNewDir.Y;
                    rightNormal.Y = tempAiNewDir.X;
                    rightNormal.Z = 0;

                    leftNormal.X = tempAiNewDir.Y;
                    leftNormal.Y = -tempAiNewDir.X;
                    leftNormal.Z = 0;

                    sharedVec1.X = AIInstance.CurrentDirection.X;
                    sharedVec1.Y = AIInstance.CurrentDirection.Y;
                    sharedVec1.Z = 0;

                    float rightProjection = Shape.Projection(rightNormal, sharedVec1);
                    if (rightProjection < 0)
                    {
                        tempAiNewDir.X = leftNormal.X;
                        tempAiNewDir.Y = leftNormal.Y;
                    }
                    else if (rightProjection > 0)
                    {
                        tempAiNewDir.X = rightNormal.X;
                        tempAiNewDir.Y = rightNormal.Y;
                    }
                }
                aiNewDir += tempAiNewDir;
            }
            else
            {
                aiNewDir += targetDirection * aiInstance.AiParameters.moveInTargetDirInfluenceValue;
            }

            //add old direction
            if (aiNumSeen > 0)
                aiNewDir = aiInstance.CurrentDirection * aiInstance.AiParameters.moveInOldDirInfluence +
                    aiNewDir * (aiInstance.AiParameters.moveInMassDirInfluence / (float)aiNumSeen);
            else //numSeen = 0
                aiNewDir += aiInstance.CurrentDirection * aiInstance.AiParameters.moveInOldDirInfluence;
            //normalize
            if (aiNewDir != Vector2.Zero)
                Vector2.Normalize(ref aiNewDir, out aiNewDir);

            // Scales the direction so it is no longer unit length. A crowded AI ends up moving
            // slower.
            aiNewDir = (Vector2.Multiply(aiNewDir, aiNewSpeedMod));

            // Remove Used WO
            for (int i = 0; i < nearByWorldObjects.Count; i++)
                nearByWorldObjects[i].Checked = false;
            nearByWorldObjects.Clear();
        }

        private Vector2 targetDirection;
        private float distanceToTarget;

        private List<Behavior> reactions;

        /// <summary>
        /// Dead AIs and the AI itself are ignored. The range check uses the other AI's
        /// detectionDist, not this one's. behaviors must have an entry for the other AI's type, or
        /// the indexer throws.
        /// </summary>
        virtual protected void ReactToAi(AiBrain otherBrain)
        {
            if (otherBrain != null && otherBrain != this && otherBrain.aiInstance.Alive == true)
            {
                reactionDistance = Vector2.Distance(aiInstance.Position, otherBrain.aiInstance.Position);
                if (reactionDistance < otherBrain.aiInstance.AiParameters.detectionDist)
                {
                    reactions = behaviors[otherBrain.aiType];
                    for (int i = 0; i < reactions.Count; i++)
                    {
                        reactions[i].Update(otherBrain, aiInstance.AiParameters);
                        if (reactions[i].Reacted)
                        {
                            aiNewDir += reactions[i].DirectionReaction;
                            aiNewSpeedMod *= reactions[i].SpeedReaction;
                            aiNumSeen++;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// behaviors must contain a list for otherBrain.aiType, or the dictionary indexer throws.
        /// </summary>
        virtual protected void ReactToWorldObject(WorldObjectBrain otherBrain)
        {
            if (otherBrain != null)
            {
                reactions = behaviors[otherBrain.aiType];
                for (int i = 0; i < reactions.Count; i++)
                {
                    reactions[i].Update(otherBrain, aiInstance.AiParameters);
                    if (reactions[i].Reacted)
                    {
                        aiNewDir += reactions[i].DirectionReaction;
                        aiNewSpeedMod *= reactions[i].SpeedReaction;
                    }
                }
            }
        }

        /// <summary>
        /// Only the direction is collected, into tempAiNewDir, and it does not count toward
        /// aiNumSeen. ReactToWO adjusts that direction before adding it to aiNewDir.
        /// </summary>
        public virtual void ReactToBarrier(WorldObjectBrain otherBrain)
        {
            if (otherBrain != null)
            {
                reactions = behaviors[otherBrain.aiType];
                for (int i = 0; i < reactions.Count; i++)
                {
                    reactions[i].Update(otherBrain, aiInstance.AiParameters);
                    if (reactions[i].Reacted)
                    {
                        tempAiNewDir += reactions[i].DirectionReaction;
                    }
                }
            }
        }
        
        /// <summary>
        /// This method should be called in the Update() method of the derived class.
        /// This will call all basic updates for ai.
        /// </summary>
        public virtual void Update(GameTime gameTime)
        {
            // Must run before ReactToWO each frame: target must be non-null here. If the target
            // sits exactly on the AI, Normalize yields NaN.
            ResetThink();
            time += (float)gameTime.ElapsedGameTime.TotalSeconds;
            if (timeUntilAttackTimer > 0.0f)
                timeUntilAttackTimer -= (float)gameTime.ElapsedGameTime.TotalSeconds;

            // After game over the dead target is kept, so the direction is still computed from it.
            if (target.Alive == false && !aiInstance.Manager.GameOver)
                target = aiInstance.Manager.GetNewPlayerTarget();

            targetDirection = target.Character.Center - AIInstance.Position;
            distanceToTarget = targetDirection.Length();
            targetDirection.Normalize();
        }
    }
}
