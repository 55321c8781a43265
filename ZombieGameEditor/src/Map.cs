namespace ZombieGameEditor
{
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using Microsoft.Xna.Framework;
	using Microsoft.Xna.Framework.Graphics;
	using Microsoft.Xna.Framework.Content;

	/// <summary>
	/// Map object used as a container for the tile objects
	/// </summary>
	[Serializable]public class Map
	{
		#region Contained Objects
		/// <summary>
		/// Only fields marked ContentSerializer are written out; the live gameplay lists below are
		/// rebuilt by InitilizeMap after load or copy.
		/// </summary>
		[ContentSerializer]
		private List<SpawnPoint> playerSpawnpoints;
		[ContentSerializer]
		private List<SpawnPoint> aiSpawnpoints;
		[ContentSerializer]
		private List<Spawner> itemSpawners;
		[ContentSerializer]
		private string name;

		[ContentSerializerIgnore]
		private List<Barrier> interactiveLayerBarriers;
		[ContentSerializerIgnore]
		private List<Barrier> overheadLayer;
		[ContentSerializerIgnore]
		private List<Character> PlayerCharacters;
		[ContentSerializerIgnore]
		private List<Character> AICharacters;
		[ContentSerializerIgnore]
		private List<InteractiveObject> interactiveLayerInteractiveObjects;
		[ContentSerializerIgnore]
		private List<Bullet> bullets;
		#endregion


		#region mapdata
		[ContentSerializer]
		private int baseTileWidth;
		[ContentSerializer]
		private int baseTileHeight;
		[ContentSerializerIgnore]
		private int mapBaseTileWidth;
		[ContentSerializerIgnore]
		private int mapBaseTileHeight;
		[ContentSerializer]
		private int mapPixelWidth;
		[ContentSerializer]
		private int mapPixelHeight;

		/// <summary>
		/// The tile dimensions are serialized through these private properties so they are set
		/// before sBaseTileNames, whose setter sizes the array from them.
		/// </summary>
		[ContentSerializer]
		private int sMapBaseTileWidth
		{
			get { return mapBaseTileWidth; }
			set { mapBaseTileWidth = value; }
		}
		[ContentSerializer]
		private int sMapBaseTileHeight
		{
			get { return mapBaseTileHeight;  }
			set { mapBaseTileHeight = value; }
		}

		[ContentSerializerIgnore]
		private string[,] baseTileNames;
		/// <summary>
		/// The 2D array is flattened to a (column, row) keyed dictionary for serialization, e.g. a
		/// 2x3 map gives six entries from (0,0) to (1,2).
		/// </summary>
		[ContentSerializer]
		private Dictionary<Vector2, string> sBaseTileNames
		{
			get
			{
				Dictionary<Vector2, string> retured = new Dictionary<Vector2, string>();
				for (int baseTileX = 0; baseTileX < baseTileNames.GetLength(0); baseTileX++)
				{
					for (int baseTileY = 0; baseTileY < baseTileNames.GetLength(1); baseTileY++)
					{
						retured.Add(new Vector2(baseTileX, baseTileY), baseTileNames[baseTileX, baseTileY]);
					}
				}

				return retured;
			}
			// Relies on mapBaseTileWidth and mapBaseTileHeight already being set; a key outside
			// those bounds throws IndexOutOfRangeException.
			set
			{
				baseTileNames = new string[mapBaseTileWidth, mapBaseTileHeight];
				foreach (KeyValuePair<Vector2, string> pair in value)
				{
					baseTileNames[(int)pair.Key.X, (int)pair.Key.Y] = pair.Value;
				}
			}
		}

		[ContentSerializerIgnore]
		private List<CondensedWorldObject> mapBarriers;
		/// <summary>
		/// Exposed to the serializer only; the list is stored by reference, not copied.
		/// </summary>
		[ContentSerializer]
		private List<CondensedWorldObject> sMapBarriers
		{
			get
			{
				return mapBarriers;
			}
			set
			{
				mapBarriers = value;
			}
		}

		[ContentSerializer]
		private float collisionCellWidth;
		[ContentSerializer]
		private float collisionCellHeight;
		[ContentSerializerIgnore]
		private CollisionTile[,] collisionCells;


		[ContentSerializerIgnore]
		private SystemDataManager dataManager;
		#endregion

		#region constructors and basic fuctions
		/// <summary>
		/// Pixel size is tiles times tile size; the collision grid gets one extra cell on every
		/// side, so cell (i, j) starts at ((i - 1) * width, (j - 1) * height).
		/// </summary>
		public Map(int baseTileWidth, int baseTileHeight, int mapBaseTileWidth, int mapBaseTileHeight,
			float collisionCellWidth, float collisionCellHeight, String name, SystemDataManager dataManager)
		{
			this.dataManager = dataManager;
			this.baseTileHeight = baseTileHeight;
			this.baseTileWidth = baseTileWidth;
			this.mapBaseTileWidth = mapBaseTileWidth;
			this.mapBaseTileHeight = mapBaseTileHeight;
			this.collisionCellHeight = collisionCellHeight;
			this.collisionCellWidth = collisionCellWidth;
			this.name = name;

			mapPixelHeight = this.baseTileHeight * this.mapBaseTileHeight;
			mapPixelWidth = this.baseTileWidth * this.mapBaseTileWidth;

			this.baseTileNames = new string[mapBaseTileWidth, mapBaseTileHeight];

			// Example: 640 pixels wide with 200-pixel cells gives (int)3.2 + 2 = 5 columns,
			// covering -200 to 800.
			int numCollisionCellsPerColumn = ((int)((float)this.mapPixelWidth / this.collisionCellWidth) + 2);
			int numCollisionCellsPerRow = (int)((float)this.mapPixelHeight / this.collisionCellHeight) + 2;

			this.collisionCells = new CollisionTile[numCollisionCellsPerColumn, numCollisionCellsPerRow];

			for (int i = 0; i < mapBaseTileWidth; i++)
			{
				for (int j = 0; j < mapBaseTileHeight; j++)
				{
					this.baseTileNames[i, j] = null;
				}
			}

			for (int i = 0; i < numCollisionCellsPerColumn ; i++)
			{
				for (int j = 0; j < numCollisionCellsPerRow; j++)
				{
					this.collisionCells[i, j] = new CollisionTile(
						new Vector2((i - 1) * this.collisionCellWidth, (j - 1) * this.collisionCellHeight),
						this.collisionCellWidth, this.collisionCellHeight);
				}
			}

			playerSpawnpoints = new List<SpawnPoint>();
			aiSpawnpoints = new List<SpawnPoint>();
			itemSpawners = new List<Spawner>();

			PlayerCharacters = new List<Character>();
			AICharacters = new List<Character>();
			interactiveLayerBarriers = new List<Barrier>();
			interactiveLayerInteractiveObjects = new List<InteractiveObject>();
			overheadLayer = new List<Barrier>();
			bullets = new List<Bullet>();

			mapBarriers = new List<CondensedWorldObject>();
		}

		/// <summary>
		/// Leaves every field unset for the serializer and CopyMap; the lists and arrays stay null
		/// until filled.
		/// </summary>
		public Map()
		{

		}

		/// <summary>
		/// Redimension the map
		/// </summary>
		/// <param name="numTilesWidth">New width in base tiles</param>
		/// <param name="numTilesHeight">New height in base tiles</param>
		public void ResizeMap(int numTilesWidth, int numTilesHeight)
		{
			// Both sizes must be at least 1; zero or negative throws before any state changes.
			if (numTilesHeight <= 0 || numTilesWidth <= 0)
			{
				throw new ArgumentException("can't resize map to less than 1x1 tiles");
			}
			else
			{
				//Update map size variables
				this.mapPixelHeight = this.baseTileHeight * numTilesHeight;
				this.mapPixelWidth = this.baseTileWidth * numTilesWidth;

				string[,] newBaseTileNames = new string[numTilesWidth, numTilesHeight];

				int numCollisionCellsPerColumn = ((int)((float)this.mapPixelWidth / this.collisionCellWidth) + 2);
				int numCollisionCellsPerRow = (int)((float)this.mapPixelHeight / this.collisionCellHeight) + 2;


				// This array keeps the old grid dimensions so old cells can be copied across after
				// collisionCells is replaced.
				CollisionTile[,] oldCollisionCells = new CollisionTile[this.collisionCells.GetLength(0), this.collisionCells.GetLength(1)];



				// Iterates over a snapshot because matching spawnpoints are removed from the live
				// list inside the loop.
				foreach (SpawnPoint spawnpoint in playerSpawnpoints.ToList())
				{
					// A player spawnpoint is kept only when its centre lies within the new pixel
					// bounds; AI spawnpoints and item spawners are not checked.
					if ((spawnpoint.WorldBounds.Center.Y <= mapPixelHeight) && (spawnpoint.WorldBounds.Center.X <= mapPixelWidth))
					{
						continue;
					}

					playerSpawnpoints.Remove(spawnpoint);
				}


				//Map
				//Record old map
				for (int i = 0; i < numTilesWidth; i++)
				{
					for (int j = 0; j < numTilesHeight; j++)
					{
						// mapBaseTileWidth and mapBaseTileHeight still hold the old size here, so
						// only the overlapping region is copied; new tiles are null.
						if (i < mapBaseTileWidth && j < mapBaseTileHeight)
						{
							newBaseTileNames[i, j] = this.baseTileNames[i, j];
						}
						else
						{
							newBaseTileNames[i, j] = null;
						}
					}
				}

				this.baseTileNames = new string[numTilesWidth, numTilesHeight];
				
				//update map
				for (int i = 0; i < numTilesWidth; i++)
				{
					for (int j = 0; j < numTilesHeight; j++)
					{
						this.baseTileNames[i, j] = newBaseTileNames[i, j];
					}
				}
				

				//CollisionCells
				//Save Old Collision Cells
				for (int i = 0; i < this.collisionCells.GetLength(0); i++)
				{
					for (int j = 0; j < this.collisionCells.GetLength(1); j++)
					{
						// Each old cell is rebuilt and its shapes re-added so the copy does not
						// depend on the array about to be replaced.
						oldCollisionCells[i, j] = new CollisionTile(
							new Vector2((i - 1) * this.collisionCellWidth, (j - 1) * this.collisionCellHeight),
							this.collisionCellWidth, this.collisionCellHeight);
						for (int k = 0; k < this.collisionCells[i, j].ContainedWorldShapes.Count; k++)
						{
							oldCollisionCells[i, j].AddObjectShape(this.collisionCells[i, j].
								ContainedWorldShapes[k]);
						}
					}
				}

				this.collisionCells = new CollisionTile[numCollisionCellsPerColumn, numCollisionCellsPerRow];

				//update Collision Cells
				for (int i = 0; i < numCollisionCellsPerColumn; i++)
				{
					for (int j = 0; j < numCollisionCellsPerRow; j++)
					{
						this.collisionCells[i, j] = new CollisionTile(
						new Vector2((i - 1) * this.collisionCellWidth, (j - 1) * this.collisionCellHeight),
						this.collisionCellWidth, this.collisionCellHeight);

						// Cells are matched by index, so shapes stay in cells at the same world
						// position; cells beyond the old grid start empty and shapes in dropped
						// cells are lost.
						if ((i < oldCollisionCells.GetLength(0)) && (j < oldCollisionCells.GetLength(1)))
						{
							for (int k = 0; k < oldCollisionCells[i, j].ContainedWorldShapes.Count; k++)
							{
								this.collisionCells[i, j].AddObjectShape(
									oldCollisionCells[i, j].ContainedWorldShapes[k]);
							}
						}
					}
				}

				// The tile counts are updated last because the tile copy above compares against
				// the old values.
				this.mapBaseTileWidth = numTilesWidth;
				this.mapBaseTileHeight = numTilesHeight;
			}
		}


		/// <summary>
		/// Returns cell at a pixel coordinate
		/// </summary>
		/// <param name="xPixel">x pixel coord</param>
		/// <param name="yPixel">y pixel coord</param>
		public CollisionTile collisionTileAt(float xPixel, float yPixel)
		{
			// The +1 skips the border column and row; example with 200-pixel cells: pixel 450 maps
			// to cell 3. No bounds check, so positions outside the grid throw.
			int xCellCoord = ((int)(xPixel / this.collisionCellWidth) + 1);
			int yCellCoord = ((int)(yPixel / this.collisionCellHeight) + 1);
			return collisionCells[xCellCoord, yCellCoord];
		}
		/// <summary>
		/// returns the cell at a cell coordinates
		/// </summary>
		/// <param name="x">x cell coord</param>
		/// <param name="y">y cell coord</param>
		public CollisionTile collisionTileAt(int x, int y)
		{
			return collisionCells[x, y];
		}
		/// <summary>
		/// Returns the x and y cell coords for a pixel coordinate
		/// </summary>
		/// <param name="xPixel">x pixel coord</param>
		/// <param name="yPixel">y pixel coord</param>
		/// <param name="xCellCoord">x cell coord</param>
		/// <param name="yCellCoord">y cell coord</param>
		public void collisionTileCoords(float xPixel, float yPixel, ref int xCellCoord, ref int yCellCoord)
		{
			int xCell = ((int)(xPixel / this.collisionCellWidth) + 1);
			int yCell = ((int)(yPixel / this.collisionCellHeight) + 1);

			// Unlike collisionTileAt, results are clamped into the grid, so off-map positions
			// return the nearest edge cell.
			if (xCell >= collisionCells.GetLength(0))
			{
				xCell = (collisionCells.GetLength(0) - 1);
			}
			else if (xCell < 0)
			{
				xCell = 0;
			}
			if (yCell >= collisionCells.GetLength(1))
			{
				yCell = (collisionCells.GetLength(1) - 1);
			}
			else if (yCell < 0)
			{
				yCell = 0;
			}	

			xCellCoord = xCell;
			yCellCoord = yCell;
		}
		/// <summary>
		/// Returns the x and y coords as a vector
		/// </summary>
		/// <param name="xPixel">x pixel coord</param>
		/// <param name="yPixel">y pixel coord</param>
		public Vector2 collisionTileCoordsVector(float xPixel, float yPixel)
		{
			// Same +1 offset as collisionTileAt but without clamping, so the vector can lie
			// outside the grid.
			int xCellCoord = ((int)(xPixel / this.collisionCellWidth) + 1);
			int yCellCoord = ((int)(yPixel / this.collisionCellHeight) + 1);

			return (new Vector2(xCellCoord, yCellCoord));
		}

		/// <summary>
		/// Returns the tile name at a pixel location
		/// </summary>
		/// <param name="xPixel">x pixel coord</param>
		/// <param name="yPixel">y pixel coord</param>
		public string baseTileAt(float xPixel, float yPixel)
		{
			// Base tiles have no border offset; example with 32-pixel tiles: pixel 70 is tile 2.
			int tileXCoord = (int)(xPixel / this.baseTileWidth);
			int tileYCoord = (int)(yPixel / this.baseTileHeight);

			return this.baseTileNames[tileXCoord, tileYCoord];
		}
		/// <summary>
		/// Returns the tile name an in element x,y of the array
		/// </summary>
		/// <param name="x"> x cell coord</param>
		/// <param name="y">y cell coord</param>
		public string baseTileAt(int x, int y)
		{
			return this.baseTileNames[x, y];
		}
		/// <summary>
		/// Sets the tile name at a pixel location
		/// </summary>
		/// <param name="xPixel">x pixel coord</param>
		/// <param name="yPixel">y pixel coord</param>
		/// <param name="tileName">name of the tile to set</param>
		public void AddBaseTile(float xPixel, float yPixel, string tileName)
		{
			// No bounds check; a pixel outside the map throws IndexOutOfRangeException.
			int tileXCoord = (int)(xPixel / this.baseTileWidth);
			int tileYCoord = (int)(yPixel / this.baseTileHeight);
			this.baseTileNames[tileXCoord, tileYCoord] = tileName;
		}
		/// <summary>
		/// Updates all objects that are condensed
		/// </summary>
		public void updateCondensedWorldObjects()
		{
			// Names are looked up as interactive barriers first; on a miss, the first 11
			// characters are stripped and the rest is looked up as an overhead barrier, which
			// throws if absent too.
			for (int i = 0; i < mapBarriers.Count; i++)
			{
				Barrier barrier;
				try
				{
					barrier = this.dataManager.InteractiveBarriers[mapBarriers[i].WorldObject];
				}
				catch (KeyNotFoundException)
				{
					barrier = this.dataManager.OverheadBarriers[
						mapBarriers[i].WorldObject.Remove(0, 11)];
				}

				mapBarriers[i].updateCondensedWorldObject(barrier);
			}
		}

		#endregion

		#region accesors
		[ContentSerializerIgnore]
		public int MapPixelWidth
		{
			get
			{
				return mapPixelWidth;
			}
		}
		[ContentSerializerIgnore]
		public int MapPixelHeight
		{
			get
			{
				return mapPixelHeight;
			}
		}
		[ContentSerializerIgnore]
		public float CollisionCellWidth
		{
			get
			{
				return collisionCellWidth;
			}
		}
		[ContentSerializerIgnore]
		public float CollisionCellHeight
		{
			get
			{
				return collisionCellHeight;
			}
		}
		[ContentSerializerIgnore]
		public int BaseTileHeight
		{
			get
			{
				return baseTileHeight;
			}
		}
		[ContentSerializerIgnore]
		public int BaseTileWidth
		{
			get
			{
				return baseTileWidth;
			}
		}
		[ContentSerializerIgnore]
		public int MapTileWidth
		{
			get
			{
				return mapBaseTileWidth;
			}
		}
		[ContentSerializerIgnore]
		public int MapTileHeight
		{
			get
			{
				return mapBaseTileHeight;
			}
		}

		[ContentSerializerIgnore]
		public SystemDataManager DataManager
		{
			get
			{
				return dataManager;
			}
			set
			{
				dataManager = value;
			}
		}
		#endregion


		#region SpawnpointsAndSpawners 
		/// <summary>
		/// Add an item spawner
		/// </summary>
		/// <param name="spawner">new spawner to add</param>
		public void AddItemSpawner(Spawner spawner)
		{
			this.itemSpawners.Add(spawner);
		}
		/// <summary>
		/// Remove an item spawner
		/// </summary>
		/// <param name="spawner">Spawner to remove</param>
		public void RemoveItemSpawner(Spawner spawner)
		{
			itemSpawners.Remove(spawner);
		}
		/// <summary>
		/// Add a new item spawnpoint
		/// </summary>
		/// <param name="spawnpoint">new spawnpoint for the spawner</param>
		/// <param name="spawnerIndex">index number of the spawner we are adding to</param>
		public void AddItemSpawnpoint(SpawnPoint spawnpoint, int spawnerIndex)
		{
			this.itemSpawners[spawnerIndex].AddSpawnpoint(spawnpoint);
		}
		/// <summary>
		/// Remove a item spawnpoint
		/// </summary>
		/// <param name="spawnpoint">spawnpoint to remove</param>
		/// <param name="spawnerIndex">spawner to remove from</param>
		public void RemoveItemSpawnpoint(SpawnPoint spawnpoint, int spawnerIndex)
		{
			itemSpawners[spawnerIndex].RemoveSpawnpoint(spawnpoint);
		}
		/// <summary>
		/// Add an item to be spawned by a spawner
		/// </summary>
		/// <param name="nameInteractiveObjectToSpawn">object to add by name</param>
		/// <param name="spawnerIndex">spawner we are adding to</param>
		public void AddSpawnableItemToSpawner(string nameInteractiveObjectToSpawn, int spawnerIndex)
		{
			// The name is added only if it matches a key in dataManager.Items; unknown names are
			// silently ignored.
			foreach (KeyValuePair<string, Item> pair in dataManager.Items)
			{
				if(pair.Key == nameInteractiveObjectToSpawn)
				{
					itemSpawners[spawnerIndex].AddSpawnableObject(nameInteractiveObjectToSpawn);
					break;
				}
			}
		}
		/// <summary>
		/// Remove an item from the spawn list of a spawner
		/// </summary>
		/// <param name="itemToRemove">name of item to remove</param>
		/// <param name="spawnerIndex">index of spawner to remove from</param>
		public void RemoveSpawnableItemFromSpawner(string itemToRemove, int spawnerIndex)
		{
			itemSpawners[spawnerIndex].RemoveSpawnableObject(itemToRemove);
		}
		/// <summary>
		/// Add a new Spawnpoint
		/// </summary>
		/// <param name="spawnpoint">Spawnpoint to add</param>
		/// <param name="type">Type of spawnpoint</param>
		public void AddSpawnpoint(SpawnPoint spawnpoint, SpawnPoint.spawnType type)
		{
			switch (type)
			{
				case SpawnPoint.spawnType.Ai:

					aiSpawnpoints.Add(spawnpoint);
					break;

				case SpawnPoint.spawnType.Player:

					playerSpawnpoints.Add(spawnpoint);
					break;

				// Item spawnpoints belong to spawners, so this type is ignored here; use
				// AddItemSpawnpoint.
				case SpawnPoint.spawnType.Item:
					break;

				default:

					break;
			}
		}
		/// <summary>
		/// Remove a spawnpoint
		/// </summary>
		/// <param name="spawnpoint">spawnpoint to remove</param>
		/// <param name="type">type of spawnpoint</param>
		public void RemoveSpawnpoint(SpawnPoint spawnpoint, SpawnPoint.spawnType type)
		{
			switch (type)
			{
				case SpawnPoint.spawnType.Ai:

					aiSpawnpoints.Remove(spawnpoint);
					break;

				case SpawnPoint.spawnType.Player:

					playerSpawnpoints.Remove(spawnpoint);
					break;

				// Item spawnpoints are removed through RemoveItemSpawnpoint instead.
				case SpawnPoint.spawnType.Item:
					break;

				default:

					break;
			}
		}
		#endregion 

		#region initilizationFuctions
		/// <summary>
		/// Add a new conendensed barrier
		/// </summary>
		/// <param name="barrier">condensed barrier to add</param>
		public void AddCondensedBarrier(CondensedWorldObject barrier)
		{
			this.mapBarriers.Add(barrier);
		}


		/// <summary>
		/// Initilizes Game play variables
		/// </summary>
		private void InitilizeMap()
		{
			PlayerCharacters = new List<Character>();
			AICharacters = new List<Character>();
			interactiveLayerBarriers = new List<Barrier>();
			interactiveLayerInteractiveObjects = new List<InteractiveObject>();
			overheadLayer = new List<Barrier>();
			bullets = new List<Bullet>();
			InitilizeCollisionTiles();
			InitilizeBarriers();
		}

		/// <summary>
		/// Returns a new copy of this map
		/// </summary>
		public Map CopyMap()
		{
			// Spawnpoint, spawner, barrier and tile-name collections are shared with this map, so
			// edits to one show in the other; only the gameplay lists and collision grid are new.
			Map returnMap = new Map();

			returnMap.dataManager = this.dataManager;
			returnMap.baseTileHeight = this.baseTileHeight;
			returnMap.baseTileWidth = this.baseTileWidth;
			returnMap.mapBaseTileWidth = this.mapBaseTileWidth;
			returnMap.mapBaseTileHeight = this.mapBaseTileHeight;
			returnMap.collisionCellHeight = this.collisionCellHeight;
			returnMap.collisionCellWidth = this.collisionCellWidth;
			returnMap.name = this.name;

			returnMap.aiSpawnpoints = this.aiSpawnpoints;
			returnMap.playerSpawnpoints = this.playerSpawnpoints;
			returnMap.itemSpawners = this.itemSpawners;

			returnMap.mapBarriers = this.mapBarriers;

			returnMap.mapPixelHeight = this.mapPixelHeight;
			returnMap.mapPixelWidth = this.mapPixelWidth;

			returnMap.baseTileNames = this.baseTileNames;

			returnMap.InitilizeMap();

			return returnMap;
		}

		/// <summary>
		/// Initilizes the collision tiles
		/// </summary>
		private void InitilizeCollisionTiles()
		{
			int numCollisionCellsPerColumn = ((int)((float)this.mapPixelWidth / this.collisionCellWidth) + 2);
			int numCollisionCellsPerRow = (int)((float)this.mapPixelHeight / this.collisionCellHeight) + 2;

			// Creates a fresh, empty grid with the same one-cell border as the constructor.
			this.collisionCells = new CollisionTile[numCollisionCellsPerColumn, numCollisionCellsPerRow];


			for (int i = 0; i < numCollisionCellsPerColumn; i++)
			{
				for (int j = 0; j < numCollisionCellsPerRow; j++)
				{
					this.collisionCells[i, j] = new CollisionTile(
						new Vector2((i - 1) * this.collisionCellWidth, (j - 1) * this.collisionCellHeight),
						this.collisionCellWidth, this.collisionCellHeight);
				}
			}
		}

		/// <summary>
		/// Initilizes the map objects from the list of condensed barries
		/// </summary>
		private void InitilizeBarriers()
		{
			foreach (CondensedWorldObject condensedBarrier in mapBarriers)
			{
				Barrier barrier;

				// Overhead entries store the name with an 11-character prefix that is stripped
				// before lookup; interactive names are used as stored.
				if (condensedBarrier.Overhead)
				{
					barrier = (Barrier)(dataManager.OverheadBarriers[
						condensedBarrier.WorldObject.Remove(0, 11)]
						.CopyWorldObject(new Barrier(condensedBarrier.Center, this)));

					overheadLayer.Add(barrier);
				}
				else
				{
					barrier = (Barrier)(dataManager.InteractiveBarriers[condensedBarrier.WorldObject]
						.CopyWorldObject(new Barrier(condensedBarrier.Center, this)));

					interactiveLayerBarriers.Add(barrier);
				}

				// Rotation is applied before the move to the stored centre.
				barrier.Rotate(condensedBarrier.Rotation);
				barrier.MoveTo(condensedBarrier.Center);
			}
		}
		#endregion

		#region GetterSetterFunctions
		[ContentSerializerIgnore]
		public List<CondensedWorldObject> CondensedBarriers
		{
			get
			{
				return mapBarriers;
			}
			set
			{
				mapBarriers = value;
			}
		}

		[ContentSerializerIgnore]
		public List<Barrier> InteractiveLayerBarriers
		{
			get
			{
				return this.interactiveLayerBarriers;
			}
		}
		[ContentSerializerIgnore]
		public List<Barrier> OverheadLayer
		{
			get
			{
				return this.overheadLayer;
			}
		}

		[ContentSerializerIgnore]
		public Vector2 SizeOfCollisionTiles
		{
			get
			{
				// Counts of cells, including the border, not a size in pixels.
				return (new Vector2((float)this.collisionCells.GetLength(0),
					(float)this.collisionCells.GetLength(1)));
			}
		}
		[ContentSerializerIgnore]
		public List<SpawnPoint> PlayerSpawnpoints
		{
			get
			{
				return playerSpawnpoints;
			}
		}

		[ContentSerializerIgnore]
		public List<SpawnPoint> AISpawnpoints
		{
			get
			{
				return aiSpawnpoints;
			}
		}

		[ContentSerializerIgnore]
		public List<Spawner> ItemSpawners
		{
			get
			{
				return itemSpawners;
			}
		}

		[ContentSerializerIgnore]
		public string Name
		{
			get
			{
				return name;
			}
		}
		#endregion
	}
}
