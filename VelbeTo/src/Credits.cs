/*
 * Shows a credits popup: a banner image, a dark backdrop panel and fixed credit lines, all faded
 * by the screen's transition. LoadContent has to run before Draw, because it fills in the font,
 * the batch and both textures. On the first Update a single Resume item is added. Every later
 * Update pins each selection item at (100, 100). Draw scales transitionMovementPercent by 1/100
 * and uses the result as the opacity of every sprite and string.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Net;

namespace VelbeTo
{
    class Credits : AbstractPopupScreen
    {
        SpriteFont spriteFont;
        SpriteBatch spriteBatch;
        bool isInitialized = false;
        Texture2D relentlessBanner;
        Texture2D blank;


        public Credits(Dictionary<string, GameScreen> PopupList) : base(PopupList)
        {
            // Fading in takes half a second and fading out takes a tenth of a second. Draw reads
            // the transition's progress to set the opacity.
            RequiredTransitionOnTime = TimeSpan.FromSeconds(0.5);
            RequiredTransitionOffTime = TimeSpan.FromSeconds(0.1);
        }

        public override void LoadContent()
        {
            base.LoadContent();
            // The font and batch are borrowed from the screen manager rather than created here,
            // and UnloadContent leaves them alone.
            spriteFont = CurrentManager.SpriteFont;
            spriteBatch = CurrentManager.SpriteBatch;
            relentlessBanner = Content.Load<Texture2D>("LannoDor");
            blank = Content.Load<Texture2D>("blank");

        }

        public override void UnloadContent()
        {
            base.UnloadContent();
        }

        public override void Update(GameTime gametime)
        {
            base.Update(gametime);

            // The flag makes sure the Resume item is added only once; without it, each frame would
            // append another copy.
            if (!isInitialized)
            {
                SelectionItems.Add(new SelectionItem(Strings.Resume, true, null, this));
                isInitialized = true;
            }

            // Positions are reassigned on every Update rather than once, so every item stays at
            // (100, 100).
            foreach (SelectionItem item in SelectionItems)
            {
                item.ItemPosition = new Vector2(100, 100);
            }
        }

        public override void HandleInput(KeyboardInput keyboardInput)
        {
            base.HandleInput(keyboardInput);
        }

        public override void Draw(GameTime gameTime)
        {
            base.Draw(gameTime);
            spriteBatch.Draw(relentlessBanner, new Rectangle(230, 150, 800, 150), new Color(Color.White, transitionMovementPercent / 100));
            // Layer depth .02 is higher than the text's .01 and 0, so when the batch sorts by
            // depth this panel is drawn behind the credit lines.
            spriteBatch.Draw(blank, new Rectangle(100, 150, 1100, 650),
                null, new Color(Color.Black,transitionMovementPercent/100), 0, new Vector2(0, 0), SpriteEffects.None, .02f);

            // The embedded newlines and leading spaces indent each continuation name under the
            // first one. Scale .8 shrinks the font.
            spriteBatch.DrawString(spriteFont, "Programming:   Sam Carter\n            Lee Morgan\n            and Pat Ellis", new Vector2(200, 300), new Color(Color.White, transitionMovementPercent / 100),
                0, new Vector2(0, 0), .8f, SpriteEffects.None, .01f);
            // The y values 300, 430 and 480 leave room for the three-line block above and the
            // multi-line block below.
            spriteBatch.DrawString(spriteFont, "Music:   Rory Blake", new Vector2(200, 430), new Color(Color.White, transitionMovementPercent / 100),
                0, new Vector2(0, 0), .8f, SpriteEffects.None, 0f);
            spriteBatch.DrawString(spriteFont, "Art:     Dana Reyes\n            Chris Nolan\n            Robin Hale\n            Taylor Grant\n       and Casey Ward", new Vector2(200, 480), new Color(Color.White, transitionMovementPercent / 100),
                0, new Vector2(0, 0), .8f, SpriteEffects.None, 0);

        }
    }
}
