/*
 * Shows a controls help popup with a controller picture and a single Resume selection entry.
 * LoadContent takes the shared font and sprite batch from CurrentManager and loads the
 * "Controller" texture, so it must run before Draw. Update creates the Resume entry and places it.
 * Draw then adds the picture on top of whatever the base popup draws.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace VelbeTo
{
	class ControlsPopup : AbstractPopupScreen
	{
        private SpriteFont spriteFont;
        private SpriteBatch spriteBatch;
        private bool isInitialized;
        private Texture2D ControllerPicture;
		public ControlsPopup(Dictionary<string, GameScreen> PopupList)
			: base(PopupList)
		{
			// The popup takes half a second to open and a tenth of a second to close.
			RequiredTransitionOnTime = TimeSpan.FromSeconds(.5);
            RequiredTransitionOffTime = TimeSpan.FromSeconds(.1);
        }

		public override void LoadContent()
		{
			base.LoadContent();

            spriteFont = CurrentManager.SpriteFont;
            spriteBatch = CurrentManager.SpriteBatch;
			ControllerPicture = Content.Load<Texture2D>("Controller");
		}

		public override void UnloadContent()
		{
			base.UnloadContent();

		}

		public override void Update(GameTime gametime)
		{
			base.Update(gametime);

            // The entry is created on the first Update rather than in the constructor; the flag
            // keeps later frames from adding duplicate Resume items.
            if (!isInitialized)
            {
                SelectionItems.Add(new SelectionItem(Strings.Resume, true, null, this, false));

                isInitialized = true;
            }

            // The position is set again on every frame and the item is found by its text.
            foreach (var item in SelectionItems)
            {
                if (item.Text == Strings.Resume)
                {
                    item.ItemPosition = new Vector2(100, 100);
                }
            }
		}

		public override void HandleInput(KeyboardInput keyboardInput)
		{
			base.HandleInput(keyboardInput);
		}

		public override void Draw(GameTime gameTime)
		{
			base.Draw(gameTime);

            // The picture is stretched to 1100x500 at (100,200), which puts it below the Resume
            // entry at y=100.
            spriteBatch.Draw(ControllerPicture, new Rectangle(100, 200, 1100, 500), Color.White);
		}
	}
}
