using System;
using System.Linq;
using Microsoft.Xna.Framework;

namespace ZombieGameEditor
{
    /// <summary>
    /// Holds the information on a parrier that needs to be saved
    /// </summary>
    [Serializable]
    public class CondensedWorldObject
    {
        /// <summary>
        /// The sorting type of the WorldObjects
        /// </summary>
        public enum barrierSortTypes
        {
            /// <summary>
            /// Filters for picking barriers by flag; each flag has a positive and a negative value,
            /// and all matches every barrier.
            /// </summary>
            overhead,
            notOverhead, 
            distructable,
            notDistructable,
            mapBoundry,
            notMapBoundry,
            all
        }

        #region Data Members

        /// <summary>
        /// The rotation of the barrier
        /// </summary>
        private float rotation;
        /// <summary>
        /// The location of the barrier
        /// </summary>
        private Vector2 center;
        /// <summary>
        /// The identifing name of the barrier
        /// </summary>
        private String worldObject;
        /// <summary>
        /// Whether the barrier is a map boundry
        /// </summary>
        private bool mapBoundry;

      /// <summary>
      /// Whether the barrier is an overhead
      /// </summary>
        private bool overhead;
        /// <summary>
        /// Whether the barrier is able to be destroied
        /// </summary>
        private bool distructable;
        /// <summary>
        /// How much life the barrier has if it is distructable
        /// </summary>
        private int life;

        #endregion

        #region Properties

        /// <summary>
        /// Get the rotation of the barrier or sets it
        /// (if the rotaion goes over or under the the absolute value of a full rotation it will be set to equilavent between 0 and Pi*2)
        /// </summary>
        public float Rotation
        {
            // Getter returns the normalized value, not the raw value that was set.
            get { return rotation; }
            set 
            {
                rotation = value;
                // Adds 2 Pi until non-negative, e.g. -1 becomes about 5.28; very large magnitudes
                // loop many times and NaN never enters either loop.
                while (rotation < 0) //scales the up to 0 - pi*2
                {
                    rotation += MathHelper.TwoPi;
                }
                // Exactly 2 Pi is kept as is, so the stored range is 0 to 2 Pi inclusive.
                while (rotation > MathHelper.TwoPi)// scales the down to 0 - pi*2
                {
                    rotation -= MathHelper.TwoPi;
                }
            }
        }

        /// <summary>
        /// Gets or sets the location of the barrier
        /// </summary>
        public Vector2 Center
        {
            get { return center; }
            set { center = value; }
        }

        /// <summary>
        /// Gets or sets the identifing name of the barrier
        /// </summary>
        public String WorldObject
        {
            get { return worldObject; }
            set { worldObject = value; }
        }

        /// <summary>
        /// Gets or sets whether the barrier is a map boundry
        /// </summary>
        public bool MapBoundry
        {
            get { return mapBoundry; }
            set { mapBoundry = value; }
        }

        /// <summary>
        /// Gets or Sets whether the barrier is an overhead barrier
        /// </summary>
        public bool Overhead
        {
            get { return overhead; }
            set { overhead = value; }
        }

        /// <summary>
        /// Gets or sets whether the barrier is able to be destroyed
        /// </summary>
        public bool Destructable
        {
            get { return distructable; }
            set { distructable = value; }
        }

        /// <summary>
        /// Gets or sets how much life the barrier has if it is destructable
        /// </summary>
        public int Life
        {
            get { return life; }
            set { life = value; }
        }

        #endregion

        /// <summary>
        /// Constructs a CondensedWorldObject to be saved for a barrier
        /// </summary>
        /// <param name="rotaion">The rotation of the barrier</param>
        /// <param name="center">The center of the barrier</param>
        /// <param name="worldObject">The identifing name of the barrier</param>
        /// <param name="mapBoundry">Whether the barrier is a map boundry</param>
        /// <param name="overhead">Whether the barrier is an overhead barrier</param>
        /// <param name="distructable">Whether the barrier is distructable</param>
        /// <param name="life">How much life it has if it is distructable</param>
        public CondensedWorldObject(float rotaion, Vector2 center, String worldObject, bool mapBoundry, bool overhead, bool distructable, int life)
        {
            // Assigns the field directly, so a rotation from the constructor is not normalized
            // like the Rotation setter.
            this.rotation = rotaion;
            this.center = center;
            this.worldObject = worldObject;
            this.mapBoundry = mapBoundry;
            this.overhead = overhead;
            this.distructable = distructable;
            this.life = life;
        }
        /// <summary>
        /// Required for serialization, DO NOT USE
        /// </summary>
        public CondensedWorldObject()
        {

        }

        /// <summary>
        /// Updates the infomation of this condensed barrier, to match the information passed in
        /// </summary>
        /// <param name="updateTo">The barrier to condense information from to and update from</param>
        public void updateCondensedWorldObject(Barrier updateTo)
        {
            // Only the flags and life are copied; rotation, center and name keep their saved
            // values.
            this.mapBoundry = updateTo.MapBoundry;
            this.overhead = updateTo.Overhead;
            this.distructable = updateTo.Distructable;
            this.life = updateTo.Life;
        }
    }
}
