/*
 * Builds a game mode from a named map. The constructor takes the map from the data manager,
 * creates a multiplayer camera sized to the preferred back buffer, and hands the camera to the
 * player manager. LoadContent loads the map into the layer manager and creates the RoundManager
 * from the managers the base class supplies. Update advances the RoundManager after the base
 * update, so LoadContent must run before the first Update.
 */
namespace VelbeTo
{
    using System;
    using System.Collections.Generic;
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Graphics;
    using Microsoft.Xna.Framework.Input;

    class RabbitsVsSheep:GameCore
    {
        RoundManager roundManager;
        #region Constructors and Content Loading
        public RabbitsVsSheep(Dictionary<string, GameScreen> GameScreenList, String mapName)
            : base(GameScreenList)
        {
            map = Game1.DataManager.Maps[mapName].CopyMap();
            camera = new MultiplayerCamera(playerManager,
                Game1.graphics.PreferredBackBufferWidth,
                Game1.graphics.PreferredBackBufferHeight);
            playerManager.SetCamera(camera);
        }
        public override void HandleInput(KeyboardInput keyboardInput)
        {
            base.HandleInput(keyboardInput);
        }
        public override void LoadContent()
        {
            base.LoadContent();
            mapLayerManager.LoadMap(map);
            roundManager = new RoundManager(itemManager, gameAudio, aiManager, networkComponent,
                        guiManager,playerManager);
        }
        #endregion
        #region Update Functions
        public override void Update(GameTime gametime)
        {
            base.Update(gametime);
            roundManager.Update(gametime);
        }
        #endregion
        #region Draw Functions
        public override void DrawGUI(GameTime gameTime)
        {
            base.DrawGUI(gameTime);
        }
        #endregion
    }
}
