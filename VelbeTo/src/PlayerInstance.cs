#region File Description
//-----------------------------------------------------------------------------
// PlayerInstance.cs
// The primary Class that defines an instance of a player - pretty much everything
// about the player is defined in this class, with the exception of some other game
// information outside of the scope of the player
//-----------------------------------------------------------------------------
#endregion

using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using ZombieGameEditor;

namespace VelbeTo
{
    /// <summary>
    /// Gameplay side of one player: wraps the ZombieGameEditor.Player world object, keeps health,
    /// armor, stamina, accuracy and timed bonuses, and hands aim, movement, weapon and animation
    /// state to a PlayerRenderHandler and ammo counts to a WeaponAmmoManager.
    /// </summary>
    public class PlayerInstance : IResultingCollision
    {
        // How fast the player rotates
        private const float rotateSpeed = 0.075f;

        // How fast the player moves
        private const float moveSpeed = 4;

        /// <summary>
        /// Revive progress from 0 to 1: Die sets it to 0, each ReviveCharge adds revivePerCharge,
        /// and reaching 1 revives, so about 20 charges of 0.05 bring a downed player back.
        /// </summary>
        private float reviveLevel = 1f;

        private float revivePerCharge = 0.05f;

        

        /// <summary>
        /// Kept within (0, MaxHealth] by the Health setter; reaching 0 or below calls Die and
        /// stores 0.
        /// </summary>
        private float health = 100;

        private float maxHealth = 100;

        /// <summary>
        /// Damage multiplier handed to every bullet in FireBullet; any value above 1 is reset to 1
        /// by Update once bonusDamTimer passes bonusDamTimerAmount.
        /// </summary>
        private float bonusDamage = 1.0f;

        private bool localPlayer;


        private ZombieGameEditor.Player player;
        /// <summary>
        /// Milliseconds the damage bonus has run. Update only adds to it, so it returns to zero
        /// only through the BonusDamTimer setter.
        /// </summary>
        private int bonusDamTimer = 0;

        private int bonusDamTimerAmount = 8000;


        private Gamer gamer;
        private GamerProfile profile;
        /// <summary>
        /// Taken from gamer.Tag; its Character picks the player template, and its stats tables
        /// receive kills, hits, revives and shots.
        /// </summary>
        private PlayerTag tag;

        private PlayerIndex playerIndex;
        public PlayerIndex PlayerIndex
        {
            get { return playerIndex; }
        }


        /// <summary>
        /// Stays in [0, maxStamina] through the Stamina setter, which lets Update test for exactly
        /// 0 to end a sprint.
        /// </summary>
        private float stamina = 1;

        private float maxStamina = 1;

        private bool sprinting = false;

        // How Quickly the player's stamina recharges
        private float staminaRechargeRate = 0.005f;
        //How Quickly the player's stamina recharges while walking
        private float walkingStaminaRechargeDamper = 0.8f;

        // The rate at which the player's stamina depletes while sprinting
        private float sprintCost = 0.004f;
        private DebugLabel debugRect;
        /// <summary>
        /// Sprint multiplier in MoveSpeed: base 4 becomes 6.4 before the other modifiers.
        /// </summary>
        private float runSpeedIncrease = 1.6f;


        /// <summary>
        /// Share of turn and move speed that depends on facing: SetMoveDirection maps
        /// rotateSpeedMod from 1.0 (moving along the aim) down to 1 - 0.3 = 0.7 (moving straight
        /// against it).
        /// </summary>
        private float moveMaxFacingMod = .3f;
        /// <summary>
        /// While not aiming each bullet adds 0.08 * 2.5 = 0.2 to FireModification instead of 0.08.
        /// </summary>
        private float moveAccuracyDegradeMod = 2.5f;
        /// <summary>
        /// Speed bonus multiplier; values above 1 expire like the damage bonus and also make Render
        /// draw the speed icon.
        /// </summary>
        private float moveSpeedMod = 1f;
        /// <summary>
        /// 0.7 while aiming (set by StartAiming) and 1 otherwise, slowing movement during aim.
        /// </summary>
        private float moveAimingMod = 1f;
        private float rotateSpeedMod = 1f;



        private int bonusMoveSpeedTimer = 0;

        /// <summary>
        /// Same 8000 ms lifetime as the damage bonus, counted in bonusMoveSpeedTimer.
        /// </summary>
        private int bonusMoveSpeedTimerAmount = 8000;

