using System.Linq;

namespace VelbeTo
{
    /// <summary>
    /// Tuning values for one AI and its live state; all weights start at zero until a brain fills
    /// them in.
    /// </summary>
    public class AiParameters
    {
        #region Member Variables
        /// <summary>
        /// This is the amount of time, in seconds that the AI will stop for after it is hit (and so flinches).
        /// Higher numbers = more time stopped after being hit by a bullet.
        /// </summary>
        public float secsToPauseForAfterHit = 0.0f;

        /// <summary>
        /// This is the straight-line distance (so shifted from center to front or back of zombie) that the zombie can "see" objects (like humans).
        /// Higher numbers = the AI can detect at a greater distance away from them.
        /// Lower numbers = have to get closer for the AI to notice them.
        /// </summary>
        public float detectionDist = 0.0f;

        /// <summary>
        /// This is the amount of space that the AI wants to be between themselves and their entire mob/group/horde.
        /// This means that at this distance they'll want to be roughly equal.
        /// Lower numbers = less space between the AI and their mob signifying a tighter group.
        /// Higher numbers = more space between the AI and their mob signifying a more spread-out group.
        /// </summary>
        public float separationDist = 0.0f;
        /// <summary>
        /// This is the minimum distance that the AI can be to other zombies, and means that they start to move away when they get too close.
        /// Lower numbers = more space not required between zombies.
        /// Higher numbers = more space required between zombies.
        /// </summary>
        public float minSeparationDist = 0.0f;
        /// <summary>
        /// This is the range at which the AI will stop moving due to disliking being to close to the mob, approximates to roughly the distance between two zombies next to each other.
        /// Higher numbers = zombie will stay further away from other zombies (assuming that separationDist is less than this value).
        /// </summary>
        public float endCohesionRange = 0.0f;
        /// <summary>
        /// This is the distance that the zombie can "see" objects (like walls and barriers).
        /// Higher numbers = the AI can detect barriers or walls better at a longer distance.
        /// </summary>
        public float barrierDetectionDist = 0.0f;
        /// <summary>
        /// This is the amount that the zombie will want to travel in the same direction as it was before, represents momentum.
        /// Higher numbers = zombie will want to keep going in its current direction.
        /// Lower numbers = zombie will more easily be swayed towards other influences.
        /// </summary>
        public float moveInOldDirInfluence = 0.0f;
        /// <summary>
        /// This is the amount that the zombie will want to travel with the mob, allows for other zombies to influence the direction it wants to travel in.
        /// Higher numbers = zombie is more influenced by the mob.
        /// Lower numbers = zombie will go where it wants.
        /// </summary>
        public float moveInMassDirInfluence = 0.0f;
        /// <summary>
        /// This is the amount that the zombie will want to move in a random direction, gives it some character and makes it move in strange directions.
        /// Higher numbers = zombie will often move in random directions.
        /// Lower numbers = zombie will rarely move in random directions.
        /// </summary>
        public float moveInRandomDirInfluence = 0.0f;
        /// <summary>
        /// This is the distance that the zombie attacks at, i.e. the player is this far away or closer to the zombie and so gets attacked.
        /// Higher numbers = player gets attacked if they get too close.
        /// Lower numbers = player has to get very close before the zombie will attack.
        /// </summary>
        public float playerAttackDistance = 0.0f;
        /// <summary>
        /// This is the amount that a zombie will want to move towards its target, attached to zombies that are targeting players.
        /// Higher numbers = zombies will be influenced more by getting close to players and will normally attack players.
        /// Lower numbers = zombies will not overly care about being near to players.
        /// </summary>
        public float moveInTargetDirInfluenceValue = 0.0f;
        /// <summary>
        /// This is the maximum the zombies are able to turn in one second, in radians.
        /// Higher numbers = zombies will be able to turn around quickly, making them seem quicker and more agile.
        /// Lower numbers = zombies will turn around slowly, making them seem slow and less agile.
        /// </summary>
        public float maxTurnRadians = 0.0f;
        /// <summary>
        /// This is the amount of space per member of its group/mob that a zombie likes, so makes zombies want to be in bigger mobs with more members around them.
        /// Higher numbers = zombie will prefer groups with more members.
        /// Lower numbers = zombie will be less fussed about the size of the group.
        /// </summary>
        public float perMemberWeight = 0.0f;
        /// <summary>
        /// This is the amount of space per member of its group/mob that a zombie dislikes, so makes zombies not want to be in as big mobs with as many members.
        /// Higher numbers = zombie will avoid larger mobs, preferring smaller ones.
        /// Lower numbers = zombie will like large mobs and seek them out.
        /// </summary>
        public float perDangerWeight = 0.0f;
        /// <summary>
        /// This is the movement speed of the zombie in pixels per second.
        /// </summary>
        public float movementSpeed;
        /// <summary>
        /// This is the amount of time between zombie attacks in seconds.
        /// </summary>
        public float attackSpeed;
        /// <summary>
        /// The round that the zombie is created in.
        /// </summary>
        public int roundToSpawn;
        /// <summary>
        /// This determines whether the zombie has been hit or not.
        /// </summary>
        public bool hit;
        /// <summary>
        /// This determines whether the zombie is alive or not.
        /// </summary>
        public bool alive;
        /// <summary>
        /// This determines whether the zombie is attacking or not.
        /// </summary>
        public bool attack;
        /// <summary>
        /// The type of zombie
        /// </summary>
        public AIType aIType;
        /// <summary>
        /// This is the health that the zombie currently has.
        /// This will be clamped between 0.0f (min health) and maxHealth.
        /// Higher numbers = more health.
        /// </summary>
        public float health = 100.0f;
        /// <summary>
        /// This is the maximum health that the zombie can have.
        /// Higher numbers = more health.
        /// </summary>
        public float maxHealth = 100.0f;
        #endregion
    }
}
