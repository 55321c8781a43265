/*
 * Runs one gameplay screen. The constructor builds the managers for players, AI, bullets, items,
 * barriers, effects, map layers, GUI and debug output, and they share one GameAudio and one
 * EffectManager. LoadContent then gives each manager the map, the camera, the network session's
 * local gamers and the other managers it works with. Update steps the managers in a fixed order
 * each frame and then ages the active controller vibrations. Drawing is split into background,
 * main, foreground and GUI passes; each opens its own SpriteBatch, and all but the GUI pass draw
 * through the camera's view transform.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Net;
using ZombieGameEditor;
using RalsaRix2;




namespace VelbeTo
{
    public class GameCore : GameItem
    {


         #region References

        protected Map map;
        protected Camera camera;
        protected MapLayerManager mapLayerManager;
        protected PlayerManager playerManager;
        protected GUIManager guiManager;
        protected SpriteBatch spriteBatch;
        protected NetworkComponent networkComponent;
        #endregion



        protected DebugManager debugManager;
        protected BarrierManager barrierManager;
        protected BulletManager bulletManager;
        protected EffectManager effectManager;

        protected GameAudio gameAudio;

     


        protected AiManager aiManager;
        protected ItemManager itemManager;


        private bool initializeStartButton;


        public static SpriteFont font;


        private List<VibrationHandler> activeVibrations;


        /// <summary>
        /// The shared dictionary must hold a GameAudio under the key "GameAudio", or this line
        /// throws. The effect manager is created before the player manager because the player
        /// manager takes it in its constructor.
        /// </summary>
        public GameCore(Dictionary<string, GameScreen> GameScreenList) : base(GameScreenList)
        {

            gameAudio = (GameAudio) GameScreenList_t["GameAudio"];
            effectManager = new EffectManager();
            playerManager = new PlayerManager(gameAudio,effectManager);
            mapLayerManager = new MapLayerManager();
            debugManager = new DebugManager();
            guiManager = new GUIManager();
            bulletManager = new BulletManager(gameAudio);
            barrierManager = new BarrierManager();
            aiManager = new AiManager(Game1.DataManager);
            itemManager = new ItemManager(gameAudio);
            activeVibrations = new List<VibrationHandler>();
            

        }

        public override void HandleInput(KeyboardInput keyboardInput)
        {

            base.HandleInput(keyboardInput);

            keyboardInput.ButtonPressed(PlayerIndex.One, Buttons.A);

            playerManager.HandleInput(keyboardInput);

        }
        /// <summary>
        /// base.LoadContent must run first, because GameItem sets CurrentManager there and the font
        /// and sprite batch below are read from it.
        /// </summary>
        public override void LoadContent()
        {
            base.LoadContent();
            
            networkComponent = NetworkComponent.FindSessionComponent(ScreenManager.Game);

            List<Gamer> list= new List<Gamer> ();

            for (int i = 0; i < networkComponent.TheNetworkSession.LocalGamers.Count; i++)
            {
                list.Add(networkComponent.TheNetworkSession.LocalGamers[i]);
            }

            font = CurrentManager.SpriteFont;
            spriteBatch = CurrentManager.SpriteBatch;

            // The bullet and item managers get their references before SetupPlayers, which is then
            // handed both of them along with the session's local gamers.
            bulletManager.Load(map,guiManager,playerManager,aiManager,effectManager,this);
            itemManager.SetMap(map, playerManager);
            camera.SetMap(map);
            playerManager.SetupPlayers(networkComponent.TheNetworkSession.LocalGamers, map, bulletManager,itemManager,this.ScreenManager.Game);
            barrierManager.Load(map);
            effectManager.Load(Content,playerManager);
            aiManager.SetMap(camera, gameAudio, map, playerManager, bulletManager);
            guiManager.LoadPlayerWindows(playerManager);
            
            

           

            // font is static, so DebugManager uses whichever font the most recently loaded
            // GameCore stored.
            DebugManager.SetSpriteFont(font);

            

            

        }

        public override void Update(GameTime gametime)
        {
            base.Update(gametime);

            // initializeStartButton latches after the first Update in which the screen is Active,
            // so the song starts once and not every frame.
            if (TheCurrentScreenState == CurrentScreenState.Active && !initializeStartButton)
            {
                gameAudio.PlaySound("Song");
                initializeStartButton = true;
            }


            DebugManager.Update(gametime);

            

            playerManager.Update(gametime);
            aiManager.Update(gametime,camera);
            itemManager.Update(gametime);
            effectManager.Update(gametime);
            bulletManager.Update(gametime);
            barrierManager.Update(gametime);
            camera.Update(gametime);
            guiManager.Update(gametime);

            // Walks backwards so that removing an expired entry does not shift the entries not yet
            // visited; an entry is dropped when its Update returns true.
            for (int i = activeVibrations.Count - 1; i >= 0; i--)
            {
                if (activeVibrations[i].Update(gametime))
                {
                    activeVibrations.Remove(activeVibrations[i]);
                }
            }

        }

        public override void Draw(GameTime gameTime)
        {
            base.Draw(gameTime);
        }


        public override void DrawTextureBackground(GameTime gameTime)
        {
            base.DrawTextureBackground(gameTime);

            // Map layers are drawn first with BlendState.Opaque, which ignores alpha; the later
            // batches blend non-premultiplied sprites over them.
            spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.Opaque, transformMatrix: camera.ViewTransformationMatrix());
            mapLayerManager.Render(spriteBatch, camera);
            spriteBatch.End();

            spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied, transformMatrix: camera.ViewTransformationMatrix());
            barrierManager.RenderBarriersWithNoBounds(camera, spriteBatch);
            effectManager.RenderOnTextureBackground(spriteBatch, camera);
            effectManager.RenderBodies(spriteBatch, camera);
            spriteBatch.End();

            // Barriers get their own batch after the effects batch has ended, so they are drawn
            // over the bodies and background effects.
            spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied, transformMatrix: camera.ViewTransformationMatrix());
            barrierManager.Render(spriteBatch, camera);
            spriteBatch.End();

            effectManager.RenderBelowPlayers(camera.ViewTransformationMatrix());
            
        }

        public override void DrawMain(GameTime gameTime)
        {
            
            base.DrawMain(gameTime);

            // Deferred mode draws sprites in call order, so bullets and on-screen GUI cover AI, AI
            // covers players, and players cover items.
            spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied, transformMatrix: camera.ViewTransformationMatrix());
            itemManager.Render(spriteBatch,camera,gameTime);   
            playerManager.Render(spriteBatch, camera,gameTime);
            aiManager.Render(spriteBatch,camera);
            bulletManager.Render(spriteBatch);
            guiManager.RenderOnScreen(spriteBatch);
            spriteBatch.End();

            effectManager.RenderAbovePlayers(spriteBatch,camera.ViewTransformationMatrix());
            
        }

        public override void DrawGUI(GameTime gameTime)
        {
            base.DrawGUI(gameTime);

            // This batch has no transform matrix, so the debug GUI and windows are placed in
            // screen pixels whatever the camera position.
            spriteBatch.Begin(SpriteSortMode.Immediate, BlendState.NonPremultiplied);
            DebugManager.RenderGUI(spriteBatch, camera);
            guiManager .Render(spriteBatch);
            spriteBatch.End();
        }

        public override void DrawForeGround(GameTime gameTime)
        {
            base.DrawForeGround(gameTime);

            spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied, transformMatrix: camera.ViewTransformationMatrix());
            barrierManager.RenderOverhead(spriteBatch, camera);
            DebugManager.RenderOverlay(spriteBatch, camera);
            itemManager.RenderInterface(spriteBatch,camera);
            spriteBatch.End();
            

        }

        public void PlaySound(String name)
        {
            gameAudio.PlaySound(name);
        }

        /// <summary>
        /// The VibrationHandler constructor starts the motors at once; the list entry exists only
        /// to stop them after expireTime milliseconds.
        /// </summary>
        public void AddVibration(PlayerIndex player, float expireTime, float leftMotorSpeed, float rightMotorSpeed)
        {
            activeVibrations.Add(new VibrationHandler(player, expireTime, leftMotorSpeed, rightMotorSpeed));
        }

    }


    /// <summary>
    /// Holds one timed controller rumble: the constructor sets the motor speeds right away, and
    /// Update counts down until it turns them off.
    /// </summary>
    public class VibrationHandler
    {
        private float expireTime;
        private PlayerIndex player;
        public VibrationHandler(PlayerIndex player, float expireTime, float leftMotorSpeed, float rightMotorSpeed)
        {
            this.expireTime = expireTime;
            this.player = player;
            GamePad.SetVibration(player, leftMotorSpeed, rightMotorSpeed);
           

            
        }

        public float ExpireTime
        {
            get {return expireTime;}
            set {expireTime = value;}

        }
        /// <summary>
        /// Subtracts the elapsed milliseconds on each call. For example, 500 at 16 ms per frame is
        /// 4 after 31 calls and -12 after 32, when both motors are set to zero and true is
        /// returned. Because it zeroes the whole controller, it also stops any other rumble still
        /// running for the same player.
        /// </summary>
        public bool Update(GameTime time)
        {
            expireTime -= (float)time.ElapsedGameTime.TotalMilliseconds;

            if (expireTime <= 0)
            {
                GamePad.SetVibration(player, 0f, 0f);
                return true;
            }
            return false;

        }
       



    }
   
   
}
