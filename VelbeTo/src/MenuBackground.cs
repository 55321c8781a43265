/*
 * Draws the full-screen menu background and fades it in step with whichever menu screens are
 * present. Update takes the alpha from this screen's own transition percent, or from the
 * StartButton or MainMenu screen's. The first time this screen is active, Update starts the menu
 * song and adds the StartButton screen. Draw stretches a texture over the viewport, using the
 * bannered image while this screen is active or either of those screens is present. LoadContent
 * must run before Draw, since it supplies the textures and the shared sprite batch.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System.Collections.Generic;
namespace VelbeTo
{
    class MenuBackground : MenuItem
    {
        Texture2D texture2D;
        Texture2D textureWithTitle;
        Texture2D blank;
        Rectangle rectangle;
        Color transitionShader;
        SpriteBatch spriteBatch;
        /// <summary>
        /// Guards the one-time song start and StartButton push in Update; nothing here resets it,
        /// so activating this screen again does not repeat them.
        /// </summary>
        bool initializeStartButton = false;
        
        public MenuBackground(Dictionary<string, GameScreen> MenuScreenList) : base(MenuScreenList)
        {
            RequiredTransitionOnTime = System.TimeSpan.FromSeconds(1);
            RequiredTransitionOffTime = System.TimeSpan.FromSeconds(1);
        }

        public override void LoadContent()
        {
            base.LoadContent();

            texture2D = (Content.Load<Texture2D>("background"));
            textureWithTitle = Content.Load<Texture2D>("backgroundWithBanner");
            blank = Content.Load<Texture2D>("blank");
            spriteBatch = CurrentManager.SpriteBatch;
        }

        public override void UnloadContent()
        {
            base.UnloadContent(); 
            texture2D.Dispose();
        }

        public override void Update(GameTime gametime)
        {
            base.Update(gametime);
            // When both StartButton and MainMenu screens are present, or neither is, this screen's
            // own transition drives the fade; when only one is present, that screen's transition
            // does.
            if (CurrentManager.Screens.Contains(MenuScreenList_t["StartButton"]) &&
                CurrentManager.Screens.Contains(MenuScreenList_t["MainMenu"]))
            {
                float percentAlpha = transitionMovementPercent / 100;
                transitionShader = new Color(1f, 1f, 1f, percentAlpha);
            }
            else if (CurrentManager.Screens.Contains(MenuScreenList_t["StartButton"]))
            {
                float percentAlpha = MenuScreenList_t["StartButton"].transitionMovementPercent / 100;
                transitionShader = new Color(1f, 1f, 1f, percentAlpha);
            }
            else if (CurrentManager.Screens.Contains(MenuScreenList_t["MainMenu"]))
            {
                float percentAlpha = MenuScreenList_t["MainMenu"].transitionMovementPercent / 100;
                transitionShader = new Color(1f, 1f, 1f, percentAlpha);
            }
            else
            {
                float percentAlpha = transitionMovementPercent / 100;
                transitionShader = new Color(1f, 1f, 1f, percentAlpha);
            }

            // Requires the active state as well as the unset flag, so the song and StartButton
            // screen wait until this screen's state becomes Active.
            if (CurrentScreenState.Active == TheCurrentScreenState && false == initializeStartButton)
            {
                MenuAudio audio = (MenuAudio)MenuScreenList_t["MenuAudio"];
                audio.PlaySound("MenuSong");
                CurrentManager.AddScreen(MenuScreenList_t["StartButton"]);
                initializeStartButton = true;
            } 
        }

        public override void HandleInput(KeyboardInput keyboardInput)
        {
            base.HandleInput(keyboardInput);
        }

        public override void Draw(GameTime gameTime)
        {
            base.Draw(gameTime);
            Viewport viewport = this.ScreenManager.GraphicsDevice.Viewport;
            // Rebuilt on each draw from the current viewport so the texture covers the whole
            // screen even if the viewport size changes.
            rectangle = new Rectangle(0, 0, viewport.Width, viewport.Height);

            // The bannered texture shows whenever a menu screen is up or this screen is active;
            // the plain background is used only otherwise.
            if (CurrentScreenState.Active == TheCurrentScreenState || 
                CurrentManager.Screens.Contains(MenuScreenList_t["StartButton"]) ||
                CurrentManager.Screens.Contains(MenuScreenList_t["MainMenu"]))
            {
                spriteBatch.Draw(textureWithTitle, rectangle, null, transitionShader, 0f, new Vector2(0, 0), SpriteEffects.None, 1f);
            }
            else
            {
                spriteBatch.Draw(texture2D, rectangle, null, transitionShader, 0f, new Vector2(0, 0), SpriteEffects.None, 1f);
            }
        }
    }
}
