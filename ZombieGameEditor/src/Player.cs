/*
 * Defines a Character subtype whose only addition is a per-player instance index kept out of
 * content serialization. Its constructors pass straight through to Character, so the part-based
 * one also registers the four weapon animations.
 */
using System;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework;

namespace ZombieGameEditor
{
    [Serializable]
    public class Player : Character
    {
        #region Data Members
        /// <summary>
        /// Ignored by the content serializer, so a loaded Player holds 0 here until a caller sets
        /// PlayerInstance.
        /// </summary>
        [ContentSerializerIgnore]
        private int playerInstance;

        #endregion

        #region Accessors and Mutators
        /// <summary>
        /// Gets or sets the instance index of the player.
        /// </summary>
        [ContentSerializerIgnore]
        public int PlayerInstance
        {
            get { return playerInstance; }
            set { playerInstance = value; }
        }
        #endregion

        #region Constructors
        public Player(Map map, Vector2 center)
          : base(map, center)
        {
        }

      public Player(Vector2 frameSize, string characterName, String head, String body, String feet, String arm)
        : base(characterName, frameSize, head, body, feet, arm)
      {
      }
        #endregion

        public Player()
           : base()
        {
        }
    }
}
