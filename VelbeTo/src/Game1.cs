/*
 * Entry class of the game. It fixes the back buffer at 1280x720, registers gamer services, loads
 * shared content into the static DataManager and plays an intro video before the menus start.
 * Update starts the video on the first frame, lets A, B or Start on any of four pads skip it, and
 * adds the screen manager once playback stops. Draw shows the video frame while it plays;
 * otherwise it clears the screen and leaves the rest to components. Other classes read the static
 * graphics and DataManager fields, so the constructor and LoadContent must run before them.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using ZombieGameEditor;
using System.Globalization;

namespace VelbeTo
{
    public class Game1 : Game
    {
        public static GraphicsDeviceManager graphics;
        GamerServicesComponent gameServices;
        public static SystemDataManager DataManager;
        SpriteBatch spriteBatch;
        bool initialized;
        Video intro;
        VideoPlayer vidPlayer;
        Rectangle rectangle;

        ScreenManager screenManager;
        public Game1()
            : base()
        {
            graphics = new GraphicsDeviceManager(this);
            Content.RootDirectory = "Content";

            //We're force to use 1280x720 resolution at all times! No dynamic resolution I'm afraid!
            graphics.PreferredBackBufferWidth = 1280;
            graphics.PreferredBackBufferHeight = 720;
            graphics.PreferMultiSampling = false;
            screenManager = new ScreenManager(this);

            // The localised string and rank name tables follow the machine's current culture.
            Strings.Culture = CultureInfo.CurrentCulture;
            PlayerRankNames.Culture = CultureInfo.CurrentCulture;
            gameServices = new GamerServicesComponent(this);
            Components.Add(gameServices);
        }

        #region Load and Unload
        protected override void Initialize()
        {
            base.Initialize();
        }

        protected override void LoadContent()
        {
            spriteBatch = new SpriteBatch(GraphicsDevice);
            // Other classes read DataManager statically, for example the player status window, so
            // it must be loaded before any screen exists. This holds because the screen manager is
            // only added in Update, after the intro stops.
            DataManager = XboxContentLoader.LoadGameContent(Content, @"GameContent/Content");
            DataManager.LoadGUIData(Content);
            intro = Content.Load<Video>("Intro");
        }

        

        protected override void UnloadContent()
        {

        }
        #endregion

        #region Update/Draw
        protected override void Update(GameTime gameTime)
        {
            // Runs once, on the first Update, to create the video player and start the intro.
            if (!initialized)
            {

                vidPlayer = new VideoPlayer();
                vidPlayer.Play(intro);
                vidPlayer.Volume = 1;
                // With 1100x540 at (90, 90) on a 1280x720 screen, the video has a 90 pixel border
                // on every side.
                rectangle = new Rectangle(90, 90, 1100, 540);

                initialized = true;
            }
            if (vidPlayer.State == MediaState.Playing)
            {
                // Casts 0 to 3 to PlayerIndex One to Four, so any of the four pads can skip the
                // intro.
                for (int i = 0; i < 4; i++)
                {
                    GamePadState gamepad = GamePad.GetState((PlayerIndex)i);
                    if (gamepad.Buttons.A == ButtonState.Pressed ||
                        gamepad.Buttons.B == ButtonState.Pressed ||
                        gamepad.Buttons.Start == ButtonState.Pressed)
                        vidPlayer.Stop();
                }
            }
            // The Contains check makes this run once. Popups load and the screen manager joins
            // Components a single time, whether the video ended or was skipped.
            if (vidPlayer.State == MediaState.Stopped && !Components.Contains(screenManager))
            {
                PopupInitializer.Load(screenManager);
                Components.Add(screenManager);
            }
            base.Update(gameTime);
        }

        protected override void Draw(GameTime gameTime)
        {
            // The session component can be missing, so the network state is read only after a null
            // check.
            NetworkComponent net = NetworkComponent.FindSessionComponent(this);
            if (vidPlayer.State == MediaState.Playing)
            {
                GraphicsDevice.Clear(Color.Black);
			    spriteBatch.Begin();
			    spriteBatch.Draw(vidPlayer.GetTexture(), rectangle, Color.White);
			    spriteBatch.End();
            }
            else if (net != null && net.TheNetworkSession.SessionState == Microsoft.Xna.Framework.Net.NetworkSessionState.Playing)
            {
                
                GraphicsDevice.Clear(Color.Black);
            }
            else
            {
                // Red is the clear colour whenever no video plays and no network session is in the
                // Playing state; components then draw over it in base.Draw.
                GraphicsDevice.Clear(Color.Red);

            }
            base.Draw(gameTime);
        }
        #endregion
    }
}
