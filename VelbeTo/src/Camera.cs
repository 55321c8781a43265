/*
 * Tracks a 2D view over the map: its position, zoom and rotation, the world-space area they show,
 * and which world objects lie inside it. The Position, Zoom and Scale setters, SetMap and RotateBy
 * mark the camera Changed. Update then walks the collision tiles under the visible area, clears
 * the previous Visible flags and rebuilds per-type lists of barriers, AI, players and items, which
 * renderers such as BarrierManager read. ViewTransformationMatrix turns the same state into a
 * world-to-screen matrix. VisibleArea and ScreenPosition are recomputed into shared scratch fields
 * on every get.
 */
namespace VelbeTo
{
    using Microsoft.Xna.Framework;
    using System;
    using System.Collections.Generic;
    using ZombieGameEditor;

    public class Camera
    {
        private Vector2 position = Vector2.Zero;
        protected float rotation;
        /// <summary>
        /// Holds the unzoomed width and height. X and Y are the top-left, written only when
        /// Position is set.
        /// </summary>
        private RectangleF visibleArea;
        private Vector2 zoom = Vector2.One;
        protected Map map;
        protected List<Player> players = new List<Player>(16);
        protected List<Barrier> barriersInCamera = new List<Barrier>(64);
        protected List<Item> itemsInCamera = new List<Item>(32);
        protected List<Character> zombiesInCamera = new List<Character>(32);
        /// <summary>
        /// Starts true, so the first Update after a map is set builds the lists.
        /// </summary>
        protected bool Changed = true;
        private Vector3 matrixRotOrigin = new Vector3();
        private Vector3 matrixScreenPos = new Vector3();

        private Vector2 sharedMemory = new Vector2();
        private RectangleF sharedRectFMemory = new RectangleF();

        public Camera(int Width, int Height)
        {
            this.visibleArea = new RectangleF(0f, 0f, (float) Width, (float) Height);
            this.Position = Vector2.Zero;
        }

        public bool CircleInsideOfCameraBounds(Vector2 center, float radius)
        {
            // Strict edge-overlap test of the circle's bounding square against the zoomed area. A
            // circle that only touches an edge counts as outside.
            return ((((this.VisibleArea.X < (center.X + radius)) && (this.VisibleArea.Right > (center.X - radius))) && (this.VisibleArea.Y < (center.Y + radius))) && (this.VisibleArea.Bottom > (center.Y - radius)));
        }

        private void UpdateVisibleObjects()
        {
            // Rebuilds the lists only after position, zoom, rotation or map changed.
            if (this.Changed && (this.map != null))
            {
                // Every object from the last pass loses its Visible flag first, so objects that
                // left the view stop being treated as visible. The same flag is checked below, so
                // an object reached through several tiles is added only once.
                foreach (Item item in this.itemsInCamera)
                {
                    item.Visible = false;
                }
                this.itemsInCamera.Clear();
                foreach (Barrier barrier in this.barriersInCamera)
                {
                    barrier.Visible = false;
                }
                this.barriersInCamera.Clear();
                foreach (Character zombie in this.zombiesInCamera)
                {
                    zombie.Visible = false;
                }
                this.zombiesInCamera.Clear();
                foreach (Player player in this.players)
                {
                    player.Visible = false;
                }
                this.players.Clear();
                CollisionTile tile = null;
                Vector2 startTile = this.map.collisionTileCoordsVector(this.VisibleArea.X, this.VisibleArea.Y);
                // The end tile is the start plus the number of cells across the zoomed area, plus
                // one for a partly covered cell. For example, a start of 3 with a width of 1280
                // and cells 64 wide gives 3 + 20 + 1 = 24, so i runs from 3 to 23.
                Vector2 endTile = new Vector2((startTile.X + (this.VisibleArea.Width / this.map.CollisionCellWidth)) + 1f, (startTile.Y + (this.VisibleArea.Height / this.map.CollisionCellHeight)) + 1f);
                Vector2 sizeOfCollisionTiles = this.map.SizeOfCollisionTiles;
                for (int i = (int) startTile.X; i < endTile.X; i++)
                {
                    for (int j = (int) startTile.Y; j < endTile.Y; j++)
                    {
                        // Out-of-range tiles are skipped.
                        if ((((i >= 0) && (i < sizeOfCollisionTiles.X)) && (j >= 0)) && (j < sizeOfCollisionTiles.Y))
                        {
                            tile = this.map.collisionTileAt(i, j);
                            for (int k = 0; k < tile.ContainedWorldShapes.Count; k++)
                            {
                                if (!tile.ContainedWorldShapes[k].PartOf.Visible)
                                {
                                    WorldObject partOf = tile.ContainedWorldShapes[k].PartOf;
                                    partOf.Visible = true;
                                    // The type comparison is exact, so an object of a subclass of
                                    // these types is still marked Visible but goes into no list.
                                    if (partOf.GetType() == typeof(Barrier))
                                    {
                                        this.barriersInCamera.Add((Barrier) partOf);
                                    }
                                    else if (partOf.GetType() == typeof(AI))
                                    {
                                        this.zombiesInCamera.Add((AI) partOf);
                                    }
                                    else if (partOf.GetType() == typeof(Player))
                                    {
                                        this.players.Add((Player) partOf);
                                    }
                                    else if (partOf.GetType() == typeof(Item))
                                    {
                                        this.itemsInCamera.Add((Item) partOf);
                                    }
                                }
                            }
                        }
                    }
                }
                this.Changed = false;
            }
        }