        #region Public Accessors
        /// <summary>
        /// Setting this is the only way to restart the damage bonus countdown, since Update never
        /// clears it.
        /// </summary>
        public int BonusDamTimer
        {
            get { return bonusDamTimer; }
            set { bonusDamTimer = value; }
        }

        public float BonusDamage
        {
            get { return bonusDamage; }
            set { bonusDamage = value; }
        }

        public float MoveSpeedMod
        {
            get { return moveSpeedMod; }
            set { moveSpeedMod = value; }
        }

        public int BonusMoveSpeedTimer
        {
            get { return bonusMoveSpeedTimer; }
            set { bonusMoveSpeedTimer = value; }
        }
        #endregion

        /// <summary>
        /// Base spread growth per bullet while aiming; AccuracyDegrade scales it up when not
        /// aiming.
        /// </summary>
        private float accuracyDegrade = .08f;
        /// <summary>
        /// Spread factor in [0, 1] used by FireBullet to blend between the weapon's minimum and
        /// maximum spread.
        /// </summary>
        private float fireModification = 0;
        /// <summary>
        /// Milliseconds since the last shot; Fire only shoots once it exceeds the weapon's
        /// FireSpeed and then zeroes it.
        /// </summary>
        private float fireTimer = 0;
        /// <summary>
        /// Subtracted from FireModification on each Update that is not in the Fire action state, so
        /// full spread of 1 settles back to 0 in 50 updates.
        /// </summary>
        private float accuracyImprove = .02f;

        private Vector2 effectOrigin = new Vector2(50, 50);

        private PlayerRenderHandler renderer;

        /// <summary>
        /// Multiplies turn speed while aiming, so aiming at full facing turns at 0.075 * 2.3 =
        /// 0.1725 instead of 0.075.
        /// </summary>
        private float aimingSpeedMod = 2.3f;

        public BloodyShoeManager BloodyShoes
        {
            get { return bloodyFootPrints; }
        }
        /// <summary>
        /// Shared manager passed in by the caller and bound to this player in the constructor.
        /// </summary>
        private BloodyShoeManager bloodyFootPrints;

        private ItemManager itemManager;
        private BulletManager bulletManager;
        private int instanceID;


        private WeaponAmmoManager ammoManager;

        /// <summary>
        /// Milliseconds into the current reload; only meaningful while reloading is true.
        /// </summary>
        private int reloadTimePassed = 0;
        private bool reloading = false;
        private bool aiming = false;
        private bool dead = false;

        /// <summary>
        /// 128 by 128 box centred on the player, with the centre truncated to whole units: a centre
        /// of (100.7, 50.2) gives (36, -14, 128, 128).
        /// </summary>
        public RectangleF Bounds
        {
            get
            {
                return new RectangleF((int)(player.Center.X) - 64, (int)(player.Center.Y) - 64, 128, 128);
            }
        }

        private GameAudio gameAudio;
        private EffectManager effectManager;


        /// <summary>
        /// Copy of the "club" item that the constructor equips, so a new player always starts with
        /// a weapon.
        /// </summary>
        ZombieGameEditor.Item defaultItem;


        private float armorValue = 0;

        /// <summary>
        /// Upper bound enforced by the Armor setter; the Health setter drains armor before health.
        /// </summary>
        private float armorMaximum = 100;

        /// <summary>
        /// Order matters here: renderer and ammoManager must exist before Equip, which writes to
        /// both, and gamer.Tag must hold a PlayerTag whose Character names an entry in
        /// Game1.DataManager.Players.
        /// </summary>
        public PlayerInstance(int instanceID, PlayerIndex playerIndex, GameAudio gameAudio, EffectManager effectManager,
                            BulletManager bulletManager, Gamer gamer, Map map, BloodyShoeManager footPrintManager, ItemManager itemManager, Vector2 spawnlocation)
        {

            this.playerIndex = playerIndex;
            this.effectManager = effectManager;
            this.gameAudio = gameAudio;
            this.instanceID = instanceID;
            this.bulletManager = bulletManager;
            this.itemManager = itemManager;

            this.gamer = gamer;
            tag = (PlayerTag)gamer.Tag;

            // Copies the chosen template into a fresh Player at the spawn location, and stores
            // this instance's id on it so the world object can be linked back.
            player = (ZombieGameEditor.Player)Game1.DataManager.Players[tag.Character].CopyWorldObject(new ZombieGameEditor.Player(map, spawnlocation));
            player.PlayerInstance = this.instanceID;

            renderer = new PlayerRenderHandler(this);
            bloodyFootPrints = footPrintManager;

            bloodyFootPrints.SetPlayer(this);

            ammoManager = new WeaponAmmoManager(this);

            // The club copy has Destroy called on it before being equipped, so it is held by the
            // player rather than left as a map item.
            defaultItem = (ZombieGameEditor.Item)Game1.DataManager.Items["club"].CopyWorldObject(new ZombieGameEditor.Item(new Vector2(0, 0), map));
            defaultItem.Destroy();
            Equip(defaultItem);

        }


