/*
 * Lists Game Volume and Credits, which open popups from the screen manager, plus a Back entry to
 * MainMenu.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace VelbeTo
{
    class Options : MenuItem
    {
        bool isInitialized;
        public Options(Dictionary<string, GameScreen> MenuScreenList)
            : base(MenuScreenList)
        {
            RequiredTransitionOnTime = TimeSpan.FromSeconds(0.5);
            RequiredTransitionOffTime = TimeSpan.FromSeconds(0.5);
        }

        public override void Update(GameTime gametime)
        {
            base.Update(gametime);
            // The flag keeps the entries from being appended on every update; they are built here
            // on the first call only.
            if (!isInitialized)
            {
                // Popup entries pass null where the Back entry passes this screen.
                this.SelectionItems.Add(new SelectionItem(Strings.GameVolume, false, this.ScreenManager.PopupList["GameVolumePopup"], null));
                this.SelectionItems.Add(new SelectionItem(Strings.Credits, false, this.ScreenManager.PopupList["Credits"], null));
                this.SelectionItems.Add(new SelectionItem(Strings.Back, false, this.MenuScreenList_t["MainMenu"], this));
                isInitialized = true;
            }
        }
    }
}
