using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Input;

namespace VelbeTo
{
    /// <summary>
    /// This is the parent class of many different menu screens
    /// </summary>
    internal abstract class MenuItem : GameScreen
    {
        /// <summary>
        /// Some of the entries on the menu lead the player to another screen, this dictionary
        /// is a container to all the possible screens. When a screen is called, the EntryScreen,
        /// since it is the opening menu screen, will call this dictionary to determine what the next 
        /// screen is going to. 
        /// </summary>
        private Dictionary<string, GameScreen> MenuScreenList;

        /// <summary>
        /// For rendering
        /// </summary>
        private SpriteBatch spriteBatch;

        /// <summary>
        /// For rendering text
        /// </summary>
        private SpriteFont spriteFont;

        /// <summary>
        /// Uneeded abstractions, but for refrence purposes
        /// </summary>
        protected internal Dictionary<string, GameScreen> MenuScreenList_t { get { return MenuScreenList; } }  
        /// <summary>
        /// Settable so a derived screen can replace the whole list rather than fill the default
        /// one.
        /// </summary>
        protected internal List<SelectionItem> SelectionItems { get { return selectionItems; } set { selectionItems = value; } }

        /// <summary>
        /// This is a list off all the different selection items the current screen has.
        /// </summary>
        private List<SelectionItem> selectionItems = new List<SelectionItem>();

        /// <summary>
        /// The dictionary is shared by every menu screen and must hold "MainMenuEntry" as a Manager
        /// and "MenuAudio" as a MenuAudio, since later lookups cast those entries by key.
        /// </summary>
        public MenuItem(Dictionary<string, GameScreen> MenuScreenList)
        {
            this.MenuScreenList = MenuScreenList; // Linking menu screen list
        }
        public override void LoadContent()
        {
            base.LoadContent();
            // Throws if "MainMenuEntry" is absent or is not a Manager, so the dictionary must be
            // filled before any menu loads content.
            CurrentManager = (Manager)MenuScreenList_t["MainMenuEntry"];
            this.spriteFont = CurrentManager.SpriteFont;
            this.spriteBatch = CurrentManager.SpriteBatch;
        }
        public override void UnloadContent()
        {
            base.UnloadContent();
        }

