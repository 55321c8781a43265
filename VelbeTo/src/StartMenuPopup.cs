/*
 * Builds the start-menu popup's four entries on its first Update: Resume, Game Volume, Controls
 * and Exit. Game Volume and Controls link to the GameVolumePopup and ControlsPopup screens from
 * the shared popup list. Resume and Exit carry no target screen. Font and sprite batch come from
 * the screen manager in LoadContent, and input handling and drawing are left to the base popup.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System.Collections.Generic;
using VelbeTo;

namespace VelbeTo
{
    class StartMenuPopup : AbstractPopupScreen
    {
        SpriteFont spriteFont;
        SpriteBatch spriteBatch;

        bool isInitialized = false;

        public StartMenuPopup(Dictionary<string, GameScreen> PopupList)
            : base(PopupList)
        {
            RequiredTransitionOnTime = System.TimeSpan.FromSeconds(0.5f);
            RequiredTransitionOffTime = System.TimeSpan.FromSeconds(0.1f);
        }

        public override void LoadContent()
        {
            base.LoadContent();
            
            spriteFont = CurrentManager.SpriteFont;
            spriteBatch = CurrentManager.SpriteBatch;
        }

        public override void UnloadContent()
        {
            base.UnloadContent();
        }


        public override void Update(GameTime gametime)
        {
            base.Update(gametime);

            // Runs once; without the flag, every update would append another four entries.
            if (false == isInitialized)
            {
                SelectionItems.Add(new SelectionItem(Strings.Resume, true, null, this, false));
                // Lookups by key, so the popup list must already hold these screens when the first
                // Update runs.
                SelectionItems.Add(new SelectionItem(Strings.GameVolume, true, CurrentPopupList["GameVolumePopup"], this, false));
                SelectionItems.Add(new SelectionItem(Strings.Controls, true, CurrentPopupList["ControlsPopup"], this, false));
                SelectionItems.Add(new SelectionItem(Strings.Exit, true, null, this, false));
                isInitialized = true;
            }
        }

        public override void HandleInput(KeyboardInput keyboardInput)
        {
            base.HandleInput(keyboardInput);
        }

        public override void Draw(GameTime gameTime)
        {
            base.Draw(gameTime);
        }
    }
}