        #region Public Accessors
        public int InstanceID
        {
            get { return instanceID; }
            set { instanceID = value; }
        }
        #endregion



        #region Methods
        /// <summary>
        /// Sets the player instance as the local player
        /// </summary>
        public void SetProfile(GamerProfile profile)
        {
            // GamerImage reads profile, so it only works on an instance that has had this call.
            localPlayer = true;
            this.profile = profile;
        }

        #endregion

        #region Public Properties
        public bool Alive
        {
            get
            {
                return !dead;
            }
        }

        /// <summary>
        /// Sets the direction in which the player should moves
        /// </summary>
        public void SetMoveDirection(Vector2 direction)
        {
            // Turning and moving slow down when movement points away from the aim; the angle gap
            // is folded into [0, π], e.g. aim 0.1 and move 6.2 give 6.1, which becomes 2π - 6.1 ≈
            // 0.18.
            renderer.MoveDirection = direction;

            float diffAngle = Math.Abs(renderer.AimRotRad - renderer.CalculateAngle(renderer.MoveDirection));

            if (diffAngle > MathHelper.Pi)
            {
                diffAngle = MathHelper.TwoPi - diffAngle;
            }

            // Gap 0 gives 1.0, gap π/2 gives 0.5 * 0.3 + 0.7 = 0.85, gap π gives 0.7.
            rotateSpeedMod = ((MathHelper.Pi - diffAngle) / MathHelper.Pi) * moveMaxFacingMod + 1f - moveMaxFacingMod;

            // Footprint trail follows whether the player is moving at all.
            if (renderer.MoveDirection == Vector2.Zero)
            {
                bloodyFootPrints.StopWalking();
            }
            else
            {
                bloodyFootPrints.StartWalking();
            }
        }

        /// <summary>
        /// Sets the direction in which the player is facing
        /// </summary>
        public void SetAimDirection(Vector2 direction)
        {
            renderer.AimDirection = direction;
        }


        public void AddKill()
        {
            // Kills count toward both the lasting profile stats and this game's results; hits and
            // revives only toward the game results.
            tag.profileStats.zombiesKilled++;
            tag.gameResultsTable.zombiesKilled++;
        }

        public void AddHit()
        {
            tag.gameResultsTable.zombiesHit++;
        }

        public void AddRevive()
        {
            tag.gameResultsTable.cPRs++;
        }


        /// <summary>
        /// Reloads the players weapon
        /// </summary>
        public void Reload()
        {
            // A reload starts only with a weapon in hand, not sprinting, a clip that is not full,
            // reserve ammo left and no reload already running; the ammo itself moves in Update
            // after ReloadSpeed ms, and Sprint can cancel it.
            if (CurrentWeapon != null &&
                !sprinting &&
                ammoManager.CurrentWeaponAmmo.AmmoInClip != ammoManager.CurrentWeaponAmmo.MaxInClip &&
                ammoManager.CurrentWeaponAmmo.TotalAmmo != 0 &&
                !reloading)
            {
                gameAudio.PlaySound("GunBoltclose");
                reloading = true;
                reloadTimePassed = 0;
            }
        }

        public float AimingRotation
        {
            get { return renderer.AimRotRad; }
        }


        public void PickUp()
        {
            itemManager.RequestPickUp(this);
        }

        /// <summary>
        /// Ammo bookkeeping is switched before the renderer's weapon, since later Fire and Reload
        /// calls read both.
        /// </summary>
        public void Equip(ZombieGameEditor.Item weapon)
        {
            ammoManager.PickupWeapon(weapon);
            renderer.CurrentWeapon = weapon;
        }



