/*
 * Base class for popup menus that lay out, fade, navigate and draw a list of SelectionItem entries
 * over a dimmed screen. Subclasses fill SelectionItems. Each Update reads the active player from
 * the owning PopupInitializer, lays the items out in a column and sets their colour from the
 * transition progress. HandleInput turns A, B and up/down into activation and wrapping selection
 * changes. Draw needs LoadContent to have run first, because that is where the sprite batch, font
 * and blank texture are set.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Net;

namespace VelbeTo
{
    public abstract class AbstractPopupScreen : GameScreen 
    {
        // Sprite Batch and Font
        private SpriteBatch spriteBatch;
        private SpriteFont spriteFont;

        // Blank (Color) Texture
        private Texture2D texture2D;

        // Layer for menu options
        List<SelectionItem> selectionItems;
        /// <summary>
        /// Subclasses add their entries here. List order is the on-screen order from top to bottom,
        /// and it is also the order used by up/down navigation.
        /// </summary>
        protected internal List<SelectionItem> SelectionItems { get { return selectionItems; } set { selectionItems = value; } }
        private Dictionary<string, GameScreen> PopupList;
        protected internal Dictionary<string, GameScreen> CurrentPopupList { get { return PopupList; } set { PopupList = value; } }

        // Controlling Active Player
        PlayerIndex activePlayer;
        /// <summary>
        /// Whatever value is set here is overwritten on every Update with
        /// PopupInitializer.ActiveIndex.
        /// </summary>
        public PlayerIndex ActivePlayer { protected internal get { return activePlayer; } set { activePlayer = value; } }

        /// <summary>
        /// Keeps the given screen dictionary and starts with an empty item list, so a subclass must
        /// add items before anything is shown or selectable.
        /// </summary>
        public AbstractPopupScreen(Dictionary<string, GameScreen> PopupList)
        {
            this.PopupList = PopupList;

            selectionItems = new List<SelectionItem>();
        }

        public override void LoadContent()
        {
            base.LoadContent();
            spriteFont = CurrentManager.SpriteFont;
            spriteBatch = CurrentManager.SpriteBatch;
            // The blank texture is stretched over the whole viewport by FadeToBlack.
            texture2D = Content.Load<Texture2D>("blank");
        }

        public override void UnloadContent()
        {
            base.UnloadContent();
        }

        public override void Update(GameTime gametime)
        {
            base.Update(gametime);

            // The cast throws an InvalidCastException unless this screen is managed by a
            // PopupInitializer.
            PopupInitializer tempPopupInitializer = (PopupInitializer)CurrentManager;
            activePlayer = tempPopupInitializer.ActiveIndex;

            // While the screen is opening, the selection is reset on every frame so that the first
            // item is highlighted. This is skipped when there are zero or one items.
            if (TheCurrentScreenState == CurrentScreenState.Opening)
            {
                // Make sure that resume is automatically selected when player jumps in
                if (selectionItems.Count > 1)
                {
                    foreach (var item in selectionItems)
                    {
                        item.IsSelected = false;
                    }
                    selectionItems[0].IsSelected = true;
                }
            }

            // Lay out the items and fade them in with the transition
            float itemHeight = 300f;
            foreach (SelectionItem item in SelectionItems)
            {
                if (!item.IsSelected)
                {
                    // Alpha follows the transition; for example, transitionMovementPercent 50
                    // gives alpha 0.5.
                    item.ItemColor = new Color(1f, 1f, 0.8f, transitionMovementPercent / 100f);
                }
                else
                {
                    float pulse;
                    // Only the active screen pulses: sin(t*4)*0.3+0.7 swings between 0.4 and 1.0,
                    // one cycle about every 1.57 seconds.
                    if (TheCurrentScreenState == CurrentScreenState.Active)
                        pulse = (float)Math.Sin(gametime.TotalGameTime.TotalSeconds * 4) * 0.3f + 0.7f;
                    else
                        pulse = 1f;

                    item.ItemColor = new Color(1f, 1f, 1f, transitionMovementPercent / 100f * pulse);
                }

                // Items slide in from x=0 to x=230 as the transition completes. They are stacked
                // at y=300, 360, 420 and so on.
                item.ItemPosition = new Vector2(transitionMovementPercent / 100f * 230f, itemHeight);
                itemHeight += 60f;
            }
        }

        public override void HandleInput(KeyboardInput keyboardInput)
        {
            base.HandleInput(keyboardInput);

            // Player makes Selection
            if (keyboardInput.ButtonPressed(null, Buttons.A) == true && SelectionItems.Count > 0)
            {
                // Every selected item is activated, not just the first one.
                foreach (SelectionItem selection in selectionItems)
                {
                    if (selection.IsSelected)
                    {
                        if (selection.Text == Strings.Exit)
                        {
                            // When the main menu entry screen is present the game exits. Otherwise
                            // a running network session is ended, or, if there is none, the menu
                            // is reloaded.
                            if (ScreenManager.CheckForMenu())
                            {
                                ScreenManager.Game.Exit();
                            }
                            else
                            {
                                // End the network game if one is running
                                NetworkComponent net = NetworkComponent.FindSessionComponent(ScreenManager.Game);

                                if (net != null)
                                {
                                    net.TheNetworkSession.EndGame();
                                }
                                else
                                {
                                    ScreenManager.ForceLoadMenu();
                                }
                            }
                        }

                        // Runs after the Exit handling, so an Exit item's own activation still
                        // fires.
                        selection.itemActivated();
                    }
                }
            }

            if (keyboardInput.ButtonPressed(null, Buttons.B) == true)
            {
                foreach (SelectionItem selection in selectionItems)
                {
                    // B activates every item labelled Back or Resume, whether or not it is
                    // selected.
                    if (selection.Text == Strings.Back || selection.Text == Strings.Resume)
                    {
                        selection.itemActivated();
                    }
                }
            }

            if (keyboardInput.JoyStickPosition(null, true, Direction.Up)
                || keyboardInput.JoyStickPosition(null, true, Direction.Down))
            {
                if (selectionItems.Count > 1)
                {
                    // Finds the selected item, then steps away from it. Trial-restricted items are
                    // skipped while the game is a trial.
                    for (int i = 0; i < selectionItems.Count; i++)
                    {
                        if (selectionItems[i].IsSelected)
                        {
                            // Used until we find an item that is not restricted by trials.
                            do
                            {
                                selectionItems[i].IsSelected = false;

                                // Determine what direction to move the item.
                                if (keyboardInput.JoyStickPosition(null, true, Direction.Down))
                                    ++i;

                                // If up and down both register, the index steps forward and back
                                // again, ending on the same item.
                                if (keyboardInput.JoyStickPosition(null, true, Direction.Up))
                                    --i;

                                // Used for circling the list
                                if (i >= selectionItems.Count)
                                    i = 0;

                                // Wraps around; for example, with 3 items, down from index 2 gives
                                // 3, which becomes 0, and up from 0 gives 2.
                                if (i < 0)
                                    i = selectionItems.Count - 1;
                            } while (selectionItems[i].RestrictedByTrial == true && ScreenManager.TrialGame == true);

                            selectionItems[i].IsSelected = true;
                            // Leaves as soon as one move is made, so each input shifts the
                            // selection by exactly one allowed item.
                            return;
                        }
                    }
                }
            }
        }

        public override void Draw(GameTime gameTime)
        {
            base.Draw(gameTime);
            
            // The dimming rectangle uses layer depth 0.11 and the item text uses 0.1.
            FadeToBlack();

            float height = 400;
            foreach (var item in selectionItems)
            {
                if (item.IsSelected)
                {
                    // The selected item is framed with dashes, for example "- Resume -".
                    spriteBatch.DrawString(spriteFont, "- " + item.Text + " -",
                                item.ItemPosition, item.ItemColor, 0.0f,
                                new Vector2(0, 0), 1f, SpriteEffects.None, 0.1f);
                }
                else
                {
                    spriteBatch.DrawString(spriteFont, item.Text,
                                item.ItemPosition, item.ItemColor, 0.0f,
                                new Vector2(0, 0), 1f, SpriteEffects.None, 0.1f);
                }
                height += 60;
            }
        }

        public void FadeToBlack()
        {
            // Alpha 210 of 255 makes the overlay about 82% opaque black.
            Color backColor = new Color(Color.Black, 210);
            Vector2 Position = new Vector2(100, 300);
            Viewport vp = ScreenManager.GraphicsDevice.Viewport;

            // Covers the whole current viewport.
            Rectangle rectangle = new Rectangle(0, 0, vp.Width, vp.Height);
            spriteBatch.Draw(texture2D, rectangle, null, backColor,
                                0, new Vector2(0, 0), SpriteEffects.None, 0.11f);
        }
    }
}
