/*
 * Keeps the pickup items living on a map: it copies the map's spawners, lets them spawn items on a
 * timer and on level changes, draws the items with a pulsing ring, and handles pickup and revive
 * requests. Each Update first finds, for every living player, the nearest item or player shape
 * within 1000 units and stores it in closeEnoughItems. RenderInterface then turns those shapes
 * into button prompts. SetMap must run before Update, SetLevel, SpawnAll or RequestRevive, since
 * they read the map, spawners or player manager it sets.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZombieGameEditor;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using System.Xml.Serialization;
using Microsoft.Xna.Framework.GamerServices;

namespace VelbeTo
{
    /// <summary>
    /// Manages the living items in the game
    /// </summary>
    public class ItemManager
    {
        Map map;
        /// <summary>
        /// Items spawned into the world: SpawnerSpawn adds to it, and pickups and items handed back
        /// by a spawner are removed from it.
        /// </summary>
        List<Item> managedItems;
        List<Item> unSpawnedItems;
        List<ObjectShape> availItems = new List<ObjectShape>();
        /// <summary>
        /// Rebuilt on every Update with at most one shape per living player; RenderInterface draws
        /// prompts from whatever the last Update left here.
        /// </summary>
        List<ObjectShape> closeEnoughItems;
        List<Spawner> spawners;

        // Temporary Variables
        PlayerManager playerManager;
        /// <summary>
        /// Reused as the text origin in the revive prompt.
        /// </summary>
        Vector2 zero = new Vector2(0f, 0f);

        GameAudio gameAudio;

        public ItemManager(GameAudio gameAudio)
        {
            managedItems = new List<Item>();
            unSpawnedItems = new List<Item>();
            spawners = new List<Spawner>();
            closeEnoughItems = new List<ObjectShape>();

            this.gameAudio = gameAudio;
        }

        public void SetMap(Map map, PlayerManager playerManager)
        {
            this.playerManager = playerManager;

            // Pulling the new spawners
            this.map = map;
            // Appends to the existing spawner list what CopySpawner returns for each of the map's
            // spawners.
            for (int i = 0; i < map.ItemSpawners.Count; i++)
            {
                this.spawners.Add(map.ItemSpawners[i].CopySpawner());
            }
        }

        public void Update(GameTime time)
        {
            float perferedDistance;
            ObjectShape prefered;
            // Cleared first so that last frame's prompts don't remain for players who moved away
            // or died.
            closeEnoughItems.Clear();

            // Check items close by.
            foreach (PlayerInstance playerInstance in playerManager.PlayerInstances)
            {
                if (playerInstance.Alive)
                {
                    // Each player gets his own nearest shape within 1000.
                    perferedDistance = 1000;
                    prefered = null;

                    // The candidates come from the player character's own collision query at the
                    // player's position, and only the distances of their centres are compared.
                    availItems = playerInstance.Character.CheckBoundsCollision(playerInstance.Position);

                    foreach (ObjectShape wi in availItems)
                    {
                        // An exact type match, so shapes whose owner is a subclass of Item or
                        // Player are ignored; Player shapes are kept so a dead teammate can be
                        // offered for revive.
                        if (wi.PartOf.GetType() == typeof(Item) ||
                            wi.PartOf.GetType() == typeof(Player))
                        {
                            // A strict less-than against a running minimum that starts at 1000:
                            // shapes at 300 and 200 pick the one at 200, and a shape at exactly
                            // 1000 is never picked.
                            if (Vector2.Distance(wi.Center, playerInstance.Position) < perferedDistance)
                            {
                                perferedDistance = Vector2.Distance(wi.Center, playerInstance.Position);
                                prefered = wi;
                            }
                        }
                    }

                    if (prefered != null)
                        closeEnoughItems.Add(prefered);
                }
            }

            // Update existing items
            for(int i = 0; i < managedItems.Count; i++)
            {
                // Furthers the animations ( or changes their state )
                if (managedItems[i].Visible)
                    managedItems[i].Update((float)time.ElapsedGameTime.TotalSeconds);
            }

            // Check for random spawns...
            foreach (Spawner sp in spawners)
            {
                // Spawners get the elapsed seconds, e.g. a 16 ms frame gives 0.016.
                if (sp.UpdateSpawner((float)time.ElapsedGameTime.TotalSeconds))
                {
                    // A positive SpawnTHISManyItems spawns at any random point; otherwise the
                    // point is drawn from the spawner's filled spawn points.
                    if (sp.SpawnTHISManyItems > 0)
                        SpawnerSpawn(sp, sp.GetRandomSpawnPoint(RandomHelper.Random));
                    else
                        SpawnerSpawn(sp, sp.GetRandomFilledSpawnPoint(RandomHelper.Random));
                }
            }

            // Count down the removal time for unspawned items
            for (int i = unSpawnedItems.Count - 1; i >= 0; i--)
            {
                
                // RemovalTime grows by each frame's seconds, and the entry is dropped once it
                // passes 25; walking backward keeps a removal from skipping the next entry.
                unSpawnedItems[i].RemovalTime += (float)time.ElapsedGameTime.TotalSeconds;

                if (unSpawnedItems[i].RemovalTime > 25)
                {
                    unSpawnedItems.Remove(unSpawnedItems[i]);
                }
            }
        }

        /// <summary>
        /// A spawner asks to spawn an item
        /// </summary>
        /// <param name="spawner">Spawner doing the asking</param>
        /// <param name="point">Point to spawn from</param>
        public void SpawnerSpawn(Spawner spawner, SpawnPoint point)
        {
            string whatToSpawn;

            // Guide.IsTrialMode is the XNA trial flag; in trial mode the spawner's level is
            // ignored when an item name is chosen.
            if (!Guide.IsTrialMode)
            {
                whatToSpawn = spawner.GetRandomItem(RandomHelper.Random);
            }
            else
            {
                whatToSpawn = spawner.GetRandomItemIgnoringLevel(RandomHelper.Random);
            }

            // An empty name means the spawner chose nothing, so no item is created.
            if (whatToSpawn != "")
            {


                // The template found by name in DataManager.Items is copied onto a new Item placed
                // at the centre of the spawn point's world bounds on this map.
                Item itemToAdd = (Item)Game1.DataManager.Items[whatToSpawn].CopyWorldObject(
                    new Item(new Vector2(point.Location.X + point.WorldBounds.Width / 2, point.Location.Y + point.WorldBounds.Height / 2),
                    map)
                    );

                // The world object is okay to be added.. continue on
                managedItems.Add(itemToAdd);

                // Called after the new item is listed; if Spawn returns an item, that item is
                // destroyed and dropped from managedItems.
                Item removedItem = spawner.Spawn(point, itemToAdd);

                if (removedItem != null)
                {
                    removedItem.Destroy();
                    managedItems.Remove(removedItem);
                }
            }
        }

        /// <summary>
        /// If the game changes levels, so does the spawners
        /// </summary>
        /// <param name="level">Level</param>
        public void SetLevel(int level)
        {
            for (int i = 0; i < spawners.Count; i++)
            {
                // Every spawner is moved to the new level before any spawning, so SpawnAll below
                // runs with all of them already set.
                spawners[i].SetLevel(level, Game1.DataManager);
            }

            SpawnAll();
        }

        /// <summary>
        /// Spawns all items.
        /// </summary>
        public void SpawnAll()
        {
            // One spawn attempt per spawner, with the same choice of point as a timed spawn in
            // Update.
            for (int i = 0; i < spawners.Count; i++)
            {
                if (spawners[i].SpawnTHISManyItems > 0)
                    SpawnerSpawn(spawners[i], spawners[i].GetRandomSpawnPoint(RandomHelper.Random));
                else
                    SpawnerSpawn(spawners[i], spawners[i].GetRandomFilledSpawnPoint(RandomHelper.Random));

            }
        }

        /// <summary>
        /// Scratch values filled by FindActivityAnimation and passed to Draw as the item's source
        /// rectangle and origin; the same pair is reused for every item.
        /// </summary>
        Vector2 tempRotPtr;
        Rectangle tempRectPtr;

        public void Render(SpriteBatch batch, Camera camera, GameTime time)
        {
            for (int i = 0; i < camera.VisibleItems.Count; i++)
            {
                // Pulses between 0.15 and 0.45 as sin(4t) swings from -1 to 1, completing a cycle
                // every 2π/4 ≈ 1.57 s; the ring's rotation equals total game seconds, so it turns
                // one radian per second around origin (100, 100).
                float alpha = ((float)Math.Sin(time.TotalGameTime.TotalSeconds*4) * 0.15f) + 0.3f;

                // Draw Something under it to show that it can be picked up
                batch.Draw(Game1.DataManager.Ring,
                    new Rectangle((int)camera.VisibleItems[i].Center.X, (int)camera.VisibleItems[i].Center.Y,
                    200, 200), null,
                    new Color(Color.Yellow, alpha), (float)time.TotalGameTime.TotalSeconds,
                    new Vector2(100, 100), SpriteEffects.None, 1f);

                // Draw Item
                camera.VisibleItems[i].FindActivityAnimation(ref tempRectPtr, ref tempRotPtr);
                // The destination X and Y are the item's centre, offset by the origin from
                // FindActivityAnimation; layer depth 0.5 against the ring's 1 orders the two only
                // if the batch sorts by depth.
                batch.Draw(
                    Game1.DataManager.ItemTileSheets[camera.VisibleItems[i].Name],
                    new Rectangle((int)camera.VisibleItems[i].Center.X, (int)camera.VisibleItems[i].Center.Y,
                    (int)camera.VisibleItems[i].FrameSize.X, (int)camera.VisibleItems[i].FrameSize.Y),
                    tempRectPtr,
                    Color.White, 0f, tempRotPtr,
                    SpriteEffects.None,
                    0.5f);
            }
        }

        public void RenderInterface(SpriteBatch batch, Camera camera)
        {
            // Reads the nearest shapes chosen by the last Update; each prompt sits to the right of
            // its shape, with the button icon at x + 25 and the text at x + 55.
            for (int i = 0; i < closeEnoughItems.Count; i++)
            {
                // See if it's an item
                if (closeEnoughItems[i].PartOf.GetType() == typeof(Item))
                {
                    Item item = (Item)closeEnoughItems[i].PartOf;

                    // Desert Eagle Is a special case because its the only weapon sheep can drop.
                    if (item.Name == "DessertEagle")
                    {
                        // Only the label differs from the branch below: the item named
                        // DessertEagle shows a fixed text instead of Pickup plus its name.
                        batch.Draw(Game1.DataManager.GUIAButton, new Rectangle((int)item.Center.X + 25, (int)item.Center.Y - 25, 25, 25), new Color(Color.White, (byte)230));

                        //Outline
                        batch.DrawString(Game1.DataManager.GUIFontPlayerNameDisplay, "Pickup Desert Eagle", new Vector2(item.Center.X + 55, item.Center.Y - 25), new Color(Color.Black, (byte)230),
                        0f, new Vector2(0, 0), 1.5f, SpriteEffects.None, 0.2f);

                        //Front layer
                        batch.DrawString(Game1.DataManager.GUIFontPlayerNameDisplay, "Pickup Desert Eagle", new Vector2(item.Center.X + 54, item.Center.Y - 25), new Color(Color.White, (byte)230),
                        0f, new Vector2(0, 0), 1.5f, SpriteEffects.None, 0.2f);
                    }
                    else
                    {
                        // Each prompt is an A-button icon followed by the text drawn twice, black
                        // at x + 55 and then white one pixel to the left, so the black copy shows
                        // as an edge; all are drawn at alpha 230 of 255.
                        batch.Draw(Game1.DataManager.GUIAButton, new Rectangle((int)item.Center.X + 25, (int)item.Center.Y - 25, 25, 25), new Color(Color.White, (byte)230));

                        // Outline
                        batch.DrawString(Game1.DataManager.GUIFontPlayerNameDisplay, "Pickup " + item.Name, new Vector2(item.Center.X + 55, item.Center.Y - 25),
                            new Color(Color.Black, (byte)230), 0f, new Vector2(0, 0), 1.5f, SpriteEffects.None, 0.2f);

                        // Front Layer
                        batch.DrawString(Game1.DataManager.GUIFontPlayerNameDisplay, "Pickup " + item.Name, new Vector2(closeEnoughItems[i].Center.X + 54, closeEnoughItems[i].Center.Y - 25), new Color(Color.White, (byte)230), 0f, new Vector2(0, 0), 1.5f, SpriteEffects.None, 0.2f);
                    }
                }

                else if (closeEnoughItems[i].PartOf.GetType() == typeof(Player))
                {
                    // Find the sheep that is the owner of it...
                    Player found = (Player)closeEnoughItems[i].PartOf;

                    // Matches the shape's PlayerInstance against instance IDs; the revive bar and
                    // prompt appear only for a dead player, and break stops at the first match.
                    foreach (PlayerInstance player in playerManager.PlayerInstances)
                    {
                        if (found.PlayerInstance == player.InstanceID &&
                            player.Dead)
                        {

                            batch.Draw(
                                Game1.DataManager.GUIBlueBar,
                                new Rectangle((int)found.Center.X + 25, (int)found.Center.Y, 120, 25),
                                Color.Black);

                            // The red fill scales the 120-pixel black bar by ReviveLevel; for
                            // example, 0.25 draws 30 pixels.
                            batch.Draw(Game1.DataManager.GUIBlueBar,
                                new Rectangle((int)found.Center.X + 25, (int)found.Center.Y,
                                (int)(120 * player.ReviveLevel), 25),
                                Color.Red);

                            batch.Draw(Game1.DataManager.GUIYButton, new Rectangle((int)found.Center.X + 25, (int)found.Center.Y - 25, 25, 25), new Color(Color.White, (byte)230));

                            //outline
                            batch.DrawString(Game1.DataManager.GUIFontPlayerNameDisplay, "Press Rapidly To Revive", new Vector2(found.Center.X + 55, found.Center.Y - 25),
                            new Color(Color.Black, (byte)230), 0f, zero, 1.5f, SpriteEffects.None, 0.2f);

                            // Front Layer
                            batch.DrawString(Game1.DataManager.GUIFontPlayerNameDisplay, "Press Rapidly To Revive", new Vector2(found.Center.X + 54, found.Center.Y - 25),
                            new Color(Color.White, (byte)230), 0f, zero, 1.5f, SpriteEffects.None, 0.2f);

                            break;
                        }
                    }
                }
            }
        }

        #region XBOXCONTROLLER

        /// <summary>
        /// A pick up request is sent in.
        /// </summary>
        /// <param name="playerInstance">The Sender</param>
        public void RequestPickUp(PlayerInstance playerInstance)
        {
            // Character must be a Player or the cast throws; this search is centred on the
            // player's Center rather than on playerInstance.Position as in Update.
            Player player = (Player)playerInstance.Character;

            List<ObjectShape> availItems = player.CheckBoundsCollision(player.Center);

            float range = 1000;
            ObjectShape closest = null;
            foreach (ObjectShape wi in availItems)
            {
                // Only Item shapes count here, and the nearest within 1000 wins, by the same
                // strict minimum as in Update.
                if (wi.PartOf.GetType() == typeof(Item) && Vector2.Distance(wi.Center, player.Center) < range)
                {
                    range = Vector2.Distance(wi.Center, player.Center);
                    closest = wi;
                }
            }

            if (closest != null)
            {
                Item itemToGive = (Item)closest.PartOf;
                gameAudio.PlaySound("GunBoltclose");
                // The spawn point is released before any effect is applied, whatever the item
                // type.
                itemToGive.SpawnPointOwner.Spawner.PickupFromSpawnPoint(itemToGive.SpawnPointOwner);

                // Now do something with the weapon...
                if (itemToGive.InteractiveType == interactiveObjectType.Weapon)
                {
                    // Its a weapon!
                    playerInstance.Equip(itemToGive);
                    managedItems.Remove(itemToGive);

                }
                else if (itemToGive.InteractiveType == interactiveObjectType.Consumable)
                {
                    if (itemToGive.Consumable == consumableType.Damage)
                    {
                        // The damage bonus restarts its timer and takes the item's
                        // ImprovmentValue, replacing any earlier bonus rather than adding to it.
                        playerInstance.BonusDamTimer = 0;
                        playerInstance.BonusDamage = itemToGive.ImprovmentValue;
                    }
                    else if (itemToGive.Consumable == consumableType.Life)
                    {
                        // Life adds ImprovmentValue straight to Health.
                        playerInstance.Health += itemToGive.ImprovmentValue;
                    }
                    else if (itemToGive.Consumable == consumableType.MovementSpeed)
                    {
                        // Better to do it hard than so choppy...
                        playerInstance.MoveSpeedMod = 1.6f;
                        // Speed uses a fixed 1.6 multiplier regardless of ImprovmentValue and
                        // restarts its timer.
                        playerInstance.BonusMoveSpeedTimer = 0;
                    }
                    else if (itemToGive.Consumable == consumableType.Life)
                    {
                    }
                    else if (itemToGive.Consumable == consumableType.Ammo)
                    {
                        // Ammo re-equips the weapon already held; with no weapon held, the pickup
                        // is still used up.
                        if (playerInstance.CurrentWeapon != null)
                            playerInstance.Equip(playerInstance.CurrentWeapon);

                    }
                }

                // Remove the picked up item from the map
                managedItems.Remove(itemToGive);
                // Every picked-up item, weapon or consumable, ends up removed from managedItems
                // and destroyed.
                itemToGive.Destroy();
            }
        }

        /// <summary>
        /// Recharges another player.
        /// </summary>
        /// <param name="playerInstance">Instance that wants someone to recharge</param>
        public void RequestRevive(PlayerInstance playerInstance)
        {
            // Character must be a Player or the cast throws.
            Player player = (Player)playerInstance.Character;

            List<ObjectShape> availItems = player.CheckBoundsCollision(player.Center);

            // Find out the "nearest" player to the current person that has pushed a button

            foreach (ObjectShape i in availItems)
            {
                // See if it's a player...
                if (i.PartOf.GetType() == typeof(Player))
                {
                    // Find the sheep that is the owner of it...
                    Player found = (Player)i.PartOf;
                    // Takes the first dead player in the order CheckBoundsCollision returns,
                    // without comparing distances, charges that player's revive from the requester
                    // and returns at once.
                    foreach (PlayerInstance p in playerManager.PlayerInstances)
                    {
                        if (found.PlayerInstance == p.InstanceID &&
                            p.Dead)
                        {
                            p.ReviveCharge(playerInstance);
                            return;
                        }
                    }
                }
            }
        }
        #endregion
    }
}
