using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace VelbeTo
{
    /// <summary>
    /// GUI Manager responsible for all GUI handling
    /// </summary>
    public class GUIManager
    {
        #region Fields
        GUIItem screen;

        // Player Statuses for one, two, three, four players
        GUIPlayerStatusArrangement statuses;

        PlayerManager playerManager;
        #endregion

        #region Constructor

        public GUIManager()
        {
            // The root item is placed at 640, 360, the centre of a 1280 by 720 screen.
            screen = new GUIItem(new Vector2(640f, 360f));
        }
        #endregion

        #region Loading GUI Content

        /// <summary>
        /// Load GUI player windows based on the number of players
        /// based on number of players load statuses
        /// </summary>
        /// <param name="manager"></param>
        public void LoadPlayerWindows(PlayerManager manager)
        {
            this.playerManager = manager;

            // Status panels are anchored 260 pixels down, written as 700 - 440. All four player
            // slots are passed, and the arrangement deals with however many are in use.
            statuses = new GUIPlayerStatusArrangement(new Vector2(0, 700 - 440),
                manager.Player1, manager.Player2, manager.Player3, manager.Player4);

            // Each call adds another arrangement to the root, so calling this more than once
            // stacks duplicate status displays.
            screen.AddGUIItem(statuses);

        }

        #endregion

        #region Rendering GUI items
        /// <summary>
        /// Render the GUI
        /// </summary>
        /// <param name="batch">sprite batcher to use for rendering</param>
        public void Render(SpriteBatch batch)
        {
            screen.Render(batch);
        }
        #endregion

        #region Updating the GUI
        /// <summary>
        /// Updates the GUI based on GameTime
        /// </summary>
        /// <param name="gameTime">current time in the GUI</param>
        public void Update(GameTime gameTime)
        {
            screen.Update(gameTime);
        }
        #endregion

        #region Properties
        public GUIItem Screen
        {
            get
            {
                return screen;
            }
        }

        public Vector2 Anchor
        {
            get
            {
                return screen.Position;
            }
            set
            {
                screen.Position = value;
            }
        }

        /// <summary>
        /// Fade status set on the root item is the state its children draw with, so it acts as a
        /// global alpha for the whole GUI.
        /// </summary>
        public GUIFadeStatus GlobalAlpha
        {
            get { return screen.Status; }
            set { screen.Status = value; }
        }

        #endregion


        public void RenderOnScreen(SpriteBatch spriteBatch)
        {
            screen.RenderOnScreen(spriteBatch);
        }
    }
}
