/*
 * Describes one body part of a character as a WorldObject: its part type and drawing offset are
 * stored for content serialization, and its animation table depends on the type. The constructor
 * sets the type before building animations, because the Body check reads it. Copies start in the
 * "Stand" animation, and AnimationName turns the PartAnimation enum into the keys used in that
 * table.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;

namespace ZombieGameEditor
{
    [Serializable]
    public class CharacterPart : WorldObject
    {
        [ContentSerializer]
        private PartType partType;
        /// <summary>
        /// Optional, so content that omits it leaves the offset at Vector2.Zero.
        /// </summary>
        [ContentSerializer(Optional = true)]
        private Vector2 offset;

        public enum PartType
        {
            Head, Body, Arms, Feet
        }

        public enum PartAnimation
        {
            Stand, Walk, Throw, Fire
        }

        public CharacterPart(Vector2 frameSize, string name, PartType partType)
            : base(frameSize, name)
        {
            // Must come before AddAnimations, which branches on this field through Type_Character.
            this.partType = partType;
            AddAnimations();
        }

        /// <summary>
        /// Builds no animations, and partType stays at its default, Head.
        /// </summary>
        public CharacterPart() { }

        /// <summary>
        /// Copies the part type, name, frame size and offset, and queues "Stand" on the copy so it
        /// starts in a standing pose.
        /// </summary>
        public override WorldObject CopyWorldObject(WorldObject newWorldObject)
        {
            // The cast throws InvalidCastException if the base copy does not return a
            // CharacterPart.
            CharacterPart newCharacterPart = (CharacterPart)base.CopyWorldObject(newWorldObject);
            newCharacterPart.partType = this.partType;
            newCharacterPart.name = name;
            newCharacterPart.frameSize = frameSize;
            newCharacterPart.offset = offset;
            // Queues "Stand" on the copy; this assumes the copy's animation table already has a
            // "Stand" entry.
            newCharacterPart.AddAnimationToCurrentKeys("Stand");

            return newCharacterPart;
        }

        private void AddAnimations()
        {
            animations.Add("Stand", new Animation("Stand", this, 1, false));
            animations.Add("Walk", new Animation("Walk", this, 1, false));
            // A Body part gets four animations (Stand, Walk, Throw, Fire); Head, Arms and Feet get
            // only Stand and Walk.
            if (this.Type_Character == PartType.Body)
            {
                animations.Add("Throw", new Animation("Throw", this, 1, false));
                animations.Add("Fire", new Animation("Fire", this, 1, false));
            }
        }

        public PartType Type_Character
        {
            get { return this.partType; }
        }

        public static string AnimationName(PartAnimation activity)
        {
            // Stays empty for any value outside the four named members, for example
            // (PartAnimation)7.
            string animation = "";
            switch (activity)
            {
                case PartAnimation.Stand:
                    { animation = "Stand"; break; }
                case PartAnimation.Walk:
                    { animation = "Walk"; break; }
                case PartAnimation.Throw:
                    { animation = "Throw"; break; }
                case PartAnimation.Fire:
                    { animation = "Fire"; break; }
            }
            return animation;
        }

        public Vector2 Offset
        {
            get { return offset; }
        }
    }
}
