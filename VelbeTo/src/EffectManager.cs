/*
 * Keeps the game's decals and particle effects. Sprite effects live in three lists (general
 * effects, bloody footprints, bodies), and Mercury particle effects sit in a dictionary keyed by
 * the names stored in their content. Load must run first, because it fills the splat textures, the
 * particle dictionary and the player manager that RenderBodies reads. Adding past the shared cap
 * marks an older entry in that list, and Update drops marked entries while advancing the rest.
 * Drawing is split into layers: effects and footprints on the background, bodies with blood
 * pickup, rings below players and other particles above them.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using ProjectMercury;
using ProjectMercury.Emitters;
using ProjectMercury.Modifiers;
using ProjectMercury.Renderers;

namespace VelbeTo
{
    public class EffectManager
    {
        #region Constants
        /// <summary>
        /// Soft cap on all three lists combined. Adds pass unchecked until the total exceeds it, so
        /// with 140 the count can reach 141. After that, each add marks an older entry, which
        /// leaves on the next Update.
        /// </summary>
        const int MaxEffects = 140; //140 is 3mb!
        /// <summary>
        /// Must match the number of textures Load puts in bloodSplats, because GetRandomBloodSplat
        /// picks an index from 0 to this count minus one.
        /// </summary>
        const int NumberOfSplats = 13 + 13; //13 small, 13 big
        #endregion

        #region Fields
        PlayerManager playerManager;
        Dictionary<string, ParticleEffect> particleEffects = new Dictionary<string, ParticleEffect>();

        List<Effect> effects = new List<Effect>(1024);
        List<Effect> bloodyFeet = new List<Effect>(1024);
        List<Effect> bodies = new List<Effect>(128);
        List<Texture2D> bloodSplats = new List<Texture2D>(32);
        PointSpriteRenderer renderer = new PointSpriteRenderer();
        /// <summary>
        /// Dark red at 0.8 alpha; its alpha byte is also passed as the splat's separate alpha
        /// argument.
        /// </summary>
        Color bloodsplatColor = new Color(Color.DarkRed, 0.8f);
        #endregion

        #region Features!
        public EffectManager()
        {
            renderer = new PointSpriteRenderer();
            // The renderer uses the static graphics device manager, so Game1's constructor must
            // have run before this manager is built.
            renderer.GraphicsDeviceService = Game1.graphics;
            renderer.ShaderContentPath = "PointSprite";
        }

        //Creates a random blood splat effect which we can render!
        public Effect CreateRandomSmallBloodSplat(Vector2 position)
        {
            // The second argument is 2π plus a value in [0, 1), and Rotation is a random angle in
            // [0, 2π), so repeated splats don't line up.
            return new Effect(position, MathHelper.TwoPi + (float)RandomHelper.Random.NextDouble(), GetRandomBloodSplat(), 
                bloodsplatColor, 
                bloodsplatColor.A)
            {
                Rotation = (float)RandomHelper.Random.NextDouble() * MathHelper.Pi * 2
            };
        }

        /// <summary>
        /// Must run before any trigger or render call: every dictionary lookup and splat pick
        /// depends on what is loaded here, and RenderBodies needs playerManager.
        /// </summary>
        public void Load(ContentManager manager, PlayerManager playerManager)
        {
            this.playerManager = playerManager;
            // Small splats take indices 0 to 12 and big ones 13 to 25 in bloodSplats.
            for (int i = 0; i < 13; i++)
            {
                bloodSplats.Add(manager.Load<Texture2D>(@"BloodSplats/splat" + i));
            }
            for (int i = 0; i < 13; i++)
            {
                bloodSplats.Add(manager.Load<Texture2D>(@"BloodSplats/big" + i));
            }
            DampingModifier d = new DampingModifier();
            d.DampingCoefficient = 23;
            ParticleEffect p = manager.Load<ParticleEffect>(@"Emitters/blood1");
            p.Initialise();
            p.LoadContent(manager);
            // Keys come from each effect's own Name, not from the asset path, and other methods
            // look up names such as WallSpray, CombinedBloodSpray and RingRed. Two effects with
            // the same name would make Add throw.
            particleEffects.Add(p.Name, p);

            p = manager.Load<ParticleEffect>(@"Emitters/wall1");
            p.Initialise();
            p.LoadContent(manager);
            particleEffects.Add(p.Name, p);
            
            p = manager.Load<ParticleEffect>(@"Emitters/explosion");
            p.Initialise();
            p.LoadContent(manager);
            particleEffects.Add(p.Name, p);

            p = manager.Load<ParticleEffect>(@"Emitters/playerRingBlue");
            p.Initialise();
            p.LoadContent(manager);
            particleEffects.Add(p.Name, p);

            p = manager.Load<ParticleEffect>(@"Emitters/playerRingGreen");
            p.Initialise();
            p.LoadContent(manager);
            particleEffects.Add(p.Name, p);

            p = manager.Load<ParticleEffect>(@"Emitters/playerRingYellow");
            p.Initialise();
            p.LoadContent(manager);
            particleEffects.Add(p.Name, p);

            p = manager.Load<ParticleEffect>(@"Emitters/playerRingRed");
            p.Initialise();
            p.LoadContent(manager);
            particleEffects.Add(p.Name, p);
            // The point sprite renderer loads its own shader content after the particle effects
            // are registered.
            renderer.LoadContent(manager);
        }

        public void AddNewBody(Effect effect)
        {
            // Over the cap, only the bodies list gives up an entry, even when the other lists hold
            // most of the total.
            if (NumberOfEffects > MaxEffects)
            {
                RemoveOldestEffect(bodies);
                bodies.Add(effect);
            }
            else bodies.Add(effect);
        }

        public void TriggerWallSpray(Vector2 position, float rotation)
        {
            // Every emitter in the spray is cast to ConeEmitter, and that cast throws for any
            // other kind. Setting Direction before Trigger points the burst along rotation.
            var emitters = particleEffects["WallSpray"];
            foreach (ProjectMercury.Emitters.Emitter e in emitters)
            {
                ConeEmitter cone = (ConeEmitter)e;
                cone.Direction = rotation;
            }
            particleEffects["WallSpray"].Trigger(position);
        }

        public void TriggerEmitter(string name, Vector2 position)
        {
            particleEffects[name].Trigger(position);
        }

        public void TriggerPlayerRing(PlayerIndex index, Vector2 position)
        {
            string name = "WTF?";
            // Player one is red, two blue, three green and four yellow; these names must match the
            // keys loaded from the ring effects.
            switch (index)
            {
                case PlayerIndex.One:
                    name = "RingRed";
                    break;
                case PlayerIndex.Two:
                    name = "RingBlue";
                    break;
                case PlayerIndex.Three:
                    name = "RingGreen";
                    break;
                case PlayerIndex.Four:
                    name = "RingYellow";
                    break;
            }
            particleEffects[name].Trigger(position);
        }

        public void TriggerBloodSpray(Vector2 position, float rotation)
        {
            // Same aiming as the wall spray: every cone emitter in the combined effect is pointed
            // along rotation before it fires.
            foreach (var e in particleEffects["CombinedBloodSpray"] as List<ProjectMercury.Emitters.Emitter>)
            {
                ConeEmitter cone = (ConeEmitter)e;
                cone.Direction = rotation;

            }
            particleEffects["CombinedBloodSpray"].Trigger(position);

        }
        private int NumberOfEffects
        {
            // Also counts entries already marked for removal, until Update drops them.
            get { return effects.Count + bloodyFeet.Count + bodies.Count; }
        }

        public void AddBloodyFeet(Effect effect)
        {
            if (NumberOfEffects > MaxEffects)
            {
                RemoveOldestEffect(bloodyFeet);
                bloodyFeet.Add(effect);
            }
            else bloodyFeet.Add(effect);
        }

        public void AddEffect(Effect effect)
        {
            if (NumberOfEffects > MaxEffects)
            {
                RemoveOldestEffect(effects);
                effects.Add(effect);
            }
            else effects.Add(effect);
        }

        private void RemoveOldestEffect(List<Effect> effectList)
        {
            // Lists only grow by appending, so index 0 is the oldest. Example: statuses [marked,
            // active, active] mark index 1, and a second call before Update marks index 2.
            int effectIndex = 0;
            // The oldest entry not yet marked; a list with none marks nothing.
            while (effectIndex < effectList.Count && effectList[effectIndex].Status != Effect.EffectStatus.Active) effectIndex++;
            if (effectIndex < effectList.Count) effectList[effectIndex].SignalRemoval();
        }

        private Texture2D GetRandomBloodSplat()
        {
            // Next(26) returns 0 to 25, covering small and big splats alike.
            return bloodSplats[RandomHelper.Random.Next(NumberOfSplats)];
        }
        #endregion

        #region Render/Update
        public void Update(GameTime gameTime)
        {
            // Marked entries are removed here rather than when they are marked, so each list
            // shrinks only during Update.
            for (int i = 0; i < effects.Count; i++)
            {
                if (effects[i].Status == Effect.EffectStatus.WaitingToBeRemoved) effects.Remove(effects[i]);
                else effects[i].Update(gameTime);
            }
            for (int i = 0; i < bloodyFeet.Count; i++)
            {
                if (bloodyFeet[i].Status == Effect.EffectStatus.WaitingToBeRemoved) bloodyFeet.Remove(bloodyFeet[i]);
                else bloodyFeet[i].Update(gameTime);
            }
            for (int i = 0; i < bodies.Count; i++)
            {
                if (bodies[i].Status == Effect.EffectStatus.WaitingToBeRemoved) bodies.Remove(bodies[i]);
                else bodies[i].Update(gameTime);
            }
            foreach (var p in particleEffects)
            {
                // Particles advance by elapsed seconds, about 0.0167 per frame at 60 fps.
                p.Value.Update((float)gameTime.ElapsedGameTime.TotalSeconds);
            }
        }

        public void RenderOnTextureBackground(SpriteBatch batch, Camera camera)
        {
            //Only the effects touching the camera bounds are rendered.
            RectangleF rect = new RectangleF();
            for (int i = 0; i < effects.Count; i++)
            {
                // The cull box is a square of side LongestLength centred on Position. Example:
                // Position (100, 50) with LongestLength 40 gives a box from (80, 30) to (120, 70).
                rect.X = effects[i].Position.X - (effects[i].LongestLength / 2);
                rect.Y = effects[i].Position.Y - (effects[i].LongestLength / 2);
                rect.Width = effects[i].LongestLength;
                rect.Height = effects[i].LongestLength;
                if (camera.RectangleTouchingCameraBounds(rect))
                {
                    effects[i].Render(batch);
                }
            }
            for (int i = 0; i < bloodyFeet.Count; i++)
            {
                rect.X = bloodyFeet[i].Position.X - (bloodyFeet[i].LongestLength / 2);
                rect.Y = bloodyFeet[i].Position.Y - (bloodyFeet[i].LongestLength / 2);
                rect.Width = bloodyFeet[i].LongestLength;
                rect.Height = bloodyFeet[i].LongestLength;
                if (camera.RectangleTouchingCameraBounds(rect))
                {
                    bloodyFeet[i].Render(batch);
                }
            }
        }

        public void RenderBodies(SpriteBatch batch, Camera camera)
        {
            // Bodies are drawn without camera culling, and each body is tested against every
            // player. When both boxes still overlap after Shrink(80, 80), that player's shoes are
            // marked as having stepped in blood.
            RectangleF rect = new RectangleF();
            for (int i = 0; i < bodies.Count; i++)
            {
                rect.X = bodies[i].Position.X - (bodies[i].LongestLength / 2);
                rect.Y = bodies[i].Position.Y - (bodies[i].LongestLength / 2);
                rect.Width = bodies[i].LongestLength;
                rect.Height = bodies[i].LongestLength;
                RectangleF shrunkRect = rect.Shrink(80, 80);
                foreach (var player in playerManager.PlayerInstances)
                {
                    if (shrunkRect.Intersecting(player.Bounds.Shrink(80, 80)))
                    {
                        player.BloodyShoes.SteppedInBlood();
                    }
                }
                bodies[i].Render(batch);
            }
        }
        
        public void RenderBelowPlayers(Matrix matrix)
        {
            // Rings are drawn with the given transform beneath the players, and RenderAbovePlayers
            // skips every key starting with Ring, so each ring is drawn once.
            renderer.RenderEffect(particleEffects["RingBlue"], ref matrix);
            renderer.RenderEffect(particleEffects["RingGreen"], ref matrix);
            renderer.RenderEffect(particleEffects["RingYellow"], ref matrix);
            renderer.RenderEffect(particleEffects["RingRed"], ref matrix);
        }

        public void Trigger(Vector2 position, float rotation)
        {
        }
        #endregion
        public void RenderAbovePlayers(SpriteBatch batch, Matrix matrix)
        {
            foreach (var e in particleEffects)
            {
                // Every particle effect except the player rings is drawn here, so any new effect
                // added in Load shows up above players automatically.
                if (!e.Key.StartsWith("Ring"))
                    renderer.RenderEffect(e.Value, ref matrix);
            }

        }
    }
}
