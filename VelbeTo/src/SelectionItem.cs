/*
 * A menu entry that holds the text, selection flag, position, color and scale a menu draws with,
 * plus up to two screens. Activating it closes one screen, opens another through that screen's
 * CurrentManager, or swaps the two, depending on which screens are set. The trial restriction is
 * applied only to the swap.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace VelbeTo
{
    /// <summary>
    /// an item in the selection screen, when
    /// activated it will open a new screen or 
    /// open the selected screen and close the 
    /// current screen
    /// </summary>
    public class SelectionItem
    {
        private string text;
        private bool isSelected;
        private GameScreen screenToBeOpened;
        private GameScreen screenToBeClosed;
        private Vector2 itemPosition;
        private Color itemColor;
        private bool isRestrictedInTrial;
        /// <summary>
        /// Defaults to normal size; the constructor does not set it.
        /// </summary>
        private float itemScale = 1f;

        #region === Accessors ===
        public bool IsSelected
        {
            get
            {
                return isSelected;
            }
            set
            {
                isSelected = value;
            }
        }
        public string Text
        {
            get
            {
                return text;
            }
            set
            {
                text = value;
            }
        }
        public Vector2 ItemPosition
        {
            get
            {
                return itemPosition;
            }
            set
            {
                itemPosition = value;
            }
        }
        public Color ItemColor
        {
            get
            {
                return itemColor;
            }
            set
            {
                itemColor = value;
            }
        }
        public bool RestrictedByTrial
        {
            get
            {
                return isRestrictedInTrial;
            }
        }
        public float ItemScale
        {
            get
            {
                return itemScale;
            }
            set
            {
                itemScale = value;
            }
        }
        #endregion

        /// <summary>
        /// Position, color and scale are not constructor arguments and have to be set through their
        /// properties. Either screen may be null, and that choice selects what itemActivated does.
        /// </summary>
        public SelectionItem(string text, bool isSelected, GameScreen screenToBeOpened, GameScreen screenToBeClosed, bool isRestrictedInTrial = false)
        {
            this.text = text;
            this.isSelected = isSelected;
            this.screenToBeClosed = screenToBeClosed;
            this.screenToBeOpened = screenToBeOpened;
            this.isRestrictedInTrial = isRestrictedInTrial;
        }

        /// <summary>
        /// option has been actived, screens to be open or closed proccessed here
        /// </summary>
        public void itemActivated()
        {
            // With both screens null, activation does nothing.
            if (screenToBeOpened == null && screenToBeClosed == null)
                return;
            if (screenToBeOpened == null)
            {
                screenToBeClosed.TheCurrentScreenState = CurrentScreenState.Closing;
                return;
            }
            if (screenToBeClosed == null)
            {
                // The opening path does not check the trial restriction.
                screenToBeOpened.CurrentManager.AddScreen(screenToBeOpened);
                return;
            }
            // True when the game is not a trial or the item is not restricted. So in a trial, a
            // restricted item neither closes nor opens anything.
            if ((screenToBeOpened.ScreenManager.TrialGame && !isRestrictedInTrial) || !screenToBeOpened.ScreenManager.TrialGame)
            {
                screenToBeClosed.TheCurrentScreenState = CurrentScreenState.Closing;
                // Manager.AddScreen puts the opened screen at the front, so it updates and takes
                // input before the closing screen.
                screenToBeOpened.CurrentManager.AddScreen(screenToBeOpened);
            }
        }
    }
}