        /// <summary>
        /// Fires the player's weapon
        /// </summary>
        public void Fire()
        {
            // Each failed gate (no weapon, reloading, sprinting) calls StopFire so the renderer
            // leaves the Fire state and Update lets accuracy recover; a weapon with MaxInClip 0
            // fires without using ammo.
            if (renderer.CurrentWeapon != null)
            {
                if (!reloading)
                {
                    if (!sprinting)
                    {
                        if (fireTimer > renderer.CurrentWeapon.FireSpeed)
                        {
                            //player can fire
                            if (ammoManager.CurrentWeaponAmmo.AmmoInClip > 0 || ammoManager.CurrentWeaponAmmo.MaxInClip == 0)
                            {
                                //Bullets
                                fireTimer = 0;
                                renderer.SetActionState(CharacterRenderHandler.ActionState.Fire);

                                if (ammoManager.CurrentWeaponAmmo.MaxInClip != 0)
                                {
                                    ammoManager.CurrentWeaponAmmo.AddAmmoToClip(-1);
                                }

                                // Every bullet of a multi-bullet shot grows the spread before the
                                // next: not aiming with 5 bullets, they fire at modification 0,
                                // 0.2, 0.4, 0.6 and 0.8, leaving it at 1.0.
                                for (int i = 0; i < renderer.CurrentWeapon.NumberOfBulletsFired; i++)
                                {
                                    FireBullet(renderer.CurrentWeapon, bonusDamage);
                                    FireModification += AccuracyDegrade;
                                }

                                // The sound comes from the weapon's current animation, with
                                // "Ak47Shot" as fallback; apart from "Grunt", "Splat" and "Song",
                                // the name must be a key loaded in GameAudio.LoadContent, since
                                // PlaySound indexes its dictionary directly.
                                if (renderer.CurrentWeapon.Animations[renderer.CurrentWeapon.CurrentAnimation].SoundEffect != null)
                                {
                                    gameAudio.PlaySound(renderer.CurrentWeapon.Animations[renderer.CurrentWeapon.CurrentAnimation].SoundEffect);
                                }
                                else
                                {
                                    gameAudio.PlaySound("Ak47Shot");
                                }


                                // A weapon with a clip but no reserve (MaxTotal 0) is dropped from
                                // the renderer once its clip empties, after which Fire only calls
                                // StopFire.
                                if (ammoManager.CurrentWeaponAmmo.MaxTotal == 0 && ammoManager.CurrentWeaponAmmo.MaxInClip != 0 && ammoManager.CurrentWeaponAmmo.AmmoInClip == 0)
                                {
                                    renderer.SetWeapon(null);
                                }
                            }
                            else
                            {
                                // An empty clip starts a reload if Reload's conditions allow and
                                // ends the fire animation.
                                Reload();
                                StopFire();
                            }
                        }
                    }
                    else
                    {
                        StopFire();
                    }
                }
                else
                {
                    StopFire();
                }
            }
            else
            {
                StopFire();
            }
        }

        /// <summary>
        /// Spread added per bullet: 0.08 while aiming, 0.2 otherwise.
        /// </summary>
        public float AccuracyDegrade
        {
            get
            {
                if (!aiming)
                {
                    return accuracyDegrade * moveAccuracyDegradeMod;
                }
                return accuracyDegrade;
            }

            
        }

        /// <summary>
        /// Aiming cancels a sprint, and Sprint refuses to start while aiming, so the two never
        /// overlap.
        /// </summary>
        public void StartAiming()
        {
            if (sprinting) sprinting = false;
            moveAimingMod = .7f;
            renderer.Aiming = true;
            aiming = true;
        }

        public void EndAiming()
        {
            moveAimingMod = 1f;
            renderer.Aiming = false;
            aiming = false;
        }

        /// <summary>
        /// Clamped to [0, 1] on every write, so Fire and Update can add or subtract freely.
        /// </summary>
        public float FireModification
        {
            get { return fireModification; }
            set
            {
                fireModification = value;

                if (fireModification > 1)
                    fireModification = 1;

                if (fireModification < 0)
                    fireModification = 0;
            }
        }

