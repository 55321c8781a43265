/*
 * Stores a rectangle, given by a top position plus a width and height, together with a list of
 * shapes that callers add and remove. Nothing here checks that a shape actually lies inside the
 * rectangle.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace ZombieGameEditor
{
    public class CollisionTile
    {
        Vector2 position;
        float width;
        float height;
        List<ObjectShape> containedWorldObjects;

        public CollisionTile(Vector2 position, float width, float height)
        {
            this.position = position;
            this.width = width;
            this.height = height;

            containedWorldObjects = new List<ObjectShape>();
        }

        public void AddObjectShape(ObjectShape shape)
        {
            // No duplicate check is made, so adding the same shape twice stores it twice.
            containedWorldObjects.Add(shape);
        }

        public void RemoveObjectShape(ObjectShape shape)
        {
            // Only the first matching entry is removed, and a shape that is not in the list is
            // ignored.
            containedWorldObjects.Remove(shape);
        }

        public List<ObjectShape> ContainedWorldShapes
        {
            // The field itself is returned, so callers that change this list change the tile's
            // contents.
            get { return containedWorldObjects; }
        }

        public Vector2 Position
        {
            get { return position; }
        }

        public float CellWidth
        {
            get { return width; }
        }

        public float CellHeight
        {
            get { return height; }
        }
    }
}