        /// <summary>
        /// This is called when the game updates. It will determine which selection item is "selected".
        /// The currently "selected" item will be red in colour, whereas non-selected are white.
        /// It will also position the selectionn items on the screen, where some indentation are needed.
        /// </summary>
        /// <param name="gametime">the game time of the project</param>
        public override void Update(GameTime gametime)
        {
            // Updates the screen itself
            base.Update(gametime);

            // If the current screen is opening and there are more than 1 selection items...
            if (this.TheCurrentScreenState == CurrentScreenState.Opening && this.selectionItems.Count > 1)
            {
                // For all the selection items...
                foreach (SelectionItem item in this.selectionItems)
                    item.IsSelected = false; // Make the selection items inactive

                // Runs on every opening frame, so selection always restarts at the top entry each
                // time the screen opens.
                this.selectionItems.First().IsSelected = true; // Make the first selection item active

                // If this is the trial edition, this menu will check for any restricted items.
                if (ScreenManager.TrialGame) 
                {
                    // The loop below only advances while the current entry is both restricted and
                    // selected. If every entry is restricted in a trial it never exits.
                    int selectionItemCheck = 0; // The check itself

                    // If the selection items is a restricted item, and it's been selected...
                    while (this.selectionItems[selectionItemCheck].RestrictedByTrial && this.selectionItems[selectionItemCheck].IsSelected)
                    {
                        this.selectionItems[selectionItemCheck].IsSelected = false; // Deselect it
                        selectionItemCheck++; // go forth....
                        // If we have passed through the loop...
                        if (selectionItemCheck >= this.selectionItems.Count)
                            selectionItemCheck = 0; // Find the first non restricted item...
                        // Wrapping to index 0 re-selects the first entry, which the loop then
                        // tests again, so the search continues past the end of the list.
                        this.selectionItems[selectionItemCheck].IsSelected = true; // Select the non restricted item!
                    }
                }
            }

            // Position  the selection items
            float PositionY = 340; // The postion of the Selection item.
            // Color and position are recomputed every frame from transitionMovementPercent, so
            // items slide and fade with the screen transition. At 50 percent an item sits at x =
            // 325 with half alpha.
            foreach (SelectionItem item in SelectionItems)
            {
                // Colours the restricted item in the trial edition a dark colour.
                if (item.RestrictedByTrial && this.ScreenManager.TrialGame)
                    item.ItemColor = new Color(0.5f, 0.5f, 0.5f, this.transitionMovementPercent / 100);

                // Colours the non selected items a white colour...
                else if (!item.IsSelected)
                    item.ItemColor = new Color(1f, 1f, 0.8f, this.transitionMovementPercent / 100);

                // Colours the selected item red, and creates a pulsating effecting.
                else
                {
                    // Sine of time times 4 scaled by 0.3 around 0.7 keeps alpha between 0.4 and
                    // 1.0, completing a cycle about every 1.57 seconds.
                    float pulsate; // For the pulsating effect

                    // If this screen is the active screen...
                    if (this.TheCurrentScreenState == CurrentScreenState.Active)
                        pulsate = (float)Math.Sin(gametime.TotalGameTime.TotalSeconds * 4.0f) * 0.3f + 0.7f; // Make the text pulsate...
                    else
                        pulsate = 1;

                    // Only the alpha carries the transition and pulse. The red and green
                    // components stay at 1, so the highlight is brightness, not hue.
                    item.ItemColor = new Color(1f, 1f, 1, (this.transitionMovementPercent / 100) * pulsate); // Colour it, taking account for the transition 

                }

                // Positioning
                item.ItemPosition = new Vector2((this.transitionMovementPercent / 100) * 650, PositionY); // Magic
                // Rows are 60 pixels apart starting at y = 340, so the fifth item lands at y =
                // 580.
                PositionY += 60; // So the selction items don't overlap eachother.
            }
        }

