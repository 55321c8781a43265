/*
 * Runs the game screens. LoadContent makes "GameCore" the first screen, makes "GameAudio" the
 * audio screen owned by this manager, and then registers the manager with ScreenManager. Each
 * update sets the presence mode of every signed-in gamer, pressing Back starts a profiling pass,
 * and Draw renders every screen in four layers.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using ProjectMercury;
using ProjectMercury.Emitters;
using ProjectMercury.Modifiers;
using ZombieGameEditor;
using RalsaRix2;

namespace VelbeTo
{
    class GameManager : Manager
    {
        #region profiling
        /// <summary>
        /// These profiling fields are private and are set only in HandleInput, which turns
        /// profiling on and resets the timer.
        /// </summary>
        private bool profiling = false;
        private int profileTime = 0;

        #endregion profiling

        public GameManager(Dictionary<string, GameScreen> GameScreenList)
            : base(GameScreenList)
        {
            SpriteFontName = "gamefont";
        }

        public override void LoadContent()
        {
            base.LoadContent();
            FirstScreen = ScreenList["GameCore"];
            Audio = ScreenList["GameAudio"];
            Audio.CurrentManager = this;

            ScreenManager.AddScreen(this);
        }

        public override void Update(GameTime gametime)
        {
            base.Update(gametime);

            // This runs on every update, so each gamer who is signed in at that moment gets the
            // same fixed presence mode value.
            foreach (Microsoft.Xna.Framework.GamerServices.SignedInGamer gamer in Microsoft.Xna.Framework.GamerServices.Gamer.SignedInGamers)
                gamer.Presence.PresenceMode = (Microsoft.Xna.Framework.GamerServices.GamerPresenceMode)33;
        }

        public override void HandleInput(KeyboardInput keyboardInput)
        {
            base.HandleInput(keyboardInput);

            //profiling
            if (keyboardInput.ButtonPressed(null, Microsoft.Xna.Framework.Input.Buttons.Back) == true)
            {
                Profile.ResetBins();
                profiling = true;
                profileTime = 0;
            }
        }

        public override void Draw(GameTime gameTime)
        {
            base.Draw(gameTime);
            // Each screen draws its background, main, foreground and GUI layers in that order, and
            // finishes before the next screen starts.
            foreach (GameScreen screen in Screens)
            {
                screen.DrawTextureBackground(gameTime);
                screen.DrawMain(gameTime);
                screen.DrawForeGround(gameTime);
                screen.DrawGUI(gameTime);
            }
        }
    }
}
