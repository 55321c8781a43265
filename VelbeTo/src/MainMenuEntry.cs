using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.GamerServices;

namespace VelbeTo
{  
    /// <summary>
    /// contains all the details for the main menu, from settings 
    /// to logic statements using the main menu system
    /// </summary>
    class MainMenuEntry : Manager
    {
        #region === Constructors ===
        public MainMenuEntry(Dictionary<string, GameScreen> MenuScreenList)
            : base(MenuScreenList)
        {
            this.SpriteFontName = @"menufont";
        }
        #endregion

        #region === Methods  - GameScreen ===

        public override void LoadContent()
        {
            //load all the content for the screens
            base.LoadContent();

            //set first screen and audio source
            FirstScreen = ScreenList["MenuBackground"];
            // both names must be present in the screen list or the lookup throws
            Audio = ScreenList["MenuAudio"];

            //set the screen to the current screen
            Audio.CurrentManager = this;

            // loading the main menu also registers it with the screen manager
            ScreenManager.AddScreen(this);
        }

        public override void UnloadContent()
        {
            //unload all the content
            base.UnloadContent();
            
        }

        public override void Update(GameTime gametime)
        {
            base.Update(gametime);

            foreach (SignedInGamer signedingamer in SignedInGamer.SignedInGamers)
            {
                // set every frame so each signed-in profile shows as at the main menu
                signedingamer.Presence.PresenceMode = GamerPresenceMode.AtMainMenu;
            }
        }

        public override void HandleInput(KeyboardInput keyboardInput)
        {
            //handle all the user input
            base.HandleInput(keyboardInput);
        }

        public override void Draw(GameTime gameTime)
        {
            //draw the menu system
            base.Draw(gameTime);
        }
        #endregion

    }
}
