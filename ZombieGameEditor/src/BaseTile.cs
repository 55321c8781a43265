using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;

namespace ZombieGameEditor
{
	/// <summary>
	/// Class for objects that act as tiles in the background of the level editor and Objects in the game map
	/// </summary>
	[Serializable]
	public class BaseTile
	{
		#region constructors
		/// <summary>
		/// Creates a new tile with a spritesheet
		/// </summary>
		/// <param name="width">width of the tile</param>
		/// <param name="height">height of the tile</param>
		/// <param name="spriteSheet">spritesheet for the tile</param>
		/// <param name="SSTileLocation">location of the sprite on the sheet</param>
		/// <param name="TileName">name of the tile</param>
		public BaseTile(int width, int height, Texture2D spriteSheet, String tileSheetName, Vector2 SSTileLocation, String TileName)
		{
			// No world location is set here, so WorldTileLocation stays at Vector2.Zero.
			tile = new TextureSheetTile(SSTileLocation, width, height, tileSheetName, spriteSheet);
		}

		/// <summary>
		/// Creates a new tile with a spritesheet
		/// </summary>
		/// <param name="width">width of the tile</param>
		/// <param name="height">height of the tile</param>
		/// <param name="spriteSheet">spritesheet for the tile</param>
		/// <param name="SSTileLocation">location of the sprite on the sheet</param>
		/// <param name="TileName">name of the tile</param>
		/// <param name="worldLocation">World Coordinates of the sprite</param>
		public BaseTile(int width, int height, Texture2D spriteSheet, String tileSheetName, Vector2 SSTileLocation, String TileName, Vector2 worldLocation)
		{
			tileWorldLocation = worldLocation;
			tile = new TextureSheetTile(SSTileLocation, width, height, tileSheetName, spriteSheet);
		}

		/// <summary>
		/// Creates a new tile without a spritesheet
		/// </summary>
		/// <param name="width">width of the tile</param>
		/// <param name="height">height of the tile</param>
		/// <param name="SSTileLocation">location of the sprite on the sheet</param>
		/// <param name="TileName">name of the tile</param>
		public BaseTile(int width, int height, String tileSheetName, Vector2 SSTileLocation, String TileName)
		{
			tile = new TextureSheetTile(SSTileLocation, width, height, tileSheetName);
		}

		/// <summary>
		/// Creates a new tile without a spritesheet
		/// </summary>
		/// <param name="width">width of the tile</param>
		/// <param name="height">height of the tile</param>
		/// <param name="TileName">name of the tile</param>
		/// <param name="worldLocation">World Coordinates of the sprite</param>
		public BaseTile(int width, int height, String tileSheetName, String TileName, Vector2 worldLocation)
		{
			// No sheet location is given, so the tile's position on the sheet is left to
			// TextureSheetTile.
			tile = new TextureSheetTile(width,  height, tileSheetName);
			tileWorldLocation = worldLocation;
		}

		/// <summary>
		/// Creates a new tile without a spritesheet
		/// </summary>
		/// <param name="width">width of the tile</param>
		/// <param name="height">height of the tile</param>
		/// <param name="SSTileLocation">location of the sprite on the sheet</param>
		/// <param name="TileName">name of the tile</param>
		/// <param name="worldLocation">World Coordinates of the sprite</param>
		public BaseTile(int width, int height, String tileSheetName, Vector2 SSTileLocation, String TileName, Vector2 worldLocation)
		{
			tile = new TextureSheetTile(SSTileLocation, width, height, tileSheetName);
			tileWorldLocation = worldLocation;
		}

		/// <summary>
		/// Creates a new tile without a picture on it, but a position in the world
		/// </summary>
		public BaseTile(int width, int height, String TileName, Vector2 worldLocation)
		{
			// No sheet name or texture is given; SetPic(Texture2D) can supply a texture later.
			tile = new TextureSheetTile(width, height);
			tileWorldLocation = worldLocation;
		}

		/// <summary>
		/// Used to Serialize and deserialize create a blank tile
		/// </summary>
		public BaseTile()
		{
		}
		#endregion

		#region setters
		/// <summary>
		/// Sets the pic of the tile with a spritesheet
		/// </summary>
		/// <param name="spriteSheet">the spritesheet</param>
		/// <param name="x">new x location on the sheet for the tile</param>
		/// <param name="y">new y location on the sheet for the tile</param>
		public void SetPic(Texture2D spriteSheet, int x, int y)
		{
			// Keeps the current width and height and moves only the source position on the sheet.
			this.tile.TileSheet = spriteSheet;
			tile.Bounds = new Rectangle(x, y, tile.Bounds.Width, tile.Bounds.Height);
		}

		/// <summary>
		/// Sets the pic for a tile that does not have a spritesheet
		/// </summary>
		public void SetPic(Texture2D spriteSheet)
		{
			tile.TileSheet = spriteSheet;
		}
		#endregion

		#region accessors

		[ContentSerializerIgnore]
		public Texture2D SpriteSheet
		{
			get
			{
				return tile.TileSheet;
			}
		}

		/// <summary>
		/// The only tile member without ContentSerializerIgnore, so serialized tile data goes
		/// through this property.
		/// </summary>
		public TextureSheetTile TextureTile
		{
			get
			{
				return this.tile;
			}
			set
			{
				tile = value;
			}
		}


		[ContentSerializerIgnore]
		public float Width
		{
			get
			{
				return tile.Bounds.Width;
			}
		}

		[ContentSerializerIgnore]
		public float Height
		{
			get
			{
				return tile.Bounds.Height;
			}
		}

		[ContentSerializerIgnore]
		public Vector2 TileLocation
		{
			get
			{
				return (new Vector2(tile.Bounds.X, tile.Bounds.Y));
			}
		}

		[ContentSerializerIgnore]
		public Vector2 WorldTileLocation
		{
			get
			{
				return tileWorldLocation;
			}
			set
			{
				tileWorldLocation = value;
			}
		}

		[ContentSerializerIgnore]
		private Vector2 tileWorldLocation;
		[ContentSerializerIgnore]
		private TextureSheetTile tile;
		#endregion
	}
}