        /// <summary>
        /// Spread angle: e.g. SpreadAngleMin 2°, SpreadAngleMax 10° and modification 0.5 give 6°
        /// (about 0.105 rad), scaled by a random value in [0, 1) and made negative when Next(10)
        /// lands on 5 to 9, half of its ten outcomes.
        /// </summary>
        public void FireBullet(ZombieGameEditor.Item currentGun, float bonusDamage)
        {
            float randGunSpread;

            float spreadAngleMin = MathHelper.ToRadians(currentGun.SpreadAngleMin);
            float spreadAngleMax = MathHelper.ToRadians(currentGun.SpreadAngleMax);

            randGunSpread = spreadAngleMin + (spreadAngleMax - spreadAngleMin) * ActualFireModification;
            randGunSpread *= (float)RandomHelper.Random.NextDouble();

            if (RandomHelper.Random.Next(10) >= 5)
            {
                randGunSpread = -randGunSpread;
            }

            tag.gameResultsTable.bulletsShot++;

            // Weapons named "DessertEagle" add a second bullet at the same angle, while
            // bulletsShot is incremented once per call.
            if (currentGun.Name == "DessertEagle")
            {
                bulletManager.AddPlayerBullet(this, renderer.CurrentWeapon.WeaponBullet, renderer.AimRotRad + randGunSpread,
                    bonusDamage);
            }

           

            bulletManager.AddPlayerBullet(this, renderer.CurrentWeapon.WeaponBullet, renderer.AimRotRad + randGunSpread,
                bonusDamage);

        }

        public float ActualFireModification
        {
            get { return FireModification; }
        }

        /// <summary>
        /// Stop firing with the players weapon (the fire button has been let go)
        /// </summary>
        public void StopFire()
        {
            renderer.SetActionState(CharacterRenderHandler.ActionState.None);
        }

        /// <summary>
        /// Begins to sprint with the player
        /// </summary>
        public void Sprint()
        {
            // Starting a sprint discards a reload in progress without giving ammo; FeetDelayMod is
            // taken after sprinting is set, so at full facing with no other modifiers it is 6.4 /
            // 4 = 1.6.
            if (!sprinting && !aiming)
            {
                sprinting = true;
                renderer.FeetDelayMod = MoveSpeed / 4;
                if (reloading)
                {
                    reloading = false;
                    reloadTimePassed = 0;
                }
            }
        }

        /// <summary>
        ///	Stop sprinting with the player
        /// </summary>
        public void StopSprint()
        {
            // Taken after sprinting is cleared, so the foot delay returns to the walking value, 4
            // / 4 = 1 at full facing.
            sprinting = false;
            renderer.FeetDelayMod = MoveSpeed / 4;
        }

        /// <summary>
        /// Update the player
        /// </summary>
        public void Update(GameTime time, Camera camera)
        {

            // ElapsedGameTime.Milliseconds is only the millisecond part of the frame time, which
            // equals the whole delta for frames shorter than one second.
            fireTimer += time.ElapsedGameTime.Milliseconds;

            if (reloading)
            {
                // The finish is checked before the frame's time is added, so with ReloadSpeed 1000
                // and 16 ms frames the time reaches 1008 and the reload completes on the next
                // Update.
                if (reloadTimePassed > CurrentWeapon.ReloadSpeed)
                {
                    reloading = false;
                    reloadTimePassed = 0;
                    ammoManager.ReloadCurrentWeapon();
                }
                else
                {
                    reloadTimePassed += time.ElapsedGameTime.Milliseconds;
                }
            }

            // Accuracy recovers on every update that is not in the Fire state, not only when the
            // fire button is released.
            if (renderer.StateAction != CharacterRenderHandler.ActionState.Fire)
            {
                FireModification -= accuracyImprove;
            }

            #region Sprinting
            // Update the stamina bar
            if (sprinting)
            {
                // Lose Stamina
                if (Stamina == 0)
                {
                    // Exactly 0 is reachable because the Stamina setter clamps negative results to
                    // 0.
                    sprinting = false;
                }
                else
                {
                    Stamina -= sprintCost;
                }
            }
            else
            {
                if (renderer.MoveDirection == Vector2.Zero)
                {
                    Stamina += staminaRechargeRate;
                }
                else
                {
                    // Walking recharge shrinks with stick length: a direction of length 0.5 gives
                    // 0.005 * (1 - 0.4) = 0.003 per update.
                    Stamina += staminaRechargeRate * (1 - renderer.MoveDirection.Length() * walkingStaminaRechargeDamper);
                }
            }
            #endregion

            // Update renderer
            renderer.Update(time, camera);

            //update the foot Print
            bloodyFootPrints.Update(time);

            #region Bonus Damage
            // Bonus ends once more than 8000 ms have been counted; the timer keeps its value after
            // the reset.
            if (bonusDamage > 1)
            {
                bonusDamTimer += time.ElapsedGameTime.Milliseconds;

                if (bonusDamTimerAmount < bonusDamTimer)
                {

                    bonusDamage = 1.0f;
                }
            }
            #endregion

            #region speed Boost
            // Same expiry rule for the speed bonus.
            if (moveSpeedMod > 1)
            {
                bonusMoveSpeedTimer += time.ElapsedGameTime.Milliseconds;

                if (bonusMoveSpeedTimerAmount < bonusMoveSpeedTimer)
                {

                    moveSpeedMod = 1.0f;
                }
            }
            #endregion
        }



