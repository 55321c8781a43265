using System;
using System.Collections.Generic;
using ZombieGameEditor;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using ProjectMercury;

namespace VelbeTo
{
    /// <summary>
    /// This class manages the bullets and everything to do with them.
    /// </summary>
    public class BulletManager
    {
        #region Member Variables

        /// <summary>
        /// This is the game audio.
        /// </summary>
        GameAudio gameAudio;

        /// <summary>
        /// This is the map that all the bullets are contained within/
        /// </summary>
        Map map = new Map();

        /// <summary>
        /// This contains all of the bullets that are in the world.
        /// </summary>
        private List<Bullet> bullets = new List<Bullet>(128);

        /// <summary>
        /// This contains the player manager.
        /// </summary>
        PlayerManager playerManager;

        /// <summary>
        /// This contains the ai manager.
        /// </summary>
        AiManager aiManager;

        /// <summary>
        /// This contains the effect manager
        /// </summary>
        EffectManager effectManager;

        /// <summary>
        /// This is the manager for the GUI.
        /// </summary>
        GUIManager guiManager;

        /// <summary>
        /// This is the manager for the game.
        /// </summary>
        GameCore gameCore;

        /// <summary>
        /// This is a temporary world object pointer.
        /// </summary>
        WorldObject tempWO;

        /// <summary>
        /// This is a pointer to a player instance used for temporary storage.
        /// </summary>
        PlayerInstance tempPInstance;

        /// <summary>
        /// This is a pointer to an ai instance used for temporary storage.
        /// </summary>
        AiInstance tempAInstance;

        /// <summary>
        /// This is a pointer to a rectangle used for temproay storage.
        /// </summary>
        Rectangle tempRectPtr;

        /// <summary>
        /// This is a pointer to a vector used for temporary storage.
        /// </summary>
        Vector2 tempRotPtr;

        /// <summary>
        /// This is the starting position for all bullets.
        /// </summary>
        Vector2 bulletStartPosition = new Vector2(44.0f, 16.0f);

        /// <summary>
        /// This is the amount of time that the score text for "+1" is to be onscreen.
        /// </summary>
        TimeSpan floatingTextTime = new TimeSpan(0, 0, 3);

        /// <summary>
        /// This is the amount to move everything in the bullet movement algorithm.
        /// </summary>
        Vector2 moveAmount = new Vector2();

        /// <summary>
        /// This is the place in the bullet movement algorithm that the bullet should be moved to.
        /// </summary>
        Vector2 moveto = new Vector2();
        #endregion

        #region Constructor

        /// <summary>
        /// This is the bullet manager constructor.
        /// </summary>
        /// <param name="audio">This is the source for the game audio.</param>
        public BulletManager(GameAudio audio)
        {
            gameAudio = audio;
        }
        #endregion

        /// <summary>
        /// This adds a new player bullet to the world.
        /// </summary>
        /// <param name="player">This is the player that fires the bullet.</param>
        /// <param name="bullet">This is the bullet the player is carrying to shoot.</param>
        /// <param name="angle">This is the angle the bullet is fired at.</param>
        /// <param name="bonusDamage">This is the multiplier applied to the bullet's damage.</param>
        public void AddPlayerBullet(PlayerInstance player, Bullet bullet, float angle, float bonusDamage)
        {
            // The template bullet is copied onto a fresh bullet placed at the player's position
            // and tagged to the player team, so each shot owns its own range, damage and distance
            // counters.
            Bullet newBullet = (Bullet)bullet.CopyWorldObject(new Bullet(map, player.Position, Bullet.BulletTeam.Player));
            newBullet.BonusDamage = bonusDamage;
            // The muzzle offset is rotated by the player's aiming rotation, not by the fired
            // angle, so a spread angle changes the flight direction but not where the shot
            // appears.
            Matrix rotationMatrix = Matrix.CreateRotationZ(player.AimingRotation);
            // With a rotation of zero the offset stays (44, 16); at a quarter turn it becomes
            // roughly (-16, 44) from the centre.
            Vector2 newPositionOffsetPreRot = Vector2.Transform(bulletStartPosition, rotationMatrix);

            newBullet.Rotate(angle);
            // Stores the firing player's instance number so hits and kills can be credited when
            // this bullet strikes an AI.
            newBullet.PlayerInstance = player.InstanceID;

            // The offset is added to the centre after the copy, which places the shot at the
            // muzzle in front of the player's centre.
            newBullet.MoveTo(new Vector2(newBullet.Center.X + newPositionOffsetPreRot.X, newBullet.Center.Y + newPositionOffsetPreRot.Y));

            this.bullets.Add(newBullet);
        }

