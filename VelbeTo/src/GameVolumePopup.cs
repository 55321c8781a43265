/*
 * Volume popup: a Resume entry plus music and sound-effect entries whose levels change with
 * left/right. Levels are kept on ScreenManager in steps of 10, between 0 and 100, and each is
 * drawn as a white bar over a gray track. Entries are created on the first Update, and every
 * Update then puts them back at fixed positions after the base class has laid them out.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Audio;
using ProjectMercury.Emitters;
using Microsoft.Xna.Framework.GamerServices;

namespace VelbeTo
{
    class GameVolumePopup : AbstractPopupScreen 
    {
        private SpriteFont spriteFont;
        private SpriteBatch spriteBatch;

        /// <summary>
        /// Index 0 is the music bar and index 1 is the sound-effects bar. Only the widths change;
        /// Draw sets them each frame.
        /// </summary>
        private Rectangle[] volumeBox = new Rectangle[2];
        private Rectangle[] backgroundBox = new Rectangle[2];

        private bool isInitialized;
        private Texture2D blankVolumeBox;

        SelectionItem musicVolume;
        SelectionItem sFXVolume;
        SelectionItem backItem;

        public GameVolumePopup(Dictionary<string, GameScreen> PopupList)
            : base(PopupList)
        {
            // A half-second open and a tenth-of-a-second close.
            RequiredTransitionOnTime = TimeSpan.FromSeconds(0.5);
            RequiredTransitionOffTime = TimeSpan.FromSeconds(0.1);

            volumeBox[0] = new Rectangle (350, 300, 100, 20);
            volumeBox[1] = new Rectangle(350, 400, 100, 20);

            // Each track starts 5 px left of and above its bar. The width of 510 fits a full bar
            // (100*5 = 500) with 5 px to spare on each side.
            backgroundBox[0] = new Rectangle (345, 295, 510, 30);
            backgroundBox[1] = new Rectangle (345, 395, 510, 30);
        }// Constructor

        public override void LoadContent()
        {
            base.LoadContent();
            spriteFont = CurrentManager.SpriteFont;
            spriteBatch = CurrentManager.SpriteBatch;

            blankVolumeBox = Content.Load<Texture2D>("blank");
        }
        
        public override void UnloadContent()
        {
            base.UnloadContent();
        }

        public override void Update(GameTime gametime)
        {
            base.Update(gametime);

            // Items are added only once. On the first call base.Update has already run over an
            // empty list, so the base layout and first-item selection start on the next frame.
            if (!isInitialized)
            {
                musicVolume = new SelectionItem(Strings.MusicVolume, false, null, null, false);
                sFXVolume = new SelectionItem(Strings.SoundEffectsVol, false, null, null, false);
                // Labelled Resume, so the base class activates it on B.
                backItem = new SelectionItem(Strings.Resume, true, null, this, false);

                // Added first, so it sits at index 0 and is the item the base class selects while
                // opening.
                SelectionItems.Add(backItem);
                SelectionItems.Add(musicVolume);
                SelectionItems.Add(sFXVolume);
                isInitialized = true;
            }

            // Overrides the positions base.Update just computed, so the slide-in is lost. The
            // base's fade alpha still applies.
            backItem.ItemPosition = new Vector2(100, 100);
            musicVolume.ItemPosition = new Vector2(100, 250);
            sFXVolume.ItemPosition = new Vector2(100, 350);
        }

        public override void HandleInput(KeyboardInput keyboardInput)
        {
            base.HandleInput(keyboardInput);

            if (keyboardInput.JoyStickPosition(null, true, Direction.Left) && musicVolume.IsSelected)
            {
                // Steps of 10 checked against 0 and 100. Starting from ScreenManager's 70, the
                // value stays a multiple of 10 and inside that range.
                if (ScreenManager.MusicVolume > 0)
                    ScreenManager.MusicVolume -= 10;
            }

            if (keyboardInput.JoyStickPosition(null, true, Direction.Right) && musicVolume.IsSelected)
            {
                if (ScreenManager.MusicVolume < 100)
                    ScreenManager.MusicVolume += 10;
            }

            if (keyboardInput.JoyStickPosition(null, true, Direction.Left) && sFXVolume.IsSelected)
            {
                if (ScreenManager.SoundEffectsVolume > 0)
                    ScreenManager.SoundEffectsVolume -= 10;
            }

            if (keyboardInput.JoyStickPosition(null, true, Direction.Right) && sFXVolume.IsSelected)
            {
                if (ScreenManager.SoundEffectsVolume < 100)
                    ScreenManager.SoundEffectsVolume += 10;
            }

        }

        public override void Draw(GameTime gameTime)
        {
            base.Draw(gameTime);

            // 5 px per volume point; for example, the default 70 gives a 350 px bar starting at
            // x=350.
            volumeBox[0].Width = ScreenManager.MusicVolume * 5;
            volumeBox[1].Width = ScreenManager.SoundEffectsVolume * 5;

			// The gray tracks use depth 0.01 and the white bars use 0.
			spriteBatch.Draw(blankVolumeBox, backgroundBox[0], null, Color.Gray, 0, new Vector2(0, 0), SpriteEffects.None, 0.01f);
            spriteBatch.Draw(blankVolumeBox, backgroundBox[1], null, Color.Gray, 0, new Vector2(0, 0), SpriteEffects.None, 0.01f);

            spriteBatch.Draw(blankVolumeBox, volumeBox[0], null, Color.White, 0, new Vector2(0, 0), SpriteEffects.None, 0f);
            spriteBatch.Draw(blankVolumeBox, volumeBox[1], null, Color.White, 0, new Vector2(0, 0), SpriteEffects.None, 0f); 
        }

    }
}
