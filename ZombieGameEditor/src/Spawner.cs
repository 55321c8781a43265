/*
 * Keeps a level's spawn points and the names of the items that may appear on them. It decides
 * which names are allowed at the current level, tracks which points hold an item, and runs a
 * repeating spawn timer. A point moves from availableSpawnPoints to unavailableSpawnPoints when an
 * item is placed on it, and back again when the item is picked up. numItemsSpawned rises and falls
 * with those moves. SetLevel must run before GetRandomItem or SpawnTHISManyItems can return
 * anything, because the level lists start empty. UpdateSpawner says when to spawn, and the caller
 * then picks a point and an item and passes them to Spawn.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;

namespace ZombieGameEditor
{
    [Serializable]
    public class Spawner
    {
        [ContentSerializerAttribute]
        private List<SpawnPoint> spawnpoints;

        /// <summary>
        /// Kept free of duplicates by AddSpawnableObject.
        /// </summary>
        [ContentSerializerAttribute]
        private List<string> spawnableObjects;

        /// <summary>
        /// Target number of items on points, clamped by the NumItemsToSpawn setter.
        /// </summary>
        [ContentSerializerAttribute]
        private int numItemsToSpawn;
        /// <summary>
        /// Seconds between timer fires, 10 by default. It is written through the FrequencyToSpawn
        /// property, whose setter also restarts the countdown.
        /// </summary>
        [ContentSerializerIgnore]
        private float frequencyToSpawn;

        // Data members
        [ContentSerializerIgnore]
        private float secondsUntilSpawn;
        [ContentSerializerIgnore]
        private List<string> objectsSpawnableThisLevel;
        [ContentSerializerIgnore]
        private List<string> consumablesSpawnableThisLevel;
        [ContentSerializerIgnore]
        private int numItemsSpawned;
        /// <summary>
        /// Empty points, which GetRandomSpawnPoint prefers.
        /// </summary>
        private List<SpawnPoint> availableSpawnPoints = new List<SpawnPoint>();
        /// <summary>
        /// Points that hold an item, which GetRandomFilledSpawnPoint prefers.
        /// </summary>
        private List<SpawnPoint> unavailableSpawnPoints = new List<SpawnPoint>();
        /// <summary>
        /// Reused by RemoveAllItemsOnSpawnPoints, so its result is overwritten by the next call.
        /// </summary>
        private List<Item> itemsToRemove = new List<Item>();
        /// <summary>
        /// Used only for the consumable roll in GetRandomItem.
        /// </summary>
        private Random randomConsumeSpawner = new Random();

        public Spawner()
        {
            spawnpoints = new List<SpawnPoint>();
            spawnableObjects = new List<string>();
            objectsSpawnableThisLevel = new List<string>();
            consumablesSpawnableThisLevel = new List<string>();
            numItemsToSpawn = 0;
            frequencyToSpawn = 10;
        }

        /// <summary>
        /// Gives the point a back-reference to this spawner and treats it as empty. Duplicates are
        /// not checked.
        /// </summary>
        public void AddSpawnpoint(SpawnPoint spawnpoint)
        {
            spawnpoints.Add(spawnpoint);
            availableSpawnPoints.Add(spawnpoint);
            spawnpoint.Spawner = this;
        }

        public void RemoveSpawnpoint(SpawnPoint spawnpoint)
        {
            // An item on the point is picked up first, so the point leaves the random lookups and
            // the spawned count with it.
            if (spawnpoint.ContainedItem != null)
            {
                PickupFromSpawnPoint(spawnpoint);
            }
            // Runs after the pickup, which has just put the point back on the available list.
            availableSpawnPoints.Remove(spawnpoint);
            spawnpoints.Remove(spawnpoint);
            spawnpoint.Spawner = null;
        }

        /// <summary>
        /// Ordinal string comparison, and a name already present is ignored.
        /// </summary>
        public void AddSpawnableObject(string nameInteractiveObjectToSpawn)
        {
            bool alreadyExists = false;
            for (int i = 0; i < spawnableObjects.Count; i++)
            {
                if (spawnableObjects[i] == nameInteractiveObjectToSpawn)
                {
                    alreadyExists = true;
                }
            }
            if (!alreadyExists)
            {
                spawnableObjects.Add(nameInteractiveObjectToSpawn);
            }
        }

        /// <summary>
        /// The level lists keep the name until SetLevel runs again.
        /// </summary>
        public void RemoveSpawnableObject(string nameInteractiveObjectToSpawn)
        {
            spawnableObjects.Remove(nameInteractiveObjectToSpawn);
        }

        // Getters and Setters

        [ContentSerializerIgnore]
        public int NumItemsToSpawn { get { return numItemsToSpawn; } 
            // Clamped to the current number of points, so with 3 points, setting 5 stores 3. The
            // value is not clamped again when points are later removed.
            set { if (value <= spawnpoints.Count) { numItemsToSpawn = value; } else { numItemsToSpawn = spawnpoints.Count; } } }

        [ContentSerializerAttribute]
        public float FrequencyToSpawn { get { return frequencyToSpawn; } set { frequencyToSpawn = value; secondsUntilSpawn = frequencyToSpawn; } }

        [ContentSerializerIgnore]
        public List<SpawnPoint> Spawnpoints { get { return spawnpoints; } }

        /// <summary>
        /// Target minus items currently held, for example 4 − 1 = 3. It is 0 whenever SetLevel
        /// allowed no non-consumable name.
        /// </summary>
        [ContentSerializerIgnore]
        public int SpawnTHISManyItems 
        {
            get
            {
                if (objectsSpawnableThisLevel.Count > 0)
                {
                    return numItemsToSpawn - numItemsSpawned;
                }
                else
                {
                    return 0;
                }
            }
        }

        /// <summary>
        /// Returns only the non-consumable names SetLevel allowed. AllSpawnableObjects returns the
        /// full list.
        /// </summary>
        [ContentSerializerIgnore]
        public List<string> SpawnableObjects { get { return objectsSpawnableThisLevel; } }

        [ContentSerializerIgnore]
        public List<string> AllSpawnableObjects { get { return spawnableObjects; } }

        /// <summary>
        /// Consumables are allowed at every level, and other items from their RoundToSpawn onward,
        /// so an item with RoundToSpawn 3 is allowed at levels 3 and above.
        /// </summary>
        public void SetLevel(int level, SystemDataManager dataManager)
        {
            objectsSpawnableThisLevel.Clear();
            consumablesSpawnableThisLevel.Clear();
            for (int i = 0; i <  spawnableObjects.Count; i++)
            {
                if (dataManager.Items[spawnableObjects[i]].InteractiveType == interactiveObjectType.Consumable)
                {
                    consumablesSpawnableThisLevel.Add(spawnableObjects[i]);
                }
                else if (dataManager.Items[spawnableObjects[i]].RoundToSpawn <= level)
                {
                    objectsSpawnableThisLevel.Add(spawnableObjects[i]);
                }
            }
        }

        /// <summary>
        /// Returns whichever item does not end up on the point, or null when the point was empty. A
        /// held consumable is never replaced. A held non-consumable is replaced by a consumable or
        /// by an item with a higher RoundToSpawn. For example, a held round-2 item gives way to a
        /// round-4 item and is returned, while a new round-2 item is returned unplaced.
        /// </summary>
        public Item Spawn(SpawnPoint point, Item item)
        {
            Item dropped = null;
            // if the point has an item in it 
            if (point.ContainedItem != null)
            {
                // check the round nunmber of both, higher value round wins
                if (point.ContainedItem.InteractiveType != interactiveObjectType.Consumable &&
                    (item.RoundToSpawn > point.ContainedItem.RoundToSpawn || item.InteractiveType == interactiveObjectType.Consumable))
                {
                    // remove the old item, set it as dropped and spawn the new item on top of it
                    dropped = PickupFromSpawnPoint(point);
                    SpawnItem(point, item);
                    // The pickup lowered the count and SpawnItem raised it again, so the net count
                    // is unchanged.
                    if (numItemsSpawned < 0)
                    {
                        throw new InvalidOperationException();
                    }
                }
                else
                {
                    // otherwise set the item to be dropped, spawn nothing at the point, and move on
                    dropped = item;
                }
            }
            else
            {
                // otherwise, spawn the item
                SpawnItem(point, item);
            }
            return dropped;
        }

        /// <summary>
        /// Does not check whether the point is empty, so callers clear it first.
        /// </summary>
        private void SpawnItem(SpawnPoint point, Item item)
        {
            numItemsSpawned++;
            // put an item at the point
            point.ContainedItem = item;
            item.SpawnPointOwner = point;
            item.AddAnimationToCurrentKeys("Waiting");
            availableSpawnPoints.Remove(point);
            unavailableSpawnPoints.Add(point);
        }

        /// <summary>
        /// Frees every occupied point and lowers the count once per item.
        /// </summary>
        public List<Item> RemoveAllItemsOnSpawnPoints()
        {
            itemsToRemove.Clear();
            for (int i = 0; i < spawnpoints.Count; i++)
            {
                if (spawnpoints[i].ContainedItem != null)
                {
                    itemsToRemove.Add(PickupFromSpawnPoint(spawnpoints[i]));
                }
            }
            return itemsToRemove;
        }

        /// <summary>
        /// Prefers empty points. When all points are full it may return an occupied one, leaving
        /// Spawn to decide. It needs at least one spawn point, because an empty list makes the
        /// index 0 lookup throw.
        /// </summary>
        public SpawnPoint GetRandomSpawnPoint(Random rand)
        {
            if (availableSpawnPoints.Count > 0)
            {
                return availableSpawnPoints[rand.Next(availableSpawnPoints.Count)];
            }
            else
            {
                return spawnpoints[rand.Next(spawnpoints.Count)];
            }
        }

        /// <summary>
        /// Expects the point to hold an item.
        /// </summary>
        public Item PickupFromSpawnPoint(SpawnPoint point)
        {
            Item item = point.ContainedItem;
            item.SpawnPointOwner = null;
            point.ContainedItem = null;
            numItemsSpawned--;
            unavailableSpawnPoints.Remove(point);
            availableSpawnPoints.Add(point);
            return item;
        }

        /// <summary>
        /// Copies the settings and names, and gives each new point the old point's WorldBounds. The
        /// copy holds no items and has empty level lists until SetLevel runs on it.
        /// </summary>
        public Spawner CopySpawner()
        {
            Spawner spawner = new Spawner();
            spawner.numItemsToSpawn = this.numItemsToSpawn;
            spawner.frequencyToSpawn = this.frequencyToSpawn;
            spawner.secondsUntilSpawn = this.secondsUntilSpawn;
            foreach (string name in spawnableObjects)
            {
                spawner.AddSpawnableObject(name);
            }
            foreach (SpawnPoint p in spawnpoints)
            {
                spawner.AddSpawnpoint(new SpawnPoint(p.WorldBounds));
            }

            return spawner;
        }

        /// <summary>
        /// Updates the spawn timer, and returns true of it's time to spawn
        /// </summary>
        public bool UpdateSpawner(float secondsSinceLastUpdate)
        {
            secondsUntilSpawn -= secondsSinceLastUpdate;
            if (secondsUntilSpawn <= 0)
            {
                secondsUntilSpawn = frequencyToSpawn;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Ignores the level lists and needs a non-empty name list.
        /// </summary>
        public string GetRandomItemIgnoringLevel(Random random)
        {
            return spawnableObjects[random.Next(spawnableObjects.Count)];
        }

        /// <summary>
        /// NextDouble above 0.8 gives about a one-in-five chance of a consumable when one is
        /// allowed. Otherwise a non-consumable is chosen, and the result is an empty string when
        /// none is allowed, even if consumables exist.
        /// </summary>
        public string GetRandomItem(Random random)
        {
            if (randomConsumeSpawner.NextDouble() > .8 && consumablesSpawnableThisLevel.Count > 0)
            {
                return consumablesSpawnableThisLevel[random.Next(consumablesSpawnableThisLevel.Count)];
            }
            else if (objectsSpawnableThisLevel.Count > 0)
            {
                return objectsSpawnableThisLevel[random.Next(objectsSpawnableThisLevel.Count)];
            }
            else return "";
        }

        /// <summary>
        /// Prefers points that hold an item. When none do, it may return an empty point, and it
        /// throws when there are no points at all.
        /// </summary>
        public SpawnPoint GetRandomFilledSpawnPoint(Random random)
        {
            if (unavailableSpawnPoints.Count > 0)
            {
                return unavailableSpawnPoints[random.Next(unavailableSpawnPoints.Count)];
            }
            else
            {
                return spawnpoints[random.Next(spawnpoints.Count)];
            }
        }
    }
}