        /// <summary>
        /// This adds a new zombie bullet to the world.
        /// </summary>
        /// <param name="ai">This is the zombie firing the bullet.</param>
        /// <param name="bullet">This is the bullet the zombie is carrying to shoot.</param>
        /// <param name="angle">This is the angle the bullet is fired at.</param>
        public void AddZombieBullet(AiInstance ai, Bullet bullet, float angle)
        {
            // Zombie bullets start at the AI's centre with no muzzle offset and keep the
            // template's bonus damage and player instance.
            Bullet newBullet = (Bullet)bullet.CopyWorldObject(new Bullet(map, ai.Position, Bullet.BulletTeam.Zombie));
            newBullet.Rotate(angle);
            this.bullets.Add(newBullet);
        }

        /// <summary>
        /// This loads in the map.
        /// </summary>
        /// <param name="map">This is the map to load in.</param>
        /// <param name="guimanager">This is the manager for the GUI.</param>
        /// <param name="playerManager">This is the player manager.</param>
        public void Load(Map map, GUIManager guimanager, PlayerManager playerManager, AiManager aiManager, EffectManager effectManager, GameCore gameCore)
        {
            // Replaces the placeholder map created at construction; bullets added before this call
            // were built against that placeholder.
            this.guiManager = guimanager;
            this.map = map;
            this.playerManager = playerManager;
            this.aiManager = aiManager;
            this.effectManager = effectManager;
            this.gameCore = gameCore;
        }

        /// <summary>
        /// This updates all of the bullets in the world.
        /// </summary>
        /// <param name="gameTime">This allows for smoothing of movement.</param>
        public void Update(GameTime gameTime)
        {
            // Walked from the end because UpdateBullet can remove the current bullet, and no other
            // bullet is then skipped.
            for (int i = bullets.Count - 1; i >= 0; i--)
            {
                UpdateBullet(bullets[i], ((float)gameTime.ElapsedGameTime.TotalSeconds));
            }
        }

        /// <summary>
        /// This updates a single bullet.
        /// </summary>
        /// <param name="bullet">This is the bullet to update.</param>
        /// <param name="timeInSecondsElapsed">This is the amount of smoothing to use for all movement.</param>
        public void UpdateBullet(Bullet bullet, float timeInSecondsElapsed)
        {
            // The range check uses the distance from previous frames, so a bullet always makes one
            // more move after reaching its range before it is removed.
            bullet.Update(timeInSecondsElapsed);
            if (bullet.DistanceTraveled > bullet.Range)
            {
                this.bullets.Remove(bullet);
                return;
            }
            // The step is BulletSpeed per update, not scaled by elapsed time, so bullet speed
            // depends on frame rate.
            moveAmount.X = (float)Math.Cos(bullet.Rotation) * bullet.BulletSpeed;
            moveAmount.Y = (float)Math.Sin(bullet.Rotation) * bullet.BulletSpeed;
            // DistanceTraveled grows by BulletSpeed each update; with speed 10 and range 500 the
            // bullet is removed on the 51st update.
            bullet.DistanceTraveled += bullet.BulletSpeed;

            moveto.X = bullet.Center.X + moveAmount.X;
            moveto.Y = bullet.Center.Y + moveAmount.Y;
            // The bullet is moved before the collision test, so effects spawn at the new position.
            bullet.MoveTo(moveto);

            bool collision = false;
            // Only the team picks the test; player bullets ignore players and zombie bullets
            // ignore AIs, so there is no friendly fire.
            if (bullet.Team == Bullet.BulletTeam.Player)
            {
                if (HumanBulletCollisionSingle(bullet, moveto))
                    collision = true;
            }
            else
            {
                if (ZombieBulletCollisionSingle(bullet, moveto))
                    collision = true;
            }

            if (collision)
                BulletCollided(bullet);
        }

        /// <summary>
        /// This destroys a bullet when it has collided.
        /// </summary>
        /// <param name="bullet">This is the bullet that has collided.</param>
        private void BulletCollided(Bullet bullet)
        {
            this.bullets.Remove(bullet);
        }

