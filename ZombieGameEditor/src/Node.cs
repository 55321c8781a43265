/*
 * A navigation waypoint whose world location is its Position offset added to its Center, linked to
 * at most two other waypoints. The two links are kept in fixed slots, and a slot may be null.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;

namespace ZombieGameEditor
{
    [Serializable]
    public class Node
    {
        #region Datamembers
        [ContentSerializerIgnore]
        private Vector2 position;
        [ContentSerializerIgnore]
        private Vector2 center;
        private Node neighbor1;
        private Node neighbor2;
        #endregion

        #region Contructor
        /// <summary>
        /// Creates a waypoint with both neighbour slots empty.
        /// </summary>
        public Node(Vector2 position, Vector2 center)
        {
            this.position = position;
            this.center = center;
            this.neighbor1 = null;
            this.neighbor2 = null;
        }

        /// <summary>
        /// When the same node is passed twice, including two nulls, only the first slot is filled,
        /// so one node never takes both slots.
        /// </summary>
        public Node(Vector2 position, Vector2 center, Node neighbor1, Node neighbor2)
        {
            this.position = position;
            this.center = center;
            this.neighbor1 = neighbor1;
            if (neighbor1 != neighbor2)
                this.neighbor2 = neighbor2;
            else
                this.neighbor2 = null;
        }
        #endregion

        #region Properties
        public Vector2 Position { get { return position; } set { this.position = value; } }
        public Vector2 Center { get { return center; } set { this.center = value; } }
        [ContentSerializerIgnore]
        public Node[] Neighbors { get { Node[] neighbors = { neighbor1, neighbor2 }; return neighbors; } }
        #endregion

        #region Methods
        /// <summary>
        /// When both slots already hold other nodes, the call does nothing.
        /// </summary>
        public void AddNeighbor(Node neighbor)
        {
            // Adding an existing neighbour again leaves it unchanged, in whichever slot it is.
            if ((neighbor1 == null && neighbor2 != neighbor) || neighbor1 == neighbor)
            {
                neighbor1 = neighbor;
            }
            else if (neighbor2 == null)
            {
                neighbor2 = neighbor;
            }
        }

        /// <summary>
        /// Clears only the matching slot and leaves the other slot where it is, so a remaining
        /// neighbour may sit in the second slot.
        /// </summary>
        public void RemoveNeighbor(Node neighbor)
        {
            if (neighbor1 == neighbor)
            {
                neighbor1 = null;
            }
            else if (neighbor2 == neighbor)
            {
                neighbor2 = null;
            }
        }

        /// <summary>
        /// A hit needs the point within 5 units, inclusive. For example, with center (100,100) and
        /// position (10,0) the node is at (110,100), and (113,104) is exactly 5 away, so it counts
        /// as a hit.
        /// </summary>
        public bool Collision(Vector2 location)
        {
            Vector2 actualPos = center + position;
            Vector2 temp = location - actualPos;
            if (temp.Length() <= 5)
                return true;
            return false;
        }
        #endregion
    }
}
