/*
 * Holds a map given to LoadMap and draws the base tile layer for the region a camera sees. Render
 * turns the camera's visible area into a range of tile indices and skips any index that falls
 * outside the map. For each remaining cell it looks up the tile key in the map's data manager and
 * draws that tile's source rectangle from its tile sheet. LoadMap must be called with a non-null
 * map before Render, or Render throws.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using ZombieGameEditor;

namespace VelbeTo
{
    public class MapLayerManager
    {
        Map map;
        
        public MapLayerManager()
        {
        }

        public void LoadMap(Map map)
        {
            this.map = map;
        }

        #region Update and Draw        
        public void Render(SpriteBatch spriteBatch, Camera camera)
        {
            if (map != null)
            {
                #region Render Base Layer tiles
                string myTileKeyName;
                BaseTile myBaseTile;
                int startX;
                int startY;
                float endX, endY;

                // The casts truncate toward zero, so a camera at x = -10 with 32-pixel tiles
                // starts at column 0. The bounds check below filters out cells that are still
                // outside the map.
                startX = (int)(camera.VisibleArea.X / map.BaseTileWidth);
                startY = (int)(camera.VisibleArea.Y / map.BaseTileHeight);

                // The extra +1 covers a tile cut by the far edge. With X = 64, width 128 and
                // 32-pixel tiles, columns 2 through 6 are drawn.
                endX = startX + (camera.VisibleArea.Width / map.BaseTileWidth) + 1;
                endY = startY + (camera.VisibleArea.Height / map.BaseTileHeight) + 1;

                for (int ix = startX; ix < endX; ix++)
                {
                    for (int iy = startY; iy < endY; iy++)
                    {
                        //Its possible the camera could be off the map
                        if ((ix >= 0 && iy >= 0) && (ix < map.MapTileWidth && iy < map.MapTileHeight))
                        {
                            myTileKeyName = map.baseTileAt(ix, iy);

                            // A null or empty key marks an empty cell, and nothing is drawn there.
                            if (!string.IsNullOrEmpty(myTileKeyName))
                            {
                                // If a key is missing from BaseTiles, the dictionary indexer
                                // throws.
                                myBaseTile = map.DataManager.BaseTiles[myTileKeyName];

                                // The screen position is the cell index multiplied by the tile's
                                // own source size. The grid lines up with the camera range only
                                // while each tile's bounds match BaseTileWidth and BaseTileHeight.
                                spriteBatch.Draw(map.DataManager.BaseTileSheets[myBaseTile.TextureTile.TileSheetName],
                                    new Rectangle((ix * myBaseTile.TextureTile.Bounds.Width),
                                        (iy * myBaseTile.TextureTile.Bounds.Height),
                                        myBaseTile.TextureTile.Bounds.Width, myBaseTile.TextureTile.Bounds.Height),
                                    new Rectangle(myBaseTile.TextureTile.Bounds.X, myBaseTile.TextureTile.Bounds.Y,
                                        myBaseTile.TextureTile.Bounds.Width, myBaseTile.TextureTile.Bounds.Height),
                                    Color.White);
                            }
                        }
                    }
                }
                #endregion
            }
            else
            {
                // Reached when Render is called before LoadMap, or after LoadMap(null).
                throw new Exception("Map is Null cannot render.");
            }
        }
        #endregion
    }
}