        /// <summary>
        /// This detects collision with a player and a zombie bullet.
        /// </summary>
        /// <param name="bullet">This is the bullet.</param>
        /// <param name="moveTo">The position the bullet is about to move it to.</param>
        private bool ZombieBulletCollisionSingle(Bullet bullet, Vector2 moveTo)
        {
            // Only the first shape hit counts; a shape that is neither a Player nor a Barrier
            // leaves the bullet flying.
            ObjectShape objectShape = bullet.CheckBoundsCollisionSingle(moveTo);
            if (objectShape != null)
            {
                // tempWO is a shared field, so this check must not run alongside another collision
                // check.
                if ((tempWO = objectShape.PartOf as Player) != null)
                {
                    tempPInstance = playerManager.TurnInstanceNumberIntoPlayerInstance(((Player)tempWO).PlayerInstance);
                    effectManager.AddEffect(effectManager.CreateRandomSmallBloodSplat(bullet.Center));
                    // Health and rumble change only while the round enables zombie damage; the
                    // splat, sound and spray still play.
                    if(RoundManager.ZombieDamage) 
                    {   tempPInstance.Health -= aiManager.AIDamage;
                        // Rumble lasts 300 with both motors at half strength.
                        gameCore.AddVibration(tempPInstance.PlayerIndex, 300.0f, 0.5f, 0.5f);
                    }
                    gameAudio.PlaySound("Splat");
                    // Adding pi turns the spray back toward where the bullet came from.
                    effectManager.TriggerBloodSpray(bullet.Center, bullet.Rotation + (float)(Math.PI));
                    return true;
                }
                if (objectShape.PartOf as Barrier != null)
                {
                    effectManager.TriggerWallSpray(bullet.Center, bullet.Rotation + (float)(Math.PI));
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// This detects collision with a player and a zombie bullet.
        /// </summary>
        /// <param name="bullet">This is the bullet.</param>
        /// <param name="moveTo">The position the bullet is about to move it to.</param>
        private bool ZombieBulletCollision(Bullet bullet, Vector2 moveTo)
        {
            // This multi-shape version stops at the first Player or Barrier in list order.
            List<ObjectShape> results = bullet.CheckBoundsCollision(moveTo);
            if (results.Count != 0)
            {
                for (int i = 0; i < results.Count; i++)
                {
                    // The exact type test here skips subclasses of Player, which the as-cast in
                    // the single-shape version accepts.
                    if (results[i].PartOf.GetType() == typeof(Player))
                    {
                        Player player = (Player)results[i].PartOf;
                        PlayerInstance playerInstance = playerManager.TurnInstanceNumberIntoPlayerInstance(player.PlayerInstance);
                        effectManager.AddEffect(effectManager.CreateRandomSmallBloodSplat(bullet.Center));
                        if(RoundManager.ZombieDamage)
                            playerInstance.Health -= aiManager.AIDamage;
                        gameAudio.PlaySound("Splat");
                        effectManager.TriggerBloodSpray(bullet.Center, bullet.Rotation + (float)(Math.PI));
                        return true;
                    }
                    if (results[i].PartOf as Barrier != null)
                    {
                        effectManager.TriggerWallSpray(bullet.Center, bullet.Rotation + (float)(Math.PI));
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// This detects collision with an ai and a human bullet.
        /// </summary>
        /// <param name="bullet">This is the bullet.</param>
        /// <param name="moveTo">The position the bullet is about to move it to.</param>
        private bool HumanBulletCollisionSingle(Bullet bullet, Vector2 moveTo)
        {
            ObjectShape objectShape = bullet.CheckBoundsCollisionSingle(moveTo);
            if (objectShape != null)
            {
                if ((tempWO = objectShape.PartOf as AI) != null)
                {

                    tempAInstance = aiManager.GetZombie(((AI)tempWO).Instance);
                    bool wasAlive = tempAInstance.Alive;
                    // Damage is the bullet's base damage times the bonus multiplier; 20 damage at
                    // 1.5 removes 30 health. The Health setter clamps below zero to 0 and marks
                    // the AI dead.
                    tempAInstance.Health -= bullet.Damage * bullet.BonusDamage;
                    // Splats past the second only count up; at most two small splats are drawn per
                    // AI.
                    tempAInstance.numberOfSplats++;
                    // The hit is credited to the player whose instance number was stored on the
                    // bullet.
                    tempPInstance = playerManager.TurnInstanceNumberIntoPlayerInstance(bullet.PlayerInstance);
                    tempPInstance.AddHit();
                    if (tempAInstance.numberOfSplats < 3)
                        this.effectManager.AddEffect(this.effectManager.CreateRandomSmallBloodSplat(bullet.Center));

                    // Only the hit that kills the AI adds a body and a kill.
                    if (wasAlive && !tempAInstance.Alive)
                    {
                        // An AI type with no branch here drops no body but still gives the kill.
                        if (tempAInstance.AiParameters.aIType == AIType.RegZom)
                        {
                            effectManager.AddNewBody(new Effect(tempAInstance.Position, Game1.DataManager.ZombieBody, ((AI)tempWO).Rotation));
                        }
                        else if (tempAInstance.AiParameters.aIType == AIType.PreTeen)
                        {
                            effectManager.AddNewBody(new Effect(tempAInstance.Position, Game1.DataManager.PreTeenCheerBody, ((AI)tempWO).Rotation));
                        }
                       else if (tempAInstance.AiParameters.aIType == AIType.AZom)
                        {
                            effectManager.AddNewBody(new Effect(tempAInstance.Position, Game1.DataManager.ABody, ((AI)tempWO).Rotation));
                        }
                       else if (tempAInstance.AiParameters.aIType == AIType.BZom)
                       {
                           effectManager.AddNewBody(new Effect(tempAInstance.Position, Game1.DataManager.BBody, ((AI)tempWO).Rotation));
                       }
                       else if (tempAInstance.AiParameters.aIType == AIType.CZom)
                       {
                           effectManager.AddNewBody(new Effect(tempAInstance.Position, Game1.DataManager.CBody, ((AI)tempWO).Rotation));
                       }
                       else if (tempAInstance.AiParameters.aIType == AIType.DZom)
                       {
                           effectManager.AddNewBody(new Effect(tempAInstance.Position, Game1.DataManager.DBody, ((AI)tempWO).Rotation));
                       }
                        tempPInstance.AddKill();
                    }

                    effectManager.TriggerBloodSpray(bullet.Center, bullet.Rotation + (float)(Math.PI));
                    gameAudio.PlaySound("Splat");
                    return true;
                }
                if (objectShape.PartOf as Barrier != null)
                {
                    effectManager.TriggerWallSpray(bullet.Center, bullet.Rotation + (float)(Math.PI));
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// This detects collision with an ai and a human bullet.
        /// </summary>
        /// <param name="bullet">This is the bullet.</param>
        /// <param name="moveTo">The position the bullet is about to move it to.</param>
        private bool HumanBulletCollision(Bullet bullet, Vector2 moveTo)
        {
            List<ObjectShape> results = bullet.CheckBoundsCollision(moveTo);
            if (results.Count != 0)
            {
                for (int i = 0; i < results.Count; i++)
                {
                    // This version always drops the plain zombie body and shows a "+1" for
                    // floatingTextTime, which the single-shape version does not do.
                    if (results[i].PartOf.GetType() == typeof(AI))
                    {
                        AI ai = (AI)results[i].PartOf;
                        AiInstance aiInstance = aiManager.GetZombie(ai.Instance);
                        aiInstance.Health -= bullet.Damage * bullet.BonusDamage;
                        aiInstance.numberOfSplats++;
                        PlayerInstance playerInstance = playerManager.TurnInstanceNumberIntoPlayerInstance(bullet.PlayerInstance);
                        playerInstance.AddHit();
                        if(aiInstance.numberOfSplats < 3)
                            this.effectManager.AddEffect(this.effectManager.CreateRandomSmallBloodSplat(bullet.Center));

                        if (aiInstance.Health <= 0.0f)
                        {
                            effectManager.AddNewBody(new Effect(aiInstance.Position, Game1.DataManager.ZombieBody, ai.Rotation));
                            guiManager.Screen.AddGUIItem(new GUIFloatingText(aiInstance.Position, "+1", Color.Black, Color.Gold, Game1.DataManager.GUIFontBiggerPlayerName, floatingTextTime));
                            playerInstance.AddKill();
                        }
                        effectManager.TriggerBloodSpray(bullet.Center, bullet.Rotation + (float)(Math.PI));
                        gameAudio.PlaySound("Splat");
                        return true;
                    }
                    if (results[i].PartOf as Barrier != null)
                    {
                        effectManager.TriggerWallSpray(bullet.Center, bullet.Rotation + (float)(Math.PI));
                        return true;
                    }
                }
            }
            return false;
        }
        
        /// <summary>
        /// This renders all of the bullets.
        /// </summary>
        /// <param name="batch">This is the SpriteBatch used to draw all the bullets.</param>
        public void Render(SpriteBatch batch)
        {
            for (int i = 0; i < bullets.Count; i++)
            {
                // The two fields are filled by reference and reused for every bullet to avoid
                // allocating per draw.
                bullets[i].FindActivityAnimation(ref tempRectPtr, ref tempRotPtr);
                // A quarter turn is added to the rotation, and the tile sheet is looked up by the
                // bullet's name, so every bullet name needs a sheet entry.
                batch.Draw(Game1.DataManager.ItemTileSheets[bullets[i].Name], new Rectangle((int)bullets[i].Center.X, (int)bullets[i].Center.Y, (int)bullets[i].FrameSize.X, (int)bullets[i].FrameSize.Y), tempRectPtr, Color.White, bullets[i].Rotation + (float)(Math.PI / 2), tempRotPtr, SpriteEffects.None, 1.0f);
            }
        }
    }
}
