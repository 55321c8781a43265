/*
 * Base for screens that are built from a shared dictionary of named screens. It keeps the
 * dictionary for subclasses through GameScreenList_t, and on LoadContent takes the "GameManager"
 * entry as CurrentManager and caches that manager's font and sprite batch. Its other overrides
 * only forward to GameScreen.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace VelbeTo
{
    public abstract class GameItem : GameScreen
    {
        private Dictionary<string, GameScreen> GameScreenList;
        private SpriteBatch spriteBatch;
        private SpriteFont spriteFont;

        protected internal Dictionary<string, GameScreen> GameScreenList_t
        {
            get { return GameScreenList; }
        }

        public GameItem(Dictionary<string, GameScreen> GameScreenList)
        {
            this.GameScreenList = GameScreenList;
        }

        public override void LoadContent()
        {
            base.LoadContent();

            // Replaces whatever manager was assigned before; the entry must exist and be a
            // Manager, or this line throws.
            CurrentManager = (Manager) GameScreenList_t["GameManager"];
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
