/*
 * Draws a scaled, scrolling tile map behind the game screens, and starts one randomly chosen song
 * when the screen first becomes active. Update works out the fade colour and picks the song once.
 * It then derives the zoom scale and the TranslationMod offset from mapPosition.
 * DrawTextureBackground reads scale and TranslationMod to place each tile, so Update sets the
 * values that the next draw uses. LoadContent loads the textures and gets the shared sprite batch
 * that drawing needs, and UnloadContent disposes those two textures.
 */
namespace VelbeTo
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Graphics;
    using Microsoft.Xna.Framework.Input;
    using System.Xml.Linq;
    using System.Xml.XPath;
    class GameBackground : GameItem
    {
        /// <summary>
        /// Tile indices by [row, col]. Each value picks a 50-pixel-wide column of tileSheet, so a
        /// value of 3 reads the source strip starting at x = 150.
        /// </summary>
        int[,] map = new int[50, 50];
        Texture2D tileSheet, Character;
        Rectangle rectangle;
        Color transitionShader;
        SpriteBatch spriteBatch;
        SpriteFont spriteFont;
        List<PlayerInfo> playerList;
        Vector2 mapPosition, TranslationMod;
        /// <summary>
        /// Zoom factor shared between Update and DrawTextureBackground; Update keeps it between 0.7
        /// and 1.2.
        /// </summary>
        float scale=0.8f;
        /// <summary>
        /// Set after the first song is picked and never cleared in this class, so the song choice
        /// happens only once per instance.
        /// </summary>
        bool initializeStartButton;
        /// <summary>
        /// This is the default background image that is displayed behind all GameScreen actions.
        /// </summary>
        public GameBackground(Dictionary<string, GameScreen> GameScreenList)
            : base(GameScreenList)
        {
            RequiredTransitionOnTime = TimeSpan.FromSeconds(1.0);
            RequiredTransitionOffTime = TimeSpan.FromSeconds(1.0);
        }
        #region Constructors and Content Loading
        public override void LoadContent()
        {
            base.LoadContent();
            GameManager gameManager = (GameManager)GameScreenList_t["GameManager"];
            tileSheet = Content.Load<Texture2D>("OfficeMapTiles");
            Character = Content.Load<Texture2D>("Characters");
            spriteBatch = CurrentManager.SpriteBatch;
            spriteFont = CurrentManager.SpriteFont;
        }
        public override void UnloadContent()
        {
            base.UnloadContent();
            tileSheet.Dispose();
            Character.Dispose();
        }
        #endregion
        #region Logic Functions
        public override void Update(GameTime gametime)
        {
            base.Update(gametime);
            float transition = transitionMovementPercent / 100f;
            transitionShader = new Color(1f, 1f, 1f, transition);
            //This if statement activates the song playback upon first entering the current screen.
            if (TheCurrentScreenState == CurrentScreenState.Active &&
                !initializeStartButton)
            {
                GameAudio gameAudio = (GameAudio)GameScreenList_t["GameAudio"];
                // NextDouble returns a value in [0, 1), which the branches split into five equal
                // bands, so exactly one song plays; for example, 0.45 selects Song3.
                double randomNum = RandomHelper.Random.NextDouble();
                if (randomNum < 0.2)
                {
                    gameAudio.PlaySound("Song1");
                }else if(randomNum < 0.4){
                    gameAudio.PlaySound("Song2");
                }else if(randomNum < 0.6){
                    gameAudio.PlaySound("Song3");
                }else if(randomNum < 0.8){
                    gameAudio.PlaySound("Song4");
                }else if(randomNum < 1){
                    gameAudio.PlaySound("Song5");
                }
                initializeStartButton = true;
            }
            float xCoord = 0;
            float yCoord = 0;
            float divider = 0;
            // With divider at zero there is nothing to average, and the map stays at the origin.
            if (divider > 0)
                mapPosition = new Vector2(xCoord/divider, yCoord/divider);
            float x = 0;
            // Quadratic in x, then clamped: x = 0 gives 1.25, which is held at 1.2, and x = 500
            // gives 0.675, which is raised to 0.7.
            scale = (float)(0.0000013 * Math.Pow(x, 2) - 0.0018 * x + 1.25);
            if (scale > 1.2)
            {
                scale = 1.2f;
            }
            else if (scale < 0.7)
            {
                scale = 0.7f;
            }
            // Scales the map position and subtracts 640 and 360. With mapPosition at the origin
            // this gives (-640, -360), so tile (0, 0) is drawn at screen point (640, 360).
            TranslationMod = new Vector2(mapPosition.X * scale - 640f,
                mapPosition.Y * scale - 360f);
        }
        #endregion
        #region Input and Handling
        public override void HandleInput(KeyboardInput keyboardInput)
        {
            base.HandleInput(keyboardInput);
        }
        #endregion
        #region Draw Functions
        public override void Draw(GameTime gameTime)
        {
            base.Draw(gameTime);
        }
        public override void DrawTextureBackground(GameTime gameTime)
        {
            base.DrawTextureBackground(gameTime);
            // Draws a fixed 50 x 50 grid of 50-pixel tiles, the size of map.
            for (int row = 0; row < 50; row++)
            {
                // Each tile's destination is its grid position times scale, minus TranslationMod;
                // at scale 1.2, column 2 sits 120 pixels to the right of column 0.
                for (int col = 0; col < 50; col++)
                {
                    // Gets the tile to be drawn from the spritesheet
                    rectangle = new Rectangle(50 * map[row, col], 0,
                        50, 50);

                    // Draws the item on the map.
                    spriteBatch.Draw(tileSheet,
                        new Vector2(50 * col * scale - TranslationMod.X,
                            50 * row * scale - TranslationMod.Y),
                        rectangle, Color.White, 0, new Vector2(0, 0), scale, SpriteEffects.None, 1f);
                }
            }
        }
        public override void DrawMain(GameTime gameTime)
        {
            base.DrawMain(gameTime);
        }
        #endregion
    }
}