        /// <summary>
        /// Handles the input given by the player.
        /// </summary>
        /// <param name="input">The keyboard input</param>
        public override void HandleInput(KeyboardInput keyboardInput)
        {
            // Handles the base input
            base.HandleInput(keyboardInput);

            // If the A button is pressed and there are any selection items on the screen...
            if (keyboardInput.ButtonPressed(null, Buttons.A) == true && this.SelectionItems.Count > 0)
            {
                // Go through the seletion items and determine which one is selected.
                foreach (SelectionItem selection_item in this.selectionItems)
                {
                    // There is no break after handling a selected item, so every item flagged as
                    // selected is activated on the same press.
                    if (selection_item.IsSelected == true)
                    {
                        // Entries are matched by their displayed text, so an entry whose text
                        // equals Strings.Exit or Strings.XboxLive gets that special handling
                        // wherever it appears.
                        if (selection_item.Text == Strings.Exit)
                            this.ScreenManager.Game.Exit(); // Exit
                        else if (selection_item.Text == Strings.XboxLive) // If this is the Xbox Live Entry in the main menu...
                        {
                            // Check if any logged in accounts has online restricted.
                            bool onlineRestriction = true;
                            // Online access is allowed if at least one signed-in gamer has the
                            // privilege. With nobody signed in the restriction popup is shown.
                            foreach (Microsoft.Xna.Framework.GamerServices.SignedInGamer gamer in Microsoft.Xna.Framework.GamerServices.Gamer.SignedInGamers)
                            {
                                if(gamer.Privileges.AllowOnlineSessions == true)
                                    onlineRestriction = false;
                            }

                            // If there is restriction...
                            if (onlineRestriction == true)
                            {
                                // Tell the user that there is restriction
                                this.ScreenManager.PopupList["NetworkRestricted"].CurrentManager.AddScreen(this.ScreenManager.PopupList["NetworkRestricted"]);
                            }
                            else 
                            // If there are no restrictions, let this continue
                                selection_item.itemActivated();
                        }
                        else
                        {
                            // Activate the selection item, and make a selection item
                            MenuAudio menuAudio = (MenuAudio)MenuScreenList_t["MenuAudio"];
                            // The Exit and Xbox Live branches play no confirmation sound; only
                            // ordinary entries do.
                            menuAudio.PlaySound("selectionChange");
                            selection_item.itemActivated();
                        }
                    }
                }
            }

            // If the secondary button is pressed...
            if (keyboardInput.ButtonPressed(null, Buttons.B) == true)
            {
                // Determine which menu item was back.
                foreach (SelectionItem selection_item in this.selectionItems)
                {
                    // B acts on every entry whose text is Strings.Back, on any menu, regardless of
                    // which entry is highlighted.
                    if (selection_item.Text == Strings.Back)
                    {
                        // Activate the back...
                        MenuAudio menuAudio = (MenuAudio)MenuScreenList_t["MenuAudio"];
                        menuAudio.PlaySound("selectionBack");
                        selection_item.itemActivated();
                    }
                }
            }

            // If either a up or down joystick position was activated 
            if (keyboardInput.JoyStickPosition(null, true, Direction.Up) || keyboardInput.JoyStickPosition(null, true, Direction.Down))
            {
                // Make a selection item sound
                MenuAudio menuAudio = (MenuAudio)MenuScreenList_t["MenuAudio"];
                // The move sound plays even when the list has zero or one entry and the highlight
                // cannot change.
                menuAudio.PlaySound("selectionMove");

                // If there more then one selction item...
                if (this.selectionItems.Count > 1)
                {
                    // Go to the selection items...
                    for (int count = 0; count < this.selectionItems.Count; count++)
                        // If a selections item is selected...
                        if (this.selectionItems[count].IsSelected == true)
                        {
                            // Move the joystick accordingly
                            do
                            {
                                // Deselect the selection item
                                this.selectionItems[count].IsSelected = false;
                                // If down was pressed, move the selection item one down
                                if (keyboardInput.JoyStickPosition(null, true, Direction.Down) == true)
                                    count++;
                                // If up was pressed, move the selection item one up
                                if(keyboardInput.JoyStickPosition(null, true, Direction.Up) == true)
                                    count--;
                                // If the count exceeds the selection item count, make the first item in the list the focus
                                if (count >= this.selectionItems.Count)
                                    count = 0;
                                // If the count is less then zero, make the last item in the list the focus
                                if (count < 0)
                                    count = this.selectionItems.Count - 1;

                            } // If this is the trial edition, and the menu item is restricted by trial, continue the loop
                            while(this.selectionItems[count].RestrictedByTrial && this.ScreenManager.TrialGame);

                            // Select the selection item
                            this.selectionItems[count].IsSelected = true;
                            // Stops the outer scan; otherwise the loop variable, already moved by
                            // the do-while, would continue and could move the highlight again.
                            break;
                        }

                }
            } 
        }

        /// <summary>
        /// Draws each selection item onto the screen.
        /// </summary>
        /// <param name="gameTime">The game time of the project, used for rendering</param>
        public override void Draw(GameTime gameTime)
        {
            // Draws the base screen
            base.Draw(gameTime);

            // positionY is advanced here but never used to draw; placement comes from ItemPosition
            // set in Update.
            float positionY = 650; // The position Y of the selection item

            // For all the selection items...
            foreach (SelectionItem item in this.selectionItems)
            {
                // If the selection item is selected...
                if (item.IsSelected == true)
                    // Draw two dashes on each side of the selection item
                    this.spriteBatch.DrawString(this.spriteFont, "- " + item.Text + " -", item.ItemPosition, item.ItemColor, 0f, new Vector2(0, 0), item.ItemScale, SpriteEffects.None, 0.5f);
                // If the selection items is not selected...
                else
                    // Draw the seletion item normally
                    this.spriteBatch.DrawString(this.spriteFont, item.Text, item.ItemPosition, item.ItemColor, 0f, new Vector2(0, 0), item.ItemScale, SpriteEffects.None, 0.5f);

                // Item spacing on screen is set in Update, not by this counter.
                positionY += 60; // Position apart
            }
        }
    }
}
