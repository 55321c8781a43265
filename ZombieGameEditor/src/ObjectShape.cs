/*
 * A collision shape owned by a world object that registers itself in every map collision tile
 * covered by the bounding box of its vertices. It then tests trial moves or rotations against the
 * other shapes stored in those tiles. The check methods briefly change the center or rotation,
 * scan each tile in the range and mark each visited shape Tested, so a shape that spans several
 * tiles is tested once. They then restore the shape and clear the marks. checkedObjects and
 * collidingWith are static, so every ObjectShape shares them. The list returned by one
 * multi-result check is the same object that the next such check on any shape clears and refills.
 * MoveTo and RotateRadians keep the tile registration in step with the shape by unregistering,
 * changing it, then registering again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;

namespace ZombieGameEditor
{
    [Serializable]
    public class ObjectShape : Shape
    {
        #region Data Members

        /// <summary>
        /// Stored per shape in boundsType and exposed through BoundsType.
        /// </summary>
        public enum type
        {
            bounds,
            interactiveBounds
        };

        /// <summary>
        /// Inclusive tile range the shape is registered in: [0,0] and [0,1] are the lowest tile
        /// coordinates on each axis, and [1,0] and [1,1] are the highest.
        /// </summary>
        [ContentSerializerIgnore]
        private int[,] containingCellCoords;
        
        [ContentSerializerIgnore]
        private static List<ObjectShape> checkedObjects = new List<ObjectShape>(); // so we know what to reset; no just resetting every shape in the game
        
        [ContentSerializerIgnore]
        private static List<ObjectShape> collidingWith = new List<ObjectShape>(); // same as above
        
        /// <summary>
        /// Every tile this shape was added to. RemoveFromCells walks this list, so it does not
        /// depend on the current center or rotation.
        /// </summary>
        [ContentSerializerIgnore]
        private List<CollisionTile> storedIn;

        /// <summary>
        /// Copied from the map's collision cell size, or set to -1 by the constructors that take no
        /// map.
        /// </summary>
        [ContentSerializerAttribute]
        private float cellWidth;
        
        [ContentSerializerAttribute]
        private float cellHeight;

        /// <summary>
        /// Written as a shared resource, so several shapes referring to the same owner keep
        /// referring to one object after loading.
        /// </summary>
        [ContentSerializerAttribute(SharedResource = true)]
        private WorldObject definingObject;

        [ContentSerializerAttribute]
        private type boundsType; // to know if we collide with others

        // checking bools
        [ContentSerializerIgnore]
        public bool Tested;

        [ContentSerializerIgnore]
        public bool TestedByWorldObject;

        private List<Node> nodes; // used for navigating around obsticles intelligently

        /// <summary>
        /// The fields from here down are scratch state that the check methods reuse between calls
        /// instead of using locals.
        /// </summary>
        private ObjectShape collisionObj;

        private Vector2 tempOrigin;

        private Vector2 collisionVector;

        private WorldObject tempWO;

        private ObjectShape tempShape;

        /// <summary>
        /// Inclusive tile range of the current vertices, written by SetTestContainingCellCoords, in
        /// the same layout as containingCellCoords.
        /// </summary>
        private int[,] testCoords = new int[2, 2];
        private int[] cellCoords = new int[2];
        /// <summary>
        /// Set when a single-result search finds a hit, and stops all three of its loops.
        /// </summary>
        private bool end;

        #endregion // Data Members

        #region Constructor, Destructor and Init

        /// <summary>
        /// definingObject must be assigned before SetTestContainingCellCoords, because that method
        /// reads the owner's Map. Shapes owned by a Bullet are not added to tiles, so other shapes'
        /// checks never find them.
        /// </summary>
        public ObjectShape(ShapeType shape, Vector2[] vertecies, type boundsType, Color color, Map map, WorldObject thisObject)
            : base(shape, vertecies, color, thisObject.Center)
        {
            this.definingObject = thisObject;
            cellHeight = map.CollisionCellHeight;
            cellWidth = map.CollisionCellWidth;
            SetTestContainingCellCoords();
            // This stores a reference to testCoords, not a copy, so containingCellCoords changes
            // whenever the test range is recomputed, until AddToCells stores a copy of the range.
            containingCellCoords = testCoords;
            this.boundsType = boundsType;
            storedIn = new List<CollisionTile>();
            if (!(thisObject is Bullet))
            {
                AddToCells();
            }
        }

        /// <summary>
        /// Same as the constructor above, except that the base shape gets no color.
        /// </summary>
        public ObjectShape(ShapeType shape, Vector2[] vertecies, type boundsType, Map map, WorldObject thisObject)
            : base(shape, vertecies, thisObject.Center)
        {
            this.definingObject = thisObject;
            cellHeight = map.CollisionCellHeight;
            cellWidth = map.CollisionCellWidth;
            SetTestContainingCellCoords();
            containingCellCoords = testCoords;
            this.boundsType = boundsType;
            storedIn = new List<CollisionTile>();
            if (!(thisObject is Bullet))
            {
                AddToCells();
            }
 
        }

        /// <summary>
        /// Computes no tile range and joins no tiles, so containingCellCoords stays null. The check
        /// methods still reach the owner's Map when called.
        /// </summary>
        public ObjectShape(ShapeType shape, Vector2[] vertecies, type boundsType, WorldObject thisObject)
            : base(shape, vertecies, thisObject.Center)
        {
            this.definingObject = thisObject;
            this.cellHeight = -1;
            this.cellWidth = -1;
            this.boundsType = boundsType;
            storedIn = new List<CollisionTile>();
        }

        public ObjectShape(ShapeType shape, Vector2[] vertecies, type boundsType, Color color, WorldObject thisObject)
            : base(shape, vertecies, color, thisObject.Center)
        {
            this.definingObject = thisObject;
            this.cellHeight = -1;
            this.cellWidth = -1;
            this.boundsType = boundsType;
            storedIn = new List<CollisionTile>();
        }

        /// <summary>
        /// Only the field initializers run, leaving storedIn, nodes and the owner unset.
        /// </summary>
        public ObjectShape() {}

        /// <summary>
        /// Maps each world vertex to a tile through the map and keeps the per-axis minimum and
        /// maximum, with the first vertex seeding both. For example, vertices in tiles (2,5), (4,3)
        /// and (3,6) give x from 2 to 4 and y from 3 to 6. The else-if is enough because a value
        /// cannot be both below the minimum and above the maximum. With no vertices, the previous
        /// range is left as it was.
        /// </summary>
        public void SetTestContainingCellCoords()
        {
            for (int i = 0; i < this.WorldVertecies.Length; i++)
            {
                definingObject.Map.collisionTileCoords(WorldVertecies[i].Position.X, WorldVertecies[i].Position.Y, ref cellCoords[0], ref cellCoords[1]);
                if (i == 0)
                {
                    testCoords[0,0] = cellCoords[0];
                    testCoords[0,1] = cellCoords[1];
                    testCoords[1,0] = cellCoords[0];
                    testCoords[1,1] = cellCoords[1];
                }
                else
                {
                    if (cellCoords[0] < testCoords[0,0])
                    {
                        testCoords[0,0] = cellCoords[0];
                    }
                    else if (cellCoords[0] > testCoords[1,0])
                    {
                        testCoords[1,0] = cellCoords[0];
                    }

                    if (cellCoords[1] < testCoords[0,1])
                    {
                        testCoords[0,1] = cellCoords[1];
                    }
                    else if (cellCoords[1] > testCoords[1, 1])
                    {
                        testCoords[1,1] = cellCoords[1];
                    }
                }
            }
        }

        #endregion //Constructor, Destructor and Init

        #region Properties

        [ContentSerializerIgnore]
        public int[,] ContainingCellCoords
        { get{ return containingCellCoords; } set { containingCellCoords = value; } }

        [ContentSerializerIgnore]
        public WorldObject PartOf
        { get { return definingObject; } }

        [ContentSerializerIgnore]
        public type BoundsType
        { get { return boundsType; } }

        #endregion //Properties
        
        #region Public Methods

        /// <summary>
        /// Rotates only for the test, without re-registering, and returns every shape of another
        /// owner that overlaps. A zero vector from Collision is taken as no overlap. The returned
        /// list is the shared static one, so a caller that needs it after another check must copy
        /// it.
        /// </summary>
        public List<ObjectShape> CheckCollisionRot(float rot)
        {
            checkedObjects.Clear();
            collidingWith.Clear();
            Rotate(rot);
            SetTestContainingCellCoords();
            for (int a = testCoords[0,0]; a <= testCoords[1,0]; a++)
            {
                for (int c = testCoords[0,1]; c <= testCoords[1,1]; c++)
                {
                    for (int i = 0; i < definingObject.Map.collisionTileAt(a, c).ContainedWorldShapes.Count; i++)
                    {
                        if (this.PartOf != definingObject.Map.collisionTileAt(a, c).ContainedWorldShapes[i].PartOf)
                        {
                            if (!definingObject.Map.collisionTileAt(a, c).ContainedWorldShapes[i].Tested)
                            {
                                Vector2 collision = Collision(definingObject.Map.collisionTileAt(a, c).ContainedWorldShapes[i]);
                                if (collision != Vector2.Zero)
                                {
                                    collidingWith.Add(definingObject.Map.collisionTileAt(a, c).ContainedWorldShapes[i]);
                                }
                                checkedObjects.Add(definingObject.Map.collisionTileAt(a, c).ContainedWorldShapes[i]);
                                definingObject.Map.collisionTileAt(a, c).ContainedWorldShapes[i].Tested = true;
                            }
                        }
                    }
                }
            }
            // Undoing the rotation by the same angle restores the shape before any Tested flag is
            // cleared.
            Rotate(-rot);
            for (int i = 0; i < checkedObjects.Count; i++)
            {
                checkedObjects[i].Tested = false;
            }
            return collidingWith;
        }

        /// <summary>
        /// Works like CheckCollisionRot, but moves the center to testCenter for the test and then
        /// restores it. Shapes belonging to the same owner are skipped.
        /// </summary>
        public List<ObjectShape> CheckCollision(Vector2 testCenter)
        {
            checkedObjects.Clear();
            collidingWith.Clear();
            Vector2 originalCenter = center;
            center = testCenter;
            SetTestContainingCellCoords();
            for (int a = testCoords[0,0]; a <= testCoords[1,0]; a++)
            {
                for (int c = testCoords[0,1]; c <= testCoords[1,1]; c++)
                {
                    for (int i = 0; i < definingObject.Map.collisionTileAt(a, c).ContainedWorldShapes.Count; i++)
                    {
                        if (this.PartOf != definingObject.Map.collisionTileAt(a, c).ContainedWorldShapes[i].PartOf)
                        {
                            if (!definingObject.Map.collisionTileAt(a, c).ContainedWorldShapes[i].Tested)
                            {
                                Vector2 collision = Collision(definingObject.Map.collisionTileAt(a, c).ContainedWorldShapes[i]);
                                if (collision != Vector2.Zero)
                                {
                                    collidingWith.Add(definingObject.Map.collisionTileAt(a, c).ContainedWorldShapes[i]);
                                }
                                checkedObjects.Add(definingObject.Map.collisionTileAt(a, c).ContainedWorldShapes[i]);
                                definingObject.Map.collisionTileAt(a, c).ContainedWorldShapes[i].Tested = true;
                            }
                        }
                    }
                }
            }
            center = originalCenter;
            for (int i = 0; i < checkedObjects.Count; i++)
            {
                checkedObjects[i].Tested = false;
            }
            return collidingWith;
        }

        /// <summary>
        /// Returns the first overlapping shape whose owner is a Character or a Barrier, or null if
        /// none. Shapes of other owners are ignored entirely and are not marked Tested.
        /// </summary>
        public ObjectShape CheckCollisionRotSingle(float rot)
        {
            Rotate(rot);
            SetTestContainingCellCoords();
            collisionObj = null;
            end = false;
            checkedObjects.Clear();
            for (int a = testCoords[0,0]; a <= testCoords[1,0] && !end; a++)
            {
                for (int c = testCoords[0,1]; c <= testCoords[1,1] && !end; c++)
                {
                    for (int i = 0; i < definingObject.Map.collisionTileAt(a, c).ContainedWorldShapes.Count && !end; i++)
                    {
                        tempWO = definingObject.Map.collisionTileAt(a, c).ContainedWorldShapes[i].PartOf;
                        if (this.PartOf != tempWO)
                        {
                            if (tempWO is Character || tempWO is Barrier)
                            {
                                if (!definingObject.Map.collisionTileAt(a, c).ContainedWorldShapes[i].Tested)
                                {
                                    collisionVector = Collision(definingObject.Map.collisionTileAt(a, c).ContainedWorldShapes[i]);
                                    if (collisionVector != Vector2.Zero)
                                    {
                                        end = true;
                                        collisionObj = definingObject.Map.collisionTileAt(a, c).ContainedWorldShapes[i];
                                    }
                                    checkedObjects.Add(definingObject.Map.collisionTileAt(a, c).ContainedWorldShapes[i]);
                                    definingObject.Map.collisionTileAt(a, c).ContainedWorldShapes[i].Tested = true;
                                }
                            }
                        }
                    }
                }
            }
            // The rotation is undone even after an early stop, because the loops end normally once
            // end is set.
            Rotate(-rot);
            for (int i = 0; i < checkedObjects.Count; i++)
            {
                checkedObjects[i].Tested = false;
            }
            return collisionObj;
        }

        /// <summary>
        /// Single-result version of CheckCollision: it places the center at testCenter, stops at
        /// the first Character or Barrier shape that overlaps, and puts the center back.
        /// </summary>
        public ObjectShape CheckCollisionSingle(Vector2 testCenter)
        {
            tempOrigin = center;
            center = testCenter;
            SetTestContainingCellCoords();
            checkedObjects.Clear();
            collisionObj = null;
            end = false;
            for (int a = testCoords[0,0]; a <= testCoords[1,0] && !end; a++)
            {
                for (int c = testCoords[0,1]; c <= testCoords[1,1] && !end; c++)
                {
                    for (int i = 0; i < definingObject.Map.collisionTileAt(a, c).ContainedWorldShapes.Count && !end; i++)
                    {
                        tempShape = definingObject.Map.collisionTileAt(a, c).ContainedWorldShapes[i];
                        tempWO = tempShape.PartOf;
                        if (this.PartOf != tempWO)
                        {
                            if (tempWO is Character || tempWO is Barrier)
                            {
                                if (!tempShape.Tested)
                                {
                                    collisionVector = Collision(tempShape);
                                    if (collisionVector != Vector2.Zero)
                                    {
                                        end = true;
                                        collisionObj = tempShape;
                                    }
                                    checkedObjects.Add(tempShape);
                                    tempShape.Tested = true;
                                }
                            }
                        }
                    }
                }
            }
            center = tempOrigin;
            for (int i = 0; i < checkedObjects.Count; i++)
            {
                checkedObjects[i].Tested = false;
            }
            return collisionObj;
        }

        /// <summary>
        /// Stores a copy of testCoords, so later checks that rewrite testCoords do not move the
        /// registered range. This also breaks the alias set up in the constructors. A range of x 2
        /// to 4 and y 3 to 6 adds the shape to 3 × 4 = 12 tiles.
        /// </summary>
        private void AddToCells()
        {
            
            SetTestContainingCellCoords();
            containingCellCoords = (int[,])testCoords.Clone();
            for (int a = containingCellCoords[0,0]; a <= containingCellCoords[1,0]; a++)
            {
                for (int c = ContainingCellCoords[0,1]; c <= ContainingCellCoords[1,1]; c++)
                {
                    definingObject.Map.collisionTileAt(a, c).AddObjectShape(this);
                    storedIn.Add(definingObject.Map.collisionTileAt(a, c));
                }
            }
        }
        
        /// <summary>
        /// Walks backwards so that removing the current entry does not shift entries still to be
        /// visited. storedIn is empty afterwards.
        /// </summary>
        public void RemoveFromCells()
        {
            // remove from all stored
            for (int i = storedIn.Count - 1; i >= 0; i--)
            {
                storedIn[i].RemoveObjectShape(this);
                storedIn.Remove(storedIn[i]);
            }
        }

        /// <summary>
        /// Re-registers at the new center so tile membership matches the moved vertices. It does
        /// not test for collisions, so callers check first with CheckCollision or
        /// CheckCollisionSingle.
        /// </summary>
        public void MoveTo(Vector2 center)
        {
            RemoveFromCells();
            this.center = center;
            AddToCells();
        }

        /// <summary>
        /// Same re-registration as MoveTo, applied after a lasting rotation.
        /// </summary>
        public void RotateRadians(float radians)
        {
            RemoveFromCells();
            Rotate(radians);
            AddToCells();
        }
        #endregion // Public Methods

        #region Methods for pathfinding
        /// <summary>
        /// No constructor sets this list, so it stays null until it is assigned.
        /// </summary>
        public List<Node> Nodes
        { get { return nodes; } set { nodes = value; } }
        #endregion // Methods for pathfinding
    }    
}
