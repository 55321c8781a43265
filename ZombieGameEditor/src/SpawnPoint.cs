/*
 * Marks a rectangular area in world coordinates where something can appear, and can hold the item
 * and spawner tied to it. Only the bounds are serialized, through the WorldBounds property; the
 * item and spawner links are runtime-only.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;

namespace ZombieGameEditor
{
    [System.Serializable]
    public class SpawnPoint 
    {
        public enum spawnType { Player, Ai, Item, none };

        [ContentSerializerIgnore]
        private Rectangle worldBounds;
        [ContentSerializerIgnore]
        private Item containedItem;
        [ContentSerializerIgnore]
        private Spawner spawner;

        [ContentSerializerIgnore]
        public Spawner Spawner
        {
            get { return spawner; }
            set { spawner = value; }
        }

        [ContentSerializerIgnore]
        public Item ContainedItem
        {
            get { return containedItem; }
            set { containedItem = value; }
        }

        public SpawnPoint(Rectangle worldBounds)
        {
            this.worldBounds = worldBounds;
        }

        public SpawnPoint(Vector2 center, int Width, int Height)
        {
            // Half-sizes use integer division: center (100, 50) with width 25 and height 10 gives
            // Width/2 = 12, so the rectangle is (88, 45, 25, 10).
            this.worldBounds = new Rectangle( (int)(center.X - (Width / 2)), (int)(center.Y - (Height / 2)), Width, Height);
        }

        public SpawnPoint()
        { }

        [ContentSerializer]        
        public Rectangle WorldBounds
        {
            get { return worldBounds; }
            set { worldBounds = value; }
        }

        [ContentSerializerIgnore]
        public Point Location
        {
            get { return worldBounds.Location; }
            // Because worldBounds is a field, setting its Location moves the stored rectangle in
            // place and keeps its size.
            set { worldBounds.Location = value; }
        }
    }
}