        public virtual Matrix ViewTransformationMatrix()
        {
            // The matrix moves the camera position to the origin, scales by zoom, rotates about Z,
            // then moves to the screen center. For example, with position (500, 300), zoom 1 and a
            // 1280x720 area, world point (500, 300) lands at (640, 360).
            this.matrixRotOrigin.X = this.Position.X;
            this.matrixRotOrigin.Y = this.Position.Y;
            this.matrixScreenPos.X = this.ScreenPosition.X;
            this.matrixScreenPos.Y = this.ScreenPosition.Y;
            return ((Matrix.CreateTranslation(-matrixRotOrigin) * Matrix.CreateScale(this.Zoom.X, this.Zoom.Y, 1f)) * Matrix.CreateRotationZ(this.Rotation)) * Matrix.CreateTranslation(matrixScreenPos);
        }

        public void MoveBy(Vector2 amount)
        {
            this.Position = this.position + amount;
        }

        public void ScaleBy(float factor)
        {
            // The factor is added, not multiplied: ScaleBy(0.1) from 1 gives 1.1, and the Scale
            // setter sets both zoom axes.
            this.Scale += factor;
        }

        public void RotateBy(float amount)
        {
            // The Rotation setter does not set Changed, but this method does.
            this.Changed = true;
            this.rotation += amount;
        }

        public bool RectangleInsideOfCameraBounds(RectangleF rect)
        {
            return this.VisibleArea.Contains(rect, 30f);
        }

        public bool RectangleTouchingCameraBounds(RectangleF rect)
        {
            return this.VisibleArea.Intersecting(rect);
        }

        public virtual void SetCamera()
        {
        }

        public virtual void SetMap(Map map)
        {
            this.map = map;
            this.Changed = true;
        }

        public virtual void Update(GameTime gametime)
        {
            this.UpdateVisibleObjects();
        }

        public Vector2 ScreenPosition
        {
            get
            {
                // Half of the unzoomed size, for example (640, 360) for 1280x720, independent of
                // zoom.
                sharedMemory.X = this.visibleArea.width / 2f;
                sharedMemory.Y = this.visibleArea.height / 2f;
                return this.sharedMemory;
            }
        }

        public float Scale
        {
            get
            {
                return this.zoom.X;
            }
            set
            {
                this.Changed = true;
                this.zoom.X = value;
                this.zoom.Y = value;
            }
        }

        public Vector2 Zoom
        {
            get
            {
                return this.zoom;
            }
            set
            {
                this.Changed = true;
                this.zoom = value;
            }
        }

        public Vector2 Position
        {
            get
            {
                return this.position;
            }
            set
            {
                this.Changed = true;
                this.position = value;
                // Position is the view's center. The top-left is the center minus half the zoomed
                // size, for example X = pos.X - 1280 for width 1280 at zoom 0.5. Changing Zoom or
                // Scale alone leaves X and Y as they were until Position is assigned again.
                this.visibleArea.X = this.position.X - (this.VisibleArea.Width / 2f);
                this.visibleArea.Y = this.position.Y - (this.VisibleArea.Height / 2f);
            }
        }

        public float ViewingWidth
        {
            get
            {
                return this.VisibleArea.Width;
            }
        }

        public float ViewingHeight
        {
            get
            {
                return this.VisibleArea.Height;
            }
        }

        public float Rotation
        {
            get
            {
                return this.rotation;
            }
            set
            {
                this.rotation = value;
            }
        }

        public RectangleF VisibleArea
        {
            get
            {
                this.sharedRectFMemory.x = this.visibleArea.x;
                this.sharedRectFMemory.y = this.visibleArea.y;
                // Dividing by zoom enlarges the area when zooming out: zoom 0.5 turns a width of
                // 1280 into 2560.
                this.sharedRectFMemory.width = this.visibleArea.width / this.Zoom.X;
                this.sharedRectFMemory.height = this.visibleArea.height / this.Zoom.Y;
                return this.sharedRectFMemory;
            }
        }

        public List<Item> VisibleItems
        {
            get
            {
                return this.itemsInCamera;
            }
        }

        public List<Character> VisibleAI
        {
            get
            {
                return this.zombiesInCamera;
            }
        }

        public List<Barrier> VisibleBarriers
        {
            get
            {
                return this.barriersInCamera;
            }
        }

        public List<Player> VisiblePlayers
        {
            get
            {
                return this.players;
            }
        }
    }
}
