using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Input;

namespace ZombieGameEditor
{
  /// <summary>
  /// Each tile on a spritesheet used for drawing a map in the game.
  /// </summary>
  [Serializable]
  public class TextureSheetTile
  {
    #region Fields and Properties

    /// <summary>
    /// Rectangle that reperesents the location of the tile on the spritesheet
    /// </summary>
    [ContentSerializerIgnore] private Rectangle tileBounds;

    /// <summary>
    /// Spritesheet of the tile
    /// </summary>
    [ContentSerializerIgnore] private Texture2D tileSheet;

    /// <summary>
    /// All three fields are ignored by the content serializer, so a deserialized tile comes back
    /// with default bounds, no sheet and no sheet name unless they are set afterwards.
    /// </summary>
    [ContentSerializerIgnore] private string tileSheetName;

    #endregion

    #region contructors

    /// <summary>
    /// Contructor that makes TextureSheetTile with a defined area to cut out of the spritesheet.
    /// </summary>
    /// <param name="SSlocation"> The position of the cut-out on the spritesheet.</param>
    /// <param name="width"> The horizontal size of the cut-out</param>
    /// <param name="height"> The vaertical size of the cut-out</param>
    /// <param name="tileSheet"> Spritesheet of the tile</param>
    public TextureSheetTile(Vector2 SSlocation, int width, int height, string tileSheetName, Texture2D tileSheet)
    {
      this.tileSheet = tileSheet;
      // The location is truncated to int, e.g. (31.9, 64.5) becomes (31, 64).
      tileBounds = new Rectangle((int)SSlocation.X, (int)SSlocation.Y, width, height);
      this.tileSheetName = tileSheetName;
    }
    public TextureSheetTile(int width, int height, string tileSheetName)
    {
      tileSheet = null;
      // -1,-1 marks a tile whose position on the sheet is not chosen yet; only the size is known.
      tileBounds = new Rectangle(-1, -1, width, height);
      this.tileSheetName = tileSheetName;
    }

    /// <summary>
    /// Contructor that makes TextureSheetTile with a defined area to cut out of the spritesheet.
    /// </summary>
    /// <param name="SSlocation"> The position of the cut-out on the spritesheet.</param>
    /// <param name="width"> The horizontal size of the cut-out</param>
    /// <param name="height"> The vaertical size of the cut-out</param>
    public TextureSheetTile(Vector2 SSlocation, int width, int height, string tileSheetName)
    {
      tileSheet = null;
      tileBounds = new Rectangle((int)SSlocation.X, (int)SSlocation.Y, width, height);
      this.tileSheetName = tileSheetName;
    }
    public TextureSheetTile(int width, int height)
    {
      tileSheet = null;
      tileBounds = new Rectangle(-1, -1, width, height);
      // No sheet name, so the loader cannot look this tile's sheet up by name until one is set.
      this.tileSheetName = null;
    }

    /// <summary>
    /// Required for serialization,  DO NOT USE
    /// </summary>
    public TextureSheetTile()
    {

    }

    #endregion

    #region Accessors and Mutators

    /// <summary>
    /// Spritesheet of the tile.
    /// </summary>
    [ContentSerializerIgnore]
    public Texture2D TileSheet
    {
      get { return tileSheet; }
      set { tileSheet = value; }
    }

    /// <summary>
    /// Bounds on the tilesheet of the tile.
    /// </summary>
    public Rectangle Bounds
    {
      get { return tileBounds; }
      set { tileBounds = value; }
    }

    public string TileSheetName
    {
      get { return tileSheetName; }
      set { tileSheetName = value; }
    }

    #endregion

  }
}