        //checking collisions

        public bool CollidedInList(List<ObjectShape> shapes)
        {
            // Blocks on any shape owned by a Barrier, or by an object whose exact type is AI while
            // RoundManager.PlayerZombieCollision is on; subclasses of AI do not match the GetType
            // test. An empty list never blocks.
            if (shapes.Count > 0)
            {
                for (int i = 0; i < shapes.Count; i++)
                {
                    if ((shapes[i].PartOf is Barrier))
                    {
                        return true;
                    }

                    if ((shapes[i].PartOf.GetType() == typeof(AI) && RoundManager.PlayerZombieCollision))
                    {
                        return true;
                    }

                }
            }
            return false;
        }

        /// <summary>
        /// Single-shape version of CollidedInList; a null shape means nothing was hit and never
        /// blocks.
        /// </summary>
        public bool CollidingWithValue(ObjectShape shape)
        {
            if (shape != null)
            {
                if ((shape.PartOf is Barrier))
                {
                    return true;
                }

                if ((shape.PartOf.GetType() == typeof(AI) && RoundManager.PlayerZombieCollision))
                {
                    return true;
                }
            }

            return false;
        }

        //checks for collision with Camera
        public bool CheckPosition(Camera camera, Vector2 testPosition)
        {



            // A test position is allowed only when nothing blocking sits at that point and a
            // frame-sized rectangle centred there stays within the camera bounds.
            if (CollidingWithValue(Character.CheckBoundsCollisionSingle(testPosition)))
            {
                return false;
            }

            RectangleF tempRect = new RectangleF(testPosition.X - Character.FrameSize.X / 2, testPosition.Y - Character.FrameSize.Y / 2, Character.FrameSize.X, Character.FrameSize.Y);
            if (!camera.RectangleInsideOfCameraBounds(tempRect))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Rotation is refused when the character's bounds turned to testRotation would overlap a
        /// blocking shape.
        /// </summary>
        public bool CheckRotation(float testRotation)
        {
            if (CollidedInList(Character.CheckBoundsCollisionRot(testRotation)))
            {
                return false;
            }
            return true;
        }

        #endregion

        #region Public Render Method
        public void Render(SpriteBatch batch, Camera camera, GameTime time)
        {
            if (!dead)
            {
                // Ring alpha swings between 0.15 and 0.45 four radians per second, while the ring
                // turns one radian per second; players one to four get red, blue, green and white.
                float ringPulse = (float)(Math.Sin(time.TotalGameTime.TotalSeconds * 4) * 0.15f) + 0.3f;

                if (playerIndex == Microsoft.Xna.Framework.PlayerIndex.One)
                {
                    batch.Draw(Game1.DataManager.Ring, new Rectangle((int)(player.Center.X + 7), (int)(player.Center.Y - 7), 200, 200), null, new Color(Color.Red, ringPulse), (float)time.TotalGameTime.TotalSeconds, new Vector2(100, 100), SpriteEffects.None, 1.00f);
                }
                else if (playerIndex == Microsoft.Xna.Framework.PlayerIndex.Two)
                {
                    batch.Draw(Game1.DataManager.Ring, new Rectangle((int)(player.Center.X + 7), (int)(player.Center.Y - 7), 200, 200), null, new Color(Color.Blue, ringPulse), (float)time.TotalGameTime.TotalSeconds, new Vector2(100, 100), SpriteEffects.None, 1.00f);
                }
                else if (playerIndex == Microsoft.Xna.Framework.PlayerIndex.Three)
                {
                    batch.Draw(Game1.DataManager.Ring, new Rectangle((int)(player.Center.X + 7), (int)(player.Center.Y - 7), 200, 200), null, new Color(Color.Green, ringPulse), (float)time.TotalGameTime.TotalSeconds, new Vector2(100, 100), SpriteEffects.None, 1.00f);
                }
                else if (playerIndex == Microsoft.Xna.Framework.PlayerIndex.Four)
                {
                    batch.Draw(Game1.DataManager.Ring, new Rectangle((int)(player.Center.X + 7), (int)(player.Center.Y - 7), 200, 200), null, new Color(Color.White, ringPulse), (float)time.TotalGameTime.TotalSeconds, new Vector2(100, 100), SpriteEffects.None, 1.00f);
                }

                renderer.Render(batch);
            }
            else
            {
                // A dead player is drawn as the body texture at the world object's centre and
                // rotation instead of through the renderer.
                batch.Draw(Game1.DataManager.PlayerBody, new Rectangle((int)(player.Center.X), (int)(player.Center.Y), (int)(player.FrameSize.X), (int)(player.FrameSize.Y)), null,
                    Color.White, player.Rotation, new Vector2(player.FrameSize.X / 2, player.FrameSize.Y / 2), SpriteEffects.None, 1);
            }

            // Bonus icons are drawn whether or not the player is dead, with alpha pulsing between
            // 0.4 and 1.0.
            if (moveSpeedMod > 1)
            {
                float speedBonusPulse = (float)(Math.Sin(time.TotalGameTime.TotalSeconds * 4) * 0.3f) + 0.7f;

                batch.Draw(Game1.DataManager.SpeedBonus, new Rectangle((int)(player.Center.X + 7), (int)(player.Center.Y - 7), 100, 100), null, new Color(Color.White, speedBonusPulse), 0f, new Vector2(75, 75), SpriteEffects.None, 1f);

            }

            if (bonusDamage > 1)
            {

                float damageBonusPulse = (float)(Math.Sin(time.TotalGameTime.TotalSeconds * 4) * 0.3f) + 0.7f;

                batch.Draw(Game1.DataManager.DamageBonus, new Rectangle((int)(player.Center.X + 7), (int)(player.Center.Y - 7), 100, 100), null, new Color(Color.White, damageBonusPulse), 0f, new Vector2(75, 75), SpriteEffects.None, 1f);
            }
        }
        #endregion


        #region Revive
        public void ReviveAttempt(Camera camera)
        {
            if (!dead)
            {
                // Only a living player can request a revive; itemManager decides who is being
                // revived.
                itemManager.RequestRevive(this);
            }
        }

        public void ReviveCharge(PlayerInstance reviver)
        {

            // Called on the downed player with the helper as argument; the helper is credited with
            // the revive in the game results.
            reviveLevel += revivePerCharge;

            if (reviveLevel >= 1f)
            {
                reviver.AddRevive();
                Revive();
            }
        }

        public float Armor
        {
            get { return armorValue; }
            set
            {
                #region Armor Bar

                // Values above the maximum are capped at 100; negative values are ignored and
                // leave armor unchanged.
                if (value >= 0)
                {
                    if (value <= armorMaximum)
                    {
                        armorValue = value;
                    }
                    else
                    {
                        armorValue = armorMaximum;
                    }
                }

                #endregion
            }
        }

        public float ReviveLevel
        {
            get
            {
                return reviveLevel;
            }
        }

        #endregion

        /// <summary>
        /// Facing reduces walking speed as well as turn speed, because MoveSpeed multiplies by
        /// this.
        /// </summary>
        private float SpeedReductionBasedOnRotation()
        {
            return rotateSpeedMod;
        }

        #region Properties
        public float RotateSpeed
        {
            get
            {
                if (aiming)
                {
                    return rotateSpeed * (rotateSpeedMod * aimingSpeedMod);
                }
                return rotateSpeed * rotateSpeedMod;
            }
        }

        /// <summary>
        /// Gets the player's movement speed
        /// </summary>
        public float MoveSpeed
        {
            // With no bonus and moving along the aim: walking 4, sprinting 6.4, aiming 2.8;
            // walking straight against the aim gives 4 * 0.7 = 2.8.
            get
            {
                float actualMoveSpeed;

                if (!sprinting)
                {
                    actualMoveSpeed =  moveSpeed * moveSpeedMod * moveAimingMod;
                }
                else
                {
                    actualMoveSpeed = moveSpeed * runSpeedIncrease * moveSpeedMod * moveAimingMod;
                }

                return actualMoveSpeed * SpeedReductionBasedOnRotation();
            }
        }

        /// <summary>
        /// the gamer icon picture
        /// </summary>
        public Texture2D GamerImage
        {
            get { return profile.GamerPicture; }
        }

        /// <summary>
        /// Gets or sets the player position
        /// </summary>
        public Vector2 Position
        {
            get
            {
                return player.Center;
            }
            set
            {
                // Position is moved through the world object's MoveTo rather than assigned.
                player.MoveTo(value);
            }
        }

        /// <summary>
        /// Gets the weapon that the player is holding
        /// </summary>
        public ZombieGameEditor.Item CurrentWeapon
        {
            // Null after a clip-only weapon runs dry; Fire, Reload, AmmoInClip and TotalAmmo check
            // for this.
            get { return renderer.CurrentWeapon; }

        }

        public string GamerTag
        {
            get { return gamer.Gamertag; }
        }

        public float Health
        {
            get { return health; }
            set
            {
                // Damage with armor up drains armor first: health 100, armor 50, set to 80 takes
                // armor to 30 and leaves health at 100.
                if ((health > value) && (armorValue > 0))
                {
                    float difference = value - health;

                    if ((armorValue + (difference)) >= 0)
                    {
                        armorValue += difference;
                    }
                    else
                    {
                        // Overflow falls through to health: health 100, armor 30, set to 60 gives
                        // 10 left over, armor 0, and the recursive set to 90 now skips this branch
                        // because armor is 0.
                        float remainingDamage = -(armorValue + difference);
                        armorValue = 0;
                        Health -= remainingDamage;
                    }
                }

                else if (value > 0)
                {
                    // Healing and damage with no armor are clamped to MaxHealth; zero or below
                    // calls Die before health is stored as 0.
                    if (value <= MaxHealth)
                    {
                        health = value;
                    }
                    else
                    {
                        health = MaxHealth;
                    }
                }
                else
                {
                    Die();
                    health = 0;
                }
            }
        }


        public void Revive()
        {
            // Revives at half of maxHealth, 50 by default, and resets revive progress to full.
            health = maxHealth / 2;
            renderer.Rendering = true;
            dead = false;
            reviveLevel = 1f;
        }

        public void Die()
        {

            // Guarded by dead, so repeated lethal damage plays the death sound and clears movement
            // once.
            if (!dead)
            {
                dead = true;
                sprinting = false;
                gameAudio.PlaySound("Death");
                reloading = false;
                // Zero movement also stops the footprint trail through SetMoveDirection.
                SetMoveDirection(new Vector2(0, 0));
                renderer.Rendering = false;
                reviveLevel = 0f;

            }
        }

        public float ReloadPercent
        {
            get
            {
                if (reloading)
                {
                    // Float ratio of reload progress; it can go slightly past 1 during the single
                    // update before the reload completes.
                    return (float)reloadTimePassed / CurrentWeapon.ReloadSpeed;
                }
                return 0;
            }

        }

        public float MaxHealth
        {
            get { return maxHealth; }
        }

        public float Stamina
        {
            get { return stamina; }
            set
            {
                #region StaminaBar
                // Clamped to [0, MaxStamina]; negative results become 0.
                if (value >= 0)
                {
                    if (value <= MaxStamina)
                    {
                        stamina = value;
                    }
                    else
                    {
                        stamina = MaxStamina;
                    }
                }
                else
                {
                    stamina = 0;
                }
                #endregion
            }
        }

        /// <summary>
        /// Shows " -" when there is no weapon or the weapon has no clip.
        /// </summary>
        public string AmmoInClip
        {
            get
            {
                if (renderer.CurrentWeapon != null)
                {
                    if (ammoManager.CurrentWeaponAmmo.MaxInClip != 0)
                    {
                        return ammoManager.CurrentWeaponAmmo.AmmoInClip.ToString();
                    }
                    return " -";
                }
                return " -";
            }
        }

        public void AmmoIncrease(int ammoBonus)
        {
            if (CurrentWeapon != null)
            {
                // Ammo is added under the current weapon's name; with no weapon the bonus is lost.
                ammoManager.PickupAmmo(CurrentWeapon.Name, ammoBonus);
            }

        }

        public bool Dead
        {
            get { return dead; }
        }

        /// <summary>
        /// Shows " -" when there is no weapon or it has no reserve (MaxTotal 0).
        /// </summary>
        public string TotalAmmo
        {
            get
            {
                if (renderer.CurrentWeapon != null)
                {
                    if (ammoManager.CurrentWeaponAmmo.MaxTotal != 0)
                    {
                        return ammoManager.CurrentWeaponAmmo.TotalAmmo.ToString();
                    }

                    return " -";
                }
                return " -";
            }
        }

        public float MaxStamina
        {
            get { return maxStamina; }
        }
        /// <summary>
        /// Exposes the world object as a Character for the collision and size queries in
        /// CheckPosition and CheckRotation.
        /// </summary>
        public ZombieGameEditor.Character Character
        {
            get
            {
                return player;
            }
        }

        #endregion
    }
}
