using System;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework;

namespace ZombieGameEditor
{
    /// <summary>
    /// Enemy character; adds a movement speed and a weapon name to the shared character parts.
    /// </summary>
    [Serializable]
    public class AI : Character
    {
        #region Data Members
        /// <summary>
        /// Serialized with the content so each AI type keeps its own speed.
        /// </summary>
        [ContentSerializer] private int movementSpeed;
        [ContentSerializer] private String weapon;
        /// <summary>
        /// Runtime-only index, not written to content; it is also not copied by CopyWorldObject, so
        /// a copy starts at 0.
        /// </summary>
        [ContentSerializerIgnore] private int AiInstanceIndex;

        #endregion


        #region Constructors
        public AI(Vector2 center, Map map)
          : base(map, center)
        {
        }

      /// <summary>
      /// frameSize and characterName are passed to the base in the reverse order of this signature.
      /// </summary>
      public AI(Vector2 frameSize, string characterName, int movementSpeed, String weapon, String head, String body, String feet, String arm)
        : base(characterName, frameSize, head, body, feet, arm)
      {
        this.movementSpeed = movementSpeed;
        this.weapon = weapon;
      }
        #endregion

        #region Methods


    /// <summary>
    /// Clone's the current character with out cloning the spriteSheet.
    /// </summary>
    /// <returns>
    /// A new character that has the same properties as the current character
    /// </returns>        
    /// <remarks>
    /// By not storing the SpriteSheet the cloned object the tileSheet can 
    /// be set to a Texture2d that was passed into the constructor 
    /// </remarks>
    public override WorldObject CopyWorldObject(WorldObject newWorldObject)
    {
      // newWorldObject must be an AI or this cast throws; the base fills in rotation and parts
      // first.
      AI newAI = (AI)base.CopyWorldObject(newWorldObject);

      newAI.movementSpeed = movementSpeed;
      newAI.weapon = weapon;

      return newAI;
    }

  #endregion

        public AI()
      : base()
    {
    }

        #region Accessors and Mutators
        /// <summary>
        /// Gets the movement speed of the AI.
        /// </summary>
        [ContentSerializerIgnore]
        public int MovementSpeed
        {
            get { return movementSpeed; }
        }
        [ContentSerializerIgnore]
        public string Weapon
        {
            get { return weapon; }
        }
        [ContentSerializerIgnore]
        public int Instance
        {
            get { return AiInstanceIndex;  }
            set { AiInstanceIndex = value;  }
        }
        #endregion
    }
}
