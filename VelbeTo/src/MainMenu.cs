/*
 * Builds the top-level menu's entries on its first update. When A is pressed on the Local Game or
 * Tutorial entry, it sets up the JoinGameSignIn screen and stores the setup type on the screen
 * manager. Trial mode decides which of those two entries is shown, and StartButton later reads the
 * stored type to pick which menu to reopen.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.GamerServices;

namespace VelbeTo
{
    class MainMenu : MenuItem
    {
        /// <summary>
        /// Set after the first Update so the entries are added only once; without it every frame
        /// would append another copy of each entry.
        /// </summary>
        bool isInitialized;
        public MainMenu(Dictionary<string, GameScreen> MenuScreenList)
            : base(MenuScreenList)
        {
            RequiredTransitionOnTime = TimeSpan.FromSeconds(0.5);
            RequiredTransitionOffTime = TimeSpan.FromSeconds(0.5);
        }

        public override void Update(GameTime gametime)
        {
            base.Update(gametime);
            if (!isInitialized)
            {
                // In trial mode the first entry is Tutorial instead of Local Game. Both lead to
                // JoinGameSignIn, and HandleInput tells them apart only by their text.
                if (Guide.IsTrialMode)
                {
                    this.SelectionItems.Add(new SelectionItem(Strings.Tutorial, true, this.MenuScreenList_t["JoinGameSignIn"], this));
                }
                else
                {
                    this.SelectionItems.Add(new SelectionItem(Strings.LocalGame, true, this.MenuScreenList_t["JoinGameSignIn"], this, true));
                }
                this.SelectionItems.Add(new SelectionItem(Strings.Multiplayer, false, this.MenuScreenList_t["Multiplayer"], this, true));
                // Controls opens a popup from the screen manager's list rather than a menu screen,
                // and passes null where the other entries pass this menu.
                this.SelectionItems.Add(new SelectionItem(Strings.Controls, false, this.ScreenManager.PopupList["ControlsPopup"], null));
                
                this.SelectionItems.Add(new SelectionItem(Strings.Options, false, this.MenuScreenList_t["Options"], this));
                this.SelectionItems.Add(new SelectionItem(Strings.Exit, false, this.MenuScreenList_t["StartButton"], this));
                isInitialized = true;
            }
        }

        /// <summary>
        /// This allows the player to handle keyboard input.
        /// </summary>
        /// <param name="keyboardInput">This stores the current keyboard input.</param>
        public override void HandleInput(KeyboardInput keyboardInput)
        {
            base.HandleInput(keyboardInput);
            if (keyboardInput.ButtonPressed(null, Buttons.A) == true)
            {
                foreach (SelectionItem item in SelectionItems)
                {
                    // Entries are matched by display text, so Text must equal the Strings value
                    // exactly. The cast below throws if the JoinGameSignIn screen in the list is
                    // some other type.
                    if (item.IsSelected && item.Text == Strings.LocalGame)
                    {
                        JoinGameSignIn theScreen = (JoinGameSignIn)this.MenuScreenList_t["JoinGameSignIn"];
                        theScreen.GameSetup = GameSetupType.LocalGame;
                        theScreen.GameMode_t = GameMode.Survival;
                        // StartButton.Update reads this when the entry screen is skipped, and both
                        // LocalGame and Tutorial send it back to MainMenu.
                        this.ScreenManager.GameSetupType_t = GameSetupType.LocalGame;
                    }
                    else if (item.IsSelected && item.Text == Strings.Tutorial)
                    {
                        JoinGameSignIn theScreen = (JoinGameSignIn)this.MenuScreenList_t["JoinGameSignIn"];
                        theScreen.GameSetup = GameSetupType.Tutorial;
                        theScreen.GameMode_t = GameMode.Survival;
                        this.ScreenManager.GameSetupType_t = GameSetupType.Tutorial;
                    }
                }
            }
        }
    }
}
