using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Input;

namespace ZombieGameEditor
{
    /// <summary>
    /// Base for AI and Player; each character is drawn from four part files (head, body, feet, arm)
    /// and carries the four weapon animations keyed by AnimationName.
    /// </summary>
    [Serializable]
    public abstract class Character : WorldObject
    {
        /// <summary>
        /// Types of animations Character can process
        /// </summary>
        public enum CharAnimationType { Walk, Stand, WalkFire, StandFire }

        #region Fields and Properties
        /// <summary>
        /// Each part is a Filename for the .xnb object 
        /// 
        /// example: if image located at:
        /// MyGame1Content\Character\body\BodyPlayer.xml
        /// for body set body = "/body/BodyPlayer"
        /// </summary>
        [ContentSerializer] private string head;
        /// <summary>
        /// Each part is a Filename for the .xnb object
        /// 
        /// example: if image located at:
        /// MyGame1Content\Character\body\BodyPlayer.xml
        /// for body set body = "/body/BodyPlayer"
        /// </summary>
        [ContentSerializer] private string body;
        /// <summary>
        /// Each part is a Filename for the .xnb object
        /// 
        /// example: if image located at:
        /// MyGame1Content\Character\body\BodyPlayer.xml
        /// for body set body = "/body/BodyPlayer"
        /// </summary>
        [ContentSerializer] private string feet;
        /// <summary>
        /// Each part is a Filename for the .xnb object
        /// 
        /// example: if image located at:
        /// MyGame1Content\Character\body\BodyPlayer.xml
        /// for body set body = "/body/BodyPlayer"
        /// </summary>
        [ContentSerializer] private string arm;
  #endregion

        #region constructors
        /// <summary>
        /// Interface load
        /// </summary>
        /// <param name="map"></param>
        /// <param name="center"></param>
        public Character(Map map, Vector2 center)
      : base(map, center)
    {
    }

        /// <summary>
        /// Cotrnstruct a Character according to his parts
        /// </summary>
        /// <param name="characterName"></param>
        /// <param name="frameSize"></param>
        /// <param name="head"></param>
        /// <param name="body"></param>
        /// <param name="feet"></param>
        /// <param name="arm"></param>
        public Character(string characterName, Vector2 frameSize, string head, string body, string feet, string arm)
      : base(frameSize, characterName)
    {
      // Part names are stored as given; nothing here checks them, so a wrong path only shows up
      // when the part texture is loaded.
      this.head = head;
      this.body = body;
      this.feet = feet;
      this.arm = arm;

      // Must run after base construction so the animations dictionary exists; Dictionary.Add
      // throws if these keys were already added, so calling it twice on one Character fails.
      AddNewWeaponAnimation();
    }

    /// <summary>
    /// DON'T USE
    /// </summary>
    public Character()
      : base()
    {
    }
        #endregion

        /// <summary>
    /// Clone's the current Character with out cloning the spriteSheet
    /// </summary>
    /// <remarks>
    /// Allows for the contentManager to set spriteSheet to a resoucre
    /// </remarks>
    /// <returns>
    /// A new Character that has the same properties as the current Character
    /// </returns>
    public override WorldObject CopyWorldObject(WorldObject newWorldObject)
    {
      // The base copy is cast to Character, so newWorldObject must be a Character (or subclass) or
      // this throws InvalidCastException.
      Character newChar = (Character)base.CopyWorldObject(newWorldObject);

      //needed or else the animations break
      newChar.rotation = MathHelper.Pi * 1.5f;

      //character parts
      newChar.head = head;
      // Only the part names are copied; the textures are left for the content manager to assign.
      newChar.body = body;
      newChar.feet = feet;
      newChar.arm = arm;

      // Rotation is forced to 1.5 Pi on every copy, so the source's rotation is never carried
      // over.
      return newChar;
    }

        /// <summary>
    /// Adds the Stand, Stand Fire, Walk and Walk Fire animations to the Character
    /// </summary>
    public void AddNewWeaponAnimation()
    {
      // Each animation is created with 1 as its count and false as its flag; the key and the
      // Animation name both come from AnimationName so lookups by type stay in step.
      animations.Add(Character.AnimationName(Character.CharAnimationType.Stand), new Animation(Character.AnimationName(Character.CharAnimationType.Stand), this, 1, false));
      animations.Add(Character.AnimationName(Character.CharAnimationType.StandFire), new Animation(Character.AnimationName(Character.CharAnimationType.StandFire), this, 1, false));
      animations.Add(Character.AnimationName(Character.CharAnimationType.Walk), new Animation(Character.AnimationName(Character.CharAnimationType.Walk), this, 1, false));
      animations.Add(Character.AnimationName(Character.CharAnimationType.WalkFire), new Animation(Character.AnimationName(Character.CharAnimationType.WalkFire), this, 1, false));
    }

        #region utility methods

        /// <summary>
        /// Get head file name
        /// </summary>
        public string Head
        {
            // Returns the stored name unchanged; null when built through the parameterless or map
            // constructor.
            get { return head; }
        }

        /// <summary>
        /// Get body file name
        /// </summary>
        public string Body
        {
            get { return body; }
        }

        /// <summary>
        /// Get feet file name
        /// </summary>
        public string Feet
        {
            get { return feet; }
        }

        /// <summary>
        /// Get arm file name
        /// </summary>
        public string Arm
        {
            get { return arm; }
        }

        /// <summary>
        /// gets the animation name of an animation type
        /// </summary>
        /// <param name="activity">The animation to get</param>
        /// <returns>The string location within the XML of the animations</returns>
        /// <remarks>allows for changing animations without rewriting dozens of files</remarks>
        public static String AnimationName(CharAnimationType activity)
        {
            // Empty is returned for any value outside the four cases, e.g. an enum cast from an
            // unlisted int.
            String animName = "";

            // These strings must match the animation names in the content XML; changing one here
            // renames the key for every character at once.
            switch (activity)
            {
                case CharAnimationType.Stand:
                    animName = "Stand";
                    break;
                case CharAnimationType.Walk:
                    animName = "Walk";
                    break;
                case CharAnimationType.WalkFire:
                    animName = "WalkFire";
                    break;
                case CharAnimationType.StandFire:
                    animName = "StandFire";
                    break;
            }

            return animName;
        }
        #endregion
    }
}
